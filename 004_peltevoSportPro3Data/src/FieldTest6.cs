/*
 * Builds three players with a ball and a two-pass chain: the second player moves to pLine1 and the
 * ball carrier passes to pLine2, where the moved player receives. That player then passes on to
 * pLine3, where the third player receives, and the result is verified.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest6 : FieldTestBase
    {
        /* Test Lines */

        public FieldTest6(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 6";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(300, 100);
            FieldPoint p2 = new FieldPoint(300, 300);

            FieldPoint pLine1 = new FieldPoint(250, 100);
            FieldPoint pLine2 = new FieldPoint(150, 100);
            FieldPoint pLine3 = new FieldPoint(300, 200);

            AddThreePlayersWithBall(p0, p1, p2);
    
            // The move is drawn first so that pLine1 exists as a line end for the first receive
            // line to start from.
            DrawLine(p1, pLine1, enBaseLineType.Move);

            DrawLine(p0, pLine2, enBaseLineType.Hit);
            DrawLine(pLine1, pLine2, enBaseLineType.ReceiveBall);

            DrawLine(pLine2, pLine3, enBaseLineType.Hit);
            DrawLine(p2, pLine3, enBaseLineType.ReceiveBall);
    
            this.oVerifier.Verify();
        }
    }
}
