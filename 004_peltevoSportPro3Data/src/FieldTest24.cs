using System;
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest24 : FieldTestBase
    {
        public FieldTest24(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 24";
        }

        public override void RunTest()
        {
            base.RunTest();

            // Only hockey fields run this playback check; other sports skip it and do not save the
            // drill.
            if (oSportCtrl.Info.FieldExtension != "hpf")
            {
                this.SaveDrill = false;
                return;
            }


            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(200, 250);
            FieldPoint p3 = new FieldPoint(150, 150);

            this.AddTwoPlayersWithBall(p1, p2);

            // The hit goes straight to the second player, so no separate receive point is drawn.
            this.DrawLine(p1, p2, enBaseLineType.Hit, false);
            this.DrawLine(p2, p3, enBaseLineType.MoveWithBall);

            this.oVerifier.Verify();
            FieldLogicPlay play = new FieldLogicPlay(oDoc.Data, oDoc.FieldInfo, this.oView);
            play.UpdateData();
            float angle = 0;
            float angle2 = 0;
            // Frames 36 to 39 cover the change from the hit into the second player's move with
            // ball. Owners[1] is the second player and Owners[2] the ball.
            play.SetFrame(36);
            // save angle from player 2
            angle = play.Owners[1].Angle;
            angle2 = play.Owners[1].Angle;

            // Change the direction (in movewithball)
            play.SetFrame(37);
            angle = play.Owners[1].Angle;
            angle2 = play.Owners[1].Angle;
            // A copy is taken because ItemPoint changes as frames are set, and the reference would
            // follow it.
            FieldPoint ballPoint = play.Owners[2].ItemPoint.Copy();
            Boolean usebalPoint = play.Owners[2].UseBallPoint;
            // Move the ball

            play.SetFrame(38);
            angle2 = play.Owners[1].Angle;

            // change the player angle
            play.SetFrame(39);
            angle2 = play.Owners[1].Angle;
            // change the ball
            play.SetFrame(38);
            angle2 = play.Owners[1].Angle;
            // change the player angle
            play.SetFrame(37);
            angle2 = play.Owners[1].Angle;
            
            // check the angle of the player 2
            Assert.IsTrue(ballPoint.PointX == play.Owners[2].ItemPoint.PointX &&
                  ballPoint.PointY == play.Owners[2].ItemPoint.PointY, "Ball has not returned to correct position.");
            // angle was read at frame 37 and angle2 after returning to frame 37, so this checks that
            // the player angle returns to its starting value.
            Assert.IsTrue(angle == angle2, "Player angle has not returned to starting value.");

            play.SetFrame(36);
            angle2 = play.Owners[1].Angle;

            this.oVerifier.Verify();
        }
    }
     
}
