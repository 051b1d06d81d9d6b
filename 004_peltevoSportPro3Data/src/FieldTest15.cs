/*
 * Repeats the dropped-ball scene with a move to p3, a move with the ball to p4 and a hit to p5. It
 * then right-clicks p1, checks its player menu and right-clicks each later point p3, p4 and p5
 * before verifying.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest15 : FieldTestBase
    {
        public FieldTest15(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 15";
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
            if (ball == null) ball = oDoc.Data.Images.GetByName("Puck");
            ball.PixelScale = oDoc.FieldInfo.PixelScale;

            oLogicCtrl.DragDrop(p3, ball);

            // This right-click on p1 happens before any line is drawn, while p1 holds only a
            // player.
            oLogicCtrl.MouseUpRight(p1);
            this.DrawLine(p1, p3, enBaseLineType.Move);
            this.DrawLine(p3, p4, enBaseLineType.MoveWithBall);
            this.DrawLine(p4, p5, enBaseLineType.Hit);

            oLogicCtrl.MouseUpRight(p1);

            enFieldItemMenu[] itms = new enFieldItemMenu[] { enFieldItemMenu.DeletePlayer, enFieldItemMenu.PlayerProperties };

            // The two arrays are parallel: DeletePlayer is checked against false and
            // PlayerProperties against true.
            CheckMenu(itms, new bool[] { false, true } );
      
            oLogicCtrl.MouseUpRight(p3);

            oLogicCtrl.MouseUpRight(p4);

            oLogicCtrl.MouseUpRight(p5);

            this.oVerifier.Verify();
        }
    }
}
