/*
 * Collects the Sportplan account, title and category for a drill and runs the upload through
 * UploadProgressForm. The caller sets Info, Data, Filename, SelectColour and FieldPath before
 * showing it. Load fills the fields from the stored settings, the drill's name and the category
 * library. Upload stores the account again and passes the drill, a temporary folder and a fresh
 * GUID to the progress dialog. It judges the result only by the Status text, and on failure this
 * dialog stays open so the user can correct the entries and try again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// The login step of the upload to Sportplan: the account (stored in the settings
    /// "SportplanUser" and "SportplanPassword", which UploadProgressForm posts), the title and the
    /// category of the drill. Upload then opens UploadProgressForm, which exports the drill into the
    /// temporary folder and sends it to AppInfo.SportplanServer; OK is returned when the server
    /// accepted it.
    /// </summary>
    public class SportPlanUploadForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Compared after ToLower, so a Status of "Success" or "SUCCESS" also counts.
        /// </summary>
        private const String sUploadSuccess = "success";

        private System.Windows.Forms.Label labelUser;
        private System.Windows.Forms.TextBox textBoxUser;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonCancel;

        #region Public Properties
        private FieldInfo oFieldInfo;
        public FieldInfo Info
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        /// <summary>
        /// Must be set before Load, which reads its Categories to preselect the category.
        /// </summary>
        private FieldData oData;
        public FieldData Data
        {
            get { return oData; }
            set { oData = value; }
        }

        /// <summary>
        /// The drill's name, the default title.
        /// </summary>
        private string sFilename;
        public string Filename
        {
            get { return sFilename; }
            set { sFilename = value; }
        }

        /// <summary>
        /// Transparent unless the caller sets it; passed on unchanged to the progress dialog.
        /// </summary>
        private Color colourSelect = Color.Transparent;
        public Color SelectColour
        {
            get { return colourSelect; }
            set { colourSelect = value; }
        }

        /// <summary>
        /// The drill's file, uploaded as it is.
        /// </summary>
        private string sFieldPath;
        public string FieldPath
        {
            get { return sFieldPath; }
            set { sFieldPath = value; }
        }
        #endregion

        public SportPlanUploadForm()
        {
            InitializeComponent();
        }

        private void SportPlanUploadForm_Load(object sender, EventArgs e)
        {
            textBoxUser.Text = ApplicationSettings.GetValue("SportplanUser", "");
            textBoxPassword.Text = ApplicationSettings.GetValue("SportplanPassword", "");
            textBoxTitle.Text = sFilename;

            comboBoxCategory.DisplayMember = "Name";
            foreach (Category oCat in MainCtrl.Instance.AppInfo.CategoryLib)
            {
                comboBoxCategory.Items.Add(oCat);
                // The drill's own first category is chosen when the library holds it.
                if (oData.Categories.Count > 0 && oData.Categories[0].ID == oCat.ID)
                    comboBoxCategory.SelectedItem = oCat;
            }
            // With no match, the first entry is taken; with an empty library nothing is selected
            // and the upload gets CategoryID -1 below.
            if (comboBoxCategory.SelectedIndex < 0 && comboBoxCategory.Items.Count > 0)
                comboBoxCategory.SelectedIndex = 0;
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            // The account is saved before the upload starts, so it stays stored even if the upload
            // fails or is cancelled.
            ApplicationSettings.SetValue("SportplanUser", textBoxUser.Text.Trim());
            ApplicationSettings.SetValue("SportplanPassword", textBoxPassword.Text);

            // The exported files go to the temporary folder that MainWindow empties on exit.
            string sTempFolder = Path.Combine(Path.GetTempPath(), "spro.tmp");
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(sTempFolder);

            UploadProgressForm oUpload = new UploadProgressForm();
            oUpload.Info = oFieldInfo;
            oUpload.Data = oData;
            oUpload.SelectColour = colourSelect;
            // Filename receives the folder, not a file name.
            oUpload.Filename = sTempFolder;
            oUpload.Title = textBoxTitle.Text.Trim();
            oUpload.FullPath = sFieldPath;
            // A new GUID is made for each attempt, so a retry is sent under a different one.
            oUpload.GUID = Guid.NewGuid().ToString();
            oUpload.CategoryID = (comboBoxCategory.SelectedItem != null) ? ((Category)comboBoxCategory.SelectedItem).ID : -1;
            // The defaults of the animation export dialog.
            oUpload.Speed = 10;
            oUpload.IntroSeconds = 0.5f;
            // Modal: the code below runs only after the progress dialog has closed.
            oUpload.ShowDialog(this);

            if (oUpload.Status != null && oUpload.Status.ToLower() == sUploadSuccess)
            {
                MessageBox.Show(this, "The drill has been uploaded to your Sportplan account.", this.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // A null Status is shown as "cancelled"; the form stays open for another try.
                MessageBox.Show(this, "The drill could not be uploaded.\n\nDetails: " + (oUpload.Status ?? "cancelled"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.labelUser = new System.Windows.Forms.Label();
            this.textBoxUser = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUser
            // 
            this.labelUser.Location = new System.Drawing.Point(12, 12);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(80, 20);
            this.labelUser.Text = "User name";
            this.labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxUser
            // 
            this.textBoxUser.Location = new System.Drawing.Point(96, 12);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.Size = new System.Drawing.Size(236, 20);
            this.textBoxUser.TabIndex = 0;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(12, 40);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(80, 20);
            this.labelPassword.Text = "Password";
            this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(96, 40);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(236, 20);
            this.textBoxPassword.TabIndex = 1;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelTitle
            // 
            this.labelTitle.Location = new System.Drawing.Point(12, 76);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(80, 20);
            this.labelTitle.Text = "Title";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(96, 76);
            this.textBoxTitle.MaxLength = 150;
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(236, 20);
            this.textBoxTitle.TabIndex = 2;
            // 
            // labelCategory
            // 
            this.labelCategory.Location = new System.Drawing.Point(12, 104);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Size = new System.Drawing.Size(80, 20);
            this.labelCategory.Text = "Category";
            this.labelCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.Location = new System.Drawing.Point(96, 104);
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Size = new System.Drawing.Size(236, 21);
            this.comboBoxCategory.TabIndex = 3;
            // 
            // buttonUpload
            // 
            this.buttonUpload.Location = new System.Drawing.Point(176, 140);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(75, 23);
            this.buttonUpload.TabIndex = 4;
            this.buttonUpload.Text = "&Upload";
            this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(257, 140);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            // 
            // SportPlanUploadForm
            // 
            this.AcceptButton = this.buttonUpload;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(344, 175);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelCategory);
            this.Controls.Add(this.comboBoxCategory);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SportPlanUploadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upload to Sportplan";
            this.Load += new System.EventHandler(this.SportPlanUploadForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
