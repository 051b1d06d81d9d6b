/*
 * Runs ExportSWF's own TestSWF on copies of the data and field info from the document set up by
 * Init(0), then clears SaveDrill.
 */
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  public class FieldTestGDI3 : FieldTestBase
  {
    public FieldTestGDI3(AppInfoBase _AppInfo, SportController _SportCtrl)
      : base(_AppInfo, _SportCtrl)
    {
      this.sName = "Test GDI 3";
    }

    public override void RunTest()
    {
      base.RunTest();

      base.Init(0);

      ExportSWF myExporter = new ExportSWF();

      myExporter.Data = oDoc.Data.Copy();
      myExporter.Info = oDoc.FieldInfo.Copy();

      myExporter.TestSWF();

      base.SaveDrill = false;
    }
  }
}
