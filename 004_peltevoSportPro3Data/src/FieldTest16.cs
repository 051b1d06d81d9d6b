/*
 * Builds two players with a ball, passes it back and forth between them five times while checking
 * that each pass ends in a receive line, then presses the rebound tool on both players,
 * right-clicks each one and verifies the document.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest16 : FieldTestBase
    {
        /* Test Lines REBOUND */

        public FieldTest16(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 16";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);

            AddTwoPlayersWithBall(p0, p1);

            // Each round draws two hit lines, one in each direction, and after each one the last
            // item must be a receive-ball line, so the loop adds ten passes in all.
            for (int i = 0; i < 5; i++)
            {
                DrawLine(p0, p1, enBaseLineType.Hit, false);
                Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a Receive Line");
                DrawLine(p1, p0, enBaseLineType.Hit, false);
                Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a Receive Line");
            }

            ToolButtonPress(p0, enButtonType.ToRebound);
            ToolButtonPress(p1, enButtonType.ToRebound);

            this.oLogicCtrl.MouseUpRight(p0);
            this.oLogicCtrl.MouseUpRight(p1);

            this.oVerifier.Verify();
        }
    }
}
