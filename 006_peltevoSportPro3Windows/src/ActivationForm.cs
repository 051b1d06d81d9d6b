using System;
using System.Drawing;
using System.Windows.Forms;
using Infralution.Licensing;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Shown at start when the stored licence key is valid but not yet activated. Activate asks the
    /// activation server through AppInfo.Activation and stores the activation it returns (setting
    /// "ActivationInfo"), then closes with OK. Later closes with Cancel; the caller then lets the
    /// program run only while the activation grace period lasts.
    /// </summary>
    public class ActivationForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.Button buttonActivate;
        private System.Windows.Forms.Button buttonLater;
        private MainWindow oMainWnd;

        public MainWindow MainWnd
        {
            get { return oMainWnd; }
            set { oMainWnd = value; }
        }

        public ActivationForm()
        {
            InitializeComponent();
        }

        private void ActivationForm_Load(object sender, EventArgs e)
        {
            // MainWnd must be set before the form is shown, because Load uses it without a null
            // check.
            AppInfoBase oAppInfo = oMainWnd.AppInfo;
            this.Text = oMainWnd.SportCtrl.Info.Name + " - Activation";
            // Read-only here and filled from the stored "License-Key" setting; it is empty when no
            // key is stored.
            textBoxKey.Text = ApplicationSettings.GetValue("License-Key", "");

            if (oAppInfo.CheckActivationTime())
            {
                // Today counts as a day left: with NumberDays 30 and GetActivationDays() returning
                // 30, the text reads "1 day".
                int iDaysLeft = oAppInfo.NumberDays - oAppInfo.GetActivationDays() + 1;
                labelInfo.Text = "Your copy of " + oMainWnd.SportCtrl.Info.Name + " must be activated over the internet. You have " + iDaysLeft.ToString() + " day" + (iDaysLeft == 1 ? "" : "s") + " left to activate it.";
            }
            else
            {
                labelInfo.Text = "The activation period has ended. Your copy of " + oMainWnd.SportCtrl.Info.Name + " must be activated over the internet to go on using it.";
            }
        }

        private void buttonActivate_Click(object sender, EventArgs e)
        {
            AppInfoBase oAppInfo = oMainWnd.AppInfo;
            AuthenticatedLicense oLicense = null;

            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Any exception is logged and treated like a null result, so the user sees the
                // warning instead of a crash.
                oLicense = oAppInfo.Activation(textBoxKey.Text);
            }
            catch (Exception ex)
            {
                Logging.WriteToLog(ex.ToString());
            }
            // Done after the try so a failed activation does not leave the wait cursor showing.
            this.Cursor = Cursors.Default;

            if (oLicense != null)
            {
                string sActivation = oAppInfo.LicenseProvider.WriteLicenseToString(oLicense);
                ApplicationSettings.SetValue("ActivationInfo", sActivation);
                // The saved string also goes to AuthenticateKey so the running AppInfo matches
                // what was stored.
                oAppInfo.AuthenticateKey = sActivation;
                MessageBox.Show(this, "Thank you, " + oMainWnd.SportCtrl.Info.Name + " has been activated.", this.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(this, "The licence could not be activated. Please check your internet connection and try again later.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.buttonLater = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(400, 48);
            // 
            // labelKey
            // 
            this.labelKey.Location = new System.Drawing.Point(12, 68);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(72, 20);
            this.labelKey.Text = "Licence key";
            this.labelKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxKey
            // 
            this.textBoxKey.Location = new System.Drawing.Point(88, 68);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.ReadOnly = true;
            this.textBoxKey.Size = new System.Drawing.Size(324, 20);
            // 
            // buttonActivate
            // 
            this.buttonActivate.Location = new System.Drawing.Point(256, 104);
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.Size = new System.Drawing.Size(75, 23);
            this.buttonActivate.TabIndex = 0;
            this.buttonActivate.Text = "&Activate";
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // buttonLater
            // 
            this.buttonLater.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonLater.Location = new System.Drawing.Point(337, 104);
            this.buttonLater.Name = "buttonLater";
            this.buttonLater.Size = new System.Drawing.Size(75, 23);
            this.buttonLater.TabIndex = 1;
            this.buttonLater.Text = "&Later";
            // 
            // ActivationForm
            // 
            this.AcceptButton = this.buttonActivate;
            this.CancelButton = this.buttonLater;
            this.ClientSize = new System.Drawing.Size(424, 139);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonLater);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.ActivationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
