/*
 * Draws a hit line and a receive line between two players and deletes the last four items one at a
 * time. It then undoes every step and redoes every step, verifying the document after each pass
 * and marking it for saving.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest28 : FieldTestBase
    {
        /* Test Lines and undo/redo */

        public FieldTest28(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 28";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);
            FieldPoint pLine1 = new FieldPoint(100, 100);

            AddTwoPlayersWithBall(p0, p1);

            DrawLine(p0, pLine1, enBaseLineType.Hit);
            DrawLine(p1, pLine1, enBaseLineType.ReceiveBall);

			#region Undo/Redo
			// Each deletion removes the current last item, and the assertion after it checks what
			// has become the last item: the receive line, the hit line and two more items are
			// peeled off until a player is last.
			this.oDoc.Data.DeleteItem(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1]);
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.Hit), "Is not a pass Line");
            this.oDoc.Data.DeleteItem(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1]);
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].ItemType != enItemType.Line, "Is a line");
            this.oDoc.Data.DeleteItem(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1]);
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].ItemType != enItemType.Ball, "Is a ball");
            this.oDoc.Data.DeleteItem(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1]);
			Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].ItemType == enItemType.Player, "Is not a player");
			

            int iYetValue = this.oDoc.Data.Items.Count;

            // Undo runs until the list is exhausted, and every single undo must change the item
            // count; the same holds for each redo below.
            while (this.oDoc.Data.UndoList.CanUndo)
            {
                this.oDoc.Data.UndoList.Undo();
                Assert.IsFalse(this.oDoc.Data.Items.Count == iYetValue, "Undo failed");
                iYetValue = this.oDoc.Data.Items.Count;
            }

            iYetValue = this.oDoc.Data.Items.Count;

            this.oVerifier.Verify();

            while (this.oDoc.Data.UndoList.CanRedo)
            {
                this.oDoc.Data.UndoList.Redo();
                Assert.IsFalse(this.oDoc.Data.Items.Count == iYetValue, "Undo failed");
                iYetValue = this.oDoc.Data.Items.Count;
            }

            this.oVerifier.Verify();
			#endregion

            // Marks the drill for saving after the run.
            this.SaveDrill = true;
        }
    }
}
