/*
 * Extends Test 2: its base RunTest builds the whole pass scenario first, then a move-with-ball
 * line is drawn from the pass target back to p0 and must be the last item.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest27 : FieldTest2
    {
        /* Make move with ball */

        public FieldTest27(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 27";
        }

        public override void RunTest()
        {
            base.RunTest();

            // These points repeat Test 2's coordinates, so the new line starts where Test 2's
            // lines met.
            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);
            FieldPoint pLine1 = new FieldPoint(100, 100);

            this.DrawLine(pLine1, p0, enBaseLineType.MoveWithBall, false);

            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.MoveWithBall), "Is not a move with ball Line");

            this.oVerifier.Verify();
        }
    }
}
