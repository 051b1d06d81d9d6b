/*
 * One player with a ball carries it from p1 to p2 and hits to p3. A receive line is drawn over the
 * same p2 to p3 segment, and the carry continues from p3 to p4.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest35 : FieldTestBase
    {
        public FieldTest35(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 35";
        }

        // testing hit line in a RL
        public override void RunTest()
        {
            base.RunTest();
            
            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(200, 100);
            FieldPoint p3 = new FieldPoint(400, 100);
            FieldPoint p4 = new FieldPoint(300, 300);

            this.AddOnePlayers(true, p1);
                        
            this.DrawLine(p1, p2, enBaseLineType.MoveWithBall);
            this.DrawLine(p2, p3, enBaseLineType.Hit);
            // The receive is drawn on exactly the same endpoints as the hit, so the same player's
            // line picks the ball up again at p3.
            this.DrawLine(p2, p3, enBaseLineType.ReceiveBall);
            this.DrawLine(p3, p4, enBaseLineType.MoveWithBall);

            this.oVerifier.Verify();
        }
    }
}
