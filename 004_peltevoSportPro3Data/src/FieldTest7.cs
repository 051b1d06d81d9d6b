/*
 * Draws a four-player pass sequence and then checks the right-click menu at two line ends.
 * Right-clicking t3 must show DeleteLine but hide ChangeLine, while at t2 both items are hidden.
 * Finally it checks that a newly added delay line can be undone and redone.
 */
using System.Drawing.Imaging;
using System.Xml.Serialization;
namespace peltevo.SportPro3.Data
{
    public class FieldTest7 : FieldTestBase
    {
        public FieldTest7(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 7";
        }

        public override void RunTest()
        {
            base.RunTest();
            Init(0);
            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(300, 100);
            FieldPoint p3 = new FieldPoint(300, 300);
            FieldPoint p4 = new FieldPoint(50, 300);
            FieldPoint t1 = new FieldPoint(250, 100);
            FieldPoint t2 = new FieldPoint(150, 100);
            FieldPoint t3 = new FieldPoint(300, 200);
            FieldPoint d1 = new FieldPoint(50, 400);

            AddFourPlayersWithBall(p1, p2, p3, p4);
            DrawLine(p2, t1, enBaseLineType.Move);
            DrawLine(p1, t2, enBaseLineType.Hit);
            DrawLine(t1, t2, enBaseLineType.ReceiveBall);
            DrawLine(t2, t3, enBaseLineType.Hit);
            DrawLine(p3, t3, enBaseLineType.ReceiveBall);
            DrawLine(p4, d1, enBaseLineType.Move);

            // t3 (300,200) ends both the hit from t2 and the blue player's receive line. t2
            // (150,100) is a mid-chain point that joins the hit from p1, the red player's receive
            // and the next hit.
            oLogicCtrl.MouseUpRight(t3);
            enFieldItemMenu[] aCItems = new enFieldItemMenu[2] { enFieldItemMenu.DeleteLine, enFieldItemMenu.ChangeLine };
            bool[] aIsVisible = new bool[2] { true, false };
            CheckMenu(aCItems, aIsVisible);
            oLogicCtrl.MouseUpRight(t2);
            enFieldItemMenu[] aBItems = new enFieldItemMenu[2] { enFieldItemMenu.DeleteLine, enFieldItemMenu.ChangeLine };
            bool[] aBItemsVis = new bool[2] { false, false };
            CheckMenu(aBItems, aBItemsVis);

            DrawLine(p2, d1, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);

            // The count is read after the delay line is drawn, so undo must leave one fewer
            // association and redo must bring the count back to iCnt.
            int iCnt = oDoc.Data.Associations.Count;
            oDoc.Data.UndoList.Undo();
            Assert.IsTrue(oDoc.Data.Associations.Count == (iCnt - 1), "Delay Line Undo Failed");
            oDoc.Data.UndoList.Redo();
            Assert.IsTrue(oDoc.Data.Associations.Count == iCnt, "Delay Line Redo Failed");
            oVerifier.Verify();
        }//RunTest
    }
}
