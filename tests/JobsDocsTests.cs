/*
 * Drives the running application's document features end to end. Each public static scenario
 * method receives the MainWindow and calls the same handlers the UI would, including private ones
 * reached by reflection, then returns a string array that summarises the resulting state. The
 * matching [Fact] starts SoccerPro.exe through ProgramHarness.Run, names that method, and asserts
 * on the array. Dialogs are answered by callbacks registered with ProgramHarness.WhenShown before
 * the step that opens them, so a callback must be in place first or the step waits on an
 * unanswered form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Drill documents (jobs 4, 5, 6, 15, 22). Each test method runs on the edition's UI thread
    /// through ProgramHarness and calls the handlers that the menus, toolbar, tabs and field mouse
    /// events call; dialogs are answered as a user would.
    /// </summary>
    public class JobsDocsTests
    {
        #region Helpers

        /// <summary>
        /// Looks up an instance method by name, public or not, and invokes it with aArgs. A
        /// misspelt or renamed method makes GetMethod return null, so Invoke fails with a
        /// NullReferenceException at run time rather than a compile error. An overloaded name makes
        /// GetMethod throw AmbiguousMatchException.
        /// </summary>
        private static object Call(object oTarget, string sMethod, params object[] aArgs)
        {
            return oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(oTarget, aArgs);
        }

        private static T Field<T>(object oTarget, string sName)
        {
            // Only non-public instance fields declared on the runtime type are found, so a public
            // field or a private field of a base class yields null and a NullReferenceException. A
            // value of the wrong type fails the cast with InvalidCastException.
            return (T)oTarget.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oTarget);
        }

        /// <summary>A File menu item as the menu raises it (MainWindow.MenuItemHandler).</summary>
        private static void Menu(MainWindow oMain, string sItem)
        {
            // sItem is the name of the private field holding the menu item, and that item object
            // is passed as the sender.
            oMain.MenuItemHandler(Field<object>(oMain, sItem), EventArgs.Empty);
        }

        private static SportDocDrill ActiveDrill(MainWindow oMain)
        {
            return oMain.GetActiveDocumentSportDrill();
        }

        /// <summary>Double-click on a blank field of the start page (StartPageForm.NewDrill).</summary>
        private static FieldViewControllerWin NewDrill(MainWindow oMain, int iField = 0)
        {
            // The ListViewItem stands for the start page entry, and its Tag carries the field id
            // of Fields[iField]. The default of 0 picks the first field.
            StartPageForm.NewDrill(oMain, oMain.SportCtrl, new ListViewItem { Tag = oMain.SportCtrl.Info.Fields[iField].FieldId });
            return (FieldViewControllerWin)ActiveDrill(oMain).View;
        }

        /// <summary>The first toolbox item of the type clicked onto the field at x,y (FieldView.fieldArea_MouseUp).</summary>
        private static void Place(FieldViewController oView, enItemType eType, float x, float y)
        {
            // Takes the first image in the document's toolbox list whose ItemType matches. If no
            // image matches, nothing is placed and no error is raised.
            foreach (ImageInfo oImage in oView.Document.Data.Images)
                if (oImage.ItemType == eType)
                {
                    // x and y are relative to the field, and the render offset is added to make a
                    // view point. The expected "Player@100,100" in NewDrillOpensUntitledTab shows
                    // the stored point comes back as the given x,y.
                    oView.View_AddFieldItem(oImage.Id, new FieldPoint(x + oView.RenderField.FieldOffset.X, y + oView.RenderField.FieldOffset.Y), false);
                    return;
                }
        }

        /// <summary>The field area's mouse handler sHandler with the left button at field point x,y.</summary>
        private static void Mouse(FieldViewControllerWin oView, string sHandler, float x, float y)
        {
            // Rounds to whole pixels after adding the offset, so a fractional offset can move the
            // click by up to half a pixel. The event is a single left click with wheel delta 0.
            Point oAt = Point.Round(new PointF(x + oView.RenderField.FieldOffset.X, y + oView.RenderField.FieldOffset.Y));
            Call(oView.View, sHandler, null, new MouseEventArgs(MouseButtons.Left, 1, oAt.X, oAt.Y, 0));
        }

        private static string Items(SportDocDrill oDrill)
        {
            List<string> alItems = new List<string>();
            // Each item becomes "Type@X,Y" in collection order, for example "Player@100,100", and
            // the entries are joined with ";". An empty drill gives an empty string.
            foreach (FieldData.Item oItem in oDrill.Data.Items)
                alItems.Add(oItem.ItemType + "@" + oItem.ItemPoint.X + "," + oItem.ItemPoint.Y);
            return string.Join(";", alItems.ToArray());
        }

        /// <summary>
        /// Answers every dialog until the returned action is called: file dialogs with sPath[0],
        /// save prompts with Yes, the upload reminder with Not Now.
        /// </summary>
        private static Action AnswerDialogs(string[] aPath)
        {
            // bDone is set by the returned action. The callback returns it, so it reports true
            // only after that action has run.
            bool bDone = false;
            // oLast holds the form handled most recently, so a form reported to the callback again
            // is not answered twice.
            Form oLast = null;
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (bDone || oForm == oLast)
                    return bDone;
                oLast = oForm;
                if (oForm is ReminderUploadForm)
                    oForm.CancelButton.PerformClick();
                else if (oForm.GetType().Name == "MessageBoxForm")
                {
                    // Mnemonic ampersands are removed before comparing, so "&Yes" matches "Yes".
                    foreach (Control oControl in oForm.Controls)
                        if (oControl is Button && oControl.Text.Replace("&", "") == "Yes")
                            ((Button)oControl).PerformClick();
                }
                else
                    ProgramHarness.AnswerFileDialog(oForm, aPath[0]);
                return false;
            });
            return delegate() { bDone = true; };
        }

        #endregion

        #region Job 4: new drill

        /// <summary>
        /// File › New, OK on the first blank field, twice (the second from the first drill's tab):
        /// an untitled drill tab on that field, which takes a placed player.
        /// </summary>
        public static string[] NewDrillFromMenu(MainWindow oMain)
        {
            // The first call opens a drill and the second runs from that drill's tab, so the drill
            // checked is the second one.
            JobsEditTests.NewDrill(oMain);
            JobsEditTests.NewDrill(oMain);
            SportDocDrill oDrill = ActiveDrill(oMain);
            FieldViewControllerWin oView = (FieldViewControllerWin)oDrill.View;
            Place(oView, enItemType.Player, 100, 100);
            // Laid out: the field area shows the field picture rendered for it, at its size.
            Size oArea = Field<Control>(oView.View, "fieldArea").Size;
            // The result holds, in order: file name, field name, layer count, IsNew, the items,
            // and whether the field area size equals the rendered field bitmap size.
            return new string[] { oDrill.FileName, oDrill.FieldInfo.Name, oDrill.Data.Layers.Count.ToString(), oDrill.IsNew.ToString(), Items(oDrill), (oArea == oView.View.RenderField.FieldBMP.Size).ToString() };
        }

        [Fact]
        public void NewDrillOpensUntitledTab()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsDocsTests), "NewDrillFromMenu");

            Assert.Equal(new string[] { "Untitled*", "Blank Pitch", "1", "True", "Player@100,100", "True" }, aResult);
        }

        #endregion

        #region Job 5: open a drill

        /// <summary>A drill file dropped on the window, closed, then opened from File › Recent Files.</summary>
        public static string[] OpenDroppedAndRecent(MainWindow oMain)
        {
            // The file is built on Fields[1] in a separate SportDocDrill and saved straight from
            // its data, so the window only learns of it through the drop.
            string sPath = Path.Combine(oMain.SportCtrl.UserDataPath, "Dropped." + oMain.SportCtrl.Info.FieldExtension);
            SportDocDrill oFile = new SportDocDrill(oMain.AppInfo, oMain.SportCtrl, null);
            oFile.New(oMain.SportCtrl.Info.Fields[1].FieldId);
            oFile.Data.Save(sPath);

            // Simulates a file drop of the one path with Copy effect, using the main window as the
            // sender.
            Call(oMain, "MainWindow_DragDrop", oMain, new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { sPath }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            string sDropped = ActiveDrill(oMain).FilePath + "|" + ActiveDrill(oMain).FieldInfo.Name;
            Menu(oMain, "menuButtonItemClose");
            // "closed" is recorded only if no drill is active after File › Close.
            string sAfterClose = ActiveDrill(oMain) == null ? "closed" : ActiveDrill(oMain).FilePath;

            // The popup handler is run first so the Recent Files submenu is filled. Items[0] is
            // expected to be the drill just closed, because the assertion compares the reopened
            // path with sPath.
            Call(oMain, "menuItemFile_BeforePopup", null, null);
            object oRecent = Field<TD.SandBar.MenuButtonItem>(oMain, "menuButtonItemRecentFiles").Items[0];
            Call(oMain, "menuItemFile_Activate", oRecent, EventArgs.Empty);
            return new string[] { sPath, sDropped, sAfterClose, ActiveDrill(oMain).FilePath, ActiveDrill(oMain).FileName };
        }

        [Fact]
        public void OpenByDropAndRecentFiles()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsDocsTests), "OpenDroppedAndRecent");

            // The drop opened the drill on Fields[1], which this edition names "Full Pitch".
            Assert.Equal(aResult[0] + "|Full Pitch", aResult[1]);
            Assert.Equal("closed", aResult[2]);
            Assert.Equal(aResult[0], aResult[3]);
            Assert.Equal("Dropped", aResult[4]);
        }

        #endregion

        #region Job 6: save, save as, close, reopen

        /// <summary>
        /// Save (new drill: file dialog), Save As, then an edit closed with Yes on the save prompt,
        /// and the file reopened with File › Open.
        /// </summary>
        public static string[] SaveCloseReopen(MainWindow oMain)
        {
            string sExt = "." + oMain.SportCtrl.Info.FieldExtension;
            string[] aPath = { Path.Combine(oMain.SportCtrl.UserDataPath, "First" + sExt) };
            string sSecond = Path.Combine(oMain.SportCtrl.UserDataPath, "Second" + sExt);
            // The dialog answers start here and stop at fStop, so they cover the Save, Save As,
            // close prompt and Open steps below.
            Action fStop = AnswerDialogs(aPath);

            FieldViewControllerWin oView = NewDrill(oMain);
            SportDocDrill oDrill = (SportDocDrill)oView.Document;
            Place(oView, enItemType.Player, 100, 100);
            Menu(oMain, "menuItemSave");
            // Saving a new drill shows a file dialog, which is answered with First. RecentFile.1
            // is read right after this save, and the test expects it to end in First.spf.
            string sSaved = oDrill.FileName + "|" + File.Exists(aPath[0]) + "|" + ApplicationSettings.GetValue("RecentFile.1");

            Place(oView, enItemType.Marker, 200, 150);
            // Swapping aPath[0] before Save As makes the next file dialog receive the Second path.
            aPath[0] = sSecond;
            Menu(oMain, "menuItemSaveAs");
            string sSavedAs = oDrill.FileName + "|" + File.Exists(sSecond);

            Place(oView, enItemType.Player, 300, 120);
            string sItems = Items(oDrill);
            Menu(oMain, "menuButtonItemClose");
            // Closing after the third edit shows the save prompt, which is answered Yes. The test
            // expects a Second file with a .bak suffix to exist after this close.
            string sClosed = (ActiveDrill(oMain) == null) + "|" + File.Exists(sSecond + ".bak");

            // Open shows a file dialog that is still answered with the Second path, so fStop is
            // called only after it.
            oMain.Open();
            fStop();
            return new string[] { sSaved, sSavedAs, sClosed, sItems, ActiveDrill(oMain).FilePath, Items(ActiveDrill(oMain)) };
        }

        [Fact]
        public void SaveSaveAsCloseAndReopenKeepTheDrill()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsDocsTests), "SaveCloseReopen");

            Assert.StartsWith("First|True|", aResult[0]);
            Assert.EndsWith("First.spf", aResult[0]);
            Assert.Equal("Second|True", aResult[1]);
            Assert.Equal("True|True", aResult[2]);
            Assert.EndsWith("Second.spf", aResult[4]);
            // Three items were placed: a player, a marker and a player. The reopened drill must
            // list the same items in the same order.
            Assert.Equal(3, aResult[3].Split(';').Length);
            Assert.Equal(aResult[3], aResult[5]);
        }

        #endregion

        #region Job 15: copy and paste between drills

        /// <summary>
        /// Two markers, a player with his run and a player holding the ball selected with a rubber band
        /// on a Full Pitch at 100%, Edit › Copy, then Edit › Paste in a second drill on a Blank
        /// Pitch at 50%, saved and opened again; then pasted again and both pastes undone.
        /// </summary>
        public static string[] CopyPasteBetweenDrills(MainWindow oMain)
        {
            FieldViewControllerWin oFrom = NewDrill(oMain, 1);
            oFrom.View_ScaleCombo("100%");
            Place(oFrom, enItemType.Marker, 100, 100);
            Place(oFrom, enItemType.Marker, 160, 120);
            Place(oFrom, enItemType.Player, 200, 150);
            // The run line starts on the player at 200,150, so the selection copies a player
            // together with its run.
            JobsEditTests.DrawLine(oFrom, 200, 150, 260, 170, "Run");
            Place(oFrom, enItemType.Player, 120, 180);
            // The ball is placed on the second player's point, 120,180. The destination check
            // below expects a pasted ball with an owner.
            Place(oFrom, enItemType.Ball, 120, 180);
            // Rubber band drag from 50,50 through 120,110 to 300,200, a rectangle that covers
            // every point placed above.
            Mouse(oFrom, "fieldArea_MouseDown", 50, 50);
            Mouse(oFrom, "fieldArea_MouseMove", 120, 110);
            Mouse(oFrom, "fieldArea_MouseMove", 300, 200);
            Mouse(oFrom, "fieldArea_MouseUp", 300, 200);
            bool bCopy = Field<TD.SandBar.MenuButtonItem>(oFrom.View, "menuButtonItemCopy").Enabled;
            Call(oFrom.View, "menuButtonItemCopy_Activate", null, EventArgs.Empty);

            FieldViewControllerWin oTo = NewDrill(oMain);
            oTo.View_ScaleCombo("50%");
            bool bPaste = Field<TD.SandBar.MenuButtonItem>(oTo.View, "menuButtonItemPaste").Enabled;
            Call(oTo.View, "menuButtonItemPaste_Activate", null, EventArgs.Empty);
            FieldData.Item oBall = oTo.Document.Data.Items.GetItemsByType(enItemType.Ball)[0];
            // True only if the ball has a non-zero owner id and that id resolves, within the
            // destination drill, to the ball's Owner object.
            string sOwner = (oBall.OwnerId != 0 && oBall.Owner == oTo.Document.Data.Items.GetById(oBall.OwnerId)).ToString();
            oTo.Document.FilePath = Path.Combine(oMain.SportCtrl.UserDataPath, "Pasted." + oMain.SportCtrl.Info.FieldExtension);
            // The path is set directly, so this Save needs no file dialog. Reopening in a fresh
            // document checks that the pasted drill reads back.
            oTo.Document.Save(SportDoc.enSaveType.Save, false);
            string sReopened = new SportDocDrill(oMain.AppInfo, oMain.SportCtrl, null).Open(oTo.Document.FilePath).ToString();
            string sItems = Items((SportDocDrill)oTo.Document);
            // A second paste, then both undone in turn.
            Call(oTo.View, "menuButtonItemPaste_Activate", null, EventArgs.Empty);
            oTo.View_Undo();
            // Two undos for the two pastes. The test expects the destination drill to end with no
            // items.
            oTo.View_Undo();
            return new string[] { bCopy + "|" + bPaste, oFrom.Document.Data.Items.Count.ToString(), sItems, sOwner + "|" + sReopened, oTo.Document.Data.Items.Count.ToString() };
        }

        [Fact]
        public void CopiedMarkersAndPlayerWithRunPasteIntoAnotherField()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsDocsTests), "CopyPasteBetweenDrills");

            Assert.Equal("True|True", aResult[0]);
            // Six source items: two markers, two players, one run and the ball.
            Assert.Equal("6", aResult[1]);
            // Every pasted coordinate is half the copied one, for example marker 160,120 becomes
            // 80,60. StartsWith leaves any entries after the ball unchecked.
            Assert.StartsWith("Marker@50,50;Marker@80,60;Player@100,75;Player@60,90;Ball@60,90", aResult[2]);
            Assert.Equal("True|True", aResult[3]);
            Assert.Equal("0", aResult[4]);
        }

        #endregion

        #region Job 22: save as template

        /// <summary>File › Save as Template "Warmup", then File › New on that template.</summary>
        public static string[] SaveAsTemplate(MainWindow oMain)
        {
            FieldViewControllerWin oView = NewDrill(oMain);
            Place(oView, enItemType.Player, 100, 100);
            Place(oView, enItemType.Marker, 200, 150);
            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                // The callback returns false for other forms and true once it has filled in and
                // confirmed the template dialog.
                if (!(oForm is SaveTemplateForm))
                    return false;
                Field<TextBox>(oForm, "textBoxName").Text = "Warmup";
                Field<Button>(oForm, "buttonOK").PerformClick();
                return true;
            });
            Call(oView.View, "menuButtonItemTemplate_Activate", null, EventArgs.Empty);
            // The template is expected in the user's Templates special folder, named Warmup plus
            // the field extension.
            string sTemplate = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "Warmup." + oMain.SportCtrl.Info.FieldExtension);

            ProgramHarness.WhenShown(delegate(Form oForm)
            {
                if (!(oForm is NewForm))
                    return false;
                foreach (ListViewItem oItem in Field<ListView>(oForm, "listViewNew").Items)
                    oItem.Selected = oItem.Text == "Warmup (template)";
                oForm.AcceptButton.PerformClick();
                return true;
            });
            oMain.New();
            SportDocDrill oDrill = ActiveDrill(oMain);
            return new string[] { File.Exists(sTemplate).ToString(), oDrill.FileName, oDrill.IsNew.ToString(), Items((SportDocDrill)oView.Document), Items(oDrill) };
        }

        [Fact]
        public void TemplateIsSavedAndStartsNewDrills()
        {
            string[] aResult = ProgramHarness.Run<string[]>("SoccerPro.exe", typeof(JobsDocsTests), "SaveAsTemplate");

            Assert.Equal(new string[] { "True", "Untitled*", "True" }, new string[] { aResult[0], aResult[1], aResult[2] });
            // The new drill must list the same items at the same points as the drill the template
            // was saved from.
            Assert.Equal(aResult[3], aResult[4]);
        }

        #endregion
    }
}
