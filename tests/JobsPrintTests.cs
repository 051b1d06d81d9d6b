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
        /// Started by the tests that print or lay out pages (the page settings need a printer).
        /// </summary>
        public sealed class Printer : IDisposable
        {
            private readonly string sDir = Path.Combine(Path.GetTempPath(), "sp3-printer-" + Guid.NewGuid().ToString("N"));
            private Process oCupsd;
            public string Output;

            /// <summary>
            /// Starts the scheduler and the queue, once.
            /// </summary>
            public void Start()
            {
                if (oCupsd != null)
                    return;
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
                if (oCupsd == null)
                    return;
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
        /// the menu entry that shows it (not an emptied one left from an earlier menu merge).
        /// </summary>
        private static void Click(object oOwner, string sItem)
        {
            foreach (ToolStripItem oView in Views(Field(oOwner, sItem)))
                if (oView.Text != "")
                {
                    oView.PerformClick();
                    return;
                }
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
        /// File › Page Setup: the middle layout button (the drill in the page's second half), OK;
        /// File › Print Preview; File › Print, OK in the print dialog. Returns the drill's vertical
        /// position, whether it is dirty and the preview's page count.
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
                ClickControl((Control)Field(oForm, "navigationButtonLayout2"));
                oForm.AcceptButton.PerformClick();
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
            aiResult[2] = aiPages[0];

            AnswerPrinting(new int[1]);
            Click(oMain, "menuButtonItemPrint");
            File.Delete(sFile);
            return aiResult;
        }

        [Fact]
        public void PageSetupPreviewAndPrintDrill()
        {
            oPrinter.Start();
            int[] aiResult = ProgramHarness.Run<int[]>("SoccerPro.exe", typeof(JobsPrintTests), "PageSetupPreviewPrint");
            string sPrinted = oPrinter.TakePrinted();

            Assert.Equal(new int[] { 2, 1, 1 }, aiResult);
            Assert.StartsWith("%!PS", sPrinted);
            Assert.Contains("%%Pages: 1", sPrinted);
            // Printed where Page Setup put it: the drawing (y from the paper's foot) reaches below
            // the paper's middle.
            string[] asLines = sPrinted.Split('\n');
            string[] asMedia = Array.Find(asLines, s => s.StartsWith("%%DocumentMedia:")).Split(' ');
            string[] asBox = Array.Find(asLines, s => s.StartsWith("%%PageBoundingBox:")).Split(' ');
            Assert.True(int.Parse(asBox[2]) < int.Parse(asMedia[3]) / 2, string.Join(" ", asBox));
        }
        #endregion

        #region 19. Print several drills from the start page library
        /// <summary>
        /// Two drills opened (so listed under Most Recently Used), both ticked in the start page's
        /// library, Print under the Print List, Print in the preview, OK. Returns the print list's
        /// and the preview's counts.
        /// </summary>
        public static int[] PrintList(MainWindow oMain)
        {
            string[] asFiles = new string[2];
            for (int i = 0; i < 2; i++)
            {
                asFiles[i] = Path.Combine(Path.GetTempPath(), "sp3-list-" + Guid.NewGuid().ToString("N") + ".spf");
                OpenNewDrill(oMain, asFiles[i]);
            }
            StartPageForm oStart = ((SportDocStart)Field(oMain, "oStartPage")).StartForm;
            oStart.Activate();
            oStart.UpdateWindow();
            ListView oLibrary = (ListView)Field(oStart, "listViewOpen");
            for (int i = 0; i < 300 && (oLibrary.Items.Count < 2 || ((System.ComponentModel.BackgroundWorker)Field(oStart, "backgroundWorkerLibrary")).IsBusy); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            foreach (ListViewItem oItem in oLibrary.Items)
                oItem.Checked = true;

            int[] aiPages = new int[1];
            AnswerPrinting(aiPages);
            ClickControl((Control)Field(oStart, "kryptonButtonPrint"));
            foreach (string sFile in asFiles)
                File.Delete(sFile);
            return new int[] { ((ListView)Field(oStart, "listViewPrint")).Items.Count, aiPages[0] };
        }

        [Fact]
        public void PrintListPrintsOnePagePerDrill()
        {
            oPrinter.Start();
            int[] aiResult = ProgramHarness.Run<int[]>("SoccerPro.exe", typeof(JobsPrintTests), "PrintList");
            string sPrinted = oPrinter.TakePrinted();

            Assert.Equal(new int[] { 2, 2 }, aiResult);
            Assert.Contains("%%Pages: 2", sPrinted);
            // The two drills are alike, so the second page is drawn where the first is.
            string[] asBoxes = Array.FindAll(sPrinted.Split('\n'), s => s.StartsWith("%%PageBoundingBox:"));
            int iHalf = asBoxes.Length / 2;
            Assert.True(iHalf > 0);
            Assert.Equal(string.Join("|", asBoxes, 0, iHalf), string.Join("|", asBoxes, iHalf, iHalf));
        }
        #endregion

        #region 20. Export to PDF, HTML and image
        /// <summary>
        /// File › Export › PDF, HTML and Image, each with the file name the save dialog gives.
        /// Returns the PDF, the HTML, the image's size and the field's size.
        /// </summary>
        public static string[] ExportDocuments(MainWindow oMain)
        {
            string sBase = Path.Combine(Path.GetTempPath(), "sp3-export-" + Guid.NewGuid().ToString("N"));
            SportDocDrill oDrill = OpenNewDrill(oMain, sBase + ".spf");
            // Page Setup's top position: the picture above the comments (the default, the whole
            // page, has no comments).
            oDrill.Data.FieldHeader.VertPos = 0;
            oDrill.View.Export(sBase + ".pdf", "pdf");
            oDrill.View.Export(sBase + ".html", "html");
            oDrill.View.ExportImage(sBase + ".png");
            string[] asResult = new string[] { File.ReadAllText(sBase + ".pdf", Encoding.ASCII), File.ReadAllText(sBase + ".html"), "", "" };
            using (System.Drawing.Image oImage = System.Drawing.Image.FromFile(sBase + ".png"))
                asResult[2] = oImage.Width + "x" + oImage.Height;
            asResult[3] = Math.Round(3 * oDrill.FieldInfo.FieldSize.Width) + "x" + Math.Round(3 * oDrill.FieldInfo.FieldSize.Height);
            foreach (string sExt in new string[] { ".spf", ".pdf", ".html", ".png" })
                File.Delete(sBase + sExt);
            return asResult;
        }

        [Fact]
        public void ExportPdfHtmlAndImage()
        {
            oPrinter.Start();
            string[] asResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsPrintTests), "ExportDocuments");

            Assert.StartsWith("%PDF-", asResult[0]);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(asResult[0], @"/Type\s*/Page\b"));
            Assert.Contains("src=\"data:image/png;base64,", asResult[1]);
            Assert.Contains("Two players", asResult[1]);
            Assert.Equal(asResult[3], asResult[2]);
        }
        #endregion

        #region 21. Export the animation and send it by e-mail
        /// <summary>
        /// File › Export › Flash, Export To Email in the export window, OK on the message. Returns
        /// the .swf's first bytes, the companion page and the e-mail written for the mail program.
        /// </summary>
        public static string[] ExportFlashByEmail(MainWindow oMain)
        {
            string sBase = Path.Combine(Path.GetTempPath(), "sp3-flash-" + Guid.NewGuid().ToString("N"));
            SportDocDrill oDrill = OpenNewDrill(oMain, sBase + ".spf");
            int[] aiStep = new int[1];
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (oForm is ExportAnimationForm && aiStep[0] == 0 && Press(oForm, "Export To Email"))
                    aiStep[0] = 1;
                else if (oForm.GetType().Name == "MessageBoxForm" && aiStep[0] == 1 && Press(oForm, "OK"))
                    aiStep[0] = 2;
                return false;
            });
            Click(((FieldViewControllerWin)oDrill.View).View, "menuButtonItemFlash");
            string sMail = Path.Combine(oMain.SportCtrl.UserDataPath, Path.GetFileName(sBase) + ".eml");
            string[] asResult = new string[] { Encoding.ASCII.GetString(File.ReadAllBytes(sBase + ".swf"), 0, 3), File.ReadAllText(sBase + ".html"), File.ReadAllText(sMail) };
            foreach (string sFile in new string[] { sBase + ".spf", sBase + ".swf", sBase + ".html", sMail })
                File.Delete(sFile);
            return asResult;
        }

        [Fact]
        public void ExportFlashAndEmailIt()
        {
            string[] asResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsPrintTests), "ExportFlashByEmail");

            Assert.Equal("FWS", asResult[0]);
            Assert.Contains(".swf\"", asResult[1]);
            Assert.Contains("X-Unsent: 1", asResult[2]);
            Assert.Contains(".swf\"", asResult[2]);
            Assert.Contains("Content-Disposition: attachment", asResult[2]);
        }
        #endregion

        #region 25. Batch export of the library (Pro licence only)
        /// <summary>
        /// Without a licence key: whether the copy is Pro, and File › Export Batch's item and its
        /// menu entries as shown (nothing is clicked).
        /// </summary>
        public static bool[] BatchExportState(MainWindow oMain)
        {
            TD.SandBar.ToolbarItemBase oItem = (TD.SandBar.ToolbarItemBase)Field(oMain, "menuButtonItemExportBatch");
            bool bShown = oItem.Visible;
            foreach (ToolStripItem oView in Views(oItem))
                bShown |= oView.Available;
            return new bool[] { oMain.AppInfo.IsLicenseKeyPro(), bShown };
        }

        [Fact]
        public void BatchExportStaysClosedWithoutLicence()
        {
            bool[] abResult = ProgramHarness.Run<bool[]>("SoccerPro.exe", typeof(JobsPrintTests), "BatchExportState");

            Assert.Equal(new bool[] { false, false }, abResult);
        }
        #endregion
    }
}
