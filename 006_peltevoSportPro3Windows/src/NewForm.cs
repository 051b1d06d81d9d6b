/*
 * Fills a single-select list with the sport's current blank fields, and with the files of the
 * sport's field extension found in the user's Templates folder. It then hands the chosen
 * ListViewItem to StartPageForm.NewDrill. Info must be set before Load and MainWnd before OK, as
 * both are used without checks. Double-clicking an entry runs the OK handler.
 */
using System;
using System.IO;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// File › New: lists the sport's blank fields and the user's templates, as the start page does,
    /// and creates the chosen drill with the start page's own code (StartPageForm.NewDrill).
    /// </summary>
    public class NewForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView listViewNew;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private SportInfo oInfo;
        private MainWindow oMainWnd;

        public SportInfo Info
        {
            get { return oInfo; }
            set { oInfo = value; }
        }

        public MainWindow MainWnd
        {
            get { return oMainWnd; }
            set { oMainWnd = value; }
        }

        public NewForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tags as on the start page: the field id of a blank field, the full path of a template.
        /// </summary>
        private void NewForm_Load(object sender, EventArgs e)
        {
            foreach (FieldInfo oField in oInfo.Fields)
            {
                // Fields that have been replaced by another are not offered.
                if (oField.ReplacedId == -1)
                {
                    ListViewItem lvi = listViewNew.Items.Add(oField.Name);
                    lvi.Tag = oField.FieldId;
                }
            }

            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates);
            // If the folder is missing, only the blank fields are offered. Only the folder itself
            // is searched, not its subfolders.
            if (Directory.Exists(sPath))
            {
                foreach (FileInfo fi in new DirectoryInfo(sPath).GetFiles("*." + oInfo.FieldExtension))
                {
                    // A file named "Warm-up" with the field extension is shown as "Warm-up
                    // (template)".
                    ListViewItem lvi = listViewNew.Items.Add(Path.GetFileNameWithoutExtension(fi.Name) + " (template)");
                    lvi.Tag = fi.FullName;
                }
            }

            // The first entry is preselected so that Enter or OK works at once.
            if (listViewNew.Items.Count > 0)
                listViewNew.Items[0].Selected = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With nothing selected, for instance when the list is empty, OK does nothing and the
            // dialog stays open.
            if (listViewNew.SelectedItems.Count == 1)
            {
                // The controller comes from the main window, not from Info.
                StartPageForm.NewDrill(oMainWnd, oMainWnd.SportCtrl, listViewNew.SelectedItems[0]);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.listViewNew = new System.Windows.Forms.ListView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewNew
            // 
            this.listViewNew.HideSelection = false;
            this.listViewNew.Location = new System.Drawing.Point(12, 12);
            this.listViewNew.MultiSelect = false;
            this.listViewNew.Name = "listViewNew";
            this.listViewNew.Size = new System.Drawing.Size(360, 200);
            this.listViewNew.TabIndex = 0;
            this.listViewNew.View = System.Windows.Forms.View.List;
            this.listViewNew.DoubleClick += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(216, 224);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 224);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // NewForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 259);
            this.Controls.Add(this.listViewNew);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Drill";
            this.Load += new System.EventHandler(this.NewForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
