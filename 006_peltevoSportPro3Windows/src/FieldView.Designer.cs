namespace peltevo.SportPro3.Windows
{
    partial class FieldView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FieldView ) );
            this.fieldArea = new peltevo.SportPro3.Windows.FieldControl();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.menuBarField = new TD.SandBar.MenuBar();
            this.menuItemFile = new TD.SandBar.MenuBarItem();
            this.menuButtonItemTemplate = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemExport = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemImage = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemWord = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPDF = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemHTML = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemFlash = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAVI = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemExportWMV = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemExportSVG = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemUpload = new TD.SandBar.MenuButtonItem();
            this.menuBarItemEdit = new TD.SandBar.MenuBarItem();
            this.menuButtonItemUndo = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemRedo = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCut = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCopy = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPaste = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAutoComments = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemInsertImageFile = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemClearAll = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemClearLines = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDelay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemTags = new TD.SandBar.MenuButtonItem();
            this.menuBarItemView = new TD.SandBar.MenuBarItem();
            this.menuButtonItemHoz = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemVert = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemFullScreen = new TD.SandBar.MenuButtonItem();
            this.menuBarItem1 = new TD.SandBar.MenuBarItem();
            this.menuButtonItemMove = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemZone = new TD.SandBar.MenuButtonItem();
            this.menuBarItemPlayMode = new TD.SandBar.MenuBarItem();
            this.menuButtonItemPlay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPause = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemStop = new TD.SandBar.MenuButtonItem();
            this.menuBarFieldItem = new TD.SandBar.MenuBarItem();
            this.menuButtonItemPlayerDirection = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPlayerRight = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDown = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPlayerLeft = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPlayerUp = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDrawLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToCurve = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToCurveReceive = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToCurveHit = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemToReBound = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCloneFreehand = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemReceiveMode = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPassFrom = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPassTo = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlign = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignLeft = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignRight = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignTop = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignBottom = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignCentreV = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAlignCentreH = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemInsertLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemSpeed = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem2 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLineType = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemChangeTagLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteBall = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeletePlayer = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteLine = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteDelay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteTag = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteZone = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteMarker = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDeleteLabel = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemChangePlayerImage = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemZoneProperties = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemMarkerProperties = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLabelProperties = new TD.SandBar.MenuButtonItem();
            this.timerPlay = new System.Windows.Forms.Timer( this.components );
            this.fieldPlayControl1 = new peltevo.SportPro3.Windows.FieldPlayControl();
            this.oPlaySpeedControl = new peltevo.SportPro3.Windows.PlaySpeedMiniControl();
            this.SuspendLayout();
            //
            // fieldArea
            //
            this.fieldArea.AllowDrop = true;
            this.fieldArea.BackColor = System.Drawing.Color.Green;
            this.fieldArea.Location = new System.Drawing.Point( 120, 128 );
            this.fieldArea.Name = "fieldArea";
            this.fieldArea.Size = new System.Drawing.Size( 392, 248 );
            this.fieldArea.TabIndex = 0;
            this.fieldArea.TabStop = false;
            this.fieldArea.DragDrop += new System.Windows.Forms.DragEventHandler( this.fieldArea_DragDrop );
            this.fieldArea.DragEnter += new System.Windows.Forms.DragEventHandler( this.fieldArea_DragEnter );
            this.fieldArea.DragOver += new System.Windows.Forms.DragEventHandler( this.fieldArea_DragOver );
            this.fieldArea.DragLeave += new System.EventHandler( this.fieldArea_DragLeave );
            this.fieldArea.Paint += new System.Windows.Forms.PaintEventHandler( this.fieldArea_Paint );
            this.fieldArea.MouseDown += new System.Windows.Forms.MouseEventHandler( this.fieldArea_MouseDown );
            this.fieldArea.MouseEnter += new System.EventHandler( this.fieldArea_MouseEnter );
            this.fieldArea.MouseLeave += new System.EventHandler( this.fieldArea_MouseLeave );
            this.fieldArea.MouseMove += new System.Windows.Forms.MouseEventHandler( this.fieldArea_MouseMove );
            this.fieldArea.MouseUp += new System.Windows.Forms.MouseEventHandler( this.fieldArea_MouseUp );
            this.fieldArea.KeyDown += new System.Windows.Forms.KeyEventHandler( this.FieldView_KeyDown );
            this.fieldArea.KeyUp += new System.Windows.Forms.KeyEventHandler( this.FieldView_KeyUp );
            //
            // vScrollBar
            //
            this.vScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point( 720, 0 );
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size( 16, 453 );
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 3;
            this.vScrollBar.Visible = false;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler( this.vScrollBar_Scroll );
            this.vScrollBar.KeyDown += new System.Windows.Forms.KeyEventHandler( this.vScrollBar_KeyDown );
            this.vScrollBar.KeyUp += new System.Windows.Forms.KeyEventHandler( this.vScrollBar_KeyUp );
            //
            // hScrollBar
            //
            this.hScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar.Location = new System.Drawing.Point( 0, 437 );
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size( 720, 16 );
            this.hScrollBar.TabIndex = 2;
            this.hScrollBar.Visible = false;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler( this.hScrollBar_Scroll );
            this.hScrollBar.KeyDown += new System.Windows.Forms.KeyEventHandler( this.hScrollBar_KeyDown );
            this.hScrollBar.KeyUp += new System.Windows.Forms.KeyEventHandler( this.hScrollBar_KeyUp );
            //
            // menuBarField
            //
            this.menuBarField.AllowMerge = true;
            this.menuBarField.Guid = new System.Guid( "eeb98e2d-2ca5-4444-b1fd-aaa0f738ce02" );
            this.menuBarField.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuItemFile,
            this.menuBarItemEdit,
            this.menuBarItemView,
            this.menuBarItem1,
            this.menuBarItemPlayMode,
            this.menuBarFieldItem} );
            this.menuBarField.Location = new System.Drawing.Point( 0, 0 );
            this.menuBarField.Name = "menuBarField";
            this.menuBarField.OwnerForm = null;
            this.menuBarField.Size = new System.Drawing.Size( 720, 21 );
            this.menuBarField.TabIndex = 4;
            this.menuBarField.Text = "Field Menu";
            this.menuBarField.Visible = false;
            //
            // menuItemFile
            //
            this.menuItemFile.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemTemplate,
            this.menuButtonItemExport,
            this.menuButtonItemUpload} );
            this.menuItemFile.Text = "&File";
            //
            // menuButtonItemTemplate
            //
            this.menuButtonItemTemplate.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuButtonItemTemplate.MergeIndex = 4;
            this.menuButtonItemTemplate.Text = "Save as Template";
            this.menuButtonItemTemplate.Activate += new System.EventHandler( this.menuButtonItemTemplate_Activate );
            //
            // menuButtonItemExport
            //
            this.menuButtonItemExport.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemImage,
            this.menuButtonItemWord,
            this.menuButtonItemPDF,
            this.menuButtonItemHTML,
            this.menuButtonItemFlash,
            this.menuButtonItemAVI,
            this.menuButtonItemExportWMV,
            this.menuButtonItemExportSVG} );
            this.menuButtonItemExport.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuButtonItemExport.MergeIndex = 5;
            this.menuButtonItemExport.Text = "&Export";
            //
            // menuButtonItemImage
            //
            this.menuButtonItemImage.Text = "&Image";
            this.menuButtonItemImage.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemWord
            //
            this.menuButtonItemWord.Text = "&Word";
            this.menuButtonItemWord.Visible = false;
            this.menuButtonItemWord.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemPDF
            //
            this.menuButtonItemPDF.Text = "&PDF";
            this.menuButtonItemPDF.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemHTML
            //
            this.menuButtonItemHTML.Text = "&HTML";
            this.menuButtonItemHTML.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemFlash
            //
            this.menuButtonItemFlash.Text = "&Flash";
            this.menuButtonItemFlash.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemAVI
            //
            this.menuButtonItemAVI.Text = "&AVI";
            this.menuButtonItemAVI.Visible = false;
            this.menuButtonItemAVI.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemExportWMV
            //
            this.menuButtonItemExportWMV.Text = "&WMV";
            this.menuButtonItemExportWMV.Visible = false;
            this.menuButtonItemExportWMV.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemExportSVG
            //
            this.menuButtonItemExportSVG.Text = "SVG";
            this.menuButtonItemExportSVG.Activate += new System.EventHandler( this.menuButtonItemExport_Activate );
            //
            // menuButtonItemUpload
            //
            this.menuButtonItemUpload.Image = global::peltevo.SportPro3.Windows.Properties.Resources.sp_icon;
            this.menuButtonItemUpload.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuButtonItemUpload.MergeIndex = 6;
            this.menuButtonItemUpload.Text = "&Upload to Fenbetro";
            this.menuButtonItemUpload.Activate += new System.EventHandler( this.menuButtonItemUpload_Activate );
            //
            // menuBarItemEdit
            //
            this.menuBarItemEdit.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemUndo,
            this.menuButtonItemRedo,
            this.menuButtonItemCut,
            this.menuButtonItemCopy,
            this.menuButtonItemPaste,
            this.menuButtonItemAutoComments,
            this.menuButtonItemInsertImageFile,
            this.menuButtonItemClearAll,
            this.menuButtonItemClearLines,
            this.menuButtonItemDelay,
            this.menuButtonItemTags} );
            this.menuBarItemEdit.Text = "&Edit";
            //
            // menuButtonItemUndo
            //
            this.menuButtonItemUndo.Enabled = false;
            this.menuButtonItemUndo.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemUndo.Image" )));
            this.menuButtonItemUndo.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.menuButtonItemUndo.Text = "&Undo";
            this.menuButtonItemUndo.Activate += new System.EventHandler( this.menuButtonItemUndo_Activate );
            //
            // menuButtonItemRedo
            //
            this.menuButtonItemRedo.Enabled = false;
            this.menuButtonItemRedo.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemRedo.Image" )));
            this.menuButtonItemRedo.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
            this.menuButtonItemRedo.Text = "&Redo";
            this.menuButtonItemRedo.Activate += new System.EventHandler( this.menuButtonItemRedo_Activate );
            //
            // menuButtonItemCut
            //
            this.menuButtonItemCut.BeginGroup = true;
            this.menuButtonItemCut.Enabled = false;
            this.menuButtonItemCut.Image = global::peltevo.SportPro3.Windows.Properties.Resources.cut_clipboard_16;
            this.menuButtonItemCut.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.menuButtonItemCut.Text = "Cu&t";
            this.menuButtonItemCut.Visible = false;
            this.menuButtonItemCut.Activate += new System.EventHandler( this.menuButtonItemCut_Activate );
            //
            // menuButtonItemCopy
            //
            this.menuButtonItemCopy.BeginGroup = true;
            this.menuButtonItemCopy.Enabled = false;
            this.menuButtonItemCopy.Image = global::peltevo.SportPro3.Windows.Properties.Resources.copy_clipboard_16;
            this.menuButtonItemCopy.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.menuButtonItemCopy.Text = "&Copy";
            this.menuButtonItemCopy.Activate += new System.EventHandler( this.menuButtonItemCopy_Activate );
            //
            // menuButtonItemPaste
            //
            this.menuButtonItemPaste.Enabled = false;
            this.menuButtonItemPaste.Image = global::peltevo.SportPro3.Windows.Properties.Resources.paste_clipboard_16;
            this.menuButtonItemPaste.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.menuButtonItemPaste.Text = "&Paste";
            this.menuButtonItemPaste.Activate += new System.EventHandler( this.menuButtonItemPaste_Activate );
            //
            // menuButtonItemAutoComments
            //
            this.menuButtonItemAutoComments.BeginGroup = true;
            this.menuButtonItemAutoComments.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemAutoComments.Text = "Insert Auto Comments";
            this.menuButtonItemAutoComments.Activate += new System.EventHandler( this.menuButtonItemAutoComments_Activate );
            //
            // menuButtonItemInsertImageFile
            //
            this.menuButtonItemInsertImageFile.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemInsertImageFile.Text = "Insert Image...";
            this.menuButtonItemInsertImageFile.Activate += new System.EventHandler( this.menuButtonItemInsertImageFile_Activate );
            //
            // menuButtonItemClearAll
            //
            this.menuButtonItemClearAll.BeginGroup = true;
            this.menuButtonItemClearAll.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemClearAll.Text = "Clear All";
            this.menuButtonItemClearAll.Activate += new System.EventHandler( this.menuButtonItemClearAll_Activate );
            //
            // menuButtonItemClearLines
            //
            this.menuButtonItemClearLines.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemClearLines.Text = "Clear Lines";
            this.menuButtonItemClearLines.Activate += new System.EventHandler( this.menuButtonItemClearLines_Activate );
            //
            // menuButtonItemDelay
            //
            this.menuButtonItemDelay.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemDelay.Text = "Clear Delay Lines";
            this.menuButtonItemDelay.Activate += new System.EventHandler( this.menuButtonItemDelay_Activate );
            //
            // menuButtonItemTags
            //
            this.menuButtonItemTags.MergeAction = TD.SandBar.ItemMergeAction.Append;
            this.menuButtonItemTags.Text = "Clear Player Marking";
            this.menuButtonItemTags.Activate += new System.EventHandler( this.menuButtonItemTags_Activate );
            //
            // menuBarItemView
            //
            this.menuBarItemView.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemHoz,
            this.menuButtonItemVert,
            this.menuButtonItemFullScreen} );
            this.menuBarItemView.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuBarItemView.MergeIndex = 2;
            this.menuBarItemView.Text = "&View";
            //
            // menuButtonItemHoz
            //
            this.menuButtonItemHoz.Checked = true;
            this.menuButtonItemHoz.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemHoz.Image" )));
            this.menuButtonItemHoz.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftH;
            this.menuButtonItemHoz.Text = "&Horizontal";
            this.menuButtonItemHoz.Activate += new System.EventHandler( this.menuButtonItemHoz_Activate );
            //
            // menuButtonItemVert
            //
            this.menuButtonItemVert.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemVert.Image" )));
            this.menuButtonItemVert.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
            this.menuButtonItemVert.Text = "&Vertical";
            this.menuButtonItemVert.Activate += new System.EventHandler( this.menuButtonItemVert_Activate );
            //
            // menuButtonItemFullScreen
            //
            this.menuButtonItemFullScreen.BeginGroup = true;
            this.menuButtonItemFullScreen.Shortcut = System.Windows.Forms.Shortcut.F11;
            this.menuButtonItemFullScreen.Text = "Full &Screen";
            this.menuButtonItemFullScreen.Activate += new System.EventHandler( this.menuButtonItemFullScreen_Activate );
            //
            // menuBarItem1
            //
            this.menuBarItem1.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemMove,
            this.menuButtonItemZone} );
            this.menuBarItem1.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuBarItem1.MergeIndex = 2;
            this.menuBarItem1.Text = "&Mode";
            //
            // menuButtonItemMove
            //
            this.menuButtonItemMove.Checked = true;
            this.menuButtonItemMove.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemMove.Image" )));
            this.menuButtonItemMove.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
            this.menuButtonItemMove.Text = "Mo&ve";
            this.menuButtonItemMove.Activate += new System.EventHandler( this.menuButtonItemMove_Activate );
            //
            // menuButtonItemZone
            //
            this.menuButtonItemZone.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemZone.Image" )));
            this.menuButtonItemZone.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.menuButtonItemZone.Text = "&Zone";
            this.menuButtonItemZone.Activate += new System.EventHandler( this.menuButtonItemZone_Activate );
            //
            // menuBarItemPlayMode
            //
            this.menuBarItemPlayMode.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlay,
            this.menuButtonItemPause,
            this.menuButtonItemStop} );
            this.menuBarItemPlayMode.MergeAction = TD.SandBar.ItemMergeAction.Insert;
            this.menuBarItemPlayMode.MergeIndex = 2;
            this.menuBarItemPlayMode.Text = "&Play";
            //
            // menuButtonItemPlay
            //
            this.menuButtonItemPlay.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemPlay.Image" )));
            this.menuButtonItemPlay.Text = "Play";
            this.menuButtonItemPlay.Activate += new System.EventHandler( this.buttonItemPlay_Activate );
            //
            // menuButtonItemPause
            //
            this.menuButtonItemPause.Enabled = false;
            this.menuButtonItemPause.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemPause.Image" )));
            this.menuButtonItemPause.Text = "Pause";
            this.menuButtonItemPause.Activate += new System.EventHandler( this.buttonItemPause_Activate );
            //
            // menuButtonItemStop
            //
            this.menuButtonItemStop.Checked = true;
            this.menuButtonItemStop.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemStop.Image" )));
            this.menuButtonItemStop.Text = "Stop";
            this.menuButtonItemStop.Activate += new System.EventHandler( this.buttonItemStop_Activate );
            //
            // menuBarFieldItem
            //
            this.menuBarFieldItem.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlayerDirection,
            this.menuButtonItemDrawLine,
            this.menuButtonItemToCurve,
            this.menuButtonItemToCurveReceive,
            this.menuButtonItemToCurveHit,
            this.menuButtonItemToReBound,
            this.menuButtonItemCloneFreehand,
            this.menuButtonItemReceiveMode,
            this.menuButtonItemPassFrom,
            this.menuButtonItemPassTo,
            this.menuButtonItemAlign,
            this.menuButtonItemInsertLine,
            this.menuButtonItemSpeed,
            this.menuButtonItem2,
            this.menuButtonItemLineType,
            this.menuButtonItemChangeTagLine,
            this.menuButtonItemDeleteBall,
            this.menuButtonItemDeletePlayer,
            this.menuButtonItemDeleteLine,
            this.menuButtonItemDeleteDelay,
            this.menuButtonItemDeleteTag,
            this.menuButtonItemDeleteZone,
            this.menuButtonItemDeleteMarker,
            this.menuButtonItemDeleteLabel,
            this.menuButtonItemChangePlayerImage,
            this.menuButtonItemZoneProperties,
            this.menuButtonItemMarkerProperties,
            this.menuButtonItemLabelProperties} );
            this.menuBarFieldItem.Text = "Item";
            //
            // menuButtonItemPlayerDirection
            //
            this.menuButtonItemPlayerDirection.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlayerRight,
            this.menuButtonItemDown,
            this.menuButtonItemPlayerLeft,
            this.menuButtonItemPlayerUp} );
            this.menuButtonItemPlayerDirection.Tag = "5";
            this.menuButtonItemPlayerDirection.Text = "Angle";
            //
            // menuButtonItemPlayerRight
            //
            this.menuButtonItemPlayerRight.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemPlayerRight.Image" )));
            this.menuButtonItemPlayerRight.Tag = "2";
            this.menuButtonItemPlayerRight.Text = "0\'";
            //
            // menuButtonItemDown
            //
            this.menuButtonItemDown.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDown.Image" )));
            this.menuButtonItemDown.Tag = "4";
            this.menuButtonItemDown.Text = "90\'";
            //
            // menuButtonItemPlayerLeft
            //
            this.menuButtonItemPlayerLeft.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemPlayerLeft.Image" )));
            this.menuButtonItemPlayerLeft.Tag = "1";
            this.menuButtonItemPlayerLeft.Text = "180\'";
            //
            // menuButtonItemPlayerUp
            //
            this.menuButtonItemPlayerUp.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemPlayerUp.Image" )));
            this.menuButtonItemPlayerUp.Tag = "3";
            this.menuButtonItemPlayerUp.Text = "270\'";
            //
            // menuButtonItemDrawLine
            //
            this.menuButtonItemDrawLine.Image = global::peltevo.SportPro3.Windows.Properties.Resources.draw_line;
            this.menuButtonItemDrawLine.Tag = "43";
            this.menuButtonItemDrawLine.Text = "Draw Line";
            //
            // menuButtonItemToCurve
            //
            this.menuButtonItemToCurve.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemToCurve.Image" )));
            this.menuButtonItemToCurve.Tag = "13";
            this.menuButtonItemToCurve.Text = "Line To Curve";
            //
            // menuButtonItemToCurveReceive
            //
            this.menuButtonItemToCurveReceive.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemToCurveReceive.Image" )));
            this.menuButtonItemToCurveReceive.Tag = "20";
            this.menuButtonItemToCurveReceive.Text = "Line To Curve Receive Line";
            //
            // menuButtonItemToCurveHit
            //
            this.menuButtonItemToCurveHit.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemToCurveHit.Image" )));
            this.menuButtonItemToCurveHit.Tag = "21";
            this.menuButtonItemToCurveHit.Text = "Line To Curve Hit Line";
            //
            // menuButtonItemToReBound
            //
            this.menuButtonItemToReBound.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemToReBound.Image" )));
            this.menuButtonItemToReBound.Tag = "19";
            this.menuButtonItemToReBound.Text = "Line To Rebound";
            //
            // menuButtonItemCloneFreehand
            //
            this.menuButtonItemCloneFreehand.Image = global::peltevo.SportPro3.Windows.Properties.Resources._00243;
            this.menuButtonItemCloneFreehand.Tag = "44";
            this.menuButtonItemCloneFreehand.Text = "Clone Line as Freehand";
            //
            // menuButtonItemReceiveMode
            //
            this.menuButtonItemReceiveMode.Tag = "22";
            this.menuButtonItemReceiveMode.Text = "Pass/Receive Mode";
            //
            // menuButtonItemPassFrom
            //
            this.menuButtonItemPassFrom.Tag = "35";
            this.menuButtonItemPassFrom.Text = "Pass From";
            //
            // menuButtonItemPassTo
            //
            this.menuButtonItemPassTo.Tag = "36";
            this.menuButtonItemPassTo.Text = "Pass To";
            //
            // menuButtonItemAlign
            //
            this.menuButtonItemAlign.Items.AddRange( new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAlignLeft,
            this.menuButtonItemAlignRight,
            this.menuButtonItemAlignTop,
            this.menuButtonItemAlignBottom,
            this.menuButtonItemAlignCentreV,
            this.menuButtonItemAlignCentreH} );
            this.menuButtonItemAlign.Tag = "33";
            this.menuButtonItemAlign.Text = "Align";
            //
            // menuButtonItemAlignLeft
            //
            this.menuButtonItemAlignLeft.Icon = ((System.Drawing.Icon)(resources.GetObject( "menuButtonItemAlignLeft.Icon" )));
            this.menuButtonItemAlignLeft.Tag = "27";
            this.menuButtonItemAlignLeft.Text = "Left";
            //
            // menuButtonItemAlignRight
            //
            this.menuButtonItemAlignRight.Icon = ((System.Drawing.Icon)(resources.GetObject( "menuButtonItemAlignRight.Icon" )));
            this.menuButtonItemAlignRight.Tag = "28";
            this.menuButtonItemAlignRight.Text = "Right";
            //
            // menuButtonItemAlignTop
            //
            this.menuButtonItemAlignTop.Icon = ((System.Drawing.Icon)(resources.GetObject( "menuButtonItemAlignTop.Icon" )));
            this.menuButtonItemAlignTop.Tag = "29";
            this.menuButtonItemAlignTop.Text = "Top";
            //
            // menuButtonItemAlignBottom
            //
            this.menuButtonItemAlignBottom.Icon = ((System.Drawing.Icon)(resources.GetObject( "menuButtonItemAlignBottom.Icon" )));
            this.menuButtonItemAlignBottom.Tag = "30";
            this.menuButtonItemAlignBottom.Text = "Bottom";
            //
            // menuButtonItemAlignCentreV
            //
            this.menuButtonItemAlignCentreV.Icon = ((System.Drawing.Icon)(resources.GetObject( "menuButtonItemAlignCentreV.Icon" )));
            this.menuButtonItemAlignCentreV.Tag = "32";
            this.menuButtonItemAlignCentreV.Text = "Centre Vertical";
            //
            // menuButtonItemAlignCentreH
            //
            this.menuButtonItemAlignCentreH.Icon = ((System.Drawing.Icon)(resources.GetObject( "menuButtonItemAlignCentreH.Icon" )));
            this.menuButtonItemAlignCentreH.Tag = "31";
            this.menuButtonItemAlignCentreH.Text = "Centre Horizontal";
            //
            // menuButtonItemInsertLine
            //
            this.menuButtonItemInsertLine.Tag = "40";
            this.menuButtonItemInsertLine.Text = "Insert Line";
            //
            // menuButtonItemSpeed
            //
            this.menuButtonItemSpeed.Image = global::peltevo.SportPro3.Windows.Properties.Resources.line_speed;
            this.menuButtonItemSpeed.Tag = "41";
            this.menuButtonItemSpeed.Text = "Line Speed";
            //
            // menuButtonItem2
            //
            this.menuButtonItem2.Tag = "42";
            this.menuButtonItem2.Text = "Delay Percentage";
            //
            // menuButtonItemLineType
            //
            this.menuButtonItemLineType.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemLineType.Image" )));
            this.menuButtonItemLineType.Tag = "12";
            this.menuButtonItemLineType.Text = "Change Line";
            //
            // menuButtonItemChangeTagLine
            //
            this.menuButtonItemChangeTagLine.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemChangeTagLine.Image" )));
            this.menuButtonItemChangeTagLine.Tag = "15";
            this.menuButtonItemChangeTagLine.Text = "Change Player Making";
            //
            // menuButtonItemDeleteBall
            //
            this.menuButtonItemDeleteBall.BeginGroup = true;
            this.menuButtonItemDeleteBall.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteBall.Image" )));
            this.menuButtonItemDeleteBall.Tag = "6";
            this.menuButtonItemDeleteBall.Text = "Delete Ball";
            //
            // menuButtonItemDeletePlayer
            //
            this.menuButtonItemDeletePlayer.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeletePlayer.Image" )));
            this.menuButtonItemDeletePlayer.Tag = "7";
            this.menuButtonItemDeletePlayer.Text = "Delete Player";
            //
            // menuButtonItemDeleteLine
            //
            this.menuButtonItemDeleteLine.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteLine.Image" )));
            this.menuButtonItemDeleteLine.Tag = "8";
            this.menuButtonItemDeleteLine.Text = "Delete Line";
            //
            // menuButtonItemDeleteDelay
            //
            this.menuButtonItemDeleteDelay.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteDelay.Image" )));
            this.menuButtonItemDeleteDelay.Tag = "9";
            this.menuButtonItemDeleteDelay.Text = "Delete Delay Line";
            //
            // menuButtonItemDeleteTag
            //
            this.menuButtonItemDeleteTag.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteTag.Image" )));
            this.menuButtonItemDeleteTag.Tag = "10";
            this.menuButtonItemDeleteTag.Text = "Delete Player Marking";
            //
            // menuButtonItemDeleteZone
            //
            this.menuButtonItemDeleteZone.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteZone.Image" )));
            this.menuButtonItemDeleteZone.Tag = "16";
            this.menuButtonItemDeleteZone.Text = "Delete Zone";
            //
            // menuButtonItemDeleteMarker
            //
            this.menuButtonItemDeleteMarker.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteMarker.Image" )));
            this.menuButtonItemDeleteMarker.Tag = "18";
            this.menuButtonItemDeleteMarker.Text = "Delete Marker";
            //
            // menuButtonItemDeleteLabel
            //
            this.menuButtonItemDeleteLabel.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemDeleteLabel.Image" )));
            this.menuButtonItemDeleteLabel.Tag = "34";
            this.menuButtonItemDeleteLabel.Text = "Delete Label";
            //
            // menuButtonItemChangePlayerImage
            //
            this.menuButtonItemChangePlayerImage.BeginGroup = true;
            this.menuButtonItemChangePlayerImage.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemChangePlayerImage.Image" )));
            this.menuButtonItemChangePlayerImage.Tag = "11";
            this.menuButtonItemChangePlayerImage.Text = "Player Properties";
            //
            // menuButtonItemZoneProperties
            //
            this.menuButtonItemZoneProperties.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemZoneProperties.Image" )));
            this.menuButtonItemZoneProperties.Tag = "14";
            this.menuButtonItemZoneProperties.Text = "Zone Properties";
            //
            // menuButtonItemMarkerProperties
            //
            this.menuButtonItemMarkerProperties.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemMarkerProperties.Image" )));
            this.menuButtonItemMarkerProperties.Tag = "17";
            this.menuButtonItemMarkerProperties.Text = "Marker Properties";
            //
            // menuButtonItemLabelProperties
            //
            this.menuButtonItemLabelProperties.Image = ((System.Drawing.Image)(resources.GetObject( "menuButtonItemLabelProperties.Image" )));
            this.menuButtonItemLabelProperties.Tag = "26";
            this.menuButtonItemLabelProperties.Text = "Label Properties";
            //
            // timerPlay
            //
            this.timerPlay.Interval = 10;
            this.timerPlay.Tick += new System.EventHandler( this.timerPlay_Tick );
            //
            // fieldPlayControl1
            //
            this.fieldPlayControl1.BackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(177)))), ((int)(((byte)(208)))), ((int)(((byte)(248)))) );
            this.fieldPlayControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.fieldPlayControl1.Frame = 0;
            this.fieldPlayControl1.Location = new System.Drawing.Point( 0, 382 );
            this.fieldPlayControl1.MaxFrames = 100;
            this.fieldPlayControl1.Name = "fieldPlayControl1";
            this.fieldPlayControl1.Size = new System.Drawing.Size( 720, 55 );
            this.fieldPlayControl1.Speed = 60;
            this.fieldPlayControl1.TabIndex = 1;
            this.fieldPlayControl1.ValueChanged += new System.EventHandler( this.colorSliderFrame_ValueChanged );
            this.fieldPlayControl1.PlayPressed += new System.EventHandler( this.buttonItemPlay_Activate );
            this.fieldPlayControl1.StopPressed += new System.EventHandler( this.buttonItemStop_Activate );
            this.fieldPlayControl1.PausePressed += new System.EventHandler( this.buttonItemPause_Activate );
            this.fieldPlayControl1.KeyDown += new System.Windows.Forms.KeyEventHandler( this.FieldView_KeyDown );
            this.fieldPlayControl1.KeyUp += new System.Windows.Forms.KeyEventHandler( this.FieldView_KeyUp );
            //
            // oPlaySpeedControl
            //
            this.oPlaySpeedControl.BackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(177)))), ((int)(((byte)(208)))), ((int)(((byte)(248)))) );
            this.oPlaySpeedControl.Config = null;
            this.oPlaySpeedControl.Location = new System.Drawing.Point( 391, 85 );
            this.oPlaySpeedControl.Name = "oPlaySpeedControl";
            this.oPlaySpeedControl.Size = new System.Drawing.Size( 180, 53 );
            this.oPlaySpeedControl.TabIndex = 9;
            //
            // FieldView
            //
            this.AllowDrop = true;
            this.AllowKeyboardFocus = true;
            this.BackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(98)))), ((int)(((byte)(141)))), ((int)(((byte)(199)))) );
            this.Controls.Add( this.oPlaySpeedControl );
            this.Controls.Add( this.fieldPlayControl1 );
            this.Controls.Add( this.menuBarField );
            this.Controls.Add( this.hScrollBar );
            this.Controls.Add( this.vScrollBar );
            this.Controls.Add( this.fieldArea );
            this.DoubleBuffered = true;
            this.Name = "FieldView";
            this.Size = new System.Drawing.Size( 736, 453 );
            this.Text = "FieldView";
            this.Closing += new TD.SandDock.DockControlClosingEventHandler( this.FieldView_Closing );
            this.Load += new System.EventHandler( this.FieldView_Load );
            this.Enter += new System.EventHandler( this.FieldView_Enter );
            this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.FieldView_KeyDown );
            this.KeyUp += new System.Windows.Forms.KeyEventHandler( this.FieldView_KeyUp );
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler( this.FieldView_MouseWheel );
            this.Resize += new System.EventHandler( this.FieldView_Resize );
            this.ResumeLayout( false );

        }

        #endregion

        private FieldControl fieldArea;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private TD.SandBar.MenuBar menuBarField;
        private TD.SandBar.MenuBarItem menuBarItemEdit;
        private TD.SandBar.MenuBarItem menuBarItemView;
        private TD.SandBar.MenuBarItem menuBarItem1;
        private TD.SandBar.MenuButtonItem menuButtonItemMove;
        private TD.SandBar.MenuButtonItem menuButtonItemZone;
        private TD.SandBar.MenuButtonItem menuButtonItemUndo;
        private TD.SandBar.MenuButtonItem menuButtonItemRedo;
        private TD.SandBar.MenuButtonItem menuButtonItemHoz;
        private TD.SandBar.MenuButtonItem menuButtonItemVert;
        private System.Windows.Forms.Timer timerPlay;
        private TD.SandBar.MenuBarItem menuBarItemPlayMode;
        private TD.SandBar.MenuButtonItem menuButtonItemPlay;
        private TD.SandBar.MenuButtonItem menuButtonItemPause;
        private TD.SandBar.MenuButtonItem menuButtonItemPlayerDirection;
        private TD.SandBar.MenuButtonItem menuButtonItemClearAll;
        private TD.SandBar.MenuButtonItem menuButtonItemClearLines;
        private TD.SandBar.MenuButtonItem menuButtonItemPlayerLeft;
        private TD.SandBar.MenuButtonItem menuButtonItemPlayerRight;
        private TD.SandBar.MenuButtonItem menuButtonItemPlayerUp;
        private TD.SandBar.MenuButtonItem menuButtonItemDown;
        private TD.SandBar.MenuBarItem menuBarFieldItem;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteBall;
        private TD.SandBar.MenuButtonItem menuButtonItemDeletePlayer;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteLine;
        private TD.SandBar.MenuButtonItem menuButtonItemLineType;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteDelay;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteTag;
        private TD.SandBar.MenuButtonItem menuButtonItemChangePlayerImage;
        private TD.SandBar.MenuButtonItem menuButtonItemToCurve;
        private TD.SandBar.MenuButtonItem menuButtonItemZoneProperties;
        private TD.SandBar.MenuBarItem menuItemFile;
        private TD.SandBar.MenuButtonItem menuButtonItemTemplate;
        private TD.SandBar.MenuButtonItem menuButtonItemChangeTagLine;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteZone;
        private TD.SandBar.MenuButtonItem menuButtonItemTags;
        private TD.SandBar.MenuButtonItem menuButtonItemDelay;
        private TD.SandBar.MenuButtonItem menuButtonItemMarkerProperties;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteMarker;
        private TD.SandBar.MenuButtonItem menuButtonItemToReBound;
        private TD.SandBar.MenuButtonItem menuButtonItemToCurveReceive;
        private TD.SandBar.MenuButtonItem menuButtonItemToCurveHit;
        private TD.SandBar.MenuButtonItem menuButtonItemExport;
        private TD.SandBar.MenuButtonItem menuButtonItemImage;
        private TD.SandBar.MenuButtonItem menuButtonItemHTML;
        private TD.SandBar.MenuButtonItem menuButtonItemWord;
        private TD.SandBar.MenuButtonItem menuButtonItemFlash;
        private TD.SandBar.MenuButtonItem menuButtonItemAVI;
        private TD.SandBar.MenuButtonItem menuButtonItemCopy;
        private TD.SandBar.MenuButtonItem menuButtonItemCut;
        private TD.SandBar.MenuButtonItem menuButtonItemPaste;
        private TD.SandBar.MenuButtonItem menuButtonItemAutoComments;
        private TD.SandBar.MenuButtonItem menuButtonItemReceiveMode;
        private TD.SandBar.MenuButtonItem menuButtonItemInsertImageFile;
        private TD.SandBar.MenuButtonItem menuButtonItemLabelProperties;
        private TD.SandBar.MenuButtonItem menuButtonItemAlign;
        private TD.SandBar.MenuButtonItem menuButtonItemAlignLeft;
        private TD.SandBar.MenuButtonItem menuButtonItemAlignRight;
        private TD.SandBar.MenuButtonItem menuButtonItemAlignTop;
        private TD.SandBar.MenuButtonItem menuButtonItemAlignBottom;
        private TD.SandBar.MenuButtonItem menuButtonItemAlignCentreV;
        private TD.SandBar.MenuButtonItem menuButtonItemAlignCentreH;
        private TD.SandBar.MenuButtonItem menuButtonItemDeleteLabel;
        private TD.SandBar.MenuButtonItem menuButtonItemPDF;
        private TD.SandBar.MenuButtonItem menuButtonItemFullScreen;
        private TD.SandBar.MenuButtonItem menuButtonItemPassFrom;
        private TD.SandBar.MenuButtonItem menuButtonItemPassTo;
        private FieldPlayControl fieldPlayControl1;
        private TD.SandBar.MenuButtonItem menuButtonItemExportWMV;
        private TD.SandBar.MenuButtonItem menuButtonItemStop;
        private TD.SandBar.MenuButtonItem menuButtonItemInsertLine;
        private TD.SandBar.MenuButtonItem menuButtonItemSpeed;
        private TD.SandBar.MenuButtonItem menuButtonItem2;
        private PlaySpeedMiniControl oPlaySpeedControl;
        private TD.SandBar.MenuButtonItem menuButtonItemUpload;
        private TD.SandBar.MenuButtonItem menuButtonItemDrawLine;
        private TD.SandBar.MenuButtonItem menuButtonItemCloneFreehand;
        private TD.SandBar.MenuButtonItem menuButtonItemExportSVG;

    }


}
