/*
 * Builds a move-with-ball, pass and receive sequence plus a move line from the same waypoint, then
 * selects the pass target point with a mouse move, press and release. It then switches to the
 * draw-line tool and checks that the selection has been cleared.
 */
using System;

using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest5 : FieldTestBase
    {
        /* Check Invisible Lines and the "Set Line Type"-couple */

        public FieldTest5(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 5";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);
            FieldPoint pLine1 = new FieldPoint(100, 100);
            FieldPoint pLine2 = new FieldPoint(100, 150);
            FieldPoint pLine3 = new FieldPoint(150, 150);

            AddTwoPlayersWithBall(p0, p1);
            DrawLine(p0, pLine1, enBaseLineType.MoveWithBall);
            DrawLine(pLine1, pLine2, enBaseLineType.Hit);
            DrawLine(p1, pLine2, enBaseLineType.ReceiveBall);

            DrawLine(pLine1, pLine3, enBaseLineType.Move);

            this.oLogicCtrl.MouseMove(pLine2);
            this.oLogicCtrl.MouseDown(pLine2);
            this.oLogicCtrl.MouseUp(pLine2);

            Assert.IsTrue(this.oDoc.Data.HasSelected(), "No FieldPoint was selected");

            // Choosing the DrawLine tool is the step that must clear the selection;
            // SelectedBaseLine is set to Hit so the tester view answers a later hit line-type
            // prompt with a hit type.
            this.oLogicCtrl.ProcessToolAction(enButtonType.DrawLine, new FieldPoint(0, 0));
            this.oLogicCtrl.MouseMove(pLine1);
            this.oView.SelectedBaseLine = enBaseLineType.Hit;
            
            Assert.IsFalse(this.oDoc.Data.HasSelected(), "A FieldPoint has been selected");

            this.oVerifier.Verify();

        }
    }
}
