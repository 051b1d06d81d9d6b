/*
 * Draws two free lines from two players to a shared point, right-clicks that point in zone mode
 * and checks that the menu offers DeleteLine but not LabelProperties. It then deletes the last
 * item through the menu handler, undoes the deletion and expects the item and association counts
 * to return to their earlier values.
 */
using System;

using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest39 : FieldTestBase
    {
        /* Test delete line with undo */
        
        public FieldTest39(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 39";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(100, 50);
            FieldPoint p2 = new FieldPoint(100, 100);

            AddTwoPlayersWithBall(p0, p1);
            DrawFreeLine(p0, p2, false);
            DrawFreeLine(p1, p2, false);

			this.oLogicCtrl.ZoneMode();
			
            oLogicCtrl.MouseUpRight(p2);
            enFieldItemMenu[] oMenuState = { 
                                        enFieldItemMenu.DeleteLine,
                                        enFieldItemMenu.LabelProperties };

            this.CheckMenu(oMenuState, new bool[] { true, false });

            // Both counts are captured before the delete so a single undo must restore them
            // exactly; the list passed to ProcessMenuDeleteLine holds only the last item.
            int iAssocItemsCount = this.oDoc.Data.Associations.Count;
            int iStandardItems = this.oDoc.Data.Items.Count;
            ItemList oList = new ItemList();
            oList.Add(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1]);

            this.oLogicCtrl.ProcessMenuDeleteLine(oList, 0);
            
            this.oDoc.Data.UndoList.Undo();

			Assert.IsTrue(iAssocItemsCount == this.oDoc.Data.Associations.Count, "Undo inserted association failed");
			Assert.IsTrue(iStandardItems == this.oDoc.Data.Items.Count, "Undo inserted item failed");

			this.oVerifier.Verify();
        }
    }
}
