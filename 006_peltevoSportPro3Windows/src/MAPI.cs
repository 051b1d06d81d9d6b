// A plain stand-in for the mail client that the program handed the message to through Simple MAPI
// (MAPISendMail). It sends nothing: it writes the message with its attachments as an unsent
// e-mail file (.eml, MIME) in the user's data folder, which any mail program opens for sending, and
// tells the user where the file is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Collects attachments, then writes one message holding them (see the note at the top).
    /// </summary>
    public class MAPI
    {
        private List<string> listAttachments = new List<string>();

        public void AddAttachment(string sPath)
        {
            listAttachments.Add(sPath);
        }

        /// <summary>
        /// Writes the message to "subject.eml" in the user data folder and shows its path.
        /// </summary>
        public void SendMailPopup(string sSubject, string sBody)
        {
            string sFolder = MainCtrl.Instance.SportCtrl.UserDataPath;
            string sName = sSubject;
            foreach (char c in Path.GetInvalidFileNameChars())
                sName = sName.Replace(c, '_');
            string sFile = Path.Combine(sFolder, sName + ".eml");

            try
            {
                File.WriteAllText(sFile, GetMessage(sSubject, sBody), Encoding.ASCII);
                MessageBox.Show("The e-mail has been saved as\n\n" + sFile + "\n\nOpen it with your mail program to send it.", Application.ProductName);
            }
            catch (Exception ex)
            {
                Logging.WriteToLog(ex.ToString());
                MessageBox.Show("The e-mail could not be saved as " + sFile + ".\n\nDetails: " + ex.Message, Application.ProductName);
            }
        }

        /// <summary>
        /// The message in MIME form: the body as UTF-8 text, each attachment in Base64. "X-Unsent"
        /// makes mail programs open it as a draft to send.
        /// </summary>
        private string GetMessage(string sSubject, string sBody)
        {
            string sBoundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            StringBuilder sb = new StringBuilder();

            sb.Append("X-Unsent: 1\r\n");
            sb.Append("To: \r\n");
            sb.Append("Subject: =?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(sSubject)) + "?=\r\n");
            sb.Append("Date: " + DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss ", System.Globalization.CultureInfo.InvariantCulture) + DateTime.Now.ToString("zzz").Replace(":", "") + "\r\n");
            sb.Append("MIME-Version: 1.0\r\n");
            sb.Append("Content-Type: multipart/mixed; boundary=\"" + sBoundary + "\"\r\n\r\n");

            sb.Append("--" + sBoundary + "\r\n");
            sb.Append("Content-Type: text/plain; charset=utf-8\r\n");
            sb.Append("Content-Transfer-Encoding: base64\r\n\r\n");
            sb.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(sBody), Base64FormattingOptions.InsertLineBreaks) + "\r\n");

            foreach (string sPath in listAttachments)
            {
                string sFileName = Path.GetFileName(sPath);
                sb.Append("--" + sBoundary + "\r\n");
                sb.Append("Content-Type: application/octet-stream; name=\"" + sFileName + "\"\r\n");
                sb.Append("Content-Transfer-Encoding: base64\r\n");
                sb.Append("Content-Disposition: attachment; filename=\"" + sFileName + "\"\r\n\r\n");
                sb.Append(Convert.ToBase64String(File.ReadAllBytes(sPath), Base64FormattingOptions.InsertLineBreaks) + "\r\n");
            }

            sb.Append("--" + sBoundary + "--\r\n");
            return sb.ToString();
        }
    }
}
