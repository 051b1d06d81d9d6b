/*
 * Places three players and has p1 hit toward p4 while also moving to p5. The player at p5 receives
 * at p4, a further hit goes from p4 to p6, and the document is then verified.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest10 : FieldTestBase
    {
        public FieldTest10(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 10";
        }

        // testing insert line between three players
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(300, 100);
            FieldPoint p3 = new FieldPoint(300, 300);
            FieldPoint p4 = new FieldPoint(250, 100);
            FieldPoint p5 = new FieldPoint(300, 150);
            FieldPoint p6 = new FieldPoint(400, 200);

            this.AddThreePlayersWithBall(p1, p2, p3);
            // p4 (250,100) lies on the straight y=100 run from p1 (50,100) to p2 (300,100), so the
            // hit ends between two players.
            this.DrawLine(p1, p4, enBaseLineType.Hit);
            this.DrawLine(p1, p5, enBaseLineType.Move);
            this.DrawLine(p5, p4, enBaseLineType.ReceiveBall);
            this.DrawLine(p4, p6, enBaseLineType.Hit);

            this.oVerifier.Verify();

        }
    }
}
