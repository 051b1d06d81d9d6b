using System;
using System.Drawing;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Help › About: the program's name, version and licence state. The caller sets the title.
    /// </summary>
    public class AboutForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelLicense;
        private System.Windows.Forms.Button buttonOK;
        private MainWindow oMainWnd;

        public MainWindow MainWnd
        {
            get { return oMainWnd; }
            set { oMainWnd = value; }
        }

        public AboutForm()
        {
            InitializeComponent();
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            // MainWnd must be set before the form is shown, because Load reads it without a null
            // check.
            AppInfoBase oAppInfo = oMainWnd.AppInfo;

            // The newline puts the version on a second line, and the 36-pixel-high label is sized
            // for two lines.
            labelName.Text = oMainWnd.SportCtrl.Info.Name + "\nVersion " + Application.ProductVersion;
            if (oAppInfo.IsEval())
            {
                labelLicense.Text = "Evaluation copy";
            }
            else
            {
                // A serial number is shown only for copies that are not evaluation copies.
                labelLicense.Text = "Licensed copy, serial number " + oAppInfo.GetLicenseKeySerial().ToString();
            }
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelLicense = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = global::peltevo.SportPro3.Windows.Properties.Resources.home_page_logo2;
            this.pictureBoxLogo.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(336, 80);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // labelName
            // 
            this.labelName.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.labelName.Location = new System.Drawing.Point(12, 100);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(336, 36);
            // 
            // labelLicense
            // 
            this.labelLicense.Location = new System.Drawing.Point(12, 140);
            this.labelLicense.Name = "labelLicense";
            this.labelLicense.Size = new System.Drawing.Size(336, 20);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(273, 168);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(360, 203);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelLicense);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
