using System;
using peltevo.SportPro3.Windows;
using Xunit;
namespace peltevo.SportPro3.Tests
{
    public class TmpJobsDocsProbe
    {
        public static string[] Paths(MainWindow oMain)
        {
            return new string[] { oMain.SportCtrl.UserDataPath, Environment.GetFolderPath(Environment.SpecialFolder.Templates), string.Join("|", Environment.GetCommandLineArgs()) };
        }
        [Fact]
        public void TmpJobsDocsPaths()
        {
            string[] a = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(TmpJobsDocsProbe), "Paths");
            throw new Exception(string.Join("\n", a));
        }
    }
}
