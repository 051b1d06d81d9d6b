/*
 * Adds two players without a ball and drops a ball image onto p3. It then chains a move from p1 to
 * the ball, a move with the ball to p4 and a hit to p5 before verifying.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest14 : FieldTestBase
    {
        public FieldTest14(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 14";
        }

        // testing teleport
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint p3 = new FieldPoint(150, 100);
            FieldPoint p4 = new FieldPoint(200, 200);
            FieldPoint p5 = new FieldPoint(300, 200);

            this.AddTwoPlayersWithNoBall(p1, p2);

            // teleport a ball to p3
            ImageInfo ball = oDoc.Data.Images.GetByName("Ball");
            // Looks the image up as Ball first and falls back to Puck, then gives it the field's
            // pixel scale before the drop.
            if (ball == null) ball = oDoc.Data.Images.GetByName("Puck");
            ball.PixelScale = oDoc.FieldInfo.PixelScale;

            oLogicCtrl.DragDrop(p3, ball);

            this.DrawLine(p1, p3, enBaseLineType.Move);
            this.DrawLine(p3, p4, enBaseLineType.MoveWithBall);
            this.DrawLine(p4, p5, enBaseLineType.Hit);

         

            this.oVerifier.Verify();
        }
    }
}
