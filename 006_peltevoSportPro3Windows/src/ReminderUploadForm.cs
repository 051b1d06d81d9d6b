/*
 * Modal reminder whose Yes or No result comes from the Upload and Not Now buttons; Enter picks
 * Upload and Escape picks Not Now. However the form is closed, the setting is written as the
 * opposite of the checkbox.
 */
using System;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Reminds the user, after a save, that the drill can be uploaded to their Sportplan account.
    /// Upload closes with Yes, Not Now with No; "Do not show this again" clears the setting
    /// "ShowUploadToSportplanMessage" that decides whether the reminder is shown.
    /// </summary>
    public class ReminderUploadForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.CheckBox checkBoxDontShow;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Button buttonNotNow;

        public ReminderUploadForm()
        {
            InitializeComponent();
        }

        private void ReminderUploadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, including the title-bar button, so an unchecked box writes true
            // and keeps the reminder on.
            ApplicationSettings.SetValue("ShowUploadToSportplanMessage", !checkBoxDontShow.Checked);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.checkBoxDontShow = new System.Windows.Forms.CheckBox();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.buttonNotNow = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(360, 48);
            this.labelInfo.Text = "Your drill has been saved. Would you like to upload it to your Sportplan account now?";
            // 
            // checkBoxDontShow
            // 
            this.checkBoxDontShow.Location = new System.Drawing.Point(12, 68);
            this.checkBoxDontShow.Name = "checkBoxDontShow";
            this.checkBoxDontShow.Size = new System.Drawing.Size(360, 20);
            this.checkBoxDontShow.TabIndex = 2;
            this.checkBoxDontShow.Text = "Do not show this again";
            // 
            // buttonUpload
            // 
            this.buttonUpload.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonUpload.Location = new System.Drawing.Point(216, 100);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new System.Drawing.Size(75, 23);
            this.buttonUpload.TabIndex = 0;
            this.buttonUpload.Text = "&Upload";
            // 
            // buttonNotNow
            // 
            this.buttonNotNow.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonNotNow.Location = new System.Drawing.Point(297, 100);
            this.buttonNotNow.Name = "buttonNotNow";
            this.buttonNotNow.Size = new System.Drawing.Size(75, 23);
            this.buttonNotNow.TabIndex = 1;
            this.buttonNotNow.Text = "&Not Now";
            // 
            // ReminderUploadForm
            // 
            this.AcceptButton = this.buttonUpload;
            this.CancelButton = this.buttonNotNow;
            this.ClientSize = new System.Drawing.Size(384, 135);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.checkBoxDontShow);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.buttonNotNow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReminderUploadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upload to Sportplan";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReminderUploadForm_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
