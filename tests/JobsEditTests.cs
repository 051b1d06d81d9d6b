using System;
using System.Drawing;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Editing a new drill on the field (jobs 7-13). Each test method runs on the edition's UI
    /// thread through ProgramHarness and drives the drill's FieldViewControllerWin as FieldView's
    /// mouse and key handlers do (view points: field point plus the field offset), its field tools
    /// as FieldLogicController.MouseUp does, and its item menu as ProcessMouseMoveMode does with the
    /// entry chosen.
    /// </summary>
    public class JobsEditTests
    {
        #region Helpers

        private static FieldViewControllerWin NewDrill(MainWindow oMain)
        {
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is NewForm))
                    return false;
                oForm.AcceptButton.PerformClick();
                return true;
            });
            oMain.New();
            DockDocument oDockDoc = (DockDocument)oMain.DockingPanel.ActiveTabbedDocument;
            return (FieldViewControllerWin)((SportDocDrill)oDockDoc.Document).View;
        }

        private static FieldPoint At(FieldViewController oView, float x, float y)
        {
            return new FieldPoint(x + oView.RenderField.FieldOffset.X, y + oView.RenderField.FieldOffset.Y);
        }

        /// <summary>A toolbox item clicked onto the field (FieldView.fieldArea_MouseUp).</summary>
        private static void Place(FieldViewController oView, string sTitle, float x, float y)
        {
            oView.View_AddFieldItem(oView.Document.Data.Images.GetByName(sTitle).Id, At(oView, x, y), false);
        }

        private static void Drag(FieldViewController oView, float x1, float y1, float x2, float y2)
        {
            oView.View_MouseMove(At(oView, x1, y1), false, false, false);
            oView.View_MouseDown(At(oView, x1, y1), true, false, false);
            oView.View_MouseMove(At(oView, (x1 + x2) / 2, (y1 + y2) / 2), true, false, false);
            oView.View_MouseMove(At(oView, x2, y2), true, false, false);
            oView.View_MouseUp(At(oView, x2, y2), true, false, false);
        }

        private static void Click(FieldViewController oView, float x, float y)
        {
            Drag(oView, x, y, x, y);
        }

        /// <summary>Draw Line tool on the item at x1,y1, then a click at x2,y2 picking sType in the line popup.</summary>
        private static void DrawLine(FieldViewControllerWin oView, float x1, float y1, float x2, float y2, string sType)
        {
            Click(oView, x1, y1);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.DrawLine, new FieldPoint(x1, y1));
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is SelectLineMenu))
                    return false;
                ListBox oList = (ListBox)oForm.Controls[0];
                for (int i = 0; i < oList.Items.Count; i++)
                    if (((LineTypeInfo)oList.Items[i]).Name == sType)
                        oList.SelectedIndex = i;
                oForm.DialogResult = DialogResult.OK;
                return true;
            });
            oView.View_MouseMove(At(oView, x2, y2), false, false, false);
            oView.View_MouseDown(At(oView, x2, y2), true, false, false);
            oView.View_MouseUp(At(oView, x2, y2), true, false, false);
        }

        /// <summary>The field's objects as FieldView.fieldArea_Paint draws them, on a clear bitmap at offset 0.</summary>
        private static Bitmap Paint(FieldViewControllerWin oView)
        {
            Bitmap oBitmap = new Bitmap(800, 600);
            using (Graphics g = Graphics.FromImage(oBitmap))
            {
                RenderObjectsGDI oRender = (RenderObjectsGDI)oView.RenderObjects;
                oRender.SetContext(g);
                oRender.Offset = new FieldPoint(0, 0);
                oRender.CurrentLayerId = oView.CurrentLayer;
                oView.FieldLogic.OnPaint(oRender);
            }
            return oBitmap;
        }

        private static T Find<T>(Control oParent) where T : Control
        {
            foreach (Control oChild in oParent.Controls)
            {
                T oFound = oChild as T ?? Find<T>(oChild);
                if (oFound != null)
                    return oFound;
            }
            return null;
        }

        #endregion

        #region Job 7: place toolbox items

        public static string[] PlaceItems(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            Place(oView, "Blue Player", 100, 100);
            Place(oView, "Ball", 100, 100);
            Place(oView, "Cone", 200, 150);
            Place(oView, "Rectangle Zone", 300, 200);
            FieldData.Item oBall = oData.Items.GetItemsByType(enItemType.Ball)[0];
            FieldData.Item oZone = oData.Items.GetItemsByType(enItemType.Zone)[0];
            // A zone switches to Free Drawing (Zone) mode, where owners are drawn faded.
            Bitmap oField = Paint(oView);
            return new string[] { oData.Items.Count.ToString(), oBall.Owner == null ? "" : oBall.Owner.Name,
                (oZone.ItemPoint.PointW > 0 && oZone.ItemPoint.PointH > 0).ToString() + oZone.ItemPoint.PointW + "/" + oData.Images.GetByName("Rectangle Zone").GetMainSize().Width + "/" + oData.Images.GetByName("Rectangle Zone").PixelScale + "/" + oData.Images.GetByName("Rectangle Zone").GetType().Name + System.Windows.Forms.Application.ExecutablePath, oView.FieldLogic.Mode.ToString(),
                (oField.GetPixel(100, 100).A > 0).ToString(), (oField.GetPixel(200, 150).A > 0).ToString() };
        }

        [Fact]
        public void PlaceToolboxItems()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "PlaceItems");

            Assert.Equal(new string[] { "4", "Blue Player", "True", "Zone", "True", "True" }, aResult);
        }

        #endregion

        #region Job 8: select, move, nudge, align, delete, undo, redo

        public static string[] SelectMoveDelete(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            Place(oView, "Blue Player", 100, 100);
            Place(oView, "Red Player", 200, 150);
            FieldData.Item oBlue = oData.Items[0];
            FieldData.Item oRed = oData.Items[1];
            Drag(oView, 50, 50, 250, 200);
            string sBand = oData.Points.PointsSelectedCount(enPointMode.Normal, oView.CurrentLayer).ToString();
            // Arrows move only points taken at the last mouse-down on an item.
            oView.View_KeyDown(enKeys.Down, (enKeys)0);
            Drag(oView, 100, 100, 110, 120);
            oView.View_KeyDown(enKeys.Right, (enKeys)0);
            string sMoved = oBlue.X + "," + oBlue.Y + " " + oRed.X + "," + oRed.Y;
            oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.AlignTop, oData.Items.GetItemsByPoint(oBlue.ItemPoint), oBlue.ItemPoint, At(oView, 111, 120), 0);
            string sAligned = oRed.Y.ToString();
            oView.View_KeyUp(enKeys.Delete, (enKeys)0);
            string sDeleted = oData.Items.Count.ToString();
            oView.View_Undo();
            string sUndone = oData.Items.Count.ToString();
            oView.View_Redo();
            return new string[] { sBand, sMoved, sAligned, sDeleted, sUndone, oData.Items.Count.ToString() };
        }

        [Fact]
        public void SelectNudgeAlignDeleteUndoRedo()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "SelectMoveDelete");

            Assert.Equal(new string[] { "2", "111,120 211,170", "120", "0", "1", "0" }, aResult);
        }

        #endregion
    }
}
