/*
 * Drives the running program's forms to check four drill features: comments and category, the
 * field view, animation playback and the video library. Each public static scenario method runs
 * inside the program through ProgramHarness.Run and returns a string array, which the matching
 * Fact compares with expected values. The helpers open a new drill from the start page, place
 * toolbox items at points shifted by the field's render offset, simulate clicks and line drawing,
 * and pump the message loop so timers advance. Each dialog is answered by a WhenShown callback
 * registered before the call that opens it, so the callback is waiting when the modal form
 * appears.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Comments, view, animation and video library of a new drill (jobs 14, 16, 17, 24). Each test
    /// method runs on the edition's UI thread through ProgramHarness; menu and button handlers are
    /// called as their items raise them, the field as FieldView's mouse handlers hand it on.
    /// </summary>
    public class JobsViewTests
    {
        #region Helpers

        /// <summary>
        /// Reads a non-public instance field by name through reflection. A wrong name makes
        /// GetField return null, and GetValue then throws; a wrong T fails the cast.
        /// </summary>
        private static T Field<T>(object oTarget, string sName)
        {
            return (T)oTarget.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oTarget);
        }

        /// <summary>The event handler sMethod of oTarget, raised by the item oSender.</summary>
        private static void Call(object oTarget, string sMethod, object oSender)
        {
            // Invokes a non-public instance handler with EventArgs.Empty. Many calls pass a null
            // sender where the handler does not need its item. An exception inside the handler
            // arrives wrapped in a TargetInvocationException.
            oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oTarget, new object[] { oSender, EventArgs.Empty });
        }

        /// <summary>Runs the message loop (timers included) until fDone or iMs have passed.</summary>
        private static bool Pump(Func<bool> fDone, int iMs)
        {
            // The stopwatch bounds the wait, so a condition that never comes true ends after iMs.
            Stopwatch oWatch = Stopwatch.StartNew();
            while (!fDone() && oWatch.ElapsedMilliseconds < iMs)
            {
                // DoEvents lets timer ticks and queued messages run on this thread; the short
                // sleep keeps the loop from spinning at full speed.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            // fDone is checked once more so a condition met during the last pass still counts. The
            // result tells the caller whether it was met or the time ran out.
            return fDone();
        }

        /// <summary>Double-click on a blank field of the start page (StartPageForm.NewDrill).</summary>
        private static FieldViewControllerWin NewDrill(MainWindow oMain, int iField = 0)
        {
            // The Tag carries the FieldId, as a start page item would. The new drill becomes the
            // active document, and its View is returned as the Windows controller.
            StartPageForm.NewDrill(oMain, oMain.SportCtrl, new ListViewItem { Tag = oMain.SportCtrl.Info.Fields[iField].FieldId });
            return (FieldViewControllerWin)oMain.GetActiveDocumentSportDrill().View;
        }

        private static FieldPoint At(FieldViewController oView, float x, float y)
        {
            // Shifts field-relative coordinates by the render field's current offset. For example,
            // with offset (20, 30), At(100, 200) gives (120, 230), so the same numbers land on the
            // same spot after a pan.
            return new FieldPoint(x + oView.RenderField.FieldOffset.X, y + oView.RenderField.FieldOffset.Y);
        }

        /// <summary>A toolbox item clicked onto the field; returns the item placed.</summary>
        private static FieldData.Item Place(FieldViewController oView, string sTitle, float x, float y)
        {
            // The image is looked up by its toolbox title. The placed item is taken as the last
            // one in Items, so this relies on new items being appended at the end.
            oView.View_AddFieldItem(oView.Document.Data.Images.GetByName(sTitle).Id, At(oView, x, y), false);
            return oView.Document.Data.Items[oView.Document.Data.Items.Count - 1];
        }

        private static void Click(FieldViewController oView, float x, float y)
        {
            // A move comes first so the hover state is at the point before the left-button down
            // and up.
            oView.View_MouseMove(At(oView, x, y), false, false, false);
            oView.View_MouseDown(At(oView, x, y), true, false, false);
            oView.View_MouseUp(At(oView, x, y), true, false, false);
        }

        /// <summary>Draw Line tool on the item at x1,y1, then a click at x2,y2 picking sType in the line popup.</summary>
        private static void DrawLine(FieldViewControllerWin oView, float x1, float y1, float x2, float y2, string sType)
        {
            // The click on the first point selects the item there, which the Draw Line tool then
            // starts from.
            Click(oView, x1, y1);
            oView.FieldLogic.ProcessToolAction(FieldTools.enButtonType.DrawLine, new FieldPoint(x1, y1));
            // Registered before the second click, which opens the line popup. The callback returns
            // false for every other form, so it keeps waiting for the SelectLineMenu.
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is SelectLineMenu))
                    return false;
                ListBox oList = (ListBox)oForm.Controls[0];
                // Every entry whose name equals sType is selected in turn, so the last match wins.
                // If none matches, the selection is left as it was and the popup is still
                // accepted.
                for (int i = 0; i < oList.Items.Count; i++)
                    if (((LineTypeInfo)oList.Items[i]).Name == sType)
                        oList.SelectedIndex = i;
                oForm.DialogResult = DialogResult.OK;
                return true;
            });
            Click(oView, x2, y2);
        }

        /// <summary>A passer with the ball, a receiver who then dribbles on; returns the receiver.</summary>
        private static FieldData.Item PassAndDribble(FieldViewControllerWin oView)
        {
            // The ball sits on the blue player's point, so the passer holds it. The pass line then
            // runs to the receiver, and the dribble carries on from the receiver to 400,300.
            Place(oView, "Blue Player", 100, 200);
            Place(oView, "Ball", 100, 200);
            FieldData.Item oReceiver = Place(oView, "Red Player", 300, 200);
            DrawLine(oView, 100, 200, 300, 200, "Pass");
            DrawLine(oView, 300, 200, 400, 300, "Dribble");
            return oReceiver;
        }

        /// <summary>Where the animation shows oItem (FieldLogicPlay moves copies of the players and balls).</summary>
        private static FieldPoint Shown(FieldViewController oView, FieldData.Item oItem)
        {
            // The play logic sits in a private field of FieldLogic.
            FieldLogicPlay oPlay = Field<FieldLogicPlay>(oView.FieldLogic, "oFieldLogicPlay");
            // With no Owners (nothing playing) the document item's own position is returned.
            // Otherwise the position of the copy with the same ItemId is returned.
            return oPlay.Owners == null ? oItem.ItemPoint : oPlay.Owners.GetById(oItem.ItemId).ItemPoint;
        }

        private static float Distance(FieldPoint a, FieldPoint b)
        {
            // Euclidean distance; for (0,0) and (3,4) it gives 5.
            return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        #endregion

        #region Job 14: comments and category

        /// <summary>
        /// Field Comments panel: a category picked, text typed, the right-click menu opened, Edit ›
        /// Insert Auto Comments; the drill saved, read back and listed under its category.
        /// </summary>
        public static string[] CommentsAndCategory(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            SportDocDrill oDrill = oView.Document;
            // The pass gives Insert Auto Comments something to describe; the test later expects
            // the word "pass" in the comments.
            PassAndDribble(oView);
            ComboBox oCategory = Field<ComboBox>(oMain.Comments, "comboBoxCategory");
            TextBox oComments = Field<TextBox>(oMain.Comments, "textBoxComments");
            oCategory.SelectedValue = "Passing";
            oComments.Text = "Two players. ";
            // The caret is set at the end so the auto comments go after the typed text, which the
            // test checks with StartsWith.
            oComments.SelectionStart = oComments.Text.Length;

            ContextMenuStrip oMenu = oComments.ContextMenuStrip;
            // The menu is shown only to read its first item's text and its item count, then
            // closed; the expected text is "Insert Auto Comments|5".
            oMenu.Show(oComments, new Point(5, 5));
            string sMenu = oMenu.Items[0].Text + "|" + oMenu.Items.Count;
            oMenu.Close();
            Call(oView.View, "menuButtonItemAutoComments_Activate", null);

            // The drill is saved under the user data path with the sport's field extension.
            string sPath = Path.Combine(oMain.SportCtrl.UserDataPath, "Comments." + oMain.SportCtrl.Info.FieldExtension);
            oDrill.FilePath = sPath;
            oDrill.Save(SportDoc.enSaveType.Save, false);
            // A separate document opens the saved file, so the category and comments checked below
            // come from disk, not from memory.
            SportDocDrill oBack = new SportDocDrill(oMain.AppInfo, oMain.SportCtrl, null);
            oBack.Open(sPath);
            return new string[] { sMenu, oBack.Data.FieldHeader.Category, oBack.Data.FieldHeader.Comments,
                (oMain.AppInfo.CategoryLib.GetByName("Passing").LibItems.IndexOf(sPath) >= 0).ToString() };
        }

        [Fact]
        public void CommentsAndCategoryAreSavedAndListed()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsViewTests), "CommentsAndCategory");

            Assert.Equal("Insert Auto Comments|5", aResult[0]);
            Assert.Equal("Passing", aResult[1]);
            Assert.StartsWith("Two players. ", aResult[2]);
            Assert.Contains("pass", aResult[2]);
            Assert.Equal("True", aResult[3]);
        }

        #endregion

        #region Job 16: view

        /// <summary>
        /// A player holding the ball, saved, closed and opened again (File › Open's join); then View
        /// › Vertical, Ctrl + '+', Space held while dragging, Options › Show Lines and Options › Icon
        /// Size 150%.
        /// </summary>
        public static string[] ViewField(MainWindow oMain)
        {
            // FindIndex returns -1 if no field is named "Full Pitch", and NewDrill would then fail
            // on Fields[-1].
            FieldViewControllerWin oView = NewDrill(oMain, oMain.SportCtrl.Info.Fields.FindIndex(delegate(peltevo.SportPro3.Data.FieldInfo oInfo) { return oInfo.Name == "Full Pitch"; }));
            Place(oView, "Blue Player", 100, 200);
            Place(oView, "Ball", 100, 200);
            string sPath = Path.Combine(oMain.SportCtrl.UserDataPath, "Held." + oMain.SportCtrl.Info.FieldExtension);
            oView.Document.FilePath = sPath;
            oView.Document.Save(SportDoc.enSaveType.Save, false);
            // Closing and reopening makes the held ball go through saving and File › Open.
            oMain.MenuItemHandler(Field<object>(oMain, "menuButtonItemClose"), EventArgs.Empty);
            oMain.ProcessFileOpen(sPath);
            // The view is fetched again because the earlier one belonged to the closed document.
            oView = (FieldViewControllerWin)oMain.GetActiveDocumentSportDrill().View;
            FieldData oData = oView.Document.Data;
            FieldData.Item oPlayer = oData.Items.GetItemsByType(enItemType.Player)[0];
            // The coordinates are taken before rotation for the comparison below.
            FieldPoint oBefore = new FieldPoint(oPlayer.ItemPoint.X, oPlayer.ItemPoint.Y);

            Call(oView.View, "menuButtonItemVert_Activate", null);
            // The field's first drawing object is the pitch, now taller than wide
            ObjectInfo oPitch = oView.Document.FieldInfo.Objects[0];
            // Three parts: the header's Rotation, whether the pitch box is taller than wide, and
            // whether the player moved more than 10 units.
            string sRotated = oData.FieldHeader.Rotation + "|" + (oPitch.BoxBottom - oPitch.BoxTop > oPitch.BoxRight - oPitch.BoxLeft) + "|" + (Distance(oBefore, oPlayer.ItemPoint) > 10);

            float fScale = oData.FieldHeader.Scale;
            // The position divided by the scale. For example, X 300 at scale 1 gives 300; after
            // zooming to 1.2 with X 360 it is still 300, which is what the within-1 check expects.
            float fX = oPlayer.ItemPoint.X / fScale;
            // A KeyUp of Add with the Control modifier stands for Ctrl + '+'.
            oView.View_KeyUp(enKeys.Add, enKeys.Control);
            string sZoom = (oData.FieldHeader.Scale > fScale) + "|" + (Math.Abs(oPlayer.ItemPoint.X / oData.FieldHeader.Scale - fX) < 1);

            FieldPoint oOffset = new FieldPoint(oView.RenderField.FieldOffset.X, oView.RenderField.FieldOffset.Y);
            // Space is held through the whole drag, so the drag pans instead of acting on items.
            // The raw points go in without At.
            oView.View_KeyDown(enKeys.Space, (enKeys)Keys.None);
            oView.View_MouseDown(new FieldPoint(300, 300), true, false, false);
            oView.View_MouseMove(new FieldPoint(250, 250), true, false, false);
            oView.View_MouseMove(new FieldPoint(200, 200), true, false, false);
            oView.View_MouseUp(new FieldPoint(200, 200), true, false, false);
            oView.View_KeyUp(enKeys.Space, (enKeys)Keys.None);
            // The pan must move the field offset by more than 10 units.
            string sPan = (Distance(oOffset, oView.RenderField.FieldOffset) > 10).ToString();

            // The Options handler is raised with menuButtonItem1 as its sender; afterwards
            // ShowLines is expected to read False.
            Call(oMain, "menuButtonItemOptions_Activate", Field<object>(oMain, "menuButtonItem1"));
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is IconSizeForm))
                    return false;
                // Set to 150 and accepted; the test expects ImageScale to read 1.5.
                Field<TrackBar>(oForm, "trackBarSize").Value = 150;
                oForm.AcceptButton.PerformClick();
                return true;
            });
            Call(oMain, "menuButtonItemIconSize_Activate", null);
            // The invariant culture formats ImageScale as "1.5" whatever the machine's locale.
            return new string[] { sRotated, sZoom, sPan, oData.FieldHeader.Config.ShowLines.ToString(), oData.FieldHeader.Config.ImageScale.ToString(System.Globalization.CultureInfo.InvariantCulture) };
        }

        [Fact]
        public void ReopenedHeldBallRotateZoomPanOptionsIconSize()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsViewTests), "ViewField");

            Assert.Equal(new string[] { "Vertical|True|True", "True|True", "True", "False", "1.5" }, aResult);
        }

        #endregion

        #region Job 17: animate

        /// <summary>
        /// Options › Animation › Loop Animation, Play until the animation starts again, Pause, Stop,
        /// a slower play speed, then View › Full Screen played to its end.
        /// </summary>
        public static string[] Animate(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            FieldData.Item oReceiver = PassAndDribble(oView);
            FieldPoint oStart = new FieldPoint(oReceiver.ItemPoint.X, oReceiver.ItemPoint.Y);
            FieldPlayControl oPlay = Field<FieldPlayControl>(oView.View, "fieldPlayControl1");
            // Per the summary, this item is Options › Animation › Loop Animation.
            object oLoop = Field<object>(oMain, "menuButtonItem9");

            Call(oMain, "menuButtonItemOptions_Activate", oLoop);
            Call(oMain, "buttonItemPlay_Activate", null);
            float fMoved = 0;
            int iLast = 0;
            bool bWrapped = false;
            // fMoved keeps the largest distance the shown receiver reached from its start.
            // bWrapped turns true once the frame drops below the last one seen, which means the
            // animation started again. The wait is capped at 30 seconds.
            Pump(delegate()
            {
                fMoved = Math.Max(fMoved, Distance(oStart, Shown(oView, oReceiver)));
                bWrapped = bWrapped || oPlay.Frame < iLast;
                iLast = oPlay.Frame;
                return bWrapped;
            }, 30000);
            Call(oMain, "buttonItemPause_Activate", null);
            // After Pause and a 300 ms pump, the frame must not have changed.
            int iPaused = oPlay.Frame;
            Pump(delegate() { return false; }, 300);
            string sPlayed = (fMoved > 100) + "|" + bWrapped + "|" + (oPlay.Frame == iPaused);
            Call(oMain, "buttonItemStop_Activate", null);
            // After Stop the test expects frame 0 and the Move mode.
            string sStopped = oPlay.Frame + "|" + oView.FieldLogic.Mode;

            int iSpeed = oPlay.Speed;
            Call(oMain, "buttonItemPlaySpeed_Activate", null);
            ZoomTrackBar oSpeed = Field<ZoomTrackBar>(Field<PlaySpeedMiniControl>(oView.View, "oPlaySpeedControl"), "zoomTrackBarSpeed");
            // Doubling the trackbar value is expected to double the controller's Speed exactly.
            oSpeed.Value = oSpeed.Value * 2;
            string sSlower = (oPlay.Speed == iSpeed * 2).ToString();

            // Raised again with the Loop item before full screen, which is expected to play to its
            // end.
            Call(oMain, "menuButtonItemOptions_Activate", oLoop);
            string sFull = "not shown";
            // Forms other than the full-screen one return false. Once sFull has been set, a later
            // full-screen form is accepted without being driven again.
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                DrillFullScreenForm oFull = oForm as DrillFullScreenForm;
                if (oFull == null || sFull != "not shown")
                    return oFull != null;
                sFull = "shown";
                // What maximizing does where a window manager runs
                oFull.ClientSize = new Size(900, 700);
                ColorSlider oSlider = Field<ColorSlider>(oFull, "colorSliderFrame");
                Call(oFull, "buttonItemPlay_Activate", null);
                // Waits until the frame slider reaches its maximum, which must equal the drill's
                // frame count. The receiver is read from the full-screen form's own view
                // controller.
                Pump(delegate() { return oSlider.Value == oSlider.Maximum; }, 30000);
                sFull = (oSlider.Maximum == oView.Document.Data.Items.GetMaxNumberFrames()) + "|" + (Distance(oStart, Shown(Field<FieldViewControllerWin>(oFull, "oViewCtrl"), oReceiver)) > 100);
                oFull.Close();
                return true;
            });
            // Opens the full-screen form; the callback above drives it and closes it.
            Call(oView.View, "menuButtonItemFullScreen_Activate", null);

            // Play line modes Last and Next on a player's two runs: the lines drawn at the second
            // run's last frame and at the first run's first frame.
            FieldViewControllerWin oRuns = NewDrill(oMain);
            FieldData.Item oRunner = Place(oRuns, "Blue Player", 100, 300);
            DrawLine(oRuns, 100, 300, 300, 300, "Run");
            DrawLine(oRuns, 300, 300, 500, 300, "Run");
            // The two run lines give the runner two trace associations, and the result reports
            // that count.
            FieldData.ItemAssociationList oTrace = oRunner.TraceAssociation;
            RenderObjectsBase oRender = oRuns.RenderObjects;
            // CanRenderLine is private to RenderObjectsBase, so it is called through reflection
            // with a trace line and a frame.
            MethodInfo oCanRender = typeof(RenderObjectsBase).GetMethod("CanRenderLine", BindingFlags.Instance | BindingFlags.NonPublic);
            string sModes = "";
            foreach (enPlayLineMode iMode in new enPlayLineMode[] { enPlayLineMode.Last, enPlayLineMode.Next })
            {
                oRender.Config.PlayLineMode = iMode;
                // Last is checked at the drill's last frame and Next at frame 1. Each pair reports
                // whether the first and second run are drawn; the expected result is
                // "Last:True,False Next:True,True".
                int iFrame = iMode == enPlayLineMode.Last ? oRuns.Document.Data.Items.GetMaxNumberFrames() : 1;
                sModes += iMode + ":" + oCanRender.Invoke(oRender, new object[] { oTrace[0], iFrame }) + "," + oCanRender.Invoke(oRender, new object[] { oTrace[1], iFrame }) + " ";
            }
            return new string[] { sPlayed, sStopped, sSlower, sFull, oTrace.Count + " " + sModes.Trim() };
        }

        [Fact]
        public void PlayLoopPauseStopSpeedFullScreen()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsViewTests), "Animate");

            Assert.Equal(new string[] { "True|True|True", "0|Move", "True", "True|True", "2 Last:True,False Next:True,True" }, aResult);
        }

        #endregion

        #region Job 24: video library

        /// <summary>
        /// Video Library panel: Add (file dialog), Play Video opens it in its own tab, without Print,
        /// and Play runs it; the drill saved and read back keeps the video.
        /// </summary>
        public static string[] VideoLibrary(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            SportDocDrill oDrill = oView.Document;
            string sVideo = Path.Combine(oMain.SportCtrl.UserDataPath, "clip.avi");
            // Writes 64 zero bytes so a file exists at the path the dialog returns.
            File.WriteAllBytes(sVideo, new byte[64]);

            // Registered before Add so the file dialog is answered with the clip's path.
            ProgramHarness.WhenShown(delegate(Form oForm) { return ProgramHarness.AnswerFileDialog(oForm, sVideo); });
            Call(oMain.VideoLibrary, "buttonItemAdd_Activate", null);
            ListView oList = Field<ListView>(oMain.VideoLibrary, "listViewVideos");
            string sListed = oList.Items.Count + "|" + oList.Items[0].Text;

            // The first list item is selected before the panel's Play Video handler is raised.
            oList.Items[0].Selected = true;
            Call(oMain.VideoLibrary, "buttonItemPlay_Activate", null);
            VideoView oTab = (VideoView)oMain.DockingPanel.ActiveTabbedDocument;
            Call(oTab, "buttonItemPlay_Activate", null);
            // Tab text, the video document's file name, the drill's VideoDocs count, and whether
            // the main Print item is enabled.
            string sTab = oTab.Text + "|" + ((SportDocVideo)oTab.Document).VideoItem.Filename + "|" + oDrill.VideoDocs.Count
                + "|" + Field<TD.SandBar.MenuButtonItem>(oMain, "menuButtonItemPrint").Enabled;

            string sPath = Path.Combine(oMain.SportCtrl.UserDataPath, "Video." + oMain.SportCtrl.Info.FieldExtension);
            oDrill.FilePath = sPath;
            oDrill.Save(SportDoc.enSaveType.Save, false);
            SportDocDrill oBack = new SportDocDrill(oMain.AppInfo, oMain.SportCtrl, null);
            oBack.Open(sPath);
            // The video path is returned as well, so the Fact can build the expected full file
            // name.
            return new string[] { sListed, sTab, oBack.Data.VideoLibrary.Count + "|" + oBack.Data.VideoLibrary[0].Filename, sVideo };
        }

        [Fact]
        public void AttachVideoOpenInTabAndSave()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsViewTests), "VideoLibrary");

            Assert.Equal("1|clip.avi", aResult[0]);
            // A video tab cannot be printed.
            Assert.Equal("clip.avi|" + aResult[3] + "|1|False", aResult[1]);
            // The reopened drill must keep exactly one video library entry with the same path.
            Assert.Equal("1|" + aResult[3], aResult[2]);
        }

        #endregion
    }
}
