/*
 * Holds the URL set by the caller in a read-only box next to a Copy button and an OK button; Enter
 * and Escape both close the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Shows an address that could not be opened, so the user can copy it into a browser.
    /// </summary>
    public class ShowURLForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.TextBox textBoxURL;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.Button buttonOK;

        public string URL
        {
            get { return textBoxURL.Text; }
            set { textBoxURL.Text = value; }
        }

        public ShowURLForm()
        {
            InitializeComponent();
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects an empty string, so nothing is copied when no URL was set.
            if (textBoxURL.Text.Length > 0)
                Clipboard.SetText(textBoxURL.Text);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(400, 20);
            this.labelInfo.Text = "The address could not be opened. Please copy it into your web browser:";
            // 
            // textBoxURL
            // 
            this.textBoxURL.Location = new System.Drawing.Point(12, 32);
            this.textBoxURL.Name = "textBoxURL";
            this.textBoxURL.ReadOnly = true;
            this.textBoxURL.Size = new System.Drawing.Size(400, 20);
            this.textBoxURL.TabIndex = 0;
            // 
            // buttonCopy
            // 
            this.buttonCopy.Location = new System.Drawing.Point(256, 64);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(75, 23);
            this.buttonCopy.TabIndex = 1;
            this.buttonCopy.Text = "&Copy";
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(337, 64);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            // 
            // ShowURLForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(424, 99);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.textBoxURL);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowURLForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Web Address";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
