using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Infralution.Licensing;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Start page, drill upload, help and preferences, crash report and the licence gate. The
    /// program's servers are a listener on this machine, named by the ServerBase setting that is
    /// written into the settings file before the start, as a user would.
    /// </summary>
    public class JobsServersTests
    {
        #region Server and user folder
        /// <summary>
        /// Serves the news feed and the latest version, answers every post "success" and keeps
        /// each request as "METHOD path" and the body.
        /// </summary>
        private sealed class Server : IDisposable
        {
            private const string sFeed = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title>"
                + "<item><title>Served news one</title><link>http://127.0.0.1/1</link></item>"
                + "<item><title>Served news two</title><link>http://127.0.0.1/2</link></item></channel></rss>";
            private HttpListener oListener = new HttpListener();
            private List<string> alRequests = new List<string>();
            public string Base;
            public string Latest = "99.0.0.0";
            /// <summary>Posts answered at once; each later post is answered after 3 s.</summary>
            public int PostsBeforeHold = int.MaxValue;

            public Server()
            {
                TcpListener oPort = new TcpListener(IPAddress.Loopback, 0);
                oPort.Start();
                Base = "http://127.0.0.1:" + ((IPEndPoint)oPort.LocalEndpoint).Port;
                oPort.Stop();
                oListener.Prefixes.Add(Base + "/");
                oListener.Start();
                Thread oThread = new Thread(Serve);
                oThread.IsBackground = true;
                oThread.Start();
            }

            private void Serve()
            {
                while (true)
                {
                    HttpListenerContext oContext;
                    try { oContext = oListener.GetContext(); }
                    catch (Exception) { return; }
                    string sPath = oContext.Request.Url.AbsolutePath;
                    string sBody = new StreamReader(oContext.Request.InputStream, Encoding.GetEncoding(28591)).ReadToEnd();
                    lock (alRequests)
                        alRequests.Add(oContext.Request.HttpMethod + " " + sPath + "\n" + sBody);
                    if (oContext.Request.HttpMethod == "POST" && --PostsBeforeHold < 0)
                        Thread.Sleep(3000);
                    byte[] aReply = Encoding.UTF8.GetBytes(sPath.EndsWith("feed.xml") ? sFeed : sPath.EndsWith(".txt") ? Latest : "success");
                    oContext.Response.ContentLength64 = aReply.Length;
                    oContext.Response.OutputStream.Write(aReply, 0, aReply.Length);
                    oContext.Response.Close();
                }
            }

            public string[] Requests
            {
                get { lock (alRequests) return alRequests.ToArray(); }
            }

            public void Dispose()
            {
                oListener.Close();
            }
        }

        /// <summary>
        /// The settings file is named after the program's executable (here the test host).
        /// </summary>
        private static readonly string sSettingsFile = new FileInfo(Application.ExecutablePath).Name + ".xml";

        /// <summary>
        /// A new user folder (XDG_CONFIG_HOME) whose Soccer settings file holds ServerBase.
        /// </summary>
        private static string UserDir(Server oServer)
        {
            string sDir = Path.Combine(Path.GetTempPath(), "sp3-servers-" + Guid.NewGuid().ToString("N"));
            string sSettings = Path.Combine(sDir, "PelteVo Software", "Soccer Pro");
            Directory.CreateDirectory(sSettings);
            File.WriteAllText(Path.Combine(sSettings, sSettingsFile), "<?xml version=\"1.0\" encoding=\"utf-16\"?><ApplicationSettings>"
                + "<Setting Name=\"ServerBase\" Value=\"" + oServer.Base + "\" /></ApplicationSettings>", Encoding.Unicode);
            return sDir;
        }
        #endregion

        #region Helpers on the UI thread
        private static T Field<T>(object oObject, string sName)
        {
            return (T)oObject.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oObject);
        }

        /// <summary>
        /// Runs a MainWindow handler or method by name, as its menu item does.
        /// </summary>
        private static void Call(MainWindow oMain, string sName)
        {
            MethodInfo oMethod = typeof(MainWindow).GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            oMethod.Invoke(oMain, oMethod.GetParameters().Length == 0 ? null : new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Lets the program's messages and background workers run until fDone or 30 s.
        /// </summary>
        private static bool Pump(Func<bool> fDone)
        {
            for (int i = 0; i < 300 && !fDone(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return fDone();
        }

        private static void Press(Form oForm, string sButton)
        {
            oForm.BeginInvoke((MethodInvoker)delegate()
            {
                foreach (Control oControl in oForm.Controls)
                    if (oControl is Button && oControl.Text.Replace("&", "") == sButton)
                        ((Button)oControl).PerformClick();
            });
        }

        /// <summary>
        /// A new drill from the start page's second blank field (the first with markings), saved
        /// as sPath under sCategory.
        /// </summary>
        private static void SavedDrill(MainWindow oMain, string sPath, string sCategory)
        {
            ListView oBlank = Field<ListView>(oMain.StarterPage.StartForm, "listViewNew");
            Pump(delegate() { return oBlank.Items.Count > 1; });
            StartPageForm.NewDrill(oMain, oMain.SportCtrl, oBlank.Items[1]);
            SportDocDrill oDrill = oMain.GetActiveDocumentSportDrill();
            oDrill.Data.FieldHeader.Category = sCategory;
            oDrill.FilePath = sPath;
            oDrill.Save(SportDoc.enSaveType.Save, false);
        }
        #endregion

        #region Job 3: start page
        /// <summary>
        /// Served news and version on the start page; a click on the update label and Help ›
        /// Check for Updates (its message answered OK) each open the download address. A drill
        /// saved under a category is listed in that category and, once in the recent files, under
        /// Most Recently Used.
        /// </summary>
        public static string[] StartPage(MainWindow oMain)
        {
            StartPageForm oStart = oMain.StarterPage.StartForm;
            ListView oNews = Field<ListView>(Field<RSSView>(oStart, "rssView1"), "listViewNews");
            Label oUpdate = Field<Label>(oStart, "labelUpdate");
            Pump(delegate() { return oNews.Items.Count > 1 && oUpdate.Visible; });
            List<string> alResult = new List<string>();
            alResult.Add(oNews.Items[0].Text + "|" + oNews.Items[1].Text);
            alResult.Add(oUpdate.Text);

            List<Form> alSeen = new List<Form>();
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (alSeen.Contains(oForm))
                    return false;
                if (oForm is ShowURLForm)
                {
                    alResult.Add(((ShowURLForm)oForm).URL);
                    oForm.BeginInvoke((MethodInvoker)oForm.AcceptButton.PerformClick);
                }
                else if (oForm.GetType().Name == "MessageBoxForm")
                    Press(oForm, "OK");
                else
                    return false;
                alSeen.Add(oForm);
                return alSeen.Count == 3;
            });
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oUpdate, new object[] { EventArgs.Empty });
            Call(oMain, "menuButtonItemUpdates_Activate");
            alResult.Add(Field<ListView>(oStart, "listViewNew").Items[0].Text);

            string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "Warmup.spf");
            SavedDrill(oMain, sPath, "Passing");
            MainCtrl.Instance.SetMRU(sPath);
            ComboBox oCategories = Field<ComboBox>(oStart, "comboBoxCategories");
            ListView oLibrary = Field<ListView>(oStart, "listViewOpen");
            foreach (string sCategory in new string[] { "Passing", "Shooting", "Most Recently Used" })
            {
                foreach (Category oCat in oCategories.Items)
                    if (oCat.Name == sCategory)
                        oCategories.SelectedItem = oCat;
                WorkerPump(oStart, "backgroundWorkerLibrary");
                alResult.Add(sCategory + ":" + (oLibrary.Items.Count == 1 ? (string)oLibrary.Items[0].Tag : oLibrary.Items.Count.ToString()));
            }
            // The page, brought to the front again as a tab switch does, reloads and lists the
            // drill, kept in the Templates folder, as a template.
            oMain.StarterPage.ActivateDocument();
            WorkerPump(oStart, "backgroundWorkerBlank");
            foreach (ListViewItem oItem in Field<ListView>(oStart, "listViewNew").Items)
                alResult.Add(oItem.Text);
            return alResult.ToArray();
        }

        private static void WorkerPump(StartPageForm oStart, string sWorker)
        {
            System.ComponentModel.BackgroundWorker oWorker = Field<System.ComponentModel.BackgroundWorker>(oStart, sWorker);
            Thread.Sleep(200);
            Pump(delegate() { return !oWorker.IsBusy; });
            Application.DoEvents();
        }

        [Fact]
        public void StartPageShowsServedNewsVersionAndLibrary()
        {
            using (Server oServer = new Server())
            {
                string sDir = UserDir(oServer);
                try
                {
                    string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsServersTests), "StartPage", sDir);

                    Assert.Equal("Served news one|Served news two", aResult[0]);
                    Assert.Equal("A new version of Soccer Pro is available. Click Here", aResult[1]);
                    Assert.Equal("http://www.drillsite.example/drills/Soccer/animator/downloadProduct.jsp", aResult[2]);
                    Assert.Equal(aResult[2], aResult[3]);
                    Assert.StartsWith("Blank", aResult[4]);
                    Assert.Equal("Passing:" + Path.Combine(sDir, "Templates", "Warmup.spf"), aResult[5]);
                    Assert.Equal("Shooting:0", aResult[6]);
                    Assert.Equal("Most Recently Used:" + Path.Combine(sDir, "Templates", "Warmup.spf"), aResult[7]);
                    Assert.Equal(new string[] { aResult[4], "Full Pitch", "Warmup" }, new string[] { aResult[8], aResult[9], aResult[10] });
                    Assert.Equal(11, aResult.Length);
                }
                finally
                {
                    Directory.Delete(sDir, true);
                }
            }
        }
        #endregion

        #region Job 23: upload
        /// <summary>
        /// Uploads a saved drill from the drill toolbar's Upload, pressing Upload and then OK; the
        /// forms seen, the field's size and the drill's name.
        /// </summary>
        public static string Upload(MainWindow oMain)
        {
            string sPath = Path.Combine(Path.GetTempPath(), "sp3-servers-" + Guid.NewGuid().ToString("N") + ".spf");
            SavedDrill(oMain, sPath, "Passing");
            FieldSize oSize = oMain.GetActiveDocumentSportDrill().FieldInfo.FieldSize;
            List<string> alSeen = new List<string>();
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (alSeen.Contains(oForm.GetType().Name))
                    return false;
                if (oForm is SportPlanUploadForm)
                    Press(oForm, "Upload");
                else if (oForm.GetType().Name == "MessageBoxForm")
                    Press(oForm, "OK");
                else
                    return false;
                alSeen.Add(oForm.GetType().Name);
                return alSeen.Count == 2;
            });
            oMain.UploadToSportplan();
            // Uploaded again with Cancel pressed on the progress dialog at once; the upload dialog
            // is then closed and the progress dialog's worker left to end.
            Form oProgress = null;
            int iStep = 0;
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (iStep == 0 && oForm is SportPlanUploadForm)
                    Press(oForm, "Upload");
                else if (iStep == 1 && oForm is UploadProgressForm)
                    Press(oProgress = oForm, "Cancel");
                else if (iStep == 2 && oForm.GetType().Name == "MessageBoxForm")
                    Press(oForm, "OK");
                else if (iStep == 3 && oForm is SportPlanUploadForm)
                    Press(oForm, "Cancel");
                else
                    return false;
                return ++iStep == 4;
            });
            oMain.UploadToSportplan();
            Pump(delegate() { return !Field<System.ComponentModel.BackgroundWorker>(oProgress, "backgroundWorker1").IsBusy; });
            File.Delete(sPath);
            return string.Join("|", alSeen.ToArray()) + "|" + oSize.Width + "x" + oSize.Height + "|" + oMain.GetActiveDocumentSportDrill().FileName;
        }

        /// <summary>
        /// The bytes (one a char) of the file sName in the multipart upload posts.
        /// </summary>
        private static string UploadedFile(List<string> alUploads, string sName)
        {
            string sHead = "filename=\"" + sName + "\"";
            string sPost = alUploads.Find(delegate(string s) { return s.Contains(sHead); });
            int iStart = sPost.IndexOf("\r\n\r\n", sPost.IndexOf(sHead)) + 4;
            return sPost.Substring(iStart, sPost.IndexOf("\r\n--", iStart) - iStart);
        }

        [Fact]
        public void UploadSendsDrillToServer()
        {
            using (Server oServer = new Server())
            {
                string sDir = UserDir(oServer);
                oServer.PostsBeforeHold = 5;
                try
                {
                    string sSeen = ProgramHarness.Run<string>("SoccerPro.exe", typeof(JobsServersTests), "Upload", sDir);

                    string[] aSeen = sSeen.Split('|');
                    Assert.Equal("SportPlanUploadForm|MessageBoxForm", aSeen[0] + "|" + aSeen[1]);
                    string[] aRequests = oServer.Requests;
                    List<string> alUploads = new List<string>();
                    foreach (string sRequest in aRequests)
                        if (sRequest.StartsWith("POST /drills/ChalkBoard/AnimatorUpload.do\n"))
                            alUploads.Add(sRequest);
                    // Five files from the upload (its id); the cancelled one sends at most the file in
                    // flight when Cancel was pressed (its posts are held).
                    Func<string, string> fId = delegate(string s) { return s.Substring(s.IndexOf("name=\"id\"\r\n\r\n") + 13, 36); };
                    Assert.Equal(5, alUploads.FindAll(delegate(string s) { return fId(s) == fId(alUploads[0]); }).Count);
                    Assert.InRange(alUploads.Count, 5, 6);
                    Assert.Contains(alUploads, delegate(string s) { return s.Contains(".spf\"\r\nContent-Type: text/xml") && s.Contains("<SportProDB>") && s.Contains("name=\"demo\"\r\n\r\ntrue"); });
                    Assert.NotEqual(UploadedFile(alUploads, aSeen[3] + ".png"), UploadedFile(alUploads, aSeen[3] + "_bw.png"));
                    // The movie's frame (a RECT of twips after the 8-byte header) and the SVG's size.
                    string sSwf = UploadedFile(alUploads, aSeen[3] + ".swf");
                    int iBits = sSwf[8] >> 3;
                    Func<int, int> fRect = delegate(int iFrom)
                    {
                        int iValue = 0;
                        for (int i = 5 + iFrom; i < 5 + iFrom + iBits; i++)
                            iValue = (iValue << 1) | ((sSwf[8 + i / 8] >> (7 - i % 8)) & 1);
                        return iValue / 20;
                    };
                    Assert.Equal(aSeen[2], fRect(iBits) + "x" + fRect(3 * iBits));
                    Assert.Contains("width=\"" + aSeen[2].Replace("x", "\" height=\"") + "\"", UploadedFile(alUploads, aSeen[3] + ".svg"));
                    Assert.Contains("name=\"width\"\r\n\r\n" + aSeen[2].Split('x')[0] + "\r\n", alUploads.Find(delegate(string s) { return s.Contains(aSeen[3] + ".swf\""); }));
                }
                finally
                {
                    Directory.Delete(sDir, true);
                }
            }
        }
        #endregion

        #region Job 26: help, about, buy now, preferences
        /// <summary>
        /// Help, About, Buy Now, Preferences and Check for Updates in turn; the address dialog (no
        /// browser here) and the About text are recorded, Preferences turns the animation loop on.
        /// </summary>
        public static string[] HelpAboutBuyPreferences(MainWindow oMain)
        {
            List<string> alSeen = new List<string>();
            List<Form> alForms = new List<Form>();
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (alForms.Contains(oForm))
                    return false;
                if (oForm is ShowURLForm)
                    alSeen.Add(((ShowURLForm)oForm).URL);
                else if (oForm is AboutForm)
                    alSeen.Add(Field<Label>(oForm, "labelName").Text + "|" + Field<Label>(oForm, "labelLicense").Text);
                else if (oForm is OptionsForm)
                    Field<CheckBox>(oForm, "checkBoxPlayLoop").Checked = true;
                else
                    return false;
                alForms.Add(oForm);
                oForm.BeginInvoke((MethodInvoker)oForm.AcceptButton.PerformClick);
                return alForms.Count == 4;
            });
            Call(oMain, "ShowHelp");
            Call(oMain, "ShowAbout");
            Call(oMain, "buttonItemBuyNow_Activate");
            Call(oMain, "menuButtonItemPreferences_Activate");
            alSeen.Add(ApplicationSettings.GetValue("PlayLoop"));
            // Check for Updates, its message answered OK.
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (oForm.GetType().Name != "MessageBoxForm")
                    return false;
                Press(oForm, "OK");
                return true;
            });
            Call(oMain, "menuButtonItemUpdates_Activate");
            return alSeen.ToArray();
        }

        [Fact]
        public void HelpAboutBuyNowAndPreferences()
        {
            string[] aResult;
            // The update server answers with no version number.
            using (Server oServer = new Server())
            {
                oServer.Latest = "not found";
                string sDir = UserDir(oServer);
                try
                {
                    aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsServersTests), "HelpAboutBuyPreferences", sDir);
                }
                finally
                {
                    Directory.Delete(sDir, true);
                }
            }

            Assert.Equal(4, aResult.Length);
            Assert.Equal("http://www.drillsite.example/drills/Soccer/animator/tutorials.jsp", aResult[0]);
            Assert.StartsWith("Soccer Pro\nVersion 3.0.0.0|", aResult[1]);
            Assert.Contains("Evaluation", aResult[1]);
            Assert.Equal("http://www.drillsite.example/drills/Soccer/animator/buyNow.jsp", aResult[2]);
            Assert.Equal("True", aResult[3]);
        }
        #endregion

        #region Jobs 2 and 27: licence gate, crash report, written on exit
        /// <summary>
        /// Lives in the edition's AppDomain: presses Continue on the evaluation dialog, or Cancel when
        /// asked or when Continue is not offered (keeping its text), and, when asked, raises an exception on the main window and closes the crash
        /// dialog and the message after it. It never closes the program itself.
        /// </summary>
        public class Probe : MarshalByRefObject
        {
            private string EvalText;
            private bool ContinueOffered;
            private bool CrashShown;

            /// <summary>
            /// The evaluation dialog's text, whether it offered Continue and whether the crash
            /// dialog was shown.
            /// </summary>
            public string[] Result()
            {
                return new string[] { EvalText, ContinueOffered.ToString(), CrashShown.ToString() };
            }

            public void Watch(bool bCrash, bool bCancel)
            {
                Thread oThread = new Thread(delegate()
                {
                    bool bThrown = false;
                    List<Form> alPressed = new List<Form>();
                    while (true)
                    {
                        Thread.Sleep(100);
                        try
                        {
                            Form[] aForms = ProgramHarness.Runner.OpenForms();
                            bool bEvalOpen = false;
                            foreach (Form oForm in aForms)
                                bEvalOpen |= oForm is EvaluationForm;
                            foreach (Form oForm in aForms)
                            {
                                if (!oForm.Visible || alPressed.Contains(oForm))
                                    continue;
                                if (oForm is EvaluationForm)
                                {
                                    string sText = null;
                                    bool bContinue = false;
                                    oForm.Invoke((MethodInvoker)delegate()
                                    {
                                        sText = Field<Label>(oForm, "labelDays").Text;
                                        bContinue = Field<Button>(oForm, "buttonContinue").Enabled;
                                    });
                                    // The dialog sets its text and its Continue button on Load:
                                    // until then it is looked at again the next round.
                                    if (sText == "")
                                        continue;
                                    EvalText = sText;
                                    ContinueOffered = bContinue;
                                    Press(oForm, ContinueOffered && !bCancel ? "Continue" : "Cancel");
                                    alPressed.Add(oForm);
                                }
                                else if (oForm is MainWindow)
                                {
                                    if (bCrash && !bThrown && EvalText != null && !bEvalOpen)
                                    {
                                        // The fault comes from a handler of the window's own
                                        // messages (a paint), as a fault in the program would.
                                        bThrown = true;
                                        PaintEventHandler fThrow = null;
                                        fThrow = delegate(object sender, PaintEventArgs e)
                                        {
                                            oForm.Paint -= fThrow;
                                            throw new InvalidOperationException("JobsServers test crash");
                                        };
                                        oForm.BeginInvoke((MethodInvoker)delegate() { oForm.Paint += fThrow; oForm.Invalidate(); });
                                    }
                                }
                                else if (oForm.GetType().Name == "MessageBoxForm")
                                {
                                    Press(oForm, "OK");
                                    alPressed.Add(oForm);
                                }
                                else if (bThrown && oForm.AcceptButton != null && oForm.AcceptButton is Button && ((Button)oForm.AcceptButton).Text == "Close")
                                {
                                    Press(oForm, "Close");
                                    alPressed.Add(oForm);
                                    CrashShown = true;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A form closed, or had no window yet, while it was looked at: the
                            // next round tries again.
                        }
                    }
                });
                oThread.IsBackground = true;
                oThread.Start();
            }
        }

        /// <summary>
        /// Runs Soccer with the user folder sDir until it ends by itself; gives the evaluation
        /// dialog's text and whether the crash dialog was shown, or null when it did not end
        /// within 60 s.
        /// </summary>
        internal static string[] Run(string sDir, bool bCrash, bool bCancel = false)
        {
            string sOldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sDir);
            try
            {
                string sBase = AppDomain.CurrentDomain.BaseDirectory;
                AppDomain oDomain = AppDomain.CreateDomain("SoccerPro.exe", null, new AppDomainSetup { ApplicationBase = sBase });
                Probe oProbe = (Probe)oDomain.CreateInstanceAndUnwrap(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);
                oProbe.Watch(bCrash, bCancel);
                Thread oThread = new Thread(delegate() { oDomain.ExecuteAssembly(Path.Combine(sBase, "SoccerPro.exe")); });
                oThread.SetApartmentState(ApartmentState.STA);
                oThread.Start();
                if (!oThread.Join(60000))
                    return null;
                string[] aResult = oProbe.Result();
                AppDomain.Unload(oDomain);
                return aResult;
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOldConfig);
            }
        }

        [Fact]
        public void CrashReportIsSentAndStateWrittenOnExit()
        {
            using (Server oServer = new Server())
            {
                string sDir = UserDir(oServer);
                try
                {
                    string[] aProbe = Run(sDir, true);

                    Assert.NotNull(aProbe);
                    Assert.Equal("True", aProbe[2]);
                    string sReport = null;
                    foreach (string sRequest in oServer.Requests)
                        if (sRequest.StartsWith("POST /ErrorReport.aspx\nReportText="))
                            sReport = Uri.UnescapeDataString(sRequest.Replace('+', ' '));
                    Assert.NotNull(sReport);
                    Assert.Contains("JobsServers test crash", sReport);
                    Assert.Contains("Evaluation", sReport);
                    string sUser = Path.Combine(sDir, "PelteVo Software", "Soccer Pro");
                    Assert.Contains("MainForm.WindowState", File.ReadAllText(Path.Combine(sUser, sSettingsFile)));
                    Assert.Contains("Most Recently Used", File.ReadAllText(Path.Combine(sUser, "drill_lib.xml")));
                }
                finally
                {
                    Directory.Delete(sDir, true);
                }
            }
        }

        /// <summary>
        /// The evaluation record (first and last use, kept in isolated storage by the evaluation
        /// monitor) is set 20 days back: the evaluation dialog says so and the program ends.
        /// </summary>
        [Fact]
        public void ProgramQuitsAfterEvaluationDays()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "sp3-servers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            string sOldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            try
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sDir);
                Version oVersion = AssemblyName.GetAssemblyName(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoccerPro.exe")).Version;
                new IsolatedStorageEvaluationMonitor("SoccProCC2_" + oVersion.ToString(3));
                string[] aRecords = Directory.GetFiles(sDir, "SoccProCC2_*.eval", SearchOption.AllDirectories);
                Assert.Single(aRecords);
                string sAged = DateTime.UtcNow.AddDays(-20).ToString("o");
                File.WriteAllText(aRecords[0], sAged + Environment.NewLine + sAged + Environment.NewLine);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOldConfig);

                string[] aProbe = Run(sDir, false);

                Assert.NotNull(aProbe);
                Assert.Contains("has ended", aProbe[0]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOldConfig);
                Directory.Delete(sDir, true);
            }
        }
        #endregion
    }
}
