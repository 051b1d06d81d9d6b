/*
 * Extends the single-player hit-and-receive chain with a second player moving from p6 to p7 and a
 * delay line from p5 to p8, then verifies.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest36 : FieldTestBase
    {
        public FieldTest36(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 36";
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
            // p5 (300,99) is one unit off the y=100 hit from p2 (200,100) to p3 (400,100), so it
            // sits next to that line rather than on it.
            FieldPoint p5 = new FieldPoint(300, 99);
            FieldPoint p6 = new FieldPoint(50, 400);
            FieldPoint p7 = new FieldPoint(300, 400);
            FieldPoint p8 = new FieldPoint(200, 400);
            

            // p6 (50,400) is the second player, whose only line is the plain move to p7.
            this.AddTwoPlayers(true, p1, p6);
                        
            this.DrawLine(p1, p2, enBaseLineType.MoveWithBall);
            this.DrawLine(p2, p3, enBaseLineType.Hit);
            this.DrawLine(p2, p3, enBaseLineType.ReceiveBall);
            this.DrawLine(p3, p4, enBaseLineType.MoveWithBall);
            this.DrawLine(p6, p7, enBaseLineType.Move);
            this.DrawLine(p5, p8, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);

            this.oVerifier.Verify();
        }
    }
}
