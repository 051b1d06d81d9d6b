/*
 * Builds the same two-player, two-ball scene as the delay test, except that the second delay ends
 * at p11 instead of at a hit target; the verifier then runs.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest34 : FieldTestBase
    {
        public FieldTest34(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 34";
        }

        // testing delay out of bound.
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 50);
            FieldPoint p2 = new FieldPoint(400, 200);
            FieldPoint p3 = new FieldPoint(100, 50);
            FieldPoint p4 = new FieldPoint(200, 50);


            FieldPoint p6 = new FieldPoint(300, 200);
            FieldPoint p7 = new FieldPoint(100, 200);

            FieldPoint p8 = new FieldPoint(250, 200);
            FieldPoint p9 = new FieldPoint(250, 300);
            FieldPoint p10 = new FieldPoint(250, 250);
            // p11 (75,50) is halfway along player one's carry from p1 (50,50) to p3 (100,50),
            // before the hit that starts at p3.
            FieldPoint p11 = new FieldPoint(75, 50);

            this.AddTwoPlayersWithTwoBall(p1, p2);
            this.DrawLine(p1, p3, enBaseLineType.MoveWithBall);
            this.DrawLine(p3, p4, enBaseLineType.Hit);

            this.DrawLine(p2, p6, enBaseLineType.MoveWithBall);
            this.DrawLine(p6, p8, enBaseLineType.MoveWithBall);
            this.DrawLine(p8, p7, enBaseLineType.Hit);
            this.DrawLine(p1, p7, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);
            this.DrawLine(p8, p9, enBaseLineType.Move);

          
            // Starts at p10 (250,250), midway along the p8 to p9 move, and ends on the p1 to p3
            // carry rather than at its end.
            this.DrawLine(p10, p11, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);


            this.oVerifier.Verify();
        }
    }
}
