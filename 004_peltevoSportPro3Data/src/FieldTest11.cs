/*
 * Scales the view and document up by 3, draws the same pass pattern twice side by side, adds four
 * crossing lines between the two copies, then scales back to 1 and verifies. Because the scaling
 * brackets all drawing, every point is placed while the field is enlarged.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest11 : FieldTestBase
    {
        public FieldTest11(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 11";
        }

        // testing insert pass between two passes
        public override void RunTest()
        {
            base.RunTest();

            Init(0);


            int x = 0;
            int y = 0;


            // View and data get the same factor here, and both are reset together to 1f before
            // Verify.
            this.oView.Info.ScaleField(3.0f);
            this.oDoc.Data.Scale(3.0f);

            for (int i = 0; i < 2; i++)
            {
                FieldPoint p1 = new FieldPoint(x + 50, y + 100);
                FieldPoint p2 = new FieldPoint(x + 300, y + 100);
                FieldPoint p3 = new FieldPoint(x + 300, y + 300);
                FieldPoint p4 = new FieldPoint(x + 250, y + 100);
                FieldPoint p5 = new FieldPoint(x + 150, y + 100);
                FieldPoint p6 = new FieldPoint(x + 300, y + 200);

                this.AddThreePlayersWithBall(p1, p2, p3);
                this.DrawLine(p2, p4, enBaseLineType.Move);
                this.DrawLine(p1, p5, enBaseLineType.Hit);
                this.DrawLine(p4, p5, enBaseLineType.ReceiveBall);
                this.DrawLine(p5, p6, enBaseLineType.Hit);
                this.DrawLine(p3, p6, enBaseLineType.ReceiveBall);

                // Shifts the second copy right: pass 1 uses x=0 (p2 at 300,100), pass 2 uses x=300
                // (p2 at 600,100), and y stays 0.
                x += 300;
            }

            FieldPoint x1 = new FieldPoint(300, 200);
            FieldPoint x2 = new FieldPoint(600, 200);
            FieldPoint x3 = new FieldPoint(400, 400);
            FieldPoint x4 = new FieldPoint(500, 500);
            FieldPoint x5 = new FieldPoint(550, 550);
            FieldPoint x6 = new FieldPoint(650, 650);

            // x1 (300,200) and x2 (600,200) are the p6 points of the two copies, so these hits
            // start where each copy's second hit ends.
            this.DrawLine(x1, x3, enBaseLineType.Hit);
            this.DrawLine(x2, x4, enBaseLineType.Hit);

            this.DrawLine(x1, x5, enBaseLineType.Move);
            this.DrawLine(x2, x6, enBaseLineType.Move);

            this.DrawLine(x5, x4, enBaseLineType.ReceiveBall);
            this.DrawLine(x6, x3, enBaseLineType.ReceiveBall);


            this.oView.Info.ScaleField(1f);
            this.oDoc.Data.Scale(1f);
            this.oVerifier.Verify();
        }
    }
}
