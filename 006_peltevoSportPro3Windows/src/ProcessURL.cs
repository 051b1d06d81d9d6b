/*
 * Passes a URL to Process.Start through a ProcessStartInfo, and if that throws, shows the address
 * in a modal ShowURLForm instead.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    public class ProcessURL
    {
        public static void OpenURL(string url)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(url);
                System.Diagnostics.Process.Start(sInfo);
            }
            catch 
            {
                // The bare catch handles any exception from starting the process, so a failed
                // launch still shows the user the address.
                ShowURLForm form = new ShowURLForm { URL = url };
                form.ShowDialog();
            }
        }
    }

}
