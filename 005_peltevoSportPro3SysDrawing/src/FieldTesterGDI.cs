/*
 * Queues the three GDI tests in the order 3, 1, 2, then hands the list to the base class runner.
 */
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  public class FieldTesterGDI : FieldTester
  {
    public FieldTesterGDI()
      : base()
    {

    }

    public override void RunAllTests()
    {
      listTests.Add(new FieldTestGDI3(AppInfo, SportCtrl));
      listTests.Add(new FieldTestGDI1(AppInfo, SportCtrl));
      listTests.Add(new FieldTestGDI2(AppInfo, SportCtrl));

      base.RunAllTests();
    }
  }
}
