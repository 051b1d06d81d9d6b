
/*
 * Draws one hit line between two players and right-clicks at its end point to check the context
 * menu, expecting true for DeleteLine and false for ChangeLine. It then deletes the line through
 * the menu handler and asserts that two associations and two items are removed. Undo must restore
 * both counts, and Redo must remove them again, before the verifier runs.
 */
namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Summary description for FieldTest41.
	/// </summary>
	public class FieldTest41 : FieldTestBase
	{

		public FieldTest41(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 41";
		}

		public override void RunTest()
		{
			base.RunTest();

			Init(0);

			var p1 = new FieldPoint(50, 100);
			var p2 = new FieldPoint(100, 50);

			AddTwoPlayersWithBall(p1, p2);

			DrawLine(p1, p2, enBaseLineType.Hit);

			// The right-click at p2 sets up the menu state that CheckMenu reads.
			oLogicCtrl.MouseUpRight(p2);
			enFieldItemMenu[] menuItems = new[] { enFieldItemMenu.DeleteLine,
				enFieldItemMenu.ChangeLine};

			bool[] values = new[] { true, false };
			CheckMenu(menuItems, values);

			//Check delete lines with associations
			ISelectable oItem = oDoc.Data.GetByXY(p2.X, p2.Y, oView.CurrentLayer);
			// The counts are captured before deletion so that each later assertion can compare
			// against them.
			var iCountAssoc = oDoc.Data.Associations.Count;
			var iCountItems = oDoc.Data.Items.Count;

			// If nothing, or something other than a point, is found at p2 on the current layer,
			// the delete, undo and redo checks are skipped without an assertion.
			if (oItem != null && oItem.SelectableType == enSelectableType.Point)
			{
				var oColItems = oDoc.Data.Items.GetItemsByPoint(oItem.GetPoint());
				// Index 0 selects the first item found at that point.
				oLogicCtrl.ProcessMenuDeleteLine(oColItems, 0);
				Assert.IsTrue(iCountAssoc - 2 == oDoc.Data.Associations.Count, "Delete association failed");
				Assert.IsTrue(iCountItems - 2 == oDoc.Data.Items.Count, "Delete item failed");
				oDoc.Data.UndoList.Undo();
				Assert.IsTrue(iCountAssoc == oDoc.Data.Associations.Count, "Undo inserted association failed");
				Assert.IsTrue(iCountItems == oDoc.Data.Items.Count, "Undo inserted item failed");
				oDoc.Data.UndoList.Redo();
				Assert.IsTrue(iCountAssoc - 2 == oDoc.Data.Associations.Count, "Redo association failed");
				Assert.IsTrue(iCountItems - 2 == oDoc.Data.Items.Count, "Redo item failed");
			}

			oVerifier.Verify();
		}
	}
}
