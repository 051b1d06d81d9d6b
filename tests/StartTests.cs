using System;
using System.IO;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Each edition is started through its own Program.Main (MainCtrl.Instance.Init), run by
    /// AppDomain.ExecuteAssembly so that the edition's exe is the entry assembly its resources come
    /// from. No licence key is stored, so the evaluation dialog follows two seconds after the start;
    /// the harness runs the check only after that dialog was shown and answered.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// The title, and whether the start page is open and the four panels are on the docking
        /// manager.
        /// </summary>
        public static string[] Shown(MainWindow oMain)
        {
            bool bPanels = oMain.ToolBox.Manager == oMain.DockingPanel && oMain.Comments.Manager == oMain.DockingPanel
                && oMain.LayersInfo.Manager == oMain.DockingPanel && oMain.VideoLibrary.Manager == oMain.DockingPanel;
            return new string[] { oMain.Text, (oMain.StarterPage != null && oMain.StarterPage.StartForm.IsOpen).ToString(), bPanels.ToString() };
        }

        [Theory]
        [InlineData("SoccerPro.exe", "Soccer")]
        [InlineData("BasketballPro.exe", "Basketball")]
        [InlineData("IceHockeyPro.exe", "Hockey")]
        public void EditionStartsToMainWindow(string sExe, string sSport)
        {
            string[] aShown = ProgramHarness.Run<string[]>(sExe, typeof(StartTests), "Shown");

            Assert.Contains(sSport, aShown[0]);
            Assert.Equal(new string[] { "True", "True" }, new string[] { aShown[1], aShown[2] });
        }

        [Fact]
        public void EvaluationCancelEndsProgram()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "sp3-cancel-" + Guid.NewGuid().ToString("N"));
            string[] aResult = JobsServersTests.Run(sDir, false, true);
            try { Directory.Delete(sDir, true); } catch (IOException) { }

            // The program ended by itself, although Continue was offered.
            Assert.NotNull(aResult);
            Assert.Equal("True", aResult[1]);
        }
    }
}
