/*
 * Drives the SoccerPro program through whole editing jobs on a freshly created drill. Each Fact
 * asks ProgramHarness.Run to call a public static job method, named by string, with the program's
 * MainWindow; the method returns what it observed as strings, and the Fact compares them with one
 * expected array. Job methods feed input through the helpers: NewDrill opens the drill, At turns
 * field points into view points, and Place, Drag, Click, DrawLine and PressKey imitate mouse and
 * keyboard. Dialogs are answered by handlers given to ProgramHarness.WhenShown, each registered
 * before the call that shows its dialog, and Paint renders the field to a bitmap for pixel checks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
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

        /// <summary>File › New, OK on the first blank field.</summary>
        internal static FieldViewControllerWin NewDrill(MainWindow oMain)
        {
            // The handler is registered before New shows the form; it returns false for any other
            // form, and for NewForm it clicks the default button.
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is NewForm))
                    return false;
                oForm.AcceptButton.PerformClick();
                return true;
            });
            oMain.New();
            // The new drill becomes the active tabbed document; its Document is a SportDocDrill,
            // whose view controller the job methods drive.
            DockDocument oDockDoc = (DockDocument)oMain.DockingPanel.ActiveTabbedDocument;
            return (FieldViewControllerWin)((SportDocDrill)oDockDoc.Document).View;
        }

        private static FieldPoint At(FieldViewController oView, float x, float y)
        {
            // View points are field points shifted by the field offset: with an offset of 20,10,
            // the field point 100,100 becomes 120,110. Helpers take field coordinates, and the
            // positions read back from items are compared in field coordinates.
            return new FieldPoint(x + oView.RenderField.FieldOffset.X, y + oView.RenderField.FieldOffset.Y);
        }

        /// <summary>A toolbox item clicked onto the field (FieldView.fieldArea_MouseUp).</summary>
        private static void Place(FieldViewController oView, string sTitle, float x, float y)
        {
            // The toolbox entry is found by its title among the drill's images, so a title the
            // sport lacks stops the job here.
            oView.View_AddFieldItem(oView.Document.Data.Images.GetByName(sTitle).Id, At(oView, x, y), false);
        }

        private static void Drag(FieldViewController oView, float x1, float y1, float x2, float y2)
        {
            // Hover first, then press, then two moves with the button held (the midpoint, then the
            // end), then release at the end; the zone drag in PlaceItems from 330,230 to 380,280
            // passes through 355,255.
            oView.View_MouseMove(At(oView, x1, y1), false, false, false);
            oView.View_MouseDown(At(oView, x1, y1), true, false, false);
            oView.View_MouseMove(At(oView, (x1 + x2) / 2, (y1 + y2) / 2), true, false, false);
            oView.View_MouseMove(At(oView, x2, y2), true, false, false);
            oView.View_MouseUp(At(oView, x2, y2), true, false, false);
        }

        private static void Click(FieldViewController oView, float x, float y)
        {
            // A click is a drag of zero length: both held moves land on the pressed point.
            Drag(oView, x, y, x, y);
        }

        /// <summary>Draw Line tool on the item at x1,y1, then a click at x2,y2 picking sType in the line popup.</summary>
        internal static void DrawLine(FieldViewControllerWin oView, float x1, float y1, float x2, float y2, string sType)
        {
            // The click selects the item at x1,y1 before the tool runs; the tool itself is given
            // the field point without the offset.
            Click(oView, x1, y1);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.DrawLine, new FieldPoint(x1, y1));
            // Registered before the second click, which brings up the line popup. The entry whose
            // line type name equals sType is selected, the last one if several match; if none
            // match, the selection is left as it was before OK.
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is SelectLineMenu))
                    return false;
                // The list box is taken to be the popup's first control.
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

        /// <summary>
        /// A key pressed and let go on the focused field area, whose key events FieldView joins, as
        /// the message loop hands it on: the form's key handling first (which moves the focus on
        /// with a key the control does not claim), then the control's own window procedure.
        /// </summary>
        private static void PressKey(FieldViewControllerWin oView, Keys eKey)
        {
            // fieldArea is private to FieldView, so reflection reads it; the area is focused so
            // that the messages below go to it.
            Control oArea = (Control)typeof(FieldView).GetField("fieldArea", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oView.View);
            oArea.Focus();
            // The key-down message and then the key-up message, each carrying the key code in
            // wParam.
            foreach (int iMessage in new int[] { 0x100, 0x101 })
            {
                Message oMessage = Message.Create(oArea.Handle, iMessage, (IntPtr)eKey, IntPtr.Zero);
                // Control.WndProc is protected, so it is reached through reflection; it runs only
                // when the form's preprocessing did not already process the message.
                if (oArea.PreProcessControlMessage(ref oMessage) != PreProcessControlState.MessageProcessed)
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oArea, new object[] { oMessage });
            }
        }

        /// <summary>The field's objects as FieldView.fieldArea_Paint draws them, on a clear bitmap at offset 0.</summary>
        private static Bitmap Paint(FieldViewControllerWin oView)
        {
            // A new Bitmap starts fully transparent, so any pixel with alpha above zero was drawn
            // by OnPaint. Offset 0 makes bitmap pixels equal to field coordinates, which the
            // checks at 100,100 and 200,150 in PlaceItems rely on.
            Bitmap oBitmap = new Bitmap(800, 600);
            using (Graphics g = Graphics.FromImage(oBitmap))
            {
                RenderObjectsGDI oRender = (RenderObjectsGDI)oView.RenderObjects;
                oRender.SetContext(g);
                oRender.Offset = new FieldPoint(0, 0);
                // The renderer is given the view's current layer.
                oRender.CurrentLayerId = oView.CurrentLayer;
                oView.FieldLogic.OnPaint(oRender);
            }
            return oBitmap;
        }

        /// <summary>Clicks the toolbar button with the tool tip sTip in oParent (a SandBar toolbar view).</summary>
        private static void Press(Control oParent, string sTip)
        {
            // Searches every descendant, not only direct children, and clicks every item carrying
            // the tip, so items sharing a tip are all pressed.
            foreach (Control oChild in oParent.Controls)
            {
                if (oChild is ToolStrip)
                    foreach (ToolStripItem oItem in ((ToolStrip)oChild).Items)
                        if (oItem.ToolTipText == sTip)
                            oItem.PerformClick();
                Press(oChild, sTip);
            }
        }

        /// <summary>Answers the modal dialog TForm: the text box showing sOld gets sNew, then OK.</summary>
        private static void AnswerProperties<TForm>(string sOld, string sNew) where TForm : Form
        {
            // Must be called before the menu call that opens the dialog. Every text box anywhere
            // in the form that shows sOld is given sNew, and then the default button accepts.
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is TForm))
                    return false;
                SetText(oForm, sOld, sNew);
                oForm.AcceptButton.PerformClick();
                return true;
            });
        }

        private static void SetText(Control oParent, string sOld, string sNew)
        {
            foreach (Control oChild in oParent.Controls)
            {
                if (oChild is TextBox && oChild.Text == sOld)
                    oChild.Text = sNew;
                SetText(oChild, sOld, sNew);
            }
        }

        private static int CountLines(FieldData oData, enAssociationMode iMode)
        {
            // Counts the drill's associations of one mode, such as Delay or Tag.
            int iCount = 0;
            for (int i = 0; i < oData.Associations.Count; i++)
                if (oData.Associations[i].AssociationMode == iMode)
                    iCount++;
            return iCount;
        }

        private static FieldData.ItemLine LastLine(FieldData oData)
        {
            // At least one line must exist; the last entry of the list GetItemsByType returns is
            // taken.
            FieldData.ItemList oLines = oData.Items.GetItemsByType(enItemType.Line);
            return (FieldData.ItemLine)oLines[oLines.Count - 1];
        }

        private static FieldData.ItemLine LineByType(FieldData oData, string sType)
        {
            // Returns the first line whose type name matches, or null when none does.
            foreach (FieldData.Item oItem in oData.Items.GetItemsByType(enItemType.Line))
                if (((FieldData.ItemLine)oItem).LineType.Name == sType)
                    return (FieldData.ItemLine)oItem;
            return null;
        }

        #endregion

        #region Job 7: place toolbox items

        public static string[] PlaceItems(MainWindow oMain)
        {
            // Player and ball share 100,100, so the ball's owner is expected to be Blue Player,
            // and four items are expected in all.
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
            string sZone = oZone.ItemPoint.PointX + "," + oZone.ItemPoint.PointY;
            // The zone, sized 100 x 60 and not selected, dragged at once, then the drag undone.
            oZone.ItemPoint.PointW = 100;
            oZone.ItemPoint.PointH = 60;
            Click(oView, 500, 400);
            Drag(oView, 330, 230, 380, 280);
            string sDragged = oZone.ItemPoint.PointX + "," + oZone.ItemPoint.PointY;
            oView.View_Undo();
            // Mode is read after the undo, so the expected "Zone" means undoing the drag leaves
            // Free Drawing mode on.
            return new string[] { oData.Items.Count.ToString(), oBall.Owner == null ? "" : oBall.Owner.Name,
                sZone, oView.FieldLogic.Mode.ToString(),
                (oField.GetPixel(100, 100).A > 0).ToString(), (oField.GetPixel(200, 150).A > 0).ToString(),
                sDragged + " " + oZone.ItemPoint.PointX + "," + oZone.ItemPoint.PointY };
        }

        [Fact]
        public void PlaceToolboxItems()
        {
            // The job method is named by string, so renaming it means changing the name here too;
            // the same holds for every Fact below.
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "PlaceItems");

            Assert.Equal(new string[] { "4", "Blue Player", "300,200", "Zone", "True", "True", "350,250 300,200" }, aResult);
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
            // The band from 50,50 to 250,200 encloses both players, at 100,100 and 200,150, so two
            // points are expected selected.
            string sBand = oData.Points.PointsSelectedCount(enPointMode.Normal, oView.CurrentLayer).ToString();
            // Arrows move only points taken at the last mouse-down on an item.
            oView.View_KeyDown(enKeys.Down, (enKeys)0);
            Drag(oView, 100, 100, 110, 120);
            PressKey(oView, Keys.Right);
            string sMoved = oBlue.X + "," + oBlue.Y + " " + oRed.X + "," + oRed.Y;
            // AlignTop with the blue player as reference sets the red player's Y to the blue one's
            // 120.
            oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.AlignTop, oData.Items.GetItemsByPoint(oBlue.ItemPoint), oBlue.ItemPoint, At(oView, 111, 120), 0);
            string sAligned = oRed.Y.ToString();
            // Delete removes both players; one undo step is expected to bring back one item, and
            // redo to remove it again.
            PressKey(oView, Keys.Delete);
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

        #region Job 9: movement, pass and dribble lines

        public static string[] MovementLines(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            Place(oView, "Blue Player", 100, 200);
            Place(oView, "Ball", 100, 200);
            Place(oView, "Red Player", 300, 200);
            // The pass runs from the player holding the ball at 100,200 to the red player at
            // 300,200.
            DrawLine(oView, 100, 200, 300, 200, "Pass");
            FieldData.ItemLine oPass = LineByType(oData, "Pass");
            int iLines = oData.Items.GetItemsByType(enItemType.Line).Count;
            int iFrames = oData.Items.GetMaxNumberFrames();
            // Convert Line to Curve on the receiver
            Click(oView, 300, 200);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.ToCurve, new FieldPoint(300, 200));
            string sMode = oPass.LineMode.ToString();
            // Item menu on the pass line: Insert Line, ending where the line was clicked
            FieldData.ItemAssociation oAss = oPass.TargetAssociation[0];
            FieldData.ItemList oItems = new FieldData.ItemList();
            oItems.Add(oAss.SourceItem);
            oItems.Add(oAss.TargetItem);
            oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.InsertLine, oItems, oAss, new FieldPoint(200, 150), 0);
            return new string[] { oPass.LineType.Name, (iFrames > 0).ToString(), sMode,
                (oData.Items.GetItemsByType(enItemType.Line).Count - iLines).ToString(), (oData.Items.GetMaxNumberFrames() > iFrames).ToString() };
        }

        [Fact]
        public void DrawPassCurveInsertLine()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "MovementLines");

            Assert.Equal(new string[] { "Pass", "True", "Curve", "1", "True" }, aResult);
        }

        #endregion

        #region Job 10: delay and tag lines

        public static string[] DelayAndTagLines(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            Place(oView, "Blue Player", 100, 200);
            Place(oView, "Ball", 100, 200);
            Place(oView, "Red Player", 300, 200);
            Place(oView, "Blue Goalkeeper", 100, 350);
            DrawLine(oView, 100, 200, 300, 200, "Pass");
            DrawLine(oView, 100, 350, 300, 350, "Run");
            // Frames are counted before any delay, so the comparison shows what the first delay
            // adds.
            int iFrames = oData.Items.GetMaxNumberFrames();
            // Draw Delay Line from the run's start to the pass's end: the run waits for the pass
            Click(oView, 100, 350);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.DrawDelayLine, new FieldPoint(100, 350));
            // The delay is dragged from the run's start at 100,350 to the pass's end at 300,200.
            Drag(oView, 100, 350, 300, 200);
            string sDelayed = (oData.Items.GetMaxNumberFrames() > iFrames).ToString();
            // A second run that waits for the goalkeeper's run
            Place(oView, "Red Player", 100, 100);
            DrawLine(oView, 100, 100, 300, 100, "Run");
            Click(oView, 100, 100);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.DrawDelayLine, new FieldPoint(100, 100));
            // This delay ends at 300,350, the goalkeeper run's end, making two delays in all; the
            // tag line then adds the only tag.
            Drag(oView, 100, 100, 300, 350);
            // Draw Player Tag Line from the goalkeeper to the blue player
            Click(oView, 100, 350);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.DrawTagLine, new FieldPoint(100, 350));
            Drag(oView, 100, 350, 100, 200);
            string sDelays = CountLines(oData, enAssociationMode.Delay).ToString();
            // The goalkeeper's run deleted, then every undo step of the delete undone, brings each of
            // its delays back once.
            int iUndo = oData.UndoList.Count;
            oData.DeleteItem(LineByType(oData, "Run"));
            for (int i = oData.UndoList.Count - iUndo; i > 0; i--)
                oView.View_Undo();
            return new string[] { sDelays, sDelayed, CountLines(oData, enAssociationMode.Tag).ToString(), CountLines(oData, enAssociationMode.Delay).ToString() };
        }

        [Fact]
        public void DrawDelayAndTagLines()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "DelayAndTagLines");

            Assert.Equal(new string[] { "2", "True", "1", "2" }, aResult);
        }

        #endregion

        #region Job 11: free drawing, arrow heads, labels

        public static string[] FreeDrawing(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            // Free Drawing (Zone) mode is set first; the menu entry gets an empty item list and no
            // item, and 400,100 is where the line starts.
            oView.View_ChangeMode(enControllerMode.Zone);
            // right-click on empty ground ▸ Draw Line, as ProcessMouseZoneMode hands it on
            oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.DrawLine, new FieldData.ItemList(), null, new FieldPoint(400, 100), 0);
            oView.View_MouseMove(At(oView, 500, 250), false, false, false);
            // A paint runs between the hover and the click, as a screen paint would between mouse
            // events; its bitmap is discarded.
            Paint(oView);
            oView.View_MouseDown(At(oView, 500, 250), true, false, false);
            oView.View_MouseUp(At(oView, 500, 250), true, false, false);
            // The line's point is expected at 500,250, where it ended.
            FieldData.ItemLine oLine = LastLine(oData);
            string sStart = oLine.ArrowHeadStart.ToString();
            // Clicking the line's end selects it for the ArrowHeadStart tool; only a change from
            // sStart is checked, not which value results.
            Click(oView, 500, 250);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.ArrowHeadStart, new FieldPoint(500, 250));
            Place(oView, "Text", 200, 300);
            return new string[] { oLine.X + "," + oLine.Y, (oLine.ArrowHeadStart.ToString() != sStart).ToString(),
                oData.Items.GetItemsByType(enItemType.Label).Count.ToString() };
        }

        [Fact]
        public void DrawFreeLineArrowHeadLabel()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "FreeDrawing");

            Assert.Equal(new string[] { "500,250", "True", "2" }, aResult);
        }

        #endregion

        #region Job 12: item properties

        public static string[] ItemPropertyDialogs(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            Place(oView, "Blue Player", 100, 100);
            Place(oView, "Text", 200, 300);
            FieldData.Item oPlayer = oData.Items.GetItemsByType(enItemType.Player)[0];
            FieldData.Item oLabel = oData.Items.GetItemsByType(enItemType.Label)[0];
            // Each handler is registered before its menu call, and the text box showing the
            // current name is rewritten, so the player becomes P9 and the label Warm up.
            AnswerProperties<ItemProperties>(oPlayer.Name, "P9");
            oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.PlayerProperties, oData.Items.GetItemsByPoint(oPlayer.ItemPoint), oPlayer.ItemPoint, new FieldPoint(100, 100), 0);
            AnswerProperties<LabelProperties>(oLabel.Name, "Warm up");
            oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.LabelProperties, oData.Items.GetItemsByPoint(oLabel.ItemPoint), oLabel.ItemPoint, new FieldPoint(200, 300), 0);

            // Zone properties: Border Colour ticked and OK, then OK again with no change; the
            // drill saved and read back. The dialog lists the zone and marker pictures, which the
            // program finds beside its executable: here the test host, so they are loaded here.
            for (int i = 0; i < oData.Images.Count; i++)
                if (oData.Images[i].ItemType == enItemType.Zone || oData.Images[i].ItemType == enItemType.Marker)
                    oData.Images[i] = new ImageLoader().LoadImage(AppDomain.CurrentDomain.BaseDirectory, oData.Images[i]);
            // The zone and marker entries of Images were replaced just above by copies loaded from
            // the test host's folder, before the zone is placed and its dialog opened.
            Place(oView, "Rectangle Zone", 300, 200);
            FieldData.ItemZone oZone = (FieldData.ItemZone)oData.Items.GetItemsByType(enItemType.Zone)[0];
            // The first pass ticks Border Colour among the form's direct controls and accepts; the
            // second accepts untouched, which checks that a plain OK keeps the border. A new
            // handler is registered on each pass.
            foreach (bool bTick in new bool[] { true, false })
            {
                ProgramHarness.WhenShown(delegate(Form oForm)
                {
                    if (!(oForm is ZoneProperties))
                        return false;
                    foreach (Control oChild in oForm.Controls)
                        if (bTick && oChild.Text == "Border Colour")
                            ((CheckBox)oChild).Checked = true;
                    oForm.AcceptButton.PerformClick();
                    return true;
                });
                oView.FieldLogic.ProcessMenuItem(enFieldItemMenu.ZoneProperties, oData.Items.GetItemsByPoint(oZone.ItemPoint), oZone.ItemPoint, new FieldPoint(300, 200), 0);
            }
            // Saved into the user data folder with the sport's field extension, then read back
            // with no view. The zone in memory and the zone read back must both show fill, border
            // and colour 0xFF0000.
            string sPath = Path.Combine(oMain.SportCtrl.UserDataPath, "Zone." + oMain.SportCtrl.Info.FieldExtension);
            oView.Document.FilePath = sPath;
            oView.Document.Save(SportDoc.enSaveType.Save, false);
            SportDocDrill oBack = new SportDocDrill(oMain.AppInfo, oMain.SportCtrl, null);
            oBack.Open(sPath);
            FieldData.ItemZone oBackZone = (FieldData.ItemZone)oBack.Data.Items.GetItemsByType(enItemType.Zone)[0];
            return new string[] { oPlayer.Name, oLabel.Name, oZone.ShowFill + "|" + oZone.ShowBorder + "|" + oZone.ZoneColour,
                oBackZone.ShowFill + "|" + oBackZone.ShowBorder + "|" + oBackZone.ZoneColour };
        }

        [Fact]
        public void PlayerLabelAndZoneProperties()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "ItemPropertyDialogs");

            // The colour is appended as its decimal text, the same way the job method turns
            // ZoneColour into text.
            Assert.Equal(new string[] { "P9", "Warm up", "True|True|" + 0xFF0000, "True|True|" + 0xFF0000 }, aResult);
        }

        #endregion

        #region Job 13: layers

        public static string[] Layers(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData oData = oView.Document.Data;
            LayerInfoForm oPanel = oMain.LayersInfo;
            ListView oList = null;
            // The ListView is looked for among the panel's direct controls only, and the last one
            // found is kept.
            foreach (Control oChild in oPanel.Controls)
                if (oChild is ListView)
                    oList = (ListView)oChild;
            // Add Layer, then selecting row 0, makes the new layer current, and its id is expected
            // to be nonzero; the player placed next goes onto it.
            Press(oPanel, "Add Layer");
            oList.Items[0].Selected = true;
            int iLayer = oView.CurrentLayer;
            Place(oView, "Blue Player", 100, 100);
            // Unchecking row 0 is expected to hide Layers[0], so row order matches the Layers list
            // here.
            oList.Items[0].Checked = false;
            string sHidden = oData.Layers[0].IsVisible.ToString();
            // Moving down puts the layer at index 1, where it is selected and deleted, leaving one
            // layer and, since the player stood on it, no items.
            Press(oPanel, "Move Layer Down");
            string sOrder = oData.Layers[1].LayerId == iLayer ? "moved" : "";
            oList.Items[1].Selected = true;
            Press(oPanel, "Delete Layer");
            return new string[] { (iLayer != 0).ToString(), sHidden, sOrder, oData.Layers.Count.ToString(), oData.Items.Count.ToString() };
        }

        [Fact]
        public void AddHideReorderDeleteLayer()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsEditTests), "Layers");

            Assert.Equal(new string[] { "True", "False", "moved", "1", "0" }, aResult);
        }

        #endregion
    }
}
