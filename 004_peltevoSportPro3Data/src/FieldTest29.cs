/*
 * Checks inserting a point into a drawn line. The first player's run is drawn as two chained Move
 * lines, and the middle of the second segment is clicked and hit-tested. Inserting there must add
 * one association and one item, disappear on undo and come back on redo.
 */
using System;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Drawing;
namespace peltevo.SportPro3.Data
{
    public class FieldTest29 : FieldTestBase
    {
        public FieldTest29(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 29";
        }

        public override void RunTest()
        {
            base.RunTest();
            Init(0);
            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint t1 = new FieldPoint(100, 100);
            FieldPoint t2 = new FieldPoint(200, 100);
            FieldPoint lp1 = new FieldPoint(150, 100);
            AddTwoPlayers(false, p1, p2);
            DrawLine(p1, t1, enBaseLineType.Move);
            DrawLine(t1, t2, enBaseLineType.Move);
            // lp1 (150,100) is the midpoint of the segment from t1 (100,100) to t2 (200,100), so
            // the click lands on that line rather than on a player.
            oLogicCtrl.MouseMove(lp1);
            oLogicCtrl.MouseDown(lp1);
            oLogicCtrl.MouseUp(lp1);

            // Counts are taken before the insert so each later check is relative. For example, 3
            // associations before means 4 after the insert and after redo, and 3 after undo.
            int iCnt = oDoc.Data.Associations.Count;
            int iItemCnt = oDoc.Data.Items.Count;
            ISelectable sel = oDoc.Data.GetByXY(lp1.X, lp1.Y, oView.CurrentLayer);
            if (sel != null)
            {
                oLogicCtrl.ProcessMenuInsertLine(sel, lp1);
                Assert.IsTrue(iCnt + 1 == oDoc.Data.Associations.Count, "Inserted association failed");
                Assert.IsTrue(iItemCnt + 1 == oDoc.Data.Items.Count, "Inserted item failed");
                oDoc.Data.UndoList.Undo();
                Assert.IsTrue(iCnt == oDoc.Data.Associations.Count, "Undo inserted association failed");
                Assert.IsTrue(iItemCnt == oDoc.Data.Items.Count, "Undo inserted item failed");
                oDoc.Data.UndoList.Redo();
                Assert.IsTrue(iCnt + 1 == oDoc.Data.Associations.Count, "Redo inserted association failed");
                Assert.IsTrue(iItemCnt + 1 == oDoc.Data.Items.Count, "Redo inserted item failed");
            }
            else
            {
                // Reached only when sel is null, so this assertion fails with the message naming
                // the missing point.
                Assert.IsTrue(sel != null, "Point not found");
            }
            oVerifier.Verify();
        }//RunTest
    }
}
