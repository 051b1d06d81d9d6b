using System;
using System.Windows.Forms;
using peltevo.SportPro3.Windows;
using Xunit;
namespace peltevo.SportPro3.Tests
{
    public class TmpJobsDocsProbe
    {
        static string Dump(Control c, string ind)
        {
            string s = ind + c.GetType().FullName + " '" + c.Name + "' '" + c.Text + "'\n";
            foreach (Control k in c.Controls) s += Dump(k, ind + " ");
            return s;
        }
        public static string Paths(MainWindow oMain)
        {
            string sOut = "";
            ProgramHarness.WhenShown(delegate(Form f) { sOut = f.GetType().FullName + "\n" + Dump(f, ""); f.Close(); return true; });
            new SaveFileDialog().ShowDialog();
            return sOut;
        }
        [Fact]
        public void TmpJobsDocsPaths()
        {
            string a = ProgramHarness.Run<string>("SoccerPro.exe", typeof(TmpJobsDocsProbe), "Paths");
            throw new Exception(a);
        }
    }
}
