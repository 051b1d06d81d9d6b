/*
 * Draws two identical three-player pass chains side by side on a field and data that are both
 * scaled by 3, then links their end points with crossing passes. Each loop pass adds three dots
 * plus a ball on the yellow dot, and its lines end with the ball received at t3. The second copy
 * is shifted 300 to the right, with y left unchanged.
 */
using System.Drawing.Imaging;
using System.Xml.Serialization;
namespace peltevo.SportPro3.Data
{
    public class FieldTest8 : FieldTestBase
    {
        public FieldTest8(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 8";
        }
        public override void RunTest()
        {
            base.RunTest();
            Init(0);
            int iOffsetx = 0;
            int iOffsety = 0;
            oView.Info.ScaleField(3);
            oDoc.Data.Scale(3);
            for (int t = 0; t < 2; t++)
            {
                FieldPoint p1 = new FieldPoint(iOffsetx + 50, iOffsety + 100);
                FieldPoint p2 = new FieldPoint(iOffsetx + 50 + 250, iOffsety + 100);
                FieldPoint p3 = new FieldPoint(iOffsetx + 50 + 250, iOffsety + 100 + 200);
                FieldPoint t1 = new FieldPoint(iOffsetx + 50 + 200, iOffsety + 100);
                FieldPoint t2 = new FieldPoint(iOffsetx + 50 + 100, iOffsety + 100);
                FieldPoint t3 = new FieldPoint(iOffsetx + 50 + 250, iOffsety + 100 + 100);
                AddThreePlayersWithBall(p1, p2, p3);
                DrawLine(p2, t1, enBaseLineType.Move);
                DrawLine(p1, t2, enBaseLineType.Hit);
                DrawLine(t1, t2, enBaseLineType.ReceiveBall);
                DrawLine(t2, t3, enBaseLineType.Hit);
                DrawLine(p3, t3, enBaseLineType.ReceiveBall);
                iOffsetx += 300;
            }

            // pass1 (300,200) and pass2 (600,200) are the t3 receive points of the first and
            // second chain. Each is hit to its own target and then received at the other chain's
            // target, so the two receive lines cross.
            FieldPoint pass1 = new FieldPoint(300, 200);
            FieldPoint pass2 = new FieldPoint(600, 200);
            FieldPoint pass3 = new FieldPoint(400, 400);
            FieldPoint pass4 = new FieldPoint(500, 500);
            DrawLine(pass1, pass3, enBaseLineType.Hit);
            DrawLine(pass2, pass4, enBaseLineType.Hit);
            DrawLine(pass1, pass4, enBaseLineType.ReceiveBall);
            DrawLine(pass2, pass3, enBaseLineType.ReceiveBall);
            oVerifier.Verify();
        }
    }
}
