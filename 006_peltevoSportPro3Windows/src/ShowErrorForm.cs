/*
 * Holds the text set through ErrorReport in a read-only, unwrapped, scrolling box with a Copy
 * button. Close, Enter and Escape all end the dialog with OK.
 */
using System;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Shows the text of an error report, as it would be sent, so the user can read or copy it.
    /// </summary>
    public class ShowErrorForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBoxReport;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.Button buttonClose;

        public string ErrorReport
        {
            get { return textBoxReport.Text; }
            set { textBoxReport.Text = value; }
        }

        public ShowErrorForm()
        {
            InitializeComponent();
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so an empty report copies nothing.
            if (textBoxReport.Text.Length > 0)
                Clipboard.SetText(textBoxReport.Text);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.textBoxReport = new System.Windows.Forms.TextBox();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxReport
            // 
            this.textBoxReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxReport.Location = new System.Drawing.Point(12, 12);
            this.textBoxReport.Multiline = true;
            this.textBoxReport.Name = "textBoxReport";
            this.textBoxReport.ReadOnly = true;
            this.textBoxReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxReport.Size = new System.Drawing.Size(480, 300);
            this.textBoxReport.TabIndex = 0;
            this.textBoxReport.WordWrap = false;
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopy.Location = new System.Drawing.Point(336, 324);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(75, 23);
            this.buttonCopy.TabIndex = 1;
            this.buttonCopy.Text = "&Copy";
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(417, 324);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Close";
            // 
            // ShowErrorForm
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(504, 359);
            this.Controls.Add(this.textBoxReport);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.buttonClose);
            this.MinimizeBox = false;
            this.Name = "ShowErrorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error Report";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
