/*
 * Checks a pass: one player moves to a point, the ball carrier hits toward that same point, the
 * item at index 3 must then be a receive-ball line, and the document is verified.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest2 : FieldTestBase
    {
        /* Test Pass Line */

        public FieldTest2(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 2";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);
            FieldPoint pLine1 = new FieldPoint(100, 100);

            AddTwoPlayersWithBall(p0, p1);

            DrawLine(p1, pLine1, enBaseLineType.Move);
            DrawLine(p0, pLine1, enBaseLineType.Hit);

            // The index 3 is fixed, so if AddTwoPlayersWithBall or the two lines above add a
            // different number of items, this check looks at a different item.
            Assert.IsTrue(this.oDoc.Data.Items[3].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a receive Line");

            this.oVerifier.Verify();
        }
    }
}
