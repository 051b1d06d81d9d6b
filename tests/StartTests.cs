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
        /// <summary>
        /// Lives in the edition's AppDomain and watches its forms from a second thread.
        /// </summary>
        public class Probe : MarshalByRefObject
        {
            public string Title;
            public bool StartPage;
            public bool Panels;
            public bool EvalShown;

            public void Watch(bool bCancelEval)
            {
                Thread oThread = new Thread(delegate()
                {
                    MainWindow oMain = null;
                    for (int i = 0; i < 600; i++)
                    {
                        Thread.Sleep(100);
                        bool bEvalOpen = false;
                        foreach (Form oForm in OpenForms())
                        {
                            if (oForm is MainWindow && oMain == null && !bCancelEval && oForm.Visible)
                            {
                                oMain = (MainWindow)oForm;
                                oMain.Invoke((MethodInvoker)delegate()
                                {
                                    Title = oMain.Text;
                                    StartPage = oMain.StarterPage != null && oMain.StarterPage.StartForm.IsOpen;
                                    Panels = oMain.ToolBox.Manager == oMain.DockingPanel && oMain.Comments.Manager == oMain.DockingPanel
                                        && oMain.LayersInfo.Manager == oMain.DockingPanel && oMain.VideoLibrary.Manager == oMain.DockingPanel;
                                });
                            }
                            else if (oForm is EvaluationForm)
                            {
                                bEvalOpen = true;
                                if (!EvalShown && oForm.Visible)
                                {
                                    EvalShown = true;
                                    oForm.Invoke((MethodInvoker)delegate() { (bCancelEval ? oForm.CancelButton : oForm.AcceptButton).PerformClick(); });
                                }
                            }
                        }
                        // After OK the program goes on in evaluation; it is then closed as the user would.
                        if (EvalShown && !bEvalOpen && oMain != null)
                        {
                            oMain.Invoke((MethodInvoker)oMain.Close);
                            return;
                        }
                    }
                });
                oThread.IsBackground = true;
                oThread.Start();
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
                    return new Form[0];
                }
            }
        }

        /// <summary>
        /// Runs the edition until it ends; returns the probe, or null when it did not end in time.
        /// </summary>
        private static Probe Run(string sExe, bool bCancelEval)
        {
            string sBase = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain oDomain = AppDomain.CreateDomain(sExe, null, new AppDomainSetup { ApplicationBase = sBase });
            Probe oProbe = (Probe)oDomain.CreateInstanceAndUnwrap(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);
            oProbe.Watch(bCancelEval);

            Thread oThread = new Thread(delegate() { oDomain.ExecuteAssembly(Path.Combine(sBase, sExe)); });
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
            if (!oThread.Join(90000))
                return null;
            AppDomain.Unload(oDomain);
            return oProbe;
        }

        [Theory]
        [InlineData("SoccerPro.exe", "Soccer")]
        [InlineData("BasketballPro.exe", "Basketball")]
        [InlineData("IceHockeyPro.exe", "Hockey")]
        public void EditionStartsToMainWindow(string sExe, string sSport)
        {
            Probe oProbe = Run(sExe, false);

            Assert.NotNull(oProbe);
            Assert.Contains(sSport, oProbe.Title);
            Assert.True(oProbe.StartPage);
            Assert.True(oProbe.Panels);
            Assert.True(oProbe.EvalShown);
        }

        [Fact]
        public void EvaluationCancelEndsProgram()
        {
            Probe oProbe = Run("SoccerPro.exe", true);

            Assert.NotNull(oProbe);
            Assert.True(oProbe.EvalShown);
        }
    }
}
