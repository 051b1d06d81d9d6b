/*
 * A small dialog that asks for a template name and saves the document's field data as a file of
 * that name in the user's Templates folder. The file extension comes from SportCtrl. The caller
 * must set Document and SportCtrl before OK is pressed, since the OK handler dereferences both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
	public class SaveTemplateForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Only its Data is used, as the content written to the template file.
        /// </summary>
        private SportDocDrill oDocument;
        private SportController oSportCtrl;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SaveTemplateForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(160, 48);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(248, 48);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(72, 16);
            this.textBoxName.MaxLength = 150;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(248, 20);
            this.textBoxName.TabIndex = 7;
            this.textBoxName.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SaveTemplateForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            // Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
            this.Text = "Save Template";
            this.ClientSize = new System.Drawing.Size(330, 80);
            this.ControlBox = false;
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveTemplateForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.SaveTemplateForm_Load);
            this.ResumeLayout(false);
        }

        public SportDocDrill Document
        {
            get
            {
                return oDocument;
            }
            set
            {
                oDocument = value;
            }
        }

        public SportController SportCtrl
        {
            get
            {
                return oSportCtrl;
            }
            set
            {
                oSportCtrl = value;
            }
        }


		public SaveTemplateForm() : base()
        {
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Names that are blank, all whitespace, or that contain characters invalid in a file
            // name are rejected, and the dialog stays open for another try.
            if (textBoxName.Text.Trim().Length == 0 || textBoxName.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(this, "Please enter a valid template name.", Text);
                return;
            }

            DialogResult = DialogResult.OK;

            string sPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Templates);
            // The Templates folder is created first if it is missing, so the save has a directory
            // to write into.
            if (!Directory.Exists(sPath)) Directory.CreateDirectory(sPath);

            // The untrimmed name is used, e.g. "Drill A" becomes "Drill A." plus the field
            // extension inside the Templates folder.
            sPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Templates) +  Path.DirectorySeparatorChar + textBoxName.Text  + "." + SportCtrl.Info.FieldExtension;
            oDocument.Data.Save(sPath);
            Close();
        }

        private void SaveTemplateForm_Load(object sender, EventArgs e)
        {

        }
	}
}
