/*
 * Builds the hit-and-receive pair meeting at p3, right-clicks p3 with PassingFrom and PassLeft
 * preselected in the view, then verifies.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest23 : FieldTestBase
    {
        public FieldTest23(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 23";
        }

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

            // Both view selections are set before the right-click and both are cleared back to
            // None right after it, so Verify runs with no leftover selection.
            this.oView.SelectedMenuItem = enFieldItemMenu.PassingFrom;
            this.oView.SelectedMenuItemPassToFrom = enFieldItemMenu.PassLeft;
            oLogicCtrl.MouseUpRight(p3);
            this.oView.SelectedMenuItem = enFieldItemMenu.None;
            this.oView.SelectedMenuItemPassToFrom = enFieldItemMenu.None;

            this.oVerifier.Verify();
        }
    }
}
