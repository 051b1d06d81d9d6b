/*
 * Exercises undo and redo on lines: the ball carrier moves with the ball and passes to a receiving
 * player, and a return pass is added. The test saves between steps, asserts the item count after
 * each undo, and ends by redoing everything and verifying.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest4 : FieldTestBase
    {
        /* Test Lines with undo/redo */

        public FieldTest4(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 4";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);
            FieldPoint pLine1 = new FieldPoint(100, 100);
            FieldPoint pLine2 = new FieldPoint(100, 150);

            AddTwoPlayersWithBall(p0, p1);

            DrawLine(p0, pLine1, enBaseLineType.MoveWithBall);
            DrawLine(pLine1, pLine2, enBaseLineType.Hit);
            DrawLine(p1, pLine2, enBaseLineType.ReceiveBall);
            // Drawing a hit from pLine2 back to pLine1 ends with a hit item followed by a receive
            // line, which the next two asserts check at positions Count-2 and Count-1.
            DrawLine(pLine2, pLine1, enBaseLineType.Hit, false);

            this.Save();
            this.oVerifier.Verify();
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 2].IsBaseLineType(enBaseLineType.Hit), "Is not a hit Line");
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a receive Line");
            
            // After one undo exactly 6 items must remain; the return pass is then drawn again and
            // must again end in a hit followed by a receive line.
            this.oDoc.Data.UndoList.Undo();
            Assert.IsTrue(this.oDoc.Data.Items.Count == 6, "Undo failed");
            DrawLine(pLine2, pLine1, enBaseLineType.Hit, false);
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 2].IsBaseLineType(enBaseLineType.Hit), "Is not a hit Line");
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a receive Line");
            
            this.Save();
            
            // From here the asserted counts fall to 5, 4, 3 and 2 as undos are applied, so each
            // check fixes how many items the undos before it remove.
            this.oDoc.Data.UndoList.Undo();
            this.oDoc.Data.UndoList.Undo();
            Assert.IsTrue(this.oDoc.Data.Items.Count == 5, "Undo failed");
            this.Save();
            
            this.DrawLine(p1, pLine2, enBaseLineType.ReceiveBall);
            this.Save();
            
            this.oDoc.Data.UndoList.Undo();
            this.oDoc.Data.UndoList.Undo();
            Assert.IsTrue(this.oDoc.Data.Items.Count == 4, "Undo failed");
            
            this.oDoc.Data.UndoList.Undo();
            Assert.IsTrue(this.oDoc.Data.Items.Count == 3, "Undo failed");
            
            this.oDoc.Data.UndoList.Undo();
            Assert.IsTrue(this.oDoc.Data.Items.Count == 2, "Undo failed");
            
            int iYetCount = this.oDoc.Data.Items.Count;

            // Every redo must add exactly one item, counting up from the 2 left after the last
            // undo.
            while (this.oDoc.Data.UndoList.CanRedo)
            {
                this.oDoc.Data.UndoList.Redo();
                iYetCount += 1;
                Assert.IsTrue(this.oDoc.Data.Items.Count == iYetCount, "Undo failed");
            }

            this.Save();
            this.oVerifier.Verify();
        }
    }
}
