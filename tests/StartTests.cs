using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Each edition is started through its own Program.Main (MainCtrl.Instance.Init), run by
    /// AppDomain.ExecuteAssembly so that the edition's exe is the entry assembly its resources come
    /// from. No licence key is stored, so the evaluation dialog follows two seconds after the start.
    /// </summary>
    public class StartTests
    {
        [Serializable]
        public class Seen
        {
            public string Title;
            public bool StartPage;
            public bool Panels;
            public bool EvalShown;
            public string Error;
        }

        /// <summary>
        /// Lives in the edition's AppDomain and watches its forms from a second thread: reads the
        /// main window once it is loaded, answers the evaluation dialog (OK or Cancel) and, after
        /// OK, closes the main window as the user would.
        /// </summary>
        public class Probe : MarshalByRefObject
        {
            public Seen Result = new Seen();

            public void Watch(bool bCancelEval)
            {
                Thread oThread = new Thread(delegate() { Watching(bCancelEval); });
                oThread.IsBackground = true;
                oThread.Start();
            }

            private void Watching(bool bCancelEval)
            {
                try
                {
                    MainWindow oMain = null;
                    for (int i = 0; i < 600; i++)
                    {
                        Thread.Sleep(100);
                        bool bEvalOpen = false;
                        foreach (Form oForm in OpenForms())
                        {
                            MainWindow oWnd = oForm as MainWindow;
                            if (oWnd != null && oMain == null && oWnd.IsHandleCreated && oWnd.VideoLibrary != null)
                            {
                                oMain = oWnd;
                                oMain.Invoke((MethodInvoker)delegate()
                                {
                                    Result.Title = oMain.Visible ? oMain.Text : null;
                                    Result.StartPage = oMain.StarterPage != null && oMain.StarterPage.StartForm.IsOpen;
                                    Result.Panels = oMain.ToolBox.Manager == oMain.DockingPanel && oMain.Comments.Manager == oMain.DockingPanel
                                        && oMain.LayersInfo.Manager == oMain.DockingPanel && oMain.VideoLibrary.Manager == oMain.DockingPanel;
                                });
                            }
                            else if (oForm is EvaluationForm)
                            {
                                bEvalOpen = true;
                                if (!Result.EvalShown && oForm.IsHandleCreated && oForm.Visible)
                                {
                                    Result.EvalShown = true;
                                    oForm.Invoke((MethodInvoker)delegate() { (bCancelEval ? oForm.CancelButton : oForm.AcceptButton).PerformClick(); });
                                }
                            }
                        }
                        if (Result.EvalShown && !bEvalOpen && (bCancelEval || oMain != null))
                        {
                            if (!bCancelEval)
                                oMain.Invoke((MethodInvoker)oMain.Close);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Result.Error = ex.ToString();
                }
            }

            private static Form[] OpenForms()
            {
                try
                {
                    Form[] aForms = new Form[Application.OpenForms.Count];
                    ((System.Collections.ICollection)Application.OpenForms).CopyTo(aForms, 0);
                    return aForms;
                }
                catch (Exception)
                {
                    // The collection changed while it was copied: look again next time.
                    return new Form[0];
                }
            }
        }

        /// <summary>
        /// Runs the edition until it ends and returns what the probe saw.
        /// </summary>
        private static Seen Run(string sExe, bool bCancelEval)
        {
            string sBase = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain oDomain = AppDomain.CreateDomain(sExe, null, new AppDomainSetup { ApplicationBase = sBase });
            Probe oProbe = (Probe)oDomain.CreateInstanceAndUnwrap(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);
            oProbe.Watch(bCancelEval);

            Thread oThread = new Thread(delegate() { oDomain.ExecuteAssembly(Path.Combine(sBase, sExe)); });
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
            bool bEnded = oThread.Join(90000);
            Seen oSeen = oProbe.Result;
            Assert.Null(oSeen.Error);
            Assert.True(bEnded);
            AppDomain.Unload(oDomain);
            return oSeen;
        }

        [Theory]
        [InlineData("SoccerPro.exe", "Soccer")]
        [InlineData("BasketballPro.exe", "Basketball")]
        [InlineData("IceHockeyPro.exe", "Hockey")]
        public void EditionStartsToMainWindow(string sExe, string sSport)
        {
            Seen oSeen = Run(sExe, false);

            Assert.Contains(sSport, oSeen.Title);
            Assert.True(oSeen.StartPage);
            Assert.True(oSeen.Panels);
            Assert.True(oSeen.EvalShown);
        }

        [Fact]
        public void EvaluationCancelEndsProgram()
        {
            Assert.True(Run("SoccerPro.exe", true).EvalShown);
        }
    }
}
