using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Shown at start while no valid licence key is stored: the evaluation picture
    /// (AppInfo.EvalImage), the days left, a field for a licence key and Buy Now. Continue (OK) goes
    /// on in evaluation and is only offered while days are left; Cancel quits (the caller exits).
    /// A key is stored only when AppInfo's licence check accepts it.
    /// </summary>
    public class EvaluationForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBoxEval;
        private System.Windows.Forms.Label labelDays;
        private System.Windows.Forms.Label labelKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.Button buttonEnterKey;
        private System.Windows.Forms.Button buttonBuyNow;
        private System.Windows.Forms.Button buttonContinue;
        private System.Windows.Forms.Button buttonCancel;
        private MainWindow oMainWnd;

        public MainWindow MainWnd
        {
            get { return oMainWnd; }
            set { oMainWnd = value; }
        }

        public EvaluationForm()
        {
            InitializeComponent();
        }

        private void EvaluationForm_Load(object sender, EventArgs e)
        {
            AppInfoBase oAppInfo = oMainWnd.AppInfo;
            this.Text = oMainWnd.SportCtrl.Info.Name + " - Evaluation";

            Stream oStream = Assembly.GetEntryAssembly().GetManifestResourceStream(oAppInfo.EvalImage);
            if (oStream != null)
            {
                pictureBoxEval.Image = Image.FromStream(oStream);
            }
            ShowDaysLeft();
        }

        /// <summary>
        /// Continue is offered only while evaluation days are left.
        /// </summary>
        private void ShowDaysLeft()
        {
            AppInfoBase oAppInfo = oMainWnd.AppInfo;
            buttonContinue.Enabled = oAppInfo.CheckEval();

            if (buttonContinue.Enabled)
            {
                // The day of first use counts as day 1 and the last allowed day is NumberDays, so
                // that day still counts as one day left.
                int iDaysLeft = oAppInfo.NumberDays - oAppInfo.GetDemoDays() + 1;
                labelDays.Text = "You have " + iDaysLeft.ToString() + " day" + (iDaysLeft == 1 ? "" : "s") + " left to evaluate " + oMainWnd.SportCtrl.Info.Name + ".";
            }
            else
            {
                labelDays.Text = "The evaluation period of " + oMainWnd.SportCtrl.Info.Name + " has ended. Please buy a licence to go on using it.";
            }
        }

        /// <summary>
        /// The key is checked by AppInfo (full key, then trial key) and stored only when accepted.
        /// </summary>
        private void buttonEnterKey_Click(object sender, EventArgs e)
        {
            AppInfoBase oAppInfo = oMainWnd.AppInfo;
            string sKey = textBoxKey.Text.Trim();

            if (oAppInfo.CheckLicenseKey(sKey))
            {
                ApplicationSettings.SetValue("License-Key", sKey);
                MessageBox.Show(this, "Thank you, the licence key has been accepted.", this.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (oAppInfo.IsLicenseKeyTrial(sKey))
            {
                // A trial key lengthens the evaluation period (AppInfo.NumberDays).
                ApplicationSettings.SetValue("License-Key-Trial", sKey);
                oAppInfo.LicenseKeyTrial = sKey;
                ShowDaysLeft();
            }
            else
            {
                MessageBox.Show(this, "The licence key is not valid.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonBuyNow_Click(object sender, EventArgs e)
        {
            ProcessURL.OpenURL(oMainWnd.AppInfo.BuyNow);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.pictureBoxEval = new System.Windows.Forms.PictureBox();
            this.labelDays = new System.Windows.Forms.Label();
            this.labelKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.buttonEnterKey = new System.Windows.Forms.Button();
            this.buttonBuyNow = new System.Windows.Forms.Button();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pictureBoxEval
            // 
            this.pictureBoxEval.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxEval.Name = "pictureBoxEval";
            this.pictureBoxEval.Size = new System.Drawing.Size(400, 150);
            this.pictureBoxEval.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // labelDays
            // 
            this.labelDays.Location = new System.Drawing.Point(12, 170);
            this.labelDays.Name = "labelDays";
            this.labelDays.Size = new System.Drawing.Size(400, 32);
            // 
            // labelKey
            // 
            this.labelKey.Location = new System.Drawing.Point(12, 208);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(72, 20);
            this.labelKey.Text = "Licence key";
            this.labelKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxKey
            // 
            this.textBoxKey.Location = new System.Drawing.Point(88, 208);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(243, 20);
            this.textBoxKey.TabIndex = 0;
            // 
            // buttonEnterKey
            // 
            this.buttonEnterKey.Location = new System.Drawing.Point(337, 206);
            this.buttonEnterKey.Name = "buttonEnterKey";
            this.buttonEnterKey.Size = new System.Drawing.Size(75, 23);
            this.buttonEnterKey.TabIndex = 1;
            this.buttonEnterKey.Text = "&Enter Key";
            this.buttonEnterKey.Click += new System.EventHandler(this.buttonEnterKey_Click);
            // 
            // buttonBuyNow
            // 
            this.buttonBuyNow.Location = new System.Drawing.Point(12, 244);
            this.buttonBuyNow.Name = "buttonBuyNow";
            this.buttonBuyNow.Size = new System.Drawing.Size(75, 23);
            this.buttonBuyNow.TabIndex = 2;
            this.buttonBuyNow.Text = "&Buy Now";
            this.buttonBuyNow.Click += new System.EventHandler(this.buttonBuyNow_Click);
            // 
            // buttonContinue
            // 
            this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonContinue.Location = new System.Drawing.Point(256, 244);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(75, 23);
            this.buttonContinue.TabIndex = 3;
            this.buttonContinue.Text = "&Continue";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(337, 244);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            // 
            // EvaluationForm
            // 
            this.AcceptButton = this.buttonContinue;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(424, 279);
            this.Controls.Add(this.pictureBoxEval);
            this.Controls.Add(this.labelDays);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.buttonEnterKey);
            this.Controls.Add(this.buttonBuyNow);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EvaluationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.EvaluationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
