/*
 * Builds a two-player scene where a hit from p1 and a receive from p2 meet at p3, right-clicks p3,
 * checks the context menu against expected flags and then runs the verifier.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest1 : FieldTestBase
    {
        public FieldTest1(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 1";
        }

        // testing delete associations
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint p3 = new FieldPoint(100, 100);

            this.AddTwoPlayersWithBall(p1, p2);

            this.DrawLine(p1, p3, enBaseLineType.Hit);
            this.DrawLine(p2, p3, enBaseLineType.ReceiveBall);

            // p3 (100,100) is the shared end of both lines, so the right-click lands on their
            // junction.
            oLogicCtrl.MouseUpRight(p3);

            enFieldItemMenu[] itms = new enFieldItemMenu[] { enFieldItemMenu.DeleteLine, enFieldItemMenu.ChangeLine };

            this.CheckMenu(itms, new bool[] { true, false } );


            this.oVerifier.Verify();
        }
    }
}
