using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Printing and exports: page setup, print preview and print of a drill and of the start page's
    /// print list, PDF/HTML/image export, Flash export sent by e-mail, and the batch export that
    /// stays closed without a Pro licence. Each test method below runs on the edition's UI thread
    /// through ProgramHarness; printing goes to a virtual printer (a CUPS queue writing PostScript
    /// into a file), as the page setup and print dialogs need an installed printer.
    /// </summary>
    public class JobsPrintTests : IClassFixture<JobsPrintTests.Printer>
    {
        #region Virtual printer and helpers
        /// <summary>
        /// A private CUPS scheduler (needs the cups package) on a socket of its own, with one default
        /// PostScript queue whose device is the file Output; CUPS_SERVER points the program at it.
        /// </summary>
        public sealed class Printer : IDisposable
        {
            private readonly string sDir = Path.Combine(Path.GetTempPath(), "sp3-printer-" + Guid.NewGuid().ToString("N"));
            private readonly Process oCupsd;
            public readonly string Output;

            public Printer()
            {
                Directory.CreateDirectory(sDir);
                foreach (string sSub in new string[] { "spool", "cache", "state", "tmp", "log", "ppd" })
                    Directory.CreateDirectory(Path.Combine(sDir, sSub));
                Process.Start("chmod", "-R a+rwx " + sDir).WaitForExit();
                Output = Path.Combine(sDir, "printed.ps");
                string sSocket = Path.Combine(sDir, "cups.sock");
                File.WriteAllText(Path.Combine(sDir, "cupsd.conf"), "Listen " + sSocket + "\nBrowsing Off\nWebInterface No\n"
                    + "<Location />\nOrder allow,deny\nAllow all\n</Location>\n<Policy default>\n<Limit All>\nOrder deny,allow\n</Limit>\n</Policy>\n");
                File.WriteAllText(Path.Combine(sDir, "cups-files.conf"), "ServerRoot " + sDir + "\nRequestRoot " + sDir + "/spool\nCacheDir " + sDir + "/cache\n"
                    + "StateDir " + sDir + "/state\nTempDir " + sDir + "/tmp\nErrorLog " + sDir + "/log/error_log\nFileDevice Yes\nUser lp\nGroup lp\n");
                oCupsd = Process.Start(new ProcessStartInfo("cupsd", "-f -c " + sDir + "/cupsd.conf -s " + sDir + "/cups-files.conf") { UseShellExecute = false });
                Environment.SetEnvironmentVariable("CUPS_SERVER", sSocket);
                for (int i = 0; i < 50 && !File.Exists(sSocket); i++)
                    Thread.Sleep(100);
                Process oAdmin = Process.Start(new ProcessStartInfo("lpadmin", "-p SportPro3Test -E -v file://" + Output + " -m drv:///sample.drv/generic.ppd -o PageSize=Letter") { UseShellExecute = false });
                oAdmin.WaitForExit();
                Process.Start(new ProcessStartInfo("lpadmin", "-d SportPro3Test") { UseShellExecute = false }).WaitForExit();
                Assert.True(oAdmin.ExitCode == 0, "no virtual printer: the tests of printing need CUPS (cupsd, lpadmin)");
            }

            /// <summary>
            /// The PostScript printed since the last call, once the queue has written it.
            /// </summary>
            public string TakePrinted()
            {
                for (int i = 0; i < 300 && !(File.Exists(Output) && File.ReadAllText(Output).Contains("%%EOF")); i++)
                    Thread.Sleep(100);
                string sPrinted = File.Exists(Output) ? File.ReadAllText(Output) : "";
                File.Delete(Output);
                return sPrinted;
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("CUPS_SERVER", null);
                oCupsd.Kill();
                oCupsd.WaitForExit();
                try { Directory.Delete(sDir, true); } catch (IOException) { }
            }
        }

        private readonly Printer oPrinter;

        public JobsPrintTests(Printer oPrinter)
        {
            this.oPrinter = oPrinter;
        }

        private static SportDocDrill ActiveDrill(MainWindow oMain)
        {
            return (SportDocDrill)((DockDocument)oMain.DockingPanel.ActiveTabbedDocument).Document;
        }

        /// <summary>
        /// File › New on the first blank field, a red and a blue player dropped on it, saved as
        /// sFile and opened from there as the user would; returns the opened drill.
        /// </summary>
        private static SportDocDrill OpenNewDrill(MainWindow oMain, string sFile)
        {
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is NewForm))
                    return false;
                oForm.AcceptButton.PerformClick();
                return true;
            });
            oMain.New();
            SportDocDrill oDrill = ActiveDrill(oMain);
            oDrill.View.View_AddFieldItem(oDrill.Data.Images.GetByName("Red Player").Id, new FieldPoint(150, 200), false);
            oDrill.View.View_AddFieldItem(oDrill.Data.Images.GetByName("Blue Player").Id, new FieldPoint(450, 250), false);
            oDrill.Data.FieldHeader.Comments = "Two players";
            Assert.True(oDrill.Data.Save(sFile));
            oMain.ProcessFileOpen(sFile);
            return ActiveDrill(oMain);
        }

        /// <summary>
        /// Clicks a SandBar menu or toolbar item of oOwner (a private field) as the user does, through
        /// the menu entry that shows it.
        /// </summary>
        private static void Click(object oOwner, string sItem)
        {
            ((ToolStripItem)Views(Field(oOwner, sItem))[0]).PerformClick();
        }

        private static IList Views(object oItem)
        {
            return (IList)typeof(TD.SandBar.ToolbarItemBase).GetField("alViews", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oItem);
        }

        private static object Field(object oOwner, string sName)
        {
            return oOwner.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oOwner);
        }

        /// <summary>
        /// A mouse click on a button or check button.
        /// </summary>
        private static void ClickControl(Control oControl)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oControl, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Presses (later, on the UI thread) the button of oForm whose text is sText.
        /// </summary>
        private static bool Press(Control oRoot, string sText)
        {
            foreach (Control oControl in oRoot.Controls)
            {
                if (oControl is ButtonBase && oControl.Text.Replace("&", "") == sText && oControl.Visible)
                {
                    oRoot.BeginInvoke((MethodInvoker)delegate() { ClickControl(oControl); });
                    return true;
                }
                if (Press(oControl, sText))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The print dialog, the preview (its page count kept in aiPages, then printed) and the
        /// message boxes answered as a user printing would.
        /// </summary>
        private static void AnswerPrinting(int[] aiPages)
        {
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (oForm is PrintPreviewForm && aiPages[0] == 0)
                {
                    aiPages[0] = ((fyiReporting.RdlViewer.RdlViewer)Field(oForm, "rdlViewer1")).PageCount;
                    oForm.BeginInvoke((MethodInvoker)delegate() { ((PrintPreviewForm)oForm).Print(); oForm.Close(); });
                }
                else if (oForm.GetType().Name != "PrintPreviewForm" && oForm.AcceptButton != null && oForm.Text == "Print")
                    Press(oForm, ((Control)oForm.AcceptButton).Text.Replace("&", ""));
                return false;
            });
        }
        #endregion

        #region 18. Page setup, print preview, print
        /// <summary>
        /// File › Page Setup: the top layout button, OK; File › Print Preview; File › Print, OK in
        /// the print dialog. Returns the drill's vertical position, whether it is dirty and the
        /// preview's page count.
        /// </summary>
        public static int[] PageSetupPreviewPrint(MainWindow oMain)
        {
            string sFile = Path.Combine(Path.GetTempPath(), "sp3-print-" + Guid.NewGuid().ToString("N") + ".spf");
            SportDocDrill oDrill = OpenNewDrill(oMain, sFile);
            int[] aiResult = new int[3];
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is PrintWithPreview))
                    return false;
                ClickControl((Control)Field(oForm, "navigationButtonLayout1"));
                aiResult[2] = 10 + ((PrintWithPreview)oForm).Data.FieldHeader.VertPos;
                oForm.AcceptButton.PerformClick();
                aiResult[2] += 100 * (int)oForm.DialogResult;
                return true;
            });
            Click(oMain, "menuButtonItemPageSetup");
            aiResult[0] = oDrill.Data.FieldHeader.VertPos;
            aiResult[1] = oDrill.IsDirty ? 1 : 0;

            int[] aiPages = new int[1];
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is PrintPreviewForm))
                    return false;
                aiPages[0] = ((fyiReporting.RdlViewer.RdlViewer)Field(oForm, "rdlViewer1")).PageCount;
                oForm.Close();
                return true;
            });
            Click(oMain, "menuButtonItemPrintPreview");
            aiResult[2] += 1000 * aiPages[0];

            AnswerPrinting(new int[1]);
            Click(oMain, "menuButtonItemPrint");
            File.Delete(sFile);
            return aiResult;
        }

        [Fact]
        public void PageSetupPreviewAndPrintDrill()
        {
            int[] aiResult = ProgramHarness.Run<int[]>("SoccerPro.exe", typeof(JobsPrintTests), "PageSetupPreviewPrint");
            string sPrinted = oPrinter.TakePrinted();

            Assert.Equal(new int[] { 0, 1, 1 }, aiResult);
            Assert.StartsWith("%!PS", sPrinted);
            Assert.Contains("%%Pages: 1", sPrinted);
        }
        #endregion
    }
}
