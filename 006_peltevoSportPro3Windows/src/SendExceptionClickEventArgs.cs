/*
 * Event data whose three values are set once by the constructor and then only read through getter
 * properties, so a handler sees exactly what the raiser passed in.
 */
using System;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// What the user chose in the crash dialog, with the exception it reports.
    /// </summary>
    public class SendExceptionClickEventArgs : EventArgs
    {
        private bool bSendExceptionDetails;
        private Exception oUnhandledException;
        private string sEmail;

        public bool SendExceptionDetails { get { return bSendExceptionDetails; } }
        public Exception UnhandledException { get { return oUnhandledException; } }
        public string Email { get { return sEmail; } }

        /// <summary>
        /// Each argument is stored as given, without checks, so UnhandledException or Email is null
        /// whenever the caller passes null.
        /// </summary>
        public SendExceptionClickEventArgs(bool bSendDetails, Exception oException, string sUserEmail)
        {
            bSendExceptionDetails = bSendDetails;
            oUnhandledException = oException;
            sEmail = sUserEmail;
        }
    }
}
