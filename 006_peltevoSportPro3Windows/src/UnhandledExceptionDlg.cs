/*
 * Hooks both the Windows Forms thread-exception event and the application domain's
 * unhandled-exception event, and routes either to one method. That method logs the exception,
 * shows a modal crash dialog built in code, raises OnSendExceptionClick with the user's choices
 * and then restarts the program unless RestartApp is false. The report link raises
 * OnShowErrorReport while the dialog is still open. An instance must be created before the errors
 * it should catch, and each instance adds its own handlers.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Catches every exception the program does not handle (UI thread and other threads) and shows
    /// the crash dialog: the user may look at the report, give an e-mail address and choose to send
    /// it. What is done with the choice is left to OnSendExceptionClick.
    /// </summary>
    public class UnhandledExceptionDlg
    {
        public delegate void SendExceptionClickHandler(object sender, SendExceptionClickEventArgs e);

        /// <summary>
        /// Raised when the user closes the dialog.
        /// </summary>
        public event SendExceptionClickHandler OnSendExceptionClick;

        /// <summary>
        /// Raised when the user asks to see the report.
        /// </summary>
        public event SendExceptionClickHandler OnShowErrorReport;

        /// <summary>
        /// True by default, so the program restarts after the dialog unless a caller turns it off.
        /// </summary>
        private bool bRestartApp = true;
        // A second exception raised while the dialog is open (for example from painting) is not
        // shown again.
        private bool bShowing = false;

        public bool RestartApp
        {
            get { return bRestartApp; }
            set { bRestartApp = value; }
        }

        public UnhandledExceptionDlg()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        #region Event Handlers
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowUnhandledExceptionDlg(e.Exception);
        }

        /// <summary>
        /// ExceptionObject is typed object and need not be an Exception; anything else is wrapped
        /// in a new Exception carrying its string form.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception oException = e.ExceptionObject as Exception;
            if (oException == null)
                oException = new Exception(Convert.ToString(e.ExceptionObject));
            ShowUnhandledExceptionDlg(oException);
        }
        #endregion

        #region Private Methods
        private void ShowUnhandledExceptionDlg(Exception oException)
        {
            if (bShowing)
                return;
            bShowing = true;

            // Logged before any window is built, so the report is kept even if the dialog itself
            // fails.
            Logging.WriteToLog(oException.ToString());

            Form oForm = new Form();
            Label labelTitle = new Label();
            Label labelMessage = new Label();
            LinkLabel linkLabelReport = new LinkLabel();
            CheckBox checkBoxSend = new CheckBox();
            Label labelEmail = new Label();
            TextBox textBoxEmail = new TextBox();
            Button buttonClose = new Button();

            labelTitle.Location = new Point(12, 12);
            labelTitle.Size = new Size(400, 36);
            labelTitle.Text = Application.ProductName + " has encountered a problem and needs to close. We are sorry for the inconvenience.";

            labelMessage.Location = new Point(12, 52);
            labelMessage.Size = new Size(400, 48);
            labelMessage.Text = "Error: " + oException.Message;

            linkLabelReport.Location = new Point(12, 104);
            linkLabelReport.Size = new Size(400, 18);
            linkLabelReport.Text = "Click here to see the error report.";
            // The handler reads the check box and the e-mail box at click time, so the event gets
            // what the user has entered so far.
            linkLabelReport.LinkClicked += delegate(object sender, LinkLabelLinkClickedEventArgs e)
            {
                if (OnShowErrorReport != null)
                    OnShowErrorReport(this, new SendExceptionClickEventArgs(checkBoxSend.Checked, oException, textBoxEmail.Text.Trim()));
            };

            // Ticked by default, so closing without changes asks for the report to be sent.
            checkBoxSend.Checked = true;
            checkBoxSend.Location = new Point(12, 128);
            checkBoxSend.Size = new Size(400, 20);
            checkBoxSend.Text = "Send the error report to the vendor";

            labelEmail.Location = new Point(12, 156);
            labelEmail.Size = new Size(130, 20);
            labelEmail.Text = "Your e-mail (optional):";
            labelEmail.TextAlign = ContentAlignment.MiddleLeft;

            textBoxEmail.Location = new Point(146, 156);
            textBoxEmail.Size = new Size(266, 20);

            // Close is both the accept and the cancel button, so Enter and Esc also end the dialog
            // with OK.
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Location = new Point(337, 188);
            buttonClose.Size = new Size(75, 23);
            buttonClose.Text = "Close";

            oForm.AcceptButton = buttonClose;
            oForm.CancelButton = buttonClose;
            oForm.ClientSize = new Size(424, 223);
            oForm.Controls.AddRange(new Control[] { labelTitle, labelMessage, linkLabelReport, checkBoxSend, labelEmail, textBoxEmail, buttonClose });
            oForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            oForm.MaximizeBox = false;
            oForm.MinimizeBox = false;
            oForm.StartPosition = FormStartPosition.CenterScreen;
            oForm.Text = Application.ProductName;
            // ShowDialog below is called without an owner; TopMost keeps the dialog above the
            // program's other windows.
            oForm.TopMost = true;

            oForm.ShowDialog();

            // Read from the controls before Dispose, which frees them.
            SendExceptionClickEventArgs oArgs = new SendExceptionClickEventArgs(checkBoxSend.Checked, oException, textBoxEmail.Text.Trim());
            oForm.Dispose();

            // Raised after the dialog closes, whether or not the box is ticked; handlers read
            // SendExceptionClickEventArgs to decide.
            if (OnSendExceptionClick != null)
                OnSendExceptionClick(this, oArgs);

            if (bRestartApp)
                Application.Restart();

            // Cleared so a later exception shows the dialog again when the program keeps running.
            bShowing = false;
        }
        #endregion
    }
}
