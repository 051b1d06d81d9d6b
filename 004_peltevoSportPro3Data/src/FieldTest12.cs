/*
 * Gives p1 a move with the ball from (50,100) to (300,100), then draws a tag line from the second
 * player at p2 back to p1 and verifies.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest12 : FieldTestBase
    {
        public FieldTest12(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 12";
        }

        // testing tag line between 
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint p3 = new FieldPoint(300, 100);
        
            this.AddTwoPlayersWithBall(p1, p2);
            this.DrawLine(p1, p3, enBaseLineType.MoveWithBall);
            // The tag line passes None as base type and selects the tool through
            // enButtonType.DrawTagLine instead.
            this.DrawLine(p2, p1, enBaseLineType.None, FieldTools.enButtonType.DrawTagLine, true);

            this.oVerifier.Verify();
        }
    }
}
