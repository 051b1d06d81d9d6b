/*
 * Builds a four-player drill with the ball starting on the yellow dot at p1. The red player moves
 * to t1, p1 hits to t2 where the red player receives, the ball is hit on to t3 for the blue
 * player, and the white player moves to d1. A delay line from p2 to d1 is then added, and the
 * verifier checks the document.
 */
using System.Drawing.Imaging;
using System.Xml.Serialization;
namespace peltevo.SportPro3.Data
{
    public class FieldTest19 : FieldTestBase
    {
        public FieldTest19(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 19";
        }

        public override void RunTest()
        {
            base.RunTest();
            Init(0);
            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(300, 100);
            FieldPoint p3 = new FieldPoint(300, 300);
            FieldPoint p4 = new FieldPoint(50, 300);
            FieldPoint t1 = new FieldPoint(250, 100);
            FieldPoint t2 = new FieldPoint(150, 100);
            FieldPoint t3 = new FieldPoint(300, 200);
            FieldPoint d1 = new FieldPoint(50, 400);
            AddFourPlayersWithBall(p1, p2, p3, p4);
            DrawLine(p2, t1, enBaseLineType.Move);
            DrawLine(p1, t2, enBaseLineType.Hit);
            DrawLine(t1, t2, enBaseLineType.ReceiveBall);
            DrawLine(t2, t3, enBaseLineType.Hit);
            DrawLine(p3, t3, enBaseLineType.ReceiveBall);
            DrawLine(p4, d1, enBaseLineType.Move);
            // With type None and the delay-line tool, DrawLine asserts only that the newest
            // association is in Delay mode.
            DrawLine(p2, d1, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);
            oVerifier.Verify();
        }//RunTest
    }
}
