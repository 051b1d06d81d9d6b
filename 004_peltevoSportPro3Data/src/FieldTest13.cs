/*
 * Builds the tag-line scene with one ball move from p1, except that the second player first gets a
 * plain move from p2 to p4 before the tag line from p2 to p1 is drawn.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest13 : FieldTestBase
    {
        public FieldTest13(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 13";
        }

        // testing tag line between 
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint p3 = new FieldPoint(300, 100);
            FieldPoint p4 = new FieldPoint(200, 200);
        

            this.AddTwoPlayersWithBall(p1, p2);
            this.DrawLine(p1, p3, enBaseLineType.MoveWithBall);
            // The extra move is drawn before the tag line, so the tag starts at a player that
            // already has a path.
            this.DrawLine(p2, p4, enBaseLineType.Move);

            this.DrawLine(p2, p1, enBaseLineType.None, FieldTools.enButtonType.DrawTagLine, true);

            this.oVerifier.Verify();
        }
    }
}
