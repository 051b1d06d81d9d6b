using System;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Drill documents: new, open, save, copy and paste, template. Each test method below runs on
    /// the edition's UI thread through ProgramHarness.
    /// </summary>
    public class JobsDocsTests
    {
        private static SportDocDrill ActiveDrill(MainWindow oMain)
        {
            DockDocument oDockDoc = oMain.DockingPanel.ActiveTabbedDocument as DockDocument;
            return oDockDoc == null ? null : oDockDoc.Document as SportDocDrill;
        }

        /// <summary>File › New, OK on the first blank field: an untitled drill tab on that field.</summary>
        public static string[] NewDrill(MainWindow oMain)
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
            return new string[] { oDrill.FileName, oDrill.FieldInfo.Name, oDrill.Data.Layers.Count.ToString() };
        }

        [Fact]
        public void NewDrillOpensUntitledTab()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsDocsTests), "NewDrill");

            Assert.Equal("Untitled*", aResult[0]);
            Assert.StartsWith("Blank", aResult[1]);
            Assert.Equal("1", aResult[2]);
        }
    }
}
