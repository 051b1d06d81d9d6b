using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using TD.SandBar;
using TD.SandDock;

using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
	public class FieldViewControllerWin : FieldViewController
	{
		#region private Fields
		private FieldView oFieldView = null;
		private DrillFullScreenForm oFullScreenView = null;
		private MainWindow oMainWindow = null;
		private PrintDocument oPrintDoc = null;

		//used when changing mouse cursor
		private Cursor oCursorPrev = null;
		#endregion
		#region public getters/setters
		public FieldView View
		{
			get { return oFieldView; }
			set { oFieldView = value; }
		}

		public IFieldView ViewInterface
		{
			get
			{
				// The docked field view wins when both exist. The full screen form is used only
				// when there is no field view.
				if (oFieldView != null)
				{
					return oFieldView;
				}
				return oFullScreenView;
			}
		}

		public DrillFullScreenForm FullScreenView
		{
			get { return oFullScreenView; }
			set { oFullScreenView = value; }
		}
		public MainWindow MainWindow
		{
			get { return oMainWindow; }
			set { oMainWindow = value; }
		}
		#endregion
		#region Constructors
		public FieldViewControllerWin(MainWindow oMain)
		{
			MainWindow = oMain;
			oPrintDoc = new PrintDocument();
			oCursorPrev = null;
		}
		#endregion
		/// <summary>
		/// Tell the system that document is updated because areas are selected or
		/// deselected. Used to mark document as Updated and ready for saving.
		/// <para>applicationEscape:</para>
		/// --always mark as dirty
		/// </summary>
		public override void DocumentDirty()
		{
			Document.IsDirty = true;
		}
		#region View Creation
		/// <summary>
		/// creates the FieldView object with the Field Data and sets it to be a free floating window
		/// <para>applicationEscape:</para>
		/// --always want to display field view
		/// </summary>
		public override void CreateView()
		{
			// The view is created and given the document before docking, so it has data when it
			// first shows.
			oFieldView = new FieldView(this);	//create the new field window
			oFieldView.Document = Document;

			//make window child window
			oFieldView.Manager = MainWindow.DockingPanel;
			oFieldView.OpenDocked(ContainerDockLocation.Centre);

			//record the current time which is used to set zoom combo
			//it is done here so both windows now get the timer
			MainWindow.StartZoomComboTimer();
		}

		public override void OpenView()
		{
			oFieldView.DocOpen();
		}

		#endregion
		#region Printing type
		/// <summary>
		/// Print a Screen
		/// <para>applicationEscape:</para>
		/// --always print
		/// </summary>
		public override bool Print()
		{
			// The print document name keeps the raw file name, including any asterisk.
			oPrintDoc.DocumentName = Document.FileName;

			PrintPreviewForm frm = new PrintPreviewForm();
			// Asterisks are removed from the file name before it is used as a title.
			frm.FieldTitle = Document.FileName.Replace("*", "");
			frm.DocumentPrint = oPrintDoc;
			frm.Document = Document;
			frm.MainWindow = MainWindow;
			frm.Print();

			return true;
		}

		/// <summary>
		/// applicationEscape:
		/// --always preview
		/// </summary>
		public override bool PrintPreview()
		{
			PrintPreviewForm frm = new PrintPreviewForm();
			frm.FieldTitle = Document.FileName.Replace("*", "");
			frm.DocumentPrint = oPrintDoc;
			frm.Document = Document;
			frm.MainWindow = MainWindow;

			oPrintDoc.DocumentName = Document.FileName;

			frm.ShowDialog(MainWindow);

			return true;
		}

		/// <summary>
		/// Export a black and white bitmap (that actually records opaqueness in maount of grey)
		/// Export a colour bitmap (with off white backgounbd)
		/// Export PDF file
		/// <para>applicationEscape:</para>
		/// --always export to file
		/// </summary>
		public override bool Export(string sFilename, string sType)
		{
			oPrintDoc.DocumentName = Document.FileName;

			PrintPreviewForm frm = new PrintPreviewForm();
			frm.FieldTitle = Document.FileName.Replace("*", "");
			frm.DocumentPrint = oPrintDoc;
			frm.Document = Document;
			frm.MainWindow = MainWindow;

			frm.Export(sFilename, sType);
			return true;
		}

		/// <summary>
		/// Export the field as an image file
		/// </summary>
		public override void ExportImage(string sFilename)
		{
			FileInfo oFileInfo = new FileInfo(sFilename);
			ImageFormat oExtension = ImageFormat.Png;

			// The extension match is case sensitive, so ".PNG" or ".jpeg" falls back to the
			// default PNG format.
			switch (oFileInfo.Extension)
			{
				case ".png":
					oExtension = ImageFormat.Png;
					break;
				case ".jpg":
					oExtension = ImageFormat.Jpeg;
					break;
				case ".bmp":
					oExtension = ImageFormat.Bmp;
					break;
				case ".tif":
					oExtension = ImageFormat.Tiff;
					break;
			}
			
			// Both mark streams are requested first. The watermark stream is then dropped for an
			// evaluation copy and for a copy without a pro licence key.
			Stream oWatermarkStream = MainCtrl.Instance.AppInfo.GetWaterMarkStream();
			Stream oCreatedWithMarkStream = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();

			if (MainCtrl.Instance.AppInfo.IsEval())
			{
				oWatermarkStream = null;
			}
			if (!MainCtrl.Instance.AppInfo.IsLicenseKeyPro())
			{
				oWatermarkStream = null;
			}
			// The image is rendered at a factor of 3.0.
			Image oImage = PrintDrill.GetImage(oDoc, false, 3.0f, oWatermarkStream, oCreatedWithMarkStream);

			if (oImage != null)
			{
				oImage.Save(sFilename, oExtension);
			}
			else
			{
				MessageBox.Show("Error saving image file.", "Image Export");
			}
		}

		/// <summary>
		/// Shows the page set up window
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override bool PageSetup()
		{
			PrintWithPreview oPage = new PrintWithPreview();
			oPage.Document = oPrintDoc;
			// The dialog edits copies, so Cancel leaves the document untouched. Only the listed
			// header fields are copied back on OK.
			oPage.Data = Document.Data.Copy();
			oPage.Info = Document.FieldInfo.Copy();

			if (oPage.ShowDialog(MainWindow) == DialogResult.OK)
			{
				Document.Data.FieldHeader.VertPos = oPage.Data.FieldHeader.VertPos;
				Document.Data.FieldHeader.HorizPos = oPage.Data.FieldHeader.HorizPos;
				Document.Data.FieldHeader.Coloured = oPage.Data.FieldHeader.Coloured;
				Document.Data.FieldHeader.SectionLeft = oPage.Data.FieldHeader.SectionLeft;
				Document.Data.FieldHeader.SectionTop = oPage.Data.FieldHeader.SectionTop;
				Document.Data.FieldHeader.SectionWidth = oPage.Data.FieldHeader.SectionWidth;
				Document.Data.FieldHeader.SectionHeight = oPage.Data.FieldHeader.SectionHeight;
				Document.Data.FieldHeader.PrintRotation = oPage.Data.FieldHeader.PrintRotation;
				// Any OK marks the document dirty, even if no value changed.
				Document.IsDirty = true;
			}
			return true;
		}
		#endregion

		#region Document Window Events
		/// <summary>
		/// set the document to be active,  display this field's comments and layers
		/// and sets the required mouse click actions.
		/// Set the toolbar to whatever the field requires.
		/// <para>applicationEscape:</para>
		/// --any scale is allowed to be updated and changed
		/// --always shown
		/// </summary>
		public override void ActivateDocument()
		{
			//show document windows
			MainWindow.LoadLayout(enLayoutType.Field);

			// A panel that already has a parent is only reopened if it is not docked anywhere. A
			// panel without a parent is docked for the first time, unless it is collapsed.
			if (MainWindow.ToolBox.Parent != null)
			{
				if (MainWindow.ToolBox.DockSituation == DockSituation.None)
				{
					MainWindow.ToolBox.Open();
				}
			}
			else
			{
				if (!MainWindow.ToolBox.Collapsed)
				{
					// The Tag is set to true before docking a panel for the first time.
					MainWindow.ToolBox.Tag = true;
					MainWindow.ToolBox.OpenDocked(ContainerDockLocation.Top);
				}
			}


			if (MainWindow.Comments.Parent != null)
			{
				if (MainWindow.Comments.DockSituation == DockSituation.None)
				{
					MainWindow.Comments.Open();
				}
			}
			else
			{
				if (!MainWindow.Comments.Collapsed)
				{
					MainWindow.Comments.Tag = true;
					MainWindow.Comments.OpenDocked(ContainerDockLocation.Right);
				}
			}

			if (MainWindow.LayersInfo.Parent != null)
			{
				if (!MainWindow.LayersInfo.IsOpen)
					MainWindow.LayersInfo.Open();
			}
			else
			{
				// The layers panel is always docked at the bottom on first use and then collapsed.
				MainWindow.LayersInfo.Tag = true;
				MainWindow.LayersInfo.OpenDocked(ContainerDockLocation.Bottom);
				MainWindow.LayersInfo.Collapsed = true;
			}

			if (MainWindow.VideoLibrary.Parent != null)
			{
				if (!MainWindow.VideoLibrary.IsOpen)
					MainWindow.VideoLibrary.Open();
			}
			else
			{
				MainWindow.VideoLibrary.Tag = true;
				MainWindow.VideoLibrary.OpenDocked(ContainerDockLocation.Bottom);
				MainWindow.VideoLibrary.Collapsed = true;
			}

			// Each panel is bound to this document every time the document activates, so switching
			// documents refreshes the comments, layers and videos.
			MainWindow.Comments.Document = Document;
			MainWindow.Comments.DocumentChanged();

			MainWindow.LayersInfo.Document = Document;
			MainWindow.LayersInfo.ShowLayers();

			MainWindow.VideoLibrary.Document = Document;
			MainWindow.VideoLibrary.ShowVideos();

			MainWindow.ShowDrillToolbars(true);

			MainWindow.SetToolbar();
			oFieldView.SetToolbar();
			oFieldView.ViewActive();
		}

		/// <summary>
		/// unset the document to be active,  this removes the field's comments and layers
		/// and unsets the required mouse click actions.
		/// <para>applicationEscape:</para>
		/// --any scale is allowed to be updated and changed
		/// --always shown
		/// </summary>
		public override void DeactivateDocument(bool bClose)
		{
			// The layout is saved before the panels close, so it records them as they were shown.
			if (bClose)
			{
				//hide document windows
				MainWindow.SaveLayout(enLayoutType.Field);
				
				MainWindow.ToolBox.Close();
				MainWindow.Comments.Close();
				MainWindow.LayersInfo.Close();
				MainWindow.VideoLibrary.Close();
				MainWindow.ShowDrillToolbars(false);
			}
			// The view is deactivated on both a close and a plain switch.
			oFieldView.ViewDeactivate();
		}

		/// <summary>
		/// Displays the messages that tell the user to carry out the necessary 
		/// actions.
		/// </summary>
		public override void ShowVerifyError(string sError)
		{
			string sMessage = "";
			sMessage += "The fowlling error was detected with this document:\r\n\r\n";
			sMessage += sError + "\r\n\r\n";
			sMessage += "Please send your document to PelteVo Software support.";
			MessageBox.Show(sMessage);
		}
		#endregion

		#region Document Events
		/// <summary>
		/// when the undo history is added to, add the undo button to the toolbar
		/// <para>applicationEscape:</para>
		/// --always undoable
		/// </summary>
		public override void UndoList_OnAdd(object sender, EventArgs e)
		{
			View_SetUndoRedo();
		}
		#endregion

		#region Field View Events
		/// <summary>
		/// update the cached figures determining the fieldsToDrawNow stage sizes
		/// <para>applicationEscape:</para>
		/// --always all of the below
		/// </summary>
		public override void View_ResetRender()
		{
			if (Document.FieldInfo != null && RenderField != null)
			{
				//save the old fieldsToDrawNow XYOffset
				FieldPoint p = RenderField.FieldOffset;

				//ReInitialise
				RenderField.Init(Document.FieldInfo, p);

				FieldSize sizeClient = View_GetClientSize();

				FieldRectangle oSubRect = View_CalFieldAreaRect(sizeClient, Document.FieldInfo.FieldSize, 0, 0);

				//sets the display area size that the fieldsToDrawNow will be in
				ViewInterface.SetFieldArea(oSubRect);

				// The scroll bars are reset before rendering, so they match the new field area
				// size.
				View_ResetScrollBars(oSubRect.Size);

				//Rerender the fieldsToDrawNow images
				if (sizeClient.Width > 0 && sizeClient.Height > 0)
					RenderField.Render(oSubRect.Size);
				View_UpdateField();
			}
		}

		/// <summary>
		/// serts the horizontal and vertical scroll bars to match the fieldsToDrawNow
		/// size compared to the fieldsToDrawNow display area.
		/// if the fieldsToDrawNow is smaller then the display area them set scroll bar
		/// to zero.
		/// <para>applicationEscape:</para>
		/// --always been sown
		/// </summary>
		public override void View_ResetScrollBars(FieldSize sizeDisplay)
		{
			ViewInterface.ResetScrollBars(sizeDisplay);
		}

		/// <summary>
		/// get the display area size that the fieldsToDrawNow is drawn in
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override FieldSize View_GetClientSize()
		{
			return ViewInterface.GetClientSize();
		}

		/// <summary>
		/// force the fieldsToDrawNow to stop, mark as no action, and sets toolbar
		/// to normal
		/// <para>applicationEscape:</para>
		/// --always stop
		/// </summary>
		public override void View_Update()
		{
			ViewInterface.UpdateField();
		}

		/// <summary>
		/// update the scroll bars to the cached XYOffsets values, clamped at zero
		/// <para>applicationEscape:</para>
		/// -always unless scroll bar at end of scroll length and adjust the fieldsToDrawNow
		/// </summary>
		public override void View_UpdateScrollBar(int iX, int iY)
		{
			//reset the XY to inside the limits of the scroll bar
			if (iX > View.HScroller.Maximum - View.HScroller.LargeChange)
			{
				iX = View.HScroller.Maximum - View.HScroller.LargeChange;
			}

			if (iY > View.VScroller.Maximum - View.VScroller.LargeChange)
			{
				iY = View.VScroller.Maximum - View.VScroller.LargeChange;
			}

			//make sure the x,y is a positive value
			if (iX < 0)
				iX = 0;
			if (iY < 0)
				iY = 0;

			//update if the scroll bars are visible
			if (View.HScroller.Visible)
			{
				View.HScroller.Value = iX;
			}
			else
			{
				iX = 0;
			}

			if (View.VScroller.Visible)
			{
				View.VScroller.Value = iY;
			}
			else
			{
				iY = 0;
			}

			//update the render's XY offset values to cope with where the
			//scroll bars are actually set to
			RenderField.FieldOffset.X = -iX;
			RenderField.FieldOffset.Y = -iY;

			//draw the fieldsToDrawNow with the new XY
			ViewInterface.UpdateFieldBackGround();
		}

		/// <summary>
		/// get the values of the scroll bars
		/// <para>applicationEscape:</para>
		/// --only used when the scroll bars have actually been displayed
		/// </summary>
		public override FieldPoint View_GetScrollBarValues()
		{
			return new FieldPoint(View.HScroller.Value, View.VScroller.Value);
		}

		/// <summary>
		/// set the fieldsToDrawNow to be scaled
		/// <para>applicationEscape:</para>
		/// --any scale is allowed to be updated and changed
		/// --always updated
		/// </summary>
		public override void View_ScaleField(float fZoom)
		{
			// The zoom is recorded as a percentage in the audit. For example, 1.5 is logged as
			// "Scale to 150".
			Document.Data.AddAudit("Scale to " + (fZoom * 100).ToString(ApplicationSettings.NumInfo));
			View.ScaleField(fZoom);
		}

		/// <summary>
		/// Get the position on the fieldsToDrawNow of the given point that
		/// has been selected on the screen.
		/// </summary>
		public override FieldPoint View_PointToScreen(FieldPoint p)
		{
			System.Drawing.Point pResult = FieldGeo.FieldPointToPoint(p);
			// The render offset is added so the field point lands on the picture box's scrolled
			// pixel before conversion to screen coordinates.
			pResult.X += RenderField.FieldOffset.Xi;
			pResult.Y += RenderField.FieldOffset.Yi;

			return FieldGeo.PointToFieldPoint(View.FieldPictureBox.PointToScreen(pResult));
		}

		/// <summary>
		/// change the mouse cursor over the given handle for mouse moving a 
		/// zone polygon.
		/// <para>applicationEscape:</para>
		/// --any scale is allowed to be updated and changed
		/// --always updated
		/// </summary>
		public override void View_SetZoneCursor(enZoneGrabHandle iHandle)
		{
			// The cursor from before zone handling is captured only once. Later calls keep it, so
			// it can be restored after several handle changes.
			if (oCursorPrev == null)
			{
				oCursorPrev = View.FieldPictureBox.Cursor;
			}

			switch (iHandle)
			{
				case enZoneGrabHandle.All:
					View.FieldPictureBox.Cursor = Cursors.SizeAll;
					break;
				// Leaving to the inside of a zone restores the saved cursor and clears it, so the
				// next handle hover captures a fresh one.
				case enZoneGrabHandle.None:
					if (oCursorPrev != null)
					{
						View.FieldPictureBox.Cursor = oCursorPrev;
					}
					else
					{
						View.FieldPictureBox.Cursor = Cursors.Default;
					}
					oCursorPrev = null;
					break;
				case enZoneGrabHandle.TopLeft:
				case enZoneGrabHandle.BottomRight:
					View.FieldPictureBox.Cursor = Cursors.SizeNWSE;
					break;
				case enZoneGrabHandle.Top:
				case enZoneGrabHandle.Bottom:
					View.FieldPictureBox.Cursor = Cursors.SizeNS;
					break;
				case enZoneGrabHandle.TopRight:
				case enZoneGrabHandle.BottomLeft:
					View.FieldPictureBox.Cursor = Cursors.SizeNESW;
					break;
				case enZoneGrabHandle.Left:
				case enZoneGrabHandle.Right:
					View.FieldPictureBox.Cursor = Cursors.SizeWE;
					break;
				default:

					break;
			}
		}

		/// <summary>
		/// If the fieldsToDrawNow is currently playing then stop it and vice versa
		/// applicationEscape:
		/// --Stop the playing
		/// --no scale is allowed to be updated and changed
		/// --always updated
		/// </summary>
		public override void View_PlayStop()
		{
			oFieldView.PlayStop();
		}

		/// <summary>
		/// update the maximum number of frames to be displayed
		/// applicationEscape:
		/// --Always update
		/// </summary>
		public override void View_UpdatePlayMaxFrames()
		{
			ViewInterface.UpdatePlayMaxFrames();
		}

		/// <summary>
		/// update the fieldsToDrawNow XY offsets (usually to correctly display the
		/// fieldsToDrawNow.
		/// applicationEscape:
		/// --Always update unless called by another function
		/// </summary>
		public override void View_UpdateOffset(int iX, int iY)
		{
			RenderField.FieldOffset = new FieldPoint(iX, iY);
		}

		/// <summary>
		/// change the FieldEditLogic class to be the correct type
		/// applicationEscape:
		/// --Always called from the Menu button
		/// </summary>
		public override void View_ChangeMode(enControllerMode iMode)
		{
			// Mode handlers run and the mode change is broadcast only when the mode differs, but
			// the field is redrawn in every case.
			if (FieldLogic.CurrentMode() != iMode)
			{
				switch (iMode)
				{
					case enControllerMode.Move:
						FieldLogic.MoveMode();
						break;
					case enControllerMode.Zone:
						FieldLogic.ZoneMode();
						break;
					case enControllerMode.ZoomIn:
						FieldLogic.ZoomInMode();
						break;
					case enControllerMode.ZoomOut:
						FieldLogic.ZoomOutMode();
						break;
					default:
						break;
				}

				MainWindow.ChangeMode(iMode);
				oFieldView.ChangeMode(iMode);
			}
			View_UpdateField();
		}

		/// <summary>
		/// replay the animation from the starts
		/// applicationEscape:
		/// --Always play animation
		/// </summary>
		public override void View_AnimationStop()
		{
			AnimationState = enViewAnimationState.Stopped;
			oFieldView.AnimationStop();
			MainWindow.AnimationStop();
		}

		/// <summary>
		/// unpause the animation
		/// applicationEscape:
		/// --Always play animation
		/// </summary>
		public override void View_AnimationPlay()
		{
			AnimationState = enViewAnimationState.Playing;
			oFieldView.AnimationPlay();
			MainWindow.AnimationPlay();
		}

		/// <summary>
		/// pause the animation
		/// applicationEscape:
		/// --Always play animation
		/// </summary>
		public override void View_AnimationPause()
		{
			AnimationState = enViewAnimationState.Paused;
			oFieldView.AnimationPause();
			MainWindow.AnimationPause();
		}

		/// <summary>
		/// loop the animation
		/// applicationEscape:
		/// --Always play animation
		/// </summary>
		public override void View_AnimationLoop()
		{
			// Only an application setting is changed. The current animation state is untouched.
			MainWindow.SetAppSetting("PlayLoop");
		}

		/// <summary>
		/// change the animation speed
		/// applicationEscape:
		/// --Always play animation
		/// </summary>
		public override void View_AnimationSpeed(FieldPoint p)
		{
			oFieldView.AnimationChangeSpeed(p);
		}

		/// <summary>
		/// copy the selected items to the clipboard
		/// applicationEscape:
		/// --Undo and redo is updated
		/// --If any are selected then update toolbar and edit menu
		/// </summary>
		public override void View_Copy()
		{
			MainWindow.AppInfo.FieldSnippet = new FieldSnippet();
			MainWindow.AppInfo.FieldSnippet.SportCtrl = MainWindow.SportCtrl;
			// A failed copy clears the snippet, so Paste has nothing to work with instead of a
			// half-filled snippet.
			if (!MainWindow.AppInfo.FieldSnippet.Copy(Document.Data))
			{
				MainWindow.AppInfo.FieldSnippet = null;
			}

			// Both the view and the main window refresh their copy and paste state, whatever the
			// outcome.
			oFieldView.SetCopyPaste();

			MainWindow.SetCopyPaste(Document.Data);
		}

		/// <summary>
		/// paste the items in the clipboard
		/// applicationEscape:
		/// --Undo and redo is updated - applicationEscape fault 514
		/// </summary>
		public override void View_Paste()
		{
			if (MainWindow.AppInfo.FieldSnippet != null)
			{
				// Pasting only happens when the snippet says it can go into this document. The
				// document is only marked dirty in that case.
				if (MainWindow.AppInfo.FieldSnippet.CanPaste(Document.Data))
				{
					MainWindow.AppInfo.FieldSnippet.Paste(Document.Data, Document.FieldInfo.FieldSize, CurrentLayer);
					DocumentDirty();
				}
			}
			View_UpdateField();
		}

		/// <summary>
		/// update the undo and redo
		/// applicationEscape:
		/// --Undo and redo is updated
		/// </summary>
		public override void View_SetUndoRedo()
		{
			oFieldView.SetUndo();
			MainWindow.SetUndo(Document.Data);
		}

		/// <summary>
		/// Set the orientation of the field to be horizontal
		/// applicationEscape:
		/// --field size, header rotation angle and header orientation angle is updated
		/// --Only update if it is different
		/// </summary>
		public override void View_RotateHorizontal()
		{
			// Nothing happens when the field is already horizontal. Field info rotates before the
			// data, because the data is rotated using the new field size.
			if (Document.Data.FieldHeader.Rotation != enFieldRotation.Horizontal)
			{
				Document.FieldInfo.Rotate();
				Document.Data.Rotate(Document.FieldInfo.FieldSize);

				//the rotate buttons show the new orientation;
				//however this will mean that when severy documents are open only one 
				//menu will change - the current activated menu - not the deactivated menu
				//even if the document is the deactivated one.
				oFieldView.SetRotationButtons(enFieldRotation.Horizontal);
				MainWindow.SetRotationButtons(enFieldRotation.Horizontal);

				// The render must be reset after the field size changes so the field area and
				// scroll bars match.
				View_ResetRender();
				View_UpdateField();
			}
		}

		/// <summary>
		/// Set the orientation of the field to be vertical
		/// applicationEscape:
		/// --field size, header rotation angle and header orientation angle is updated
		/// --Only update if it is different
		/// </summary>
		public override void View_RotateVertical()
		{
			// Nothing happens when the field is already vertical. Field info rotates before the
			// data, because the data is rotated using the new field size.
			if (Document.Data.FieldHeader.Rotation != enFieldRotation.Vertical)
			{
				Document.FieldInfo.Rotate();
				Document.Data.Rotate(Document.FieldInfo.FieldSize);

				//the rotate buttons show the new orientation;
				//however this will mean that when severy documents are open only one 
				//menu will change - the current activated menu - not the deactivated menu
				//even if the document is the deactivated one.
				oFieldView.SetRotationButtons(enFieldRotation.Vertical);
				MainWindow.SetRotationButtons(enFieldRotation.Vertical);

				View_ResetRender();
				View_UpdateField();
			}
		}
		#endregion

		#region Field View Zoom Control Event
		/// <summary>
		/// Set the current scale factor either for scaling the field
		/// to fit a form of percentage in the zoom combo box
		/// <para>applicationEscape:</para>
		/// --any scale is allowed to be updated and changed
		/// -no scale size is updated
		/// </summary>
		public override void View_ScaleCombo(string scale)
		{
			// The current scale is read first. Dividing the field size by it gives the unscaled
			// size, so a fit zoom does not compound the existing scale.
			float fZoom = Document.Data.FieldHeader.Scale;
			if (scale == "Field Width" || scale == "Whole Field")
			{
				FieldSize sClient = View_GetClientSize();
				// For example, a scaled width of 1200 at scale 1.5 gives an unscaled width of 800.
				// A client width of 400 then gives zoom 0.5.
				float fWidth = (float)Document.FieldInfo.FieldSize.Width / fZoom;
				float fHeight = (float)Document.FieldInfo.FieldSize.Height / fZoom;
				if (scale == "Field Width")
				{
					fZoom = sClient.Width / fWidth;
				}
				else if (scale == "Whole Field")
				{
					// The client axis used for the fit depends on whether the field and the client
					// have the same orientation.
					if (fWidth >= fHeight)
					{
						if (sClient.Width >= sClient.Height)
						{
							fZoom = sClient.Width / fWidth;
						}
						else
						{
							fZoom = sClient.Height / fHeight;
						}
					}
					else
					{
						if (sClient.Width < sClient.Height)
						{
							fZoom = sClient.Width / fWidth;
						}
						else
						{
							fZoom = sClient.Height / fHeight;
						}
					}
				}
			}
			else
			{
				//if not use the text value
				fZoom = float.Parse(scale.Replace("%", "")) / 100.0f;
			}

			//only update a new one is different
			if (fZoom != Document.Data.FieldHeader.Scale)
			{
				Document.FieldInfo.ScaleField(fZoom);
				// Items are scaled with the image scale multiplied by the pixel scale of the newly
				// scaled field, so the field info must be scaled first.
				Document.Data.Scale(fZoom, Document.Data.FieldHeader.Config.ImageScale * Document.FieldInfo.PixelScale);
				View_ResetRender();
			}
		}
		/// <summary>
		/// disable certain menu buttons when the field is animating, otherwise re-enable them
		/// <para>applicationEscape:</para>
		/// --saving is dissabled and undo, redo, paste, items comboo, all paste and zoom combo
		/// </summary>
		public override void View_SetToolbarPlaying(bool flagEnable)
		{
			oFieldView.SetMenuWhenPlaying(flagEnable);
			MainWindow.SetMenuWhenPlaying(flagEnable, Document.Data);
		}
		/// <summary>
		/// update the ControlDetail var
		/// </summary>
		public override void View_SetOption(string option, bool flag)
		{
			// The option is stored both in the document's config and in the application settings.
			Document.Data.FieldHeader.Config.SetValue(option, flag);
			MainWindow.SetAppSetting(option, flag);
		}
		#endregion

		#region Files
		/// <summary>
		/// asks the user for a filename to save the file as.
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override string ShowSaveAs()
		{
			SaveFileDialog sfdSave = new SaveFileDialog();
			sfdSave.Filter = Document.SportCtrl.Info.Name + " Field (*." + Document.SportCtrl.Info.FieldExtension + ")|*." + Document.SportCtrl.Info.FieldExtension;
			sfdSave.DefaultExt = MainWindow.SportCtrl.Info.FieldExtension;
			// Asterisks are removed from the suggested file name, and the sport's field extension
			// is appended.
			sfdSave.FileName = Document.FileName.Replace("*", "") + "." + Document.SportCtrl.Info.FieldExtension;

			DialogResult dr = sfdSave.ShowDialog();

			if (dr == DialogResult.OK)
			{
				return sfdSave.FileName;
			}
			// An empty string means the user cancelled.
			return "";
		}

		/// <summary>
		/// show the user a reminder to upload the field to their sportplan account
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override void ShowUploadToSportplanReminder()
		{
			if (ApplicationSettings.GetValue("ShowUploadToSportplanMessage", true))
			{
				ReminderUploadForm oReminder = new ReminderUploadForm();
				if (oReminder.ShowDialog() == DialogResult.Yes)
				{
					ShowUploadToSportplan();
				}
			}
		}
		#endregion

		#region Field Forms
		/// <summary>
		/// show the selection of line types form
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override LineTypeInfo ShowLineTypeSelectionForm(FieldPoint pointScreen, enBaseLineType iType)
		{
			SelectLineMenu oSelector = new SelectLineMenu(View.Field.LineTypes.GetByMode(Document.Data.FieldHeader.Config.BaseLineMode), iType);
			LineTypeInfo iResult = null;

			//need to clarify the top right coordinate of the form so that the
			//form does not display outside the field display area
			Point p = View.PointToScreen(new Point(View.Left + View.ClientSize.Width, View.Top+ View.ClientSize.Height));
			oSelector.ViewSize = p;
			
			if (oSelector.Show(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen))))
			{
				iResult = oSelector.SelectedType;
			}
			return iResult;
		}
		/// <summary>
		/// Show the selection of line types popup form but only show those given in
		/// alTypes.  bShow says to show or be the opposite - to say what lines to
		/// remove from the array passed in
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override LineTypeInfo ShowLineTypeSelectionForm(FieldPoint pointScreen, List<enBaseLineType> alTypes, bool bShow)
		{
			SelectLineMenu oSelector = new SelectLineMenu(View.Field.LineTypes.GetByMode(Document.Data.FieldHeader.Config.BaseLineMode), alTypes, bShow);
			LineTypeInfo iResult = null;
			
			//need to clarify the top right coordinate of the form so that the
			//form does not display outside the field display area
			oSelector.ViewSize = FieldGeo.FieldPointToPoint(
						View_PointToScreen(new FieldPoint(View.Left + View.ClientSize.Width,
															View.Top + View.ClientSize.Height)));

			if (oSelector.Show(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen))))
			{
				iResult = oSelector.SelectedType;
			}
			return iResult;
		}

		/// <summary>
		/// show the zone propeties form
		/// <para>applicationEscape:</para>
		/// --only shown from double clicking on zone
		/// </summary>
		public override bool ShowZonePropertiesForm(FieldData.Item oItem)
		{
			bool bUpdate = false;
			// True only when the dialog closes with OK.
			if (new ZoneProperties() { Item = oItem, Document = Document }.ShowDialog(View) == DialogResult.OK)
			{
				bUpdate = true;
			}
			return bUpdate;
		}
		/// <summary>
		/// show the label propertiesform
		/// <para>applicationEscape:</para>
		/// --always been shown
		/// </summary>
		public override bool ShowLabelPropertiesForm(FieldData.Item oItem)
		{
			bool bUpdate = false;
			if (new LabelProperties() { Item = oItem, SportCtrl = Document.SportCtrl }.ShowDialog(View) == DialogResult.OK)
			{
				bUpdate = true;
			}
			return bUpdate;
		}
		/// <summary>
		/// show the normal properties form
		/// <para>applicationEscape:</para>
		/// --always been shown
		/// </summary>
		public override bool ShowPropertyForm(FieldData.Item oItem)
		{
			bool bUpdate = false;
			if (new ItemProperties() { Item = oItem, SportCtrl = Document.SportCtrl }.ShowDialog(View) == DialogResult.OK)
			{
				bUpdate = true;
			}
			return bUpdate;
		}
		/// <summary>
		/// show free form line properties form
		/// <para>applicationEscape:</para>
		/// --always been shown
		/// </summary>
		public override bool ShowFreeLinePropertyForm(FieldData.Item oItem)
		{
			bool bUpdate = false;
			// An item that is not a line is passed as null.
			if (new FreeLineProperties() { Item = (oItem as FieldData.ItemLine), ViewCtrl = this }.ShowDialog(View) == DialogResult.OK)
			{
				bUpdate = true;
			}
			return bUpdate;
		}

        /// <summary>
        /// show the sportplan upload form
        /// <para>applicationEscape:</para>
        /// --always shown
        /// </summary>
        public override bool ShowUploadToSportplan()
        {
            bool bSaved = true;
            //the field must be saved before it can be uploaded
            if (Document.IsDirty)
            {
                bSaved = Document.Save(Document.IsNew ? SportDoc.enSaveType.SaveAs : SportDoc.enSaveType.Save, false);
            }
            if (bSaved)
            {
                FieldData oData = Document.Data;
                // The form gets copies of the info and data, so changes made while uploading do
                // not reach the open document.
                return new SportPlanUploadForm()
                {
                    Info = Document.FieldInfo.Copy(),
                    Data = oData.Copy(),
                    Filename = Document.FileName,
                    SelectColour = Color.FromArgb(Document.SportCtrl.Info.SelectColour),
                    FieldPath = Document.FilePath
                }.ShowDialog(MainWindow) == DialogResult.OK;
            }
            // Reached when the save did not succeed.
            return true;
        }

        #endregion
		#region Menus
		#region Field Item Menu's
		/// <summary>
		/// displays the most menus and will require content of the htMenuList to
		/// enable or disable menus depending on what items are slected.
		/// Changes text and some checked values of the menu list categories
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override string Menu_ShowFieldItem(FieldPoint pointScreen, Dictionary<enFieldItemMenu, MenuStatus> htMenuList)
		{
			SetMenuItems(htMenuList, View.FieldItemMenu.Items);

			// The chosen item's tag is returned as text. An empty string means the menu was
			// dismissed.
			MenuButtonItem oAction = View.FieldItemMenu.ShowIndependent(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen)));
			if (oAction != null)
			{
				return oAction.Tag.ToString();
			}
			return "";
		}
		/// <summary>
		/// popup menu allowing to select one of the old line types of the item
		/// used in IsInsideItem functions and returns the line selected
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override int Menu_SelectLine(FieldPoint pointScreen, FieldData.ItemList listItems, enLineMode iMode)
		{
			MenuBar oMenu = new MenuBar();
			MenuBarItem mbiFile = new MenuBarItem();

			if (listItems.Count > 0)
			{
				for (int i = 0; i < listItems.Count; i++)
				{
					FieldData.ItemLine iLine = listItems[i] as FieldData.ItemLine;
					//make sure this item is a field line
					if (iLine != null)
					{
						MenuButtonItem oMenuItem = new MenuButtonItem();
						// The numbers follow list positions, so non-line items skipped below leave
						// gaps. For example, items 1 and 3 may appear without item 2.
						oMenuItem.Text = (i + 1).ToString() + ". " + iLine.LineType.Name;
						oMenuItem.Image = RenderObjectsGDI.RenderLineIcon(Color.FromArgb(iLine.LineType.LineColour), 16, 16);
						oMenuItem.Tag = iLine.ItemId;
						// With Normal nothing is checked. Otherwise an entry is checked when its
						// line mode equals iMode.
						oMenuItem.Checked = iMode == enLineMode.Normal ? false : iLine.LineMode == iMode;
						mbiFile.Items.Add(oMenuItem);
					}
				}

				oMenu.Items.Add(mbiFile);

				//return the new created menu at the right scaled point
				MenuButtonItem oAction = mbiFile.ShowIndependent(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen)));
				if (oAction != null)
				{
					// The tag holds the line's ItemId, not the menu index. -1 means nothing was
					// chosen or the list was empty.
					return (int)oAction.Tag;
				}
			}
			return -1;
		}
		/// <summary>
		/// popup menu allowing to select one of the old line types of the item
		/// used in IsInsideItem functions and returns the line selected
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override FieldData.ItemAssociation Menu_SelectAssociation(FieldPoint pointScreen, FieldData.ItemAssociationList listItems, enAssociationMode iMode)
		{
			MenuBar oMenu = new MenuBar();
			MenuBarItem mbiFile = new MenuBarItem();

			if (listItems.Count > 0)
			{
				for (int i = 0; i < listItems.Count; i++)
				{
					FieldData.ItemAssociation oItem = listItems[i];

					// A mode of All accepts every association. NoLabels accepts every
					// one except tagging. Any other mode needs an exact match.
					if (oItem.AssociationMode == iMode || iMode == enAssociationMode.All ||
						(iMode == enAssociationMode.NoLabels && (oItem.AssociationMode != enAssociationMode.Tag)))
					{
						//return early if something is selected
						if (!oItem.IsSelected)
						{
							MenuButtonItem oMenuItem = new MenuButtonItem();
							string sLine = " -> ";
							switch (oItem.AssociationMode)
							{
								case enAssociationMode.Normal: sLine = " -> "; break;
								case enAssociationMode.Delay: sLine = " is delayed by "; break;
								case enAssociationMode.Tag: sLine = " is tagging "; break;
								case enAssociationMode.Direction: sLine = " is viewing "; break;
							}
							// The numbering uses the position in listItems, so filtered-out
							// entries leave gaps in the numbers.
							oMenuItem.Text = (i + 1).ToString() + ". ";
							//if a Line, extract line Type
							if (oItem.SourceItem.IsLine())
							{
								oMenuItem.Text += ((FieldData.ItemLine)oItem.SourceItem).LineType.Name + "(" + oItem.SourceItem.Owner.Name + ")";
							}
							else
							{
								oMenuItem.Text += oItem.SourceItem.Name;
							}
							oMenuItem.Text += sLine;
							//if a Line, extract line Type
							if (oItem.TargetItem.IsLine())
							{
								oMenuItem.Text += ((FieldData.ItemLine)oItem.TargetItem).LineType.Name + "(" + oItem.TargetItem.Owner.Name + ")";
							}
							else
							{
								oMenuItem.Text += oItem.TargetItem.Name;
							}
							oMenuItem.Tag = oItem.ItemId;
							mbiFile.Items.Add(oMenuItem);
						}
						else
						{
							return oItem;
						}
					}
				}

				oMenu.Items.Add(mbiFile);

				//return the new created menu at the right scaled point
				MenuButtonItem oAction = mbiFile.ShowIndependent(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen)));
				if (oAction != null)
				{
					// The tag holds the ItemId, so the result is looked up by id rather than by
					// list position.
					return listItems.GetById((int)oAction.Tag);
				}
			}
			return null;
		}

		/// <summary>
		/// popup menu allowing to select pass receive mode of the line
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override enFieldItemMenu Menu_SelectPassReceiveMode(FieldPoint pointScreen, FieldData.ItemLine oLineItem)
		{
			MenuBar oMenu = new MenuBar();
			MenuBarItem mbiFile = new MenuBarItem();
			MenuButtonItem mbiAdd = null;

			mbiAdd = new MenuButtonItem();
			mbiAdd.Text = "Timed";
			mbiAdd.Tag = enFieldItemMenu.ReceiveModeTimed;
			mbiAdd.Checked = oLineItem.PassReceiveMode == enPassReceiveMode.Timed;
			mbiFile.Items.Add(mbiAdd);
			mbiAdd = new MenuButtonItem();
			mbiAdd.Text = "No Waitting";
			mbiAdd.Tag = enFieldItemMenu.ReceiveModeNoWait;
			mbiAdd.Checked = oLineItem.PassReceiveMode == enPassReceiveMode.NoWait;
			mbiFile.Items.Add(mbiAdd);
			mbiAdd = new MenuButtonItem();
			mbiAdd.Text = "Wait";
			mbiAdd.Tag = enFieldItemMenu.ReceiveModeWait;
			mbiAdd.Checked = oLineItem.PassReceiveMode == enPassReceiveMode.Wait;
			mbiFile.Items.Add(mbiAdd);

			oMenu.Items.Add(mbiFile);

			//return the new created menu at the right scaled point
			MenuButtonItem oAction = mbiFile.ShowIndependent(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen)));
			if (oAction != null)
			{
				return (enFieldItemMenu)oAction.Tag;
			}
			// enInvalid tells the caller the menu was dismissed without a choice.
			return enFieldItemMenu.None;
		}
		/// <summary>
		/// popup menu allowing to select pass to or from the item
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override enFieldItemMenu Menu_SelectPassToFrom(FieldPoint pointScreen, enFieldItemMenu iMenuItem, FieldData.ItemLine oLineItem)
		{
			MenuBar oMenu = new MenuBar();
			MenuBarItem mbiFile = new MenuBarItem();
			MenuButtonItem mbiAdd = null;

			enBallPosition iPosition;
			string sLeft = "";
			string sMiddle = "";
			string sRight = "";

			if (iMenuItem == enFieldItemMenu.PassingFrom)
			{
				// Only the first target association is read, so the line must have at least one.
				iPosition = oLineItem.TargetAssociation[0].PassFromPosition;
				sLeft = Document.FieldInfo.PassFromLeft;
				sMiddle = Document.FieldInfo.PassFromMiddle;
				sRight = Document.FieldInfo.PassFromRight;
			}
			else
			{
				iPosition = oLineItem.TargetAssociation[0].PassToPosition;
				sLeft = Document.FieldInfo.ReceiveLeft;
				sMiddle = Document.FieldInfo.ReceiveMiddle;
				sRight = Document.FieldInfo.ReceiveRight;
			}

			// A side whose label in the field info is empty is left out, so the menu can hold
			// fewer than three entries.
			if (sLeft.Length > 0)
			{
				mbiAdd = new MenuButtonItem();
				mbiAdd.Text = sLeft;
				mbiAdd.Tag = enFieldItemMenu.PassLeft;
				mbiAdd.Checked = iPosition == enBallPosition.Left;
				mbiFile.Items.Add(mbiAdd);
			}
			if (sMiddle.Length > 0)
			{
				mbiAdd = new MenuButtonItem();
				mbiAdd.Text = sMiddle;
				mbiAdd.Tag = enFieldItemMenu.PassMiddle;
				mbiAdd.Checked = iPosition == enBallPosition.Middle;
				mbiFile.Items.Add(mbiAdd);
			}
			if (sRight.Length > 0)
			{
				mbiAdd = new MenuButtonItem();
				mbiAdd.Text = sRight;
				mbiAdd.Tag = enFieldItemMenu.PassRight;
				mbiAdd.Checked = iPosition == enBallPosition.Right;
				mbiFile.Items.Add(mbiAdd);
			}

			oMenu.Items.Add(mbiFile);

			//return the new created menu at the right scaled point
			MenuButtonItem oAction = mbiFile.ShowIndependent(FieldGeo.FieldPointToPoint(View_PointToScreen(pointScreen)));
			if (oAction != null)
			{
				return (enFieldItemMenu)oAction.Tag;
			}
			// enInvalid tells the caller the menu was dismissed without a choice.
			return enFieldItemMenu.None;
		}

		/// <summary>
		/// show the direction line options, with the given one checked
		/// <para>applicationEscape:</para>
		/// --always shown
		/// </summary>
		public override enDirectionMode Menu_SelectDirectionLine(FieldPoint pointScreen, enDirectionMode iCurrent)
		{
			// Always returns enInvalid, so no direction menu is shown.
			return enDirectionMode.None;
		}
		/// <summary>
		/// Sets the menu items from the given dictionary of titles and checked values
		/// </summary>
		private bool SetMenuItems(Dictionary<enFieldItemMenu, MenuStatus> htMenuList, MenuItemBase.MenuItemCollection oMenuCol)
		{
			bool bNeedToClear = false;
			foreach (MenuButtonItem m in oMenuCol)
			{
				//m_oMenuList is stored as a dictionary with an key=enItemMenu
				//the menu will store the dictionary key as the Tag either as
				//just the key, or as key-subid so that sub menu items can be
				//handled as well.
				string sActual = m.Tag.ToString();
				// A tag without a dash is a whole enFieldItemMenu key stored as its integer text.
				// A tag with a dash is a sub item built below as "key-ItemId", and its presence
				// tells the caller to clear this collection.
				if (sActual.IndexOf("-") == -1)
				{
					// Every top level tag must parse to an int and have an entry in htMenuList,
					// otherwise the parse or the dictionary lookup throws.
					enFieldItemMenu sKey = (enFieldItemMenu)int.Parse(m.Tag.ToString());
					MenuStatus oStatus = htMenuList[sKey];
					if (oStatus.SubMenu.Count == 0)
					{
						m.Visible = oStatus.Visible;
						m.Checked = oStatus.Checked;
						if (m.Items.Count > 0)
						{
							// When the child collection reports dashed sub items, they are cleared
							// so that a fixed menu does not keep per-line entries from an earlier
							// popup.
							if (SetMenuItems(htMenuList, m.Items))
							{
								//remove any sub items
								m.Items.Clear();
							}
						}
					}
					else
					{
						// A status with sub menus always rebuilds the children from scratch. For
						// example, key 12 with item ids 4 and 7 gives tags "12-4" and "12-7".
						m.Items.Clear();
						for (int i = 0; i < oStatus.SubMenu.Count; i++)
						{
							MenuStatus oSubStatus = oStatus.SubMenu[i];
							MenuButtonItem oMenu = new MenuButtonItem("Line - " + oSubStatus.SubText);
							oMenu.Tag = ((int)sKey).ToString() + "-" + oSubStatus.ItemId;
							oMenu.Checked = oSubStatus.Checked;
							m.Items.Add(oMenu);
						}
					}
				}
				else
				{
					bNeedToClear = true;
				}
			}
			// True only when at least one item in this collection carried a dashed sub item tag.
			return bNeedToClear;
		}
		#endregion
		#endregion
	}
}
