/*
 * Draws a hit from p1 and a receive from p2 meeting at p3, right-clicks p3 with ReceiveModeNoWait
 * preselected in the view, checks the menu and verifies.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest22 : FieldTestBase
    {
        public FieldTest22(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 22";
        }

        // testing a receive mode after 6 seconds(should be grey)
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

            // The preselected item is set before MouseUpRight and reset to None once the menu is
            // checked, so it only affects this one right-click.
            this.oView.SelectedMenuItem = enFieldItemMenu.ReceiveModeNoWait;
            oLogicCtrl.MouseUpRight(p3);

            enFieldItemMenu[] itms = new enFieldItemMenu[] { enFieldItemMenu.DeleteLine, enFieldItemMenu.ChangeLine };

            this.CheckMenu(itms, new bool[] { true, false });
            this.oView.SelectedMenuItem = enFieldItemMenu.None;

            this.oVerifier.Verify();
        }
    }
}
