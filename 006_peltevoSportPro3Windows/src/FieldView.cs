/*
 * Hosts one drill document in a dockable window and turns WinForms input into calls on a
 * FieldViewControllerWin. Mouse, key and drag events are converted to field coordinates and
 * forwarded to the controller. The controller calls back through the IFieldView members to size
 * the field area, reset scroll bars and sync menu state. Painting draws a pre-rendered background
 * bitmap, then lets the controller's field logic draw the objects. A timer advances the frame
 * slider during playback. The Render* properties are only usable after FieldView_Load has called
 * View_Load, and every menu handler relies on the document the controller was built with.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;




namespace peltevo.SportPro3.Windows 
{
    public partial class FieldView : DockDocument, IFieldView
    {


        // Shortcuts
        public FieldInfo Field
        {
            // Shortcut into the controller's document; each call reads it again, so it follows
            // whatever document the controller currently holds.
            get { return oViewCtrl.Document.FieldInfo; }
        }

        public RenderFieldGDI RenderField
        {
            // The controller stores its renderer under a wider type; this cast throws
            // InvalidCastException if anything other than a RenderFieldGDI was passed to
            // View_Load.
            get { return (RenderFieldGDI)oViewCtrl.RenderField; }
        }

        public RenderObjects RenderObjects
        {
            // Same pattern as RenderField: a cast of the controller's object renderer, valid only
            // after FieldView_Load.
            get { return (RenderObjects)oViewCtrl.RenderObjects; }
        }

        public FieldControl FieldPictureBox
        {
            get { return fieldArea; }
        }
        public TD.SandBar.MenuBarItem FieldItemMenu
        {
            get { return menuBarFieldItem; }
            // The setter replaces only this field reference; the designer has already placed the
            // original item inside menuBarField, and that placement is left unchanged.
            set { menuBarFieldItem = value; }
        }

        public int CurrentLayer
        {
            get
            {
                // Paint uses this as the active layer, and inserted image zones are added to it.
                return oViewCtrl.CurrentLayer;
            }
        }

        /// <summary>
        /// Multiplier in SetPlaySpeed; with the default setting of 10 and a header scale of 1, the
        /// frame interval is 10 * 8 / 1 = 80.
        /// </summary>
        private float _speedMod = 8;

        /// <summary>
        /// Receives almost every user action; the view keeps only widget state and forwards edits,
        /// modes and playback to it.
        /// </summary>
        private FieldViewControllerWin oViewCtrl;




        public FieldView(FieldViewControllerWin oCtrl)
        {
            // Designer setup must run first so that fieldArea and the menu items exist before they
            // are touched below.
            InitializeComponent();


            // Overrides the designer position; from here on SetFieldArea controls placement.
            fieldArea.Location = new Point(0, 0);
            oViewCtrl = oCtrl;
            // Shares the controller's document, so Closing and the title refresh act on the same
            // object the controller edits.
            this.Document = oViewCtrl.Document;

        }


        #region properties

        public VScrollBar VScroller
        {
            get { return vScrollBar; }
        }

        public HScrollBar HScroller
        {
            get { return hScrollBar; }
        }

        #endregion


        #region form events

        /// <summary>
        /// Wires the document and renderers for the first time; the steps run in dependency order.
        /// </summary>
        private void FieldView_Load(object sender, System.EventArgs e)
        {
            // The speed popup starts hidden; AnimationChangeSpeed shows it and
            // oPlaySpeedControl_ValueChanged hides it after a pick.
            oPlaySpeedControl.ValueChanged += new EventHandler(oPlaySpeedControl_ValueChanged);
            oPlaySpeedControl.Hide();

            if (Document != null)
            {
                // The title follows the file name, and the dirty-change handler refreshes it
                // later.
                this.Text = Document.FileName;
                Document.OnIsDirtyChanged += new EventHandler(Document_OnIsDirtyChanged);
            }


            // Setup Model and Rendering methods
            oViewCtrl.View_Load(new RenderFieldGDI(), new RenderObjects());
            // Must come after View_Load, because RenderObjects is the instance just created there.
            RenderObjects.Config.SelectColour = oViewCtrl.Document.SportCtrl.Info.SelectColour;

            // Register Events
            FieldData oData = oViewCtrl.Document.Data;
            // Any change to the point list marks the document dirty, which feeds the save prompt
            // in FieldView_Closing.
            oData.Points.OnChanged += new EventHandler(Points_OnChanged);


            // SVG export stays in the menu only for a pro licence key; otherwise the item is
            // hidden.
            if( !MainCtrl.Instance.AppInfo.IsLicenseKeyPro( ) )
            {
                this.menuButtonItemExportSVG.Visible = false;
            }

            // UpdatePlayMaxFrames calls SetPlaySpeed as well, so the speed is set twice here with
            // the same result.
            SetPlaySpeed();
            UpdatePlayMaxFrames( );

            // Focus lets keyboard shortcuts reach FieldView_KeyDown right away.
            this.Focus();
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Passes command keys straight to the base class with no extra handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Button release has two paths. With no toolbox item selected it is a normal edit gesture.
        /// With an "ImageInfo:&lt;id&gt;" selection it places that item.
        /// </summary>
        private void fieldArea_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // An empty toolbox selection means the user is editing existing items, so the release
            // goes to the controller.
            if (MainCtrl.Instance.ToolboxCtrl.GetSelectedItem() == string.Empty)
            {

                // Mouse coordinates are already client-relative to fieldArea, so they convert
                // straight into field coordinates without PointToClient.
                oViewCtrl.View_MouseUp(FieldGeo.PointToFieldPoint(new Point(e.X, e.Y)),
                                     (e.Button == MouseButtons.Left),
                                     (e.Button == MouseButtons.Middle),
                                     (e.Button == MouseButtons.Right));
                // The click may have changed the selection, which Copy depends on.
                SetCopyPaste();
                // Also refreshes the main window's copy and paste state from the same data,
                // keeping both menus in step.
                oViewCtrl.MainWindow.SetCopyPaste(oViewCtrl.Document.Data);
                this.Focus();
            }
            else
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The toolbox encodes its selection as "ImageInfo:<id>"; any other shape or
                    // prefix is ignored here.
                    string[] sItem = MainCtrl.Instance.ToolboxCtrl.GetSelectedItem().Split(':');
                    if (sItem.Length == 2 && sItem[0] == "ImageInfo")
                    {
                        // The final false commits the item; hover calls in MouseMove and DragOver
                        // pass true instead.
                        oViewCtrl.View_AddFieldItem(int.Parse(sItem[1]), FieldGeo.PointToFieldPoint(new Point(e.X, e.Y)), false);
                        ImageInfo oImage = oViewCtrl.Document.Data.Images.GetById(int.Parse(sItem[1]));
                        // A line placement ends the toolbox selection at once. Other item types
                        // stay selected, so each further left click adds another copy.
                        if (oImage.ItemType == enItemType.Line)
                        {
                            MainCtrl.Instance.ToolboxCtrl.ClearSelected();
                            this.Cursor = Cursors.Default;
                            fieldArea.Cursor = this.Cursor;
                        }
                    }
                }
                else
                {
                    // A right or middle click while a toolbox item is selected cancels the
                    // selection and restores the default cursor.
                    MainCtrl.Instance.ToolboxCtrl.ClearSelected();
                    this.Cursor = Cursors.Default;
                    fieldArea.Cursor = this.Cursor;
                }

            }

        }

        /// <summary>
        /// Presses are forwarded only when no toolbox item is selected; while placing items the
        /// press does nothing and MouseUp does the work.
        /// </summary>
        private void fieldArea_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MainCtrl.Instance.ToolboxCtrl.GetSelectedItem() == string.Empty)
            {
                oViewCtrl.View_MouseDown(FieldGeo.PointToFieldPoint(new Point(e.X, e.Y)),
                                       (e.Button == MouseButtons.Left),
                                       (e.Button == MouseButtons.Middle),
                                       (e.Button == MouseButtons.Right));
            }
        }

        private void fieldArea_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Without a toolbox selection, moves go to the controller for dragging and hover, with
            // the same button flags as MouseDown and MouseUp.
            if (MainCtrl.Instance.ToolboxCtrl.GetSelectedItem() == string.Empty)
            {
                oViewCtrl.View_MouseMove(FieldGeo.PointToFieldPoint(new Point(e.X, e.Y)),
                                       (e.Button == MouseButtons.Left),
                                       (e.Button == MouseButtons.Middle),
                                       (e.Button == MouseButtons.Right));
            }
            else
            {
                // With a toolbox image selected, each move calls View_AddFieldItem with true, the
                // same hover call DragOver makes, until MouseUp commits it.
                string[] sItem = MainCtrl.Instance.ToolboxCtrl.GetSelectedItem().Split( ':' );
                if ( sItem.Length == 2 && sItem[ 0 ] == "ImageInfo" )
                {
                    oViewCtrl.View_AddFieldItem( int.Parse( sItem[ 1 ] ),
                                               FieldGeo.PointToFieldPoint( new Point( e.X, e.Y ) ), true );
                }
            }
        }

        private void FieldView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Key and modifier codes are cast straight to the controller's enKeys, so the two
            // enums must share the WinForms numeric values. The controller's return value decides
            // whether the key counts as handled.
            e.Handled = oViewCtrl.View_KeyDown((enKeys)e.KeyCode, (enKeys)e.Modifiers);
        }

        private void FieldView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape while a toolbox item is selected cancels placement first; the key is still
            // forwarded to the controller afterwards.
            if (MainCtrl.Instance.ToolboxCtrl.GetSelectedItem() != string.Empty && e.KeyCode == Keys.Escape)
            {
                MainCtrl.Instance.ToolboxCtrl.ClearSelected();
                this.Cursor = Cursors.Default;
                fieldArea.Cursor = this.Cursor;
            }
            e.Handled = oViewCtrl.View_KeyUp((enKeys)e.KeyCode, (enKeys)e.Modifiers);
        }

        private void fieldArea_MouseEnter(object sender, System.EventArgs e)
        {
            // This is the only handler here that checks ToolboxCtrl for null before using it.
            if (MainCtrl.Instance.ToolboxCtrl != null && !string.IsNullOrEmpty(MainCtrl.Instance.ToolboxCtrl.GetSelectedItem()))
            {
                string[] sItem = MainCtrl.Instance.ToolboxCtrl.GetSelectedItem().Split(':');
                if (sItem.Length == 2 && sItem[0] == "ImageInfo")
                {
                    ImageInfo oImage = oViewCtrl.Document.Data.Images.GetById(int.Parse(sItem[1]));
                    // Builds a cursor from the selected item's cursor image, passing 5, 5 as the
                    // extra arguments, so the pointer previews what a click will place.
                    System.Windows.Forms.Cursor oCur = CustomCursor.CreateCursor((Bitmap)oImage.GetCursorImage(), 5, 5);
                    this.Cursor = oCur;
                    fieldArea.Cursor = this.Cursor;
                    // Returning early keeps the custom cursor from being replaced by the mode
                    // check below.
                    return;
                }
            }
            else if (this.oViewCtrl.FieldLogic.Mode == enControllerMode.Move || this.oViewCtrl.FieldLogic.Mode == enControllerMode.Zone)
            {
                // Move and Zone modes use the default cursor; in other modes the cursor set by
                // ChangeMode, such as a zoom cursor, is left as is.
                this.Cursor = Cursors.Default;
                fieldArea.Cursor = this.Cursor;
            }
        }

        private void fieldArea_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving the field always drops any toolbox selection, so a placement cannot carry
            // across to another view.
            MainCtrl.Instance.ToolboxCtrl.ClearSelected();
            this.Cursor = Cursors.Default;
            fieldArea.Cursor = this.Cursor;
        }

        private void oFullScreenDlg_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private void FieldView_Enter(object sender, System.EventArgs e)
        {
            // Entering the dock window puts focus on it and tells the controller the toolbar is in
            // its non-playing state.
            this.Focus();
            oViewCtrl.View_SetToolbarPlaying( true );
        }


        /// <summary>
        /// Two kinds of drop are accepted: a toolbox string "ImageInfo:&lt;id&gt;" and files from
        /// the shell.
        /// </summary>
        private void fieldArea_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(string)))
            {
                string sData = (string)e.Data.GetData(typeof(string));
                string[] sItem = sData.Split(':');
                if (sItem.Length == 2 && sItem[0] == "ImageInfo")
                {
                    // Accepts the drag as a copy and shows the item's image as the cursor, the
                    // same way MouseEnter does for click placement.
                    e.Effect = DragDropEffects.Copy;
                    ImageInfo oImage = oViewCtrl.Document.Data.Images.GetById(int.Parse(sItem[1]));
                    System.Windows.Forms.Cursor.Current = CustomCursor.CreateCursor((Bitmap)oImage.GetCursorImage(), 5, 5);
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // File drops are accepted here; DragDrop opens them.
                e.Effect = DragDropEffects.Copy;
            }

        }

        /// <summary>
        /// Finishes a drop: toolbox items are added to the field, and dropped files are opened as
        /// documents.
        /// </summary>
        private void fieldArea_DragDrop(object sender, DragEventArgs e)
        {

            if (e.Data.GetDataPresent(typeof(string)))
            {
                // Items can be dropped only at frame 0; at any other frame the drop is ignored but
                // still cleans up the cursor.
                if (this.fieldPlayControl1.Frame == 0)
                {
                    string sData = (string)e.Data.GetData(typeof(string));
                    string[] sItem = sData.Split(':');
                    if (sItem.Length == 2 && sItem[0] == "ImageInfo")
                    {
                        // Drag event coordinates are in screen space, so PointToClient is needed
                        // before the field conversion, unlike the mouse handlers.
                        oViewCtrl.View_AddFieldItem(int.Parse(sItem[1]),
                                                  FieldGeo.PointToFieldPoint(fieldArea.PointToClient(new Point(e.X, e.Y))),
                                                  false);
                    }
                    MainCtrl.Instance.ToolboxCtrl.ClearSelected();
                }
                // Disposes the current cursor, which DragEnter may have replaced with a custom
                // image cursor.
                System.Windows.Forms.Cursor.Current.Dispose();
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] sFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                for (int i = 0; i < sFiles.Length; i++)
                {
                    // Paths that no longer exist as files, such as dropped folders, are skipped;
                    // each existing file goes to the main window's open routine.
                    if (File.Exists(sFiles[i]))
                    {
                        this.oViewCtrl.MainWindow.ProcessFileOpen(sFiles[i]);
                    }
                }
            }

            // Focus returns here after a drop so keyboard handling continues in this view.
            this.Focus();

        }

        private void fieldArea_DragLeave(object sender, EventArgs e)
        {

        }

        private void fieldArea_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(string)))
            {
                // Only at frame 0 can the drag be accepted. The hover call with true returns
                // whether the item could go at this point, and only then is Copy shown.
                if (this.fieldPlayControl1.Frame == 0)
                {
                    string sData = (string)e.Data.GetData(typeof(string));
                    string[] sItem = sData.Split(':');
                    if (sItem.Length == 2 && sItem[0] == "ImageInfo")
                    {
                        if (oViewCtrl.View_AddFieldItem(int.Parse(sItem[1]),
                                                      FieldGeo.PointToFieldPoint(fieldArea.PointToClient(new Point(e.X, e.Y))),
                                                      true))
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws in two passes: the cached background bitmap, then the field objects through the
        /// controller's field logic.
        /// </summary>
        private void fieldArea_Paint(object sender, PaintEventArgs e)
        {

            // FieldBMP has already been rendered
            Graphics oGraphics = e.Graphics;
            // High-quality smoothing, bicubic interpolation and ClearType text apply to everything
            // the object renderer draws on this Graphics.
            oGraphics.SmoothingMode = SmoothingMode.HighQuality;
            oGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            oGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // The background is drawn unscaled at the origin; scrolling works by rendering a new
            // bitmap with a new offset, not by moving this draw.
            oGraphics.DrawImageUnscaled(this.RenderField.FieldBMP, 0, 0);

            // The object renderer must get this paint's Graphics, the current scroll offset and
            // the active layer before OnPaint, or objects would be drawn against stale values.
            this.RenderObjects.SetContext(oGraphics);
            this.RenderObjects.Offset = RenderField.FieldOffset;
            this.RenderObjects.CurrentLayerId = CurrentLayer;

            oViewCtrl.FieldLogic.OnPaint(this.RenderObjects);
        }

        #endregion


        private void FieldView_Resize(object sender, System.EventArgs e)
        {
            // Any resize hands re-layout of the field to the controller.
            oViewCtrl.View_ResetRender();
        }


        #region IFieldView members

        // These are the values in pixels
        public FieldSize GetClientSize()
        {
            // The play control is docked at the bottom, so its height is taken off. The designer
            // sizes 736x453 and 55 give 736x398.
            Size oSizeClient = this.ClientSize;
            return new FieldSize(oSizeClient.Width, oSizeClient.Height - fieldPlayControl1.Height);
        }

        /// <summary>
        /// The float rectangle is truncated to whole pixels, so a width of 392.7 becomes 392.
        /// </summary>
        public void SetFieldArea(FieldRectangle rectFieldArea)
        {
            this.fieldArea.Width = (int)rectFieldArea.Size.Width;
            this.fieldArea.Height = (int)rectFieldArea.Size.Height;
            this.fieldArea.Left = (int)rectFieldArea.Left;
            this.fieldArea.Top = (int)rectFieldArea.Top;
        }

        /// <summary>
        /// Shows or hides each scroll bar depending on whether the rendered field matches the
        /// display, then clamps the offset so no empty area shows past the field's far edge.
        /// </summary>
        public void ResetScrollBars(FieldSize sizeDisplay)
        {
            // Resize the scroll bars to fit the window 
            // See if we actually do need scroll bars
            FieldSize sizeClient = GetClientSize();
            // A client height of zero or less, for example when the window is collapsed to the
            // play control, skips the whole update.
            if (sizeClient.Height > 0)
            {
                // Get the current offset its currently at
                // We're going to use this to see if we can reduce the offset
                FieldPoint oPoint = RenderField.FieldOffset;

                // Check the width of the Rendered field and the current Client Size
                if (sizeDisplay.Width != RenderField.FieldRect.Size.Width)
                {
                    // Enable the horizontal scroller
                    HScroller.Visible = true;
                    // The range covers the full field width; WinForms stops Value at Maximum -
                    // LargeChange + 1. A field 1000 wide in a 600 display can scroll to 400.
                    HScroller.Minimum = 0;
                    HScroller.Maximum = (int)RenderField.FieldRect.Size.Width - 1;
                    HScroller.LargeChange = (int)sizeDisplay.Width;


                    // See if we can reduce the left offset when the display otherwise would be empty
                    if (RenderField.FieldRect.Size.Width - sizeDisplay.Width < Math.Abs(oPoint.X))
                    {
                        // Offsets are zero or negative. With field 1000, display 600 and offset
                        // -500, the limit is 400 < 500, so X becomes 600 - 1000 = -400.
                        oPoint.X = sizeDisplay.Width - RenderField.FieldRect.Size.Width;
                    }
                }
                else
                {
                    HScroller.Visible = false;
                    // When the field fits exactly in width, horizontal scrolling is reset to the
                    // left edge.
                    oPoint.X = 0;
                    HScroller.Value = 0;
                }

                // Check the height of the Rendered field and the current Client Size
                if (sizeDisplay.Height != RenderField.FieldRect.Size.Height)
                {
                    // Enable the vertical scroller
                    VScroller.Visible = true;
                    VScroller.Minimum = 0;
                    VScroller.Maximum = (int)RenderField.FieldRect.Size.Height - 1;
                    VScroller.LargeChange = (int)sizeDisplay.Height;


                    // See if we can reduce the top offset when the display otherwise would be empty
                    if (RenderField.FieldRect.Size.Height - sizeDisplay.Height < Math.Abs(oPoint.Y))
                    {
                        // Same clamp on the vertical axis: the offset can be no more negative than
                        // display height minus field height.
                        oPoint.Y = sizeDisplay.Height - RenderField.FieldRect.Size.Height;
                    }
                }
                else
                {
                    VScroller.Visible = false;
                    oPoint.Y = 0;
                    VScroller.Value = 0;
                }

                // Setup new max values
                HScroller.Value = Math.Abs(oPoint.Xi);
                VScroller.Value = Math.Abs(oPoint.Yi);
                // The clamped offset is written back, so the next background render uses it.
                RenderField.FieldOffset = oPoint;
            }
        }


        #endregion

		
		#region FieldView events

		
        /// <summary>
        /// when scroll bars get scrolled update picture box fields like:
        /// </summary>
        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The render offset is the negative of the scroll value: scrolling down 50 pixels sets
            // Y to -50.
            RenderField.FieldOffset.Y = -e.NewValue;

            // A new scroll position needs the background re-rendered, not just repainted, because
            // the bitmap is drawn unscaled at the origin.
            UpdateFieldBackGround();
        }



        /// <summary>
        /// when scroll bars get scrolled update picture box fields like:
        /// </summary>
        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Same sign rule on the horizontal axis.
            RenderField.FieldOffset.X = -e.NewValue;

            UpdateFieldBackGround();
        }

        public void UpdateFieldBackGround()
        {
            // Rebuilds the background bitmap and then forces a synchronous repaint. Use this when
            // the offset or the field itself changes.
            RenderField.Render();
            this.fieldArea.Invalidate();
            this.fieldArea.Update();
        }

        public void UpdateField()
        {
            // Only repaints, reusing the existing background bitmap. Use this when only objects or
            // the frame change.
            this.fieldArea.Invalidate();
            this.fieldArea.Update();
        }


        /// <summary>
        /// Ask to save the changes before the document is closed
        /// </summary>
        private void FieldView_Closing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
            // A clean document closes with no prompt. Yes saves first, No closes and drops the
            // changes, and Cancel keeps the window open.
            if (Document.IsDirty)
            {
                DialogResult oResult = MessageBox.Show("Do you want to Save changes to '" + Document.FileName + "'?", 
                                                        oViewCtrl.MainWindow.SportCtrl.Info.Name, MessageBoxButtons.YesNoCancel);
                if (oResult == DialogResult.Yes)
                {
                    if (Document.IsNew)
                    {
                        // A document that was never saved needs Save As; if that dialog is
                        // cancelled or the save fails, the close is cancelled.
                        if (Document.Save(SportDoc.enSaveType.SaveAs) == false)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        // An existing document saves in place; a failed save also stops the close.
                        if (Document.Save(SportDoc.enSaveType.Save) == false)
                        {
                            e.Cancel = true;
                        }
                        return;
                    }
                }
                else if (oResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }


        /// <summary>
        /// Scrolls vertically by the raw wheel delta, so one standard notch of 120 moves the field
        /// 120 pixels.
        /// </summary>
        private void FieldView_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // Wheel input is ignored when the field fits vertically and the bar is hidden.
            if (vScrollBar.Visible)
            {
                FieldPoint oPoint = RenderField.FieldOffset;
                oPoint.Y += e.Delta;
                // Offsets above zero would show empty space above the field, so they are clamped
                // to zero.
                if (oPoint.Y > 0)
                {
                    oPoint.Y = 0;
                }
                if ((0 - oPoint.Y) > (vScrollBar.Maximum - vScrollBar.LargeChange))
                {
                    // Lower clamp is -(Maximum - LargeChange). With Maximum 999 and LargeChange
                    // 600 the offset cannot go below -399.
                    oPoint.Y = -(vScrollBar.Maximum - vScrollBar.LargeChange);
                }

                // Keeps the scroll bar thumb in line with the new offset before the background is
                // rendered again.
                vScrollBar.Value = -oPoint.Yi;
                UpdateFieldBackGround();
            }
        }


        #endregion


        #region scrollbars

        private void vScrollBar_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses on a focused scroll bar go through the same path as the field, so
            // shortcuts still work after clicking a scroll bar.
            FieldView_KeyDown(sender, e);
        }

        private void vScrollBar_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void vScrollBar_KeyUp(object sender, KeyEventArgs e)
        {
            FieldView_KeyUp(sender, e);
        }


        private void hScrollBar_KeyDown(object sender, KeyEventArgs e)
        {
            FieldView_KeyDown(sender, e);
        }

        private void hScrollBar_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void hScrollBar_KeyUp(object sender, KeyEventArgs e)
        {
            FieldView_KeyUp(sender, e);
        }

        #endregion


        #region FieldFormInfo

        /// <summary>
        /// Called when this document becomes active. It merges this view's menus into the main menu
        /// bar and refreshes Paste for the shared clipboard snippet.
        /// </summary>
        public void ViewActive()
        {

            // Must be paired with UndoMerge in ViewDeactivate, or the menus of several documents
            // would pile up in the main bar.
            TD.SandBar.SandBarManager.Merge(menuBarField, oViewCtrl.MainWindow.MainMenuBar);

            if (oViewCtrl.MainWindow.AppInfo.FieldSnippet != null)
            {
                FieldData oData = oViewCtrl.Document.Data;
                // A snippet copied in another document may not suit this field, so CanPaste is
                // checked against this document's data.
                if (oViewCtrl.MainWindow.AppInfo.FieldSnippet.CanPaste(oData))
                    this.menuButtonItemPaste.Enabled = true;
                else
                    this.menuButtonItemPaste.Enabled = false;
            }
            else
            {
                this.menuButtonItemPaste.Enabled = false;
            }

            this.Focus();
        }

        public void ViewDeactivate()
        {

            // Takes this view's merged items back out of the main menu bar.
            TD.SandBar.SandBarManager.UndoMerge(menuBarField);
        }



        public void SetToolBar()
        {
        }

        /// <summary>
        /// Enables or disables the menu items that are not available while playing
        /// </summary>
        /// <param name="bEnable"></param>
        public void SetMenuWhenPlaying(Boolean bEnable)
        {
            // Mode, rotation and clearing commands are turned off during playback and back on
            // afterwards.
            menuButtonItemMove.Enabled = bEnable;
            menuButtonItemZone.Enabled = bEnable;
            menuButtonItemHoz.Enabled = bEnable;
            menuButtonItemVert.Enabled = bEnable;

            menuButtonItemClearAll.Enabled = bEnable;
            menuButtonItemClearLines.Enabled = bEnable;
            menuButtonItemDelay.Enabled = bEnable;
            menuButtonItemTags.Enabled = bEnable; 

            // On re-enable, Undo and Redo follow the undo list and Copy and Paste follow
            // SetCopyPaste, not a plain true.
            if (bEnable)
            {
                FieldData fdData = oViewCtrl.Document.Data;
                if (fdData.UndoList.CanUndo)
                    this.menuButtonItemUndo.Enabled = true;
                else
                    this.menuButtonItemUndo.Enabled = false;

                if (fdData.UndoList.CanRedo)
                    this.menuButtonItemRedo.Enabled = true;
                else
                    this.menuButtonItemRedo.Enabled = false;

                SetCopyPaste();
            }
            else
            {
                // While playing, all four editing commands are off whatever the data state.
                this.menuButtonItemUndo.Enabled = false;
                this.menuButtonItemRedo.Enabled = false;
                this.menuButtonItemPaste.Enabled = false;
                this.menuButtonItemCopy.Enabled = false;
            }
        }

        #endregion


        #region ToolBar pressed


        #region Undo/Redo

        private void menuButtonItemUndo_Activate(object sender, EventArgs e)
        {
            // Undo and redo run through the controller, which owns the undo list and the redraw.
            oViewCtrl.View_Undo();
        }
        private void menuButtonItemRedo_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_Redo();
        }

        #endregion


        #region Mode

        private void menuButtonItemMove_Activate(object sender, EventArgs e)
        {
            // The controller switches the mode; ChangeMode is the view side that updates the
            // checks and cursor.
            oViewCtrl.View_ChangeMode(enControllerMode.Move);
        }
        
        private void menuButtonItemZone_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_ChangeMode(enControllerMode.Zone);
        }

        private void menuButtonItemZoomOut_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_ChangeMode(enControllerMode.ZoomOut);
        }
        private void menuButtonItemZoomIn_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_ChangeMode(enControllerMode.ZoomIn);
        }

        private void dropDownMenuItemZoom_Activate(object sender, System.EventArgs e)
        {

        }


        #endregion


        private void menuButtonItemHoz_Activate(object sender, EventArgs e)
        {
            // Rotation goes through the controller; SetRotationButtons updates the check marks
            // afterwards.
            oViewCtrl.View_RotateHorizontal();
        }
        private void menuButtonItemVert_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_RotateVertical();
        }



        #region Play stuff

        private void buttonItemPlay_Activate(object sender, EventArgs e)
        {
            // The menu and the play control's buttons share these three handlers; the controller
            // then calls back AnimationPlay, AnimationPause or AnimationStop.
            oViewCtrl.View_AnimationPlay();
        }

        private void buttonItemPause_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_AnimationPause();
        }
        private void buttonItemStop_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_AnimationStop();
        }

        /// <summary>
        /// Each tick moves the slider one frame. At the last frame it pauses, or loops from the
        /// start when the PlayLoop setting is true.
        /// </summary>
        private void timerPlay_Tick(object sender, EventArgs e)
        {
            // With MaxFrames 100, ticks move Frame from 0 up to 100, and the tick after that
            // reaches the end branch.
            if (fieldPlayControl1.Frame < fieldPlayControl1.MaxFrames)
            {
                this.fieldPlayControl1.Frame += 1;
            }
            else
            {
                // The setting is read on every tick at the end; a missing value counts as "false",
                // and a value that is not a boolean makes Parse throw.
                if (Boolean.Parse(ApplicationSettings.GetValue("PlayLoop", "false")) == false)
                {
                    buttonItemPause_Activate(null, null);
                }
                else
                {
                    // Stop resets the frame to 0 first, so the following Play takes the from-start
                    // path in AnimationPlay.
                    buttonItemStop_Activate(null, null);
                    buttonItemPlay_Activate(null, null);
                }
            }

        }

        #endregion


        private void menuButtonItemTemplate_Activate(object sender, EventArgs e)
        {

            // The dialog gets the document cast to SportDocDrill; an instance of another SportDoc
            // type would throw here.
            SaveTemplateForm oDlgSave = new SaveTemplateForm();
            oDlgSave.Document = (SportDocDrill)Document;
            oDlgSave.SportCtrl = this.oViewCtrl.MainWindow.SportCtrl;

            DialogResult oResult = oDlgSave.ShowDialog(this);
        }

        private void menuButtonItemClearAll_Activate(object sender, EventArgs e)
        {
            // After confirmation, removes every item, point and association and discards the undo
            // history.
            if (MessageBox.Show(this, "Do you want to clear all the field?", oViewCtrl.MainWindow.SportCtrl.Info.Name, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                oViewCtrl.Document.Data.Items.Clear();
                oViewCtrl.Document.Data.Points.Clear();
                oViewCtrl.Document.Data.Associations.Clear();
                oViewCtrl.Document.Data.UndoList.Clear();

                // The undo list was just emptied, so the Undo and Redo buttons must be refreshed.
                this.oViewCtrl.View_SetUndoRedo();
                // Frame counts depend on the items that remain, so they are recalculated before
                // the redraw.
                oViewCtrl.Document.Data.RefreshFrames();
                this.UpdateField();
            }
        }

        private void menuButtonItemClearLines_Activate(object sender, EventArgs e)
        {
            // Removes line items and the associations that use them, and drops all non-normal
            // associations.
            if (MessageBox.Show(
                    this,
                    "Do you want to clear lines from the field?",
                    oViewCtrl.MainWindow.SportCtrl.Info.Name,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                FieldData fdData = oViewCtrl.Document.Data;

                // The undo history is discarded, and the bulk removal adds no undo entry of its
                // own.
                fdData.UndoList.Clear();

                // Matches are collected first and removed after the loop, so the index loop over
                // Associations is not disturbed by removals.
                FieldData.ItemAssociationList oRemoveList = new FieldData.ItemAssociationList();
                for (int i = 0; i < fdData.Associations.Count; i++)
                {
                    FieldData.ItemAssociation o = fdData.Associations[i];

                    if (o.AssociationMode == enAssociationMode.Normal)
                    {
                        bool bRemove = false;

                        if (o.SourceItem.ItemType == enItemType.Line)
                        {
                            fdData.Items.Remove(o.SourceItem);
                            // A point is removed only when no remaining item refers to it, so
                            // points shared with players or other items stay.
                            if (fdData.Items.GetItemsByPoint(o.SourceItem.ItemPoint).Count == 0)
                                fdData.Points.Remove(o.SourceItem.ItemPoint);

                            bRemove = true;
                        }

                        if (o.TargetItem.ItemType == enItemType.Line)
                        {
                            fdData.Items.Remove(o.TargetItem);
                            if (fdData.Items.GetItemsByPoint(o.TargetItem.ItemPoint).Count == 0)
                                fdData.Points.Remove(o.TargetItem.ItemPoint);

                            bRemove = true;
                        }
                        else if (o.TargetItem.ItemType == enItemType.Label)
                        {
                            // A label that targets a removed line loses its owner. A label in an
                            // association without a line keeps its owner, and that association
                            // stays.
                            if (bRemove)
                                o.TargetItem.Owner = null;
                        }

                        if (bRemove)
                            oRemoveList.Add(o);
                    }
                    else
                    {
                        // Every association that is not in Normal mode is dropped whatever its
                        // items are.
                        oRemoveList.Add(o);
                    }

                }

                for (int i = 0; i < oRemoveList.Count; i++)
                    fdData.Associations.Remove(oRemoveList[i]);

                // Item-side association data is rebuilt from the shortened list before frames are
                // recalculated.
                fdData.RebuildItemAssociations();

                fdData.RefreshFrames();

                // Marks the document dirty through the controller; the view is then redrawn from
                // the changed data.
                this.oViewCtrl.DocumentDirty();
                this.UpdateField();
            }
        }

        private void menuButtonItemDelay_Activate(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Do you want to clear delay lines from the field?", oViewCtrl.MainWindow.SportCtrl.Info.Name, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                FieldData fdData = oViewCtrl.Document.Data;

                fdData.UndoList.Clear();

                // Only associations in Delay mode are removed; items and points are left
                // untouched.
                FieldData.ItemAssociationList oList = fdData.Associations.GetItemsByMode(enAssociationMode.Delay);
                foreach (FieldData.ItemAssociation o in oList)
                    fdData.Associations.Remove(o);

                fdData.RebuildItemAssociations();

                fdData.RefreshFrames();
                this.oViewCtrl.View_SetUndoRedo();
                this.UpdateField();
            }
        }

        private void menuButtonItemTags_Activate(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Do you want to clear player marking lines from the field?", oViewCtrl.MainWindow.SportCtrl.Info.Name, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                FieldData fdData = oViewCtrl.Document.Data;

                fdData.UndoList.Clear();

                // Same as clearing delays, but for associations in Tag mode.
                FieldData.ItemAssociationList oList = fdData.Associations.GetItemsByMode(enAssociationMode.Tag);
                foreach (FieldData.ItemAssociation o in oList)
                    fdData.Associations.Remove(o);

                fdData.RebuildItemAssociations();

                fdData.RefreshFrames();

                this.oViewCtrl.View_SetUndoRedo();
                this.UpdateField();
            }
        }


        /// <summary>
        /// One handler serves every Export submenu item and picks the format from the sender. Image
        /// and document formats ask for a path; animation formats open ExportAnimationForm.
        /// </summary>
        private void menuButtonItemExport_Activate(object sender, EventArgs e)
        {

            if (sender == this.menuButtonItemWord)
            {

                SaveFileDialog oSave = new SaveFileDialog();
                oSave.Filter = "Microsoft Word Document (*.doc)|*.doc";
                oSave.DefaultExt = ".doc";
                // Asterisks are stripped from the document name to build the suggested file name,
                // and the extension is appended.
                oSave.FileName = Document.FileName.Replace("*", "") + ".doc";
                DialogResult oResult = oSave.ShowDialog();
                if (oResult == DialogResult.OK)
                {
                    // The Word entry asks the controller for "rtf" output while saving with a .doc
                    // extension.
                    oViewCtrl.Export(oSave.FileName, "rtf");
                }

            }
            else if (sender == this.menuButtonItemHTML)
            {

                SaveFileDialog oSave = new SaveFileDialog();
                oSave.Filter = "HTML (*.html)|*.html";
                oSave.DefaultExt = ".html";
                oSave.FileName = Document.FileName.Replace("*", "") + ".html";
                DialogResult oResult = oSave.ShowDialog();
                if (oResult == DialogResult.OK)
                {
                    oViewCtrl.Export(oSave.FileName, "html");
                }

            }
            else if (sender == this.menuButtonItemPDF)
            {
                SaveFileDialog oSave = new SaveFileDialog();
                oSave.Filter = "PDF (*.PDF)|*.PDF";
                oSave.DefaultExt = ".pdf";
                oSave.FileName = Document.FileName.Replace("*", "") + ".pdf";
                DialogResult oResult = oSave.ShowDialog();
                if (oResult == DialogResult.OK)
                {
                    oViewCtrl.Export(oSave.FileName, "pdf");
                }
            }
            else if (sender == this.menuButtonItemImage)
            {

                SaveFileDialog oSave = new SaveFileDialog();
                // The filter list order makes PNG the first choice, matching DefaultExt.
                oSave.Filter = "";
                oSave.Filter += "PNG (*.png)|*.png";
                oSave.Filter += "|JPEG (*.jpg)|*.jpg";
                oSave.Filter += "|BMP (*.bmp)|*.bmp";
                oSave.Filter += "|Tiff (*.tif)|*.tif";
                oSave.DefaultExt = ".png";
                oSave.FileName = Document.FileName.Replace("*", "");
                DialogResult oResult = oSave.ShowDialog();
                if (oResult == DialogResult.OK)
                {
                    // The chosen path, with whichever extension the user picked, goes to the
                    // controller's ExportImage.
                    oViewCtrl.ExportImage(oSave.FileName);
                }

            }
            else if (sender == this.menuButtonItemFlash)
            {
                FieldData oData = oViewCtrl.Document.Data;
                ExportAnimationForm oAnimate = new ExportAnimationForm();
                // The export dialog gets the Copy() results of the field info and data, not the
                // live objects the view is still editing.
                oAnimate.Info = Field.Copy();
                oAnimate.Data = oData.Copy();
                oAnimate.ExportType = enExport.Flash;
                oAnimate.Filename = oViewCtrl.Document.FilePathNoExt;
                // The sport's select colour is stored as an ARGB int and turned into a Color for
                // the exporter.
                oAnimate.SelectColour = Color.FromArgb(oViewCtrl.Document.SportCtrl.Info.SelectColour);
                if (oAnimate.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            else if (sender == this.menuButtonItemExportSVG)
            {
                FieldData oData = oViewCtrl.Document.Data;
                ExportAnimationForm oAnimate = new ExportAnimationForm();
                oAnimate.Info = Field.Copy();
                oAnimate.Data = oData.Copy();
                oAnimate.ExportType = enExport.SVG;
                oAnimate.Filename = oViewCtrl.Document.FilePathNoExt;
                oAnimate.SelectColour = Color.FromArgb(oViewCtrl.Document.SportCtrl.Info.SelectColour);
                oAnimate.ShowDialog(this);
            }
            else if (sender == this.menuButtonItemAVI)
            {
                FieldData oData = oViewCtrl.Document.Data;
                ExportAnimationForm oAnimate = new ExportAnimationForm();
                oAnimate.Info = Field.Copy();
                oAnimate.Data = oData.Copy();
                oAnimate.ExportType = enExport.AVI;
                oAnimate.Filename = oViewCtrl.Document.FilePathNoExt;
                oAnimate.SelectColour = Color.FromArgb(oViewCtrl.Document.SportCtrl.Info.SelectColour);
                if (oAnimate.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            else if (sender == this.menuButtonItemExportWMV)
            {
                FieldData oData = oViewCtrl.Document.Data;
                ExportAnimationForm oAnimate = new ExportAnimationForm();
                oAnimate.Info = Field.Copy();
                oAnimate.Data = oData.Copy();
                oAnimate.ExportType = enExport.WMV;
                oAnimate.Filename = oViewCtrl.Document.FilePathNoExt;
                oAnimate.SelectColour = Color.FromArgb(oViewCtrl.Document.SportCtrl.Info.SelectColour);
                oAnimate.ShowDialog(this);
            }

        }

        private void menuButtonItemUpload_Activate(object sender, EventArgs e)
        {
            // Upload is handled entirely by the controller.
            oViewCtrl.ShowUploadToSportplan();
        }

        private void menuButtonItemCut_Activate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copy to clipboard when pressed
        /// </summary>
        private void menuButtonItemCopy_Activate(object sender, EventArgs e)
        {
            // Copy is handled by the controller; SetCopyPaste decides when it is enabled.
            oViewCtrl.View_Copy();
        }

        private void menuButtonItemPaste_Activate(object sender, EventArgs e)
        {
            oViewCtrl.View_Paste();
        }
        #endregion


        #region Other toolstrip buttons

        private void menuButtonItemAutoComments_Activate(object sender, EventArgs e)
        {
            // Comment generation belongs to the main window's comments component.
            oViewCtrl.MainWindow.Comments.InsertAutoComments();
        }

        void oPlaySpeedControl_ValueChanged( object sender, EventArgs e )
        {
            // A new speed is applied to the play control at once, and the popup closes.
            SetPlaySpeed( );
            oPlaySpeedControl.Hide( );
        }

        private void PlaySpeedMiniForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SetPlaySpeed();
        }

        private void buttonItemPlayerLoop_Activate(object sender, EventArgs e)
        {
            // The main window handles the PlayLoop setting that timerPlay_Tick reads at the end of
            // playback.
            this.oViewCtrl.MainWindow.SetAppSetting("PlayLoop");
        }

        /// <summary>
        /// Loads an image file and places it as an opaque zone item, recorded as one undoable add.
        /// </summary>
        private void menuButtonItemInsertImageFile_Activate(object sender, EventArgs e)
        {
            OpenFileDialog oOpenDialog = new OpenFileDialog();
            oOpenDialog.Filter = "";
            oOpenDialog.Filter += "PNG (*.png)|*.png";
            oOpenDialog.Filter += "|JPEG (*.jpg)|*.jpg";
            oOpenDialog.Filter += "|BMP (*.bmp)|*.bmp";
            oOpenDialog.Filter += "|Tiff (*.tif)|*.tif";
            oOpenDialog.DefaultExt = ".png";
            DialogResult oResult = oOpenDialog.ShowDialog();
            if (oResult == DialogResult.OK)
            {
                ImageInfoImageFile oZone = new ImageInfoImageFile();
                // Id -1 and ImageFile type mark this image as loaded from a file, not taken from
                // the sport's image library.
                oZone.Id = -1;
                oZone.Title = "Image";
                oZone.MainImage = ImageLoader.LoadImageFromFile(oOpenDialog.FileName);
                oZone.ImageType = enImageType.ImageFile;
                oZone.Scale(1);

                FieldData oData = oViewCtrl.Document.Data;
                FieldData.ItemZone oItem = null;
                // The zone is placed at field position 10,10 on the current layer, with no file
                // title and id -1.
                oItem = oData.AddItem(enItemType.Zone, string.Empty, -1, 10f, 10f, CurrentLayer) as FieldData.ItemZone;

                oItem.ZoneImage = oZone;
                // The item's point takes the image's main size, so the zone first appears at the
                // picture's own size after Scale(1).
                oItem.ItemPoint.PointW = oZone.GetMainSize().Width;
                oItem.ItemPoint.PointH = oZone.GetMainSize().Height;
                // An alpha of 255 makes the inserted image fully opaque.
                oItem.Alpha = 255;

                UndoItemOwner oUndo = new UndoItemOwner();
                oUndo.Action = enUndoAction.Add;
                oUndo.Item = oItem;

                // The add is pushed onto the undo list before the update, so Undo can remove the
                // inserted image.
                oData.UndoList.Add(oUndo);

                oViewCtrl.View_Update();


            }
        }

        /// <summary>
        /// Opens a modal full-screen view of copies of the field and data, centred on the part of
        /// the field now in view.
        /// </summary>
        private void menuButtonItemFullScreen_Activate(object sender, EventArgs e)
        {
            if (oFullScreenDlg == null)
            {
                // Centre = offset + half the display. With offset (-200,-100) and a 600x400
                // display this gives (100,100).
                Point fpOffset = new Point(RenderField.FieldOffset.Xi + (int)(RenderField.DisplaySize.Width / 2),
                    RenderField.FieldOffset.Yi + (int)(RenderField.DisplaySize.Height / 2));

                oFullScreenDlg = new DrillFullScreenForm(Field.Copy(), oViewCtrl.Document.Data.Copy(), fpOffset, null);
                oFullScreenDlg.FormClosed += new FormClosedEventHandler(oFullScreenDlg_FormClosed);
                // ShowDialog blocks until the window closes; it is then disposed and the reference
                // cleared so the next activation opens a fresh one.
                oFullScreenDlg.ShowDialog();
                oFullScreenDlg.Dispose();
                oFullScreenDlg = null;
            }
            else
            {
                // If a full-screen window is still referenced, this activation closes it instead
                // of opening another.
                oFullScreenDlg.Close();
            }
        }





        /// <summary>
        /// Set only while the full-screen dialog is open; null otherwise.
        /// </summary>
        private DrillFullScreenForm oFullScreenDlg;



        #endregion



        #region Reflection from View class


        public void ScaleField(float fScale)
        {
            // A repeated call with the current scale does nothing, so no rescale or re-render
            // happens.
            if (fScale != Field.Scale)
            {
                Field.ScaleField(fScale);
                // Data is scaled with the new factor and with the image scale multiplied by the
                // field's pixel scale, so item images keep their size relative to the field.
                oViewCtrl.Document.Data.Scale(fScale, oViewCtrl.Document.Data.FieldHeader.Config.ImageScale * Field.PixelScale);

                oViewCtrl.View_ResetRender();

                // Also recomputes play speed, because SetPlaySpeed divides by the header scale.
                UpdatePlayMaxFrames();
            }
        }

        /// <summary>
        /// Applies a loaded document's stored scale and rotation to the field info, then
        /// re-renders.
        /// </summary>
        public void DocOpen()
        {
            oViewCtrl.Document.FieldInfo.ScaleField(oViewCtrl.Document.Data.FieldHeader.Scale);

            enFieldRotation enRotate = oViewCtrl.Document.Data.FieldHeader.Rotation;
            if (enRotate == enFieldRotation.Vertical)
            {
                // Field info starts horizontal, so a vertical document is rotated once and the
                // View menu checks are switched.
                oViewCtrl.Document.FieldInfo.Rotate();
                this.menuButtonItemHoz.Checked = false;
                this.menuButtonItemVert.Checked = true;
            }


            this.oViewCtrl.View_ResetRender();

            UpdatePlayMaxFrames();
            UpdateField();
        }

        public void PlayStop()
        {
            // Only a paused animation is stopped; playing or stopped states are left as they are.
            if (oViewCtrl.AnimationState == enViewAnimationState.Paused)
                oViewCtrl.View_AnimationStop();
        }

        public void UpdatePlayMaxFrames()
        {
            SetPlaySpeed();
            // The slider's range follows the longest item animation in the data, so adding or
            // removing lines changes the last frame.
            this.fieldPlayControl1.MaxFrames = oViewCtrl.Document.Data.Items.GetMaxNumberFrames();
        }



        /// <summary>
        /// Synchronises both the menubar button state and the datacontroller state
        /// This function must not be called from the datacontroller
        /// </summary>
        /// <param name="iMode"></param>
        public void ChangeMode(enControllerMode iMode)
        {
            // Both checks are cleared before the case sets one, so at most one mode item is
            // checked.
            this.menuButtonItemMove.Checked = false;
            this.menuButtonItemZone.Checked = false;
            switch (iMode)
            {
                case enControllerMode.Move:
                    this.menuButtonItemMove.Checked = true;
                    fieldArea.Cursor = System.Windows.Forms.Cursors.Default;
                    oViewCtrl.FieldLogic.MoveMode();
                    break;
                case enControllerMode.Zone:
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    fieldArea.Cursor = this.Cursor;
                    oViewCtrl.FieldLogic.ZoneMode();
                    break;
                case enControllerMode.ZoomIn:
                    // Zoom cursors are loaded from embedded resources found relative to
                    // FieldView's namespace.
                    this.Cursor = new System.Windows.Forms.Cursor( typeof(FieldView), "Images.magnify_in.cur" );
                    fieldArea.Cursor = this.Cursor;
                    oViewCtrl.FieldLogic.ZoomInMode();
                    break;
                case enControllerMode.ZoomOut:
                    this.Cursor = new System.Windows.Forms.Cursor(typeof(FieldView), "Images.magnify_out.cur");
                    fieldArea.Cursor = this.Cursor;
                    oViewCtrl.FieldLogic.ZoomOutMode();
                    break;
            }
        }


        /// <summary>
        /// Two cases: from frame 0 it switches the UI into playing state and sets the timer
        /// interval; from any other frame it only restarts the timer.
        /// </summary>
        public void AnimationPlay()
        {
            fieldPlayControl1.SetPlaying( true, false );
            if ( fieldPlayControl1.Frame != 0 )
            {
                // A non-zero frame means playback is resuming after a pause, so the menus are
                // already in playing state.
                timerPlay.Enabled = true;
            }
            else
            {
                this.menuButtonItemMove.Enabled = false;
                this.menuButtonItemZone.Enabled = false;
                this.menuButtonItemPlay.Checked = true;
                this.menuButtonItemStop.Checked = false;
                this.menuButtonItemPause.Enabled = true;
                this.Cursor = System.Windows.Forms.Cursors.Default;
                fieldArea.Cursor = this.Cursor;

                // The interval comes from the speed SetPlaySpeed computed; with Speed 80 the
                // slider moves one frame every 80 ms.
                timerPlay.Interval = fieldPlayControl1.Speed;
                timerPlay.Enabled = true; // Enable timer_control loop.
                oViewCtrl.View_SetToolbarPlaying( false );
            }
        }

        public void AnimationPause()
        {

            // Stopping the timer freezes the slider at the current frame, and the next Play
            // resumes from there.
            this.timerPlay.Enabled = false;
            this.menuButtonItemPlay.Checked = false;
            this.menuButtonItemStop.Checked = false;
            this.menuButtonItemPause.Checked = true;


            fieldPlayControl1.SetPlaying(true, true);
            UpdateField();
        }

        /// <summary>
        /// Resets playback to frame 0, re-enables editing modes and restores toolbar and menu
        /// state.
        /// </summary>
        public void AnimationStop()
        {
            this.timerPlay.Enabled = false;

            this.menuButtonItemMove.Enabled = true;
            this.menuButtonItemZone.Enabled = true;
            // Re-activates whichever mode is checked through its handler, so the controller's
            // logic matches the menu again after playback.
            if( this.menuButtonItemMove.Checked )
                this.menuButtonItemMove_Activate(null,null);
            if (this.menuButtonItemZone.Checked)
                this.menuButtonItemZone_Activate(null, null);

            this.menuButtonItemPlay.Checked = false;
            this.menuButtonItemStop.Checked = true;
            this.menuButtonItemPause.Checked = false;
            this.menuButtonItemPause.Enabled = false;

            // The logic's frame and the slider are both set to 0 here, not left to the slider's
            // change event.
            oViewCtrl.FieldLogic.SetPlayFrame(0);
            fieldPlayControl1.Frame = 0;
            oViewCtrl.View_SetToolbarPlaying( true );
            fieldPlayControl1.SetPlaying(false, false);

            UpdateField();

        }

        public void AnimationChangeSpeed(FieldPoint p)
        {
            // Converts the field point to pixels, moves X by the parent's left edge, and pins the
            // popup to the top of the view.
            Point point = FieldGeo.FieldPointToPoint(p);
            point.X = point.X - this.Parent.Location.X;
            point.Y = 0;
            this.oPlaySpeedControl.Location = point;
            oPlaySpeedControl.Show();
        }

        public void SetCopyPaste()
        {
            FieldData oData = oViewCtrl.Document.Data;
            // Copy is on only when at least one point is selected.
            if (oData.Points.HasPointsSelected())
                this.menuButtonItemCopy.Enabled = true;
            else
                this.menuButtonItemCopy.Enabled = false;

            // Paste needs a stored snippet that this document's data accepts; without a snippet it
            // is off.
            if (this.oViewCtrl.MainWindow.AppInfo.FieldSnippet != null)
            {
                if (oViewCtrl.MainWindow.AppInfo.FieldSnippet.CanPaste(oData))
                    this.menuButtonItemPaste.Enabled = true;
                else
                    this.menuButtonItemPaste.Enabled = false;
            }
            else
            {
                this.menuButtonItemPaste.Enabled = false;
            }
        }

        public void SetUndo()
        {
            FieldData oData = oViewCtrl.Document.Data;
            if (oData.UndoList.CanUndo)
                this.menuButtonItemUndo.Enabled = true;
            else
                this.menuButtonItemUndo.Enabled = false;

            if (oData.UndoList.CanRedo)
                this.menuButtonItemRedo.Enabled = true;
            else
                this.menuButtonItemRedo.Enabled = false;
        }

        public void SetRotationButtons(enFieldRotation fieldRotation)
        {
            menuButtonItemHoz.Checked = fieldRotation == enFieldRotation.Horizontal;
            menuButtonItemVert.Checked = fieldRotation == enFieldRotation.Vertical;
        }

        /// <summary>
        /// Rebuilds every menu state from the controller: mode, copy and paste, undo, rotation and
        /// animation state.
        /// </summary>
        public void SetToolbar()
        {
            ChangeMode(oViewCtrl.FieldLogic.Mode);
            SetCopyPaste();
            SetUndo();
            SetRotationButtons(oViewCtrl.Document.Data.FieldHeader.Rotation);

            switch (oViewCtrl.AnimationState)
            {
                case enViewAnimationState.Playing:
                    AnimationPlay();
                    break;
                case enViewAnimationState.Stopped:
                    // In the Stopped state this goes through AnimationStop, so the frame is reset
                    // to 0 and the checked mode is activated again through the controller.
                    AnimationStop();
                    break;
                case enViewAnimationState.Paused:
                    AnimationPause();
                    break;
            }
        }

        private void SetPlaySpeed()
        {
            // Speed = round(PlaySpeed setting * 8 / header scale). The default "10" at scale 2
            // gives round(10 * 8 / 2) = 40. A setting that is not a number makes Parse throw.
            fieldPlayControl1.Speed = (int)Math.Round( ( float.Parse( ApplicationSettings.GetValue( "PlaySpeed", "10" ) ) * _speedMod / oViewCtrl.Document.Data.FieldHeader.Scale ) );
            // The play control's displayed text is refreshed to show the new speed.
            this.fieldPlayControl1.UpdateText();
        }

        
        #endregion

        #region debug


        /// <summary>
        /// Walks the control tree depth first and logs the parent of any focused child; used to
        /// track down where focus sits.
        /// </summary>
        private void GetFocus(Control oControl)
        {
            foreach (Control ctrl in oControl.Controls)
            {
                if (ctrl.Focused)
                {
                    Logging.WriteToLog(oControl.ToString() + " Focus: " + "True" + " ");
                }
                if (oControl.Controls.Count > 0)
                {
                    GetFocus(ctrl);
                }
            }
        }

        #endregion

        void Document_OnIsDirtyChanged(object sender, EventArgs e)
        {
            // Re-reads the file name whenever the dirty flag changes, so the window title follows
            // the document's name.
            this.Text = Document.FileName;
        }

        void Points_OnChanged(object sender, EventArgs e)
        {
            // Any point change marks the document as needing a save.
            Document.IsDirty = true;
        }

        void Items_OnChanged(object sender, EventArgs e)
        {
            // Marks the document dirty in the same way when the item list changes.
            Document.IsDirty = true;
        }

        private void colorSliderFrame_ValueChanged(object sender, EventArgs e)
        {
            // Moving the slider, by hand or from the timer, sets the field logic to that frame and
            // repaints without rebuilding the background.
            oViewCtrl.FieldLogic.SetPlayFrame(fieldPlayControl1.Frame);
            UpdateField();
        }

    }
}
