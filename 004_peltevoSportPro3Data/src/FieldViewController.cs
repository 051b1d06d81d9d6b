using System.Collections.Generic;
using System;

namespace peltevo.SportPro3.Data
{
    // Base class for interacting with the field and ItemList
    public abstract class FieldViewController
    {
        /// <summary>
        /// Index of the layer new items go on; changing it through View_LayerChanged also clears
        /// the point selection.
        /// </summary>
        protected int iCurrentLayer;

        protected SportDocDrill oDoc;
        protected FieldLogicController oFieldLogic;
        protected int iFieldIndex;

        protected RenderFieldBase oRenderField;
        protected RenderObjectsBase oRenderObj;

        protected enViewAnimationState _AnimationState;

        public enViewAnimationState AnimationState
        {
            get { return _AnimationState; }
            set { _AnimationState = value; }
        }

        public int CurrentLayer
        {
            get { return iCurrentLayer; }
            set { iCurrentLayer = value; }
        }
        public int FieldIndex
        {
            get { return iFieldIndex; }
            set { iFieldIndex = value; }
        }
        public SportDocDrill Document
        {
            get { return oDoc; }
            set { oDoc = value; }
        }
        public FieldLogicController FieldLogic
        {
            get { return oFieldLogic; }
        }
        public RenderFieldBase RenderField
        {
            get { return oRenderField; }
        }
        public RenderObjectsBase RenderObjects
        {
            get { return oRenderObj; }
        }


        /// <summary>
        /// Every view starts on layer 0 with animation stopped; the renderers and FieldLogic stay
        /// null until View_Load runs.
        /// </summary>
        public FieldViewController()
        {
            iCurrentLayer = 0;
            AnimationState = enViewAnimationState.Stopped;
        }

        /// <summary>
        /// Print, preview, page setup and export throw unless a derived view overrides them, so
        /// callers must only use them on views that do.
        /// </summary>
        public virtual bool Print()
        {
            throw new NotImplementedException("Print");
        }

        public virtual bool PrintPreview()
        {
            throw new NotImplementedException("PrintPreview");
        }

        public virtual bool PageSetup()
        {
            throw new NotImplementedException("PageSetup");
        }

        public virtual bool Export(string sFilename, string sType)
        {
            throw new NotImplementedException("Export");
        }
        public virtual void ExportImage(string sFilename)
        {
        }

        public virtual void ActivateDocument()
        {
        }

        public virtual void DeactivateDocument(bool bClose)
        {
        }

        public virtual void ShowVerifyError(string sError)
        {
        }

        public virtual void UndoList_OnAdd(object sender, EventArgs e)
        {
        }

        #region View commands

        /// <summary>
        /// Must run before any mouse, key or add call, because those use oRenderField, oRenderObj
        /// and oFieldLogic without null checks.
        /// </summary>
        public virtual void View_Load(RenderFieldBase oRenField, RenderObjectsBase oRenObj)
        {
            // Set the field renderer object
            oRenderField = oRenField;
            // The renderer is initialised with a zero offset; the mouse handlers later subtract
            // whatever offset it holds.
            oRenderField.Init(Document.FieldInfo, new FieldPoint(0, 0));

            // Set the objects renderer object
            oRenderObj = oRenObj;
            // The objects renderer shares the document's config, so View_AddFieldItem reads
            // ImageScale from the same object the header stores.
            oRenderObj.Config = Document.Data.FieldHeader.Config;

            // Instance the FieldLogic
            this.oFieldLogic = new FieldLogicController(Document.Data, Document.FieldInfo, this);

            // Set the list add event
            Document.Data.UndoList.OnAdd += new EventHandler(UndoList_OnAdd);
        }

        /// <summary>
        /// Converts the screen point to field coordinates by removing the render offset, then
        /// clamps it to zero so a release left of or above the field lands on the edge.
        /// </summary>
        public virtual void View_MouseUp(FieldPoint pointMouse, bool bLeft, bool bMiddle, bool bRight)
        {
            pointMouse.X = pointMouse.X - oRenderField.FieldOffset.X;
            pointMouse.Y = pointMouse.Y - oRenderField.FieldOffset.Y;
            if (pointMouse.X < 0) pointMouse.X = 0;
            if (pointMouse.Y < 0) pointMouse.Y = 0;
            // Left release redraws only when the logic reports a change; right release always
            // redraws, whatever MouseUpRight did. Middle clicks are ignored.
            if (bLeft)
            {
                if (oFieldLogic.MouseUp(pointMouse))
                {
                    View_Update();
                }
            }
            else if (bRight)
            {
                oFieldLogic.MouseUpRight(pointMouse);
                View_Update();
            }
        }

        /// <summary>
        /// Only the left button starts an action; right and middle presses are dropped here and
        /// handled on release.
        /// </summary>
        public virtual void View_MouseDown(FieldPoint pointMouse, bool bLeft, bool bMiddle, bool bRight)
        {
            pointMouse.X = pointMouse.X - oRenderField.FieldOffset.X;
            pointMouse.Y = pointMouse.Y - oRenderField.FieldOffset.Y;
            if (pointMouse.X < 0) pointMouse.X = 0;
            if (pointMouse.Y < 0) pointMouse.Y = 0;
            if (bLeft)
            {
                if (oFieldLogic.MouseDown(pointMouse))
                {
                    View_Update();
                }
            }
        }

        /// <summary>
        /// Unlike up and down, a move is also clamped to the field size. For example, with width
        /// 600 and offset 20, a screen X of 700 becomes 680 and is clamped to 600.
        /// </summary>
        public virtual void View_MouseMove(FieldPoint pointMouse, bool bLeft, bool bMiddle, bool bRight)
        {
            pointMouse.X = pointMouse.X - oRenderField.FieldOffset.X;
            pointMouse.Y = pointMouse.Y - oRenderField.FieldOffset.Y;
            if (pointMouse.X < 0) pointMouse.X = 0;
            if (pointMouse.Y < 0) pointMouse.Y = 0;
            if (pointMouse.X > Document.FieldInfo.FieldSize.Width)
                pointMouse.X = Document.FieldInfo.FieldSize.Width;
            if (pointMouse.Y > Document.FieldInfo.FieldSize.Height)
                pointMouse.Y = Document.FieldInfo.FieldSize.Height;

            if (oFieldLogic.MouseMove(pointMouse)) View_Update();
        }

        /// <summary>
        /// Space starts panning only when no mouse action is in progress, so it cannot interrupt a
        /// drag. Space never reaches oFieldLogic.KeyDown.
        /// </summary>
        public virtual bool View_KeyDown(enKeys iKeyCode, enKeys iModifiers)
        {
            bool flagHandled = false;
            if (iKeyCode == enKeys.Space)
            {
                if (oFieldLogic.MouseState == FieldLogicBase.enMouseState.None)
                {
                    View_SetZoneCursor(enZoneGrabHandle.All);
                    oFieldLogic.MoveField();
                    flagHandled = true;
                }
            }
            else if (oFieldLogic.KeyDown(iKeyCode, iModifiers))
            {
                flagHandled = true;
                View_Update();
            }

            return flagHandled;
        }

        /// <summary>
        /// Releasing Space always leaves pan mode and resets the cursor, even if the press was
        /// ignored because a drag was in progress.
        /// </summary>
        public virtual bool View_KeyUp(enKeys iKeyCode, enKeys iModifiers)
        {
            bool flagHandled = false;
            if (iKeyCode == enKeys.Space)
            {
                oFieldLogic.MoveMode();
                View_SetZoneCursor(enZoneGrabHandle.None);
                flagHandled = true;
            }
            else if ((iKeyCode == enKeys.Oemplus || iKeyCode == enKeys.Add) && iModifiers == enKeys.Control)
            {
                this.View_ScaleField(FieldLogicBase.GetZoomByList(Document.FieldInfo.Scale, true));
                flagHandled = true;
            }
            else if ((iKeyCode == enKeys.OemMinus || iKeyCode == enKeys.Subtract) && iModifiers == enKeys.Control)
            {
                this.View_ScaleField(FieldLogicBase.GetZoomByList(Document.FieldInfo.Scale, false));
                flagHandled = true;
            }
            else if (oFieldLogic.KeyUp(iKeyCode, iModifiers))
            {
                View_Update();
                flagHandled = true;
            }
            return flagHandled;
        }

        /// <summary>
        /// With bIsTest set, this only checks whether the image may be dropped at the point, and
        /// adds nothing.
        /// </summary>
        public virtual bool View_AddFieldItem(int iImageId, FieldPoint pointMouse, bool bIsTest)
        {
            bool flagAdded = false;
            // A missing image id gives null, and the PixelScale assignment below then throws;
            // callers must pass an id from the document's image list.
            ImageInfo oImg;

            // Get the image from the list
            oImg = Document.Data.Images.GetById(iImageId);

            // Offset the location by the render field offset
            pointMouse.X -= oRenderField.FieldOffset.X;
            pointMouse.Y -= oRenderField.FieldOffset.Y;

            // ReCalculate the PixelScale in case the field has changed
            oImg.PixelScale = Document.FieldInfo.PixelScale * oRenderObj.Config.ImageScale;

            if (!bIsTest)
            {
                if (oFieldLogic.DragDrop(pointMouse, oImg))
                {
                    // Set the document to dirty
                    // NOTE Need to make sure the document is saved during this board add
                    //      reposition not carried out because of the optimisations to limit 
                    //      the disk saves
                    Document.IsDirty = true;
                    flagAdded = true;

                    // Set to Zone (corners move by default)
                    if ((oImg.ItemType == enItemType.Zone) || (oImg.ToolboxSection.Contains("[FREE]")))
                        View_ChangeMode(enControllerMode.Zone);
                    else
                        View_ChangeMode(enControllerMode.Move);
                }
            }
            else
            {
                // Test the position only. Don't actually add anything
                flagAdded = oFieldLogic.DragOver(pointMouse, oImg);
            }

            // Refresh the view
            View_Update();

            return flagAdded;
        }

        // Called for a field zoom. This doesn't alter the render
        // objects scale at all
        public virtual void View_ResetRender()
        {
        }

        // Sets up the scroll bar parameters
        public virtual void View_ResetScrollBars(FieldSize sizeDisplay)
        {
        }

        // Gets the client window size of the screen display area
        public virtual FieldSize View_GetClientSize()
        {
            return new FieldSize(0f, 0f);
        }

        // Resize a given field rect to fit the view area. This function
        //  also caters for the enabled scroll bars
        public virtual FieldRectangle View_CalFieldAreaRect(FieldSize sizeClient,
            FieldSize sizeField, int iSV, int iSH)
        {
            FieldRectangle rectField = new FieldRectangle();
            FieldPoint point = new FieldPoint();

            // Check the scroll mode
            int iSCV = 0;   // Scroll Bar Vertical
            int iSCH = 0;   // Scroll Bar Horizontal
            if (sizeField.Height > sizeClient.Height) iSCV = iSV;
            if (sizeField.Width > sizeClient.Width) iSCH = iSH;

            // Adjust the width and easy centering 
            if (sizeField.Width <= sizeClient.Width)
            {
                rectField.Width = sizeField.Width;
                // Plain division, so the halving follows the types FieldSize uses.
                point.X = ((sizeClient.Width - iSCV - sizeField.Width) / 2);
            }
            else
            {
                rectField.Width = sizeClient.Width - iSCV;
                point.X = 0;
            }

            // Adjust the height and easy centering 
            if (sizeField.Height <= sizeClient.Height)
            {
                rectField.Height = sizeField.Height;
                point.Y = ((sizeClient.Height - iSCH - sizeField.Height) / 2);
            }
            else
            {
                rectField.Height = sizeClient.Height - iSCH;
                point.Y = 0;
            }

            rectField.Location = point;
            return rectField;
        }

        // Update the field entire
        public virtual void View_UpdateField()
        {
            // Forces the current layer to be shown before counting frames and redrawing.
            if (oRenderObj != null)
                oRenderObj.ShowCurrentLayer = true;

            // Update the maximum playable frames
            View_UpdatePlayMaxFrames();

            View_Update();
        }

        // Calculates and updates the maximim playable frames for the play routine
        public virtual void View_UpdatePlayMaxFrames()
        {
            throw new NotImplementedException("UpdatePlayMaxFrames");
        }

        // Update the offset for a scroll bar change
        public virtual void View_UpdateOffset(int iX, int iY)
        {
            throw new NotImplementedException("UpdateOffset");
        }

        // Returns the current field area display size (used for pagination)
        public virtual FieldSize View_GetDisplaySize()
        {
            return RenderField.DisplaySize;
        }

        // Sees if the item rect is visible, and repositions if needed
        public virtual FieldPoint View_CheckRectVisible(FieldRectangle rect)
        {
            // Keeps the item rectangle inside the visible area clipped to the field size. Left and
            // top overflows move the position to 1; right and bottom overflows move it to 10 units
            // inside the far edge.
            FieldPoint point = new FieldPoint(rect.Location.X, rect.Location.Y);
            FieldSize size = View_GetClientSize();
            size.Width = Math.Min(size.Width, Document.FieldInfo.FieldSize.Width);
            size.Height = Math.Min(size.Height, Document.FieldInfo.FieldSize.Height);

            // Think this bit deals with selecting a toolbox item then dragging it onto the
            // half field and ensures it's actually on rather than going off the left or right
            // of the screen.
            if (point.X + RenderField.FieldOffset.X <= 0)
            {
                point.X = 1;
            }
            if (point.Y + RenderField.FieldOffset.Y <= 0)
            {
                point.Y = 1;
            }
            // The right and bottom checks run after the left and top ones, so an item larger than
            // the visible area ends at the far-edge position, which can be negative.
            if (point.X + RenderField.FieldOffset.X + rect.Width >= size.Width)
            {
                point.X = size.Width - (int)rect.Width - 10;
            }
            if (point.Y + RenderField.FieldOffset.Y + rect.Height >= size.Height)
            {
                point.Y = size.Height - (int)rect.Height - 10;
            }

            return point;
        }

        public virtual void View_LayerChanged(int iLayerId)
        {
            // Reselecting the same layer keeps the selection and skips the redraw.
            if (CurrentLayer != iLayerId)
            {
                // Refresh the current layer
                CurrentLayer = iLayerId;

                // Unselect any items
                Document.Data.Points.ClearSelected();

                // Refresh the display
                View_Update();
            }
        }

        public virtual void View_ChangeMode(enControllerMode iMode)
        {
            // Derived class will implement this property change
        }

        public virtual void View_RotateHorizontal()
        {
        }

        public virtual void View_RotateVertical()
        {
        }

        /// <summary>
        /// The undo/redo button state is refreshed before the full field update, so the toolbar
        /// matches the list when the redraw happens.
        /// </summary>
        public virtual void View_Undo()
        {
            Document.Data.UndoList.Undo();
            View_SetUndoRedo();
            View_UpdateField();
        }

        public virtual void View_Redo()
        {
            Document.Data.UndoList.Redo();
            View_SetUndoRedo();
            View_UpdateField();
        }

        public virtual void View_SetOption(string option, bool flag)
        {
            // Presentation mode called and I assume others
        }

        #endregion

        public abstract void DocumentDirty();
        #region Abstract void methods

        public abstract void CreateView();

        public abstract void OpenView();

        public abstract void View_Update();

        public abstract void View_UpdateScrollBar(int iX, int iY);

        public abstract FieldPoint View_GetScrollBarValues();

        public abstract void View_ScaleField(float fZoom);

        public abstract FieldPoint View_PointToScreen(FieldPoint p);

        public abstract void View_SetZoneCursor(enZoneGrabHandle iHandle);

        public abstract void View_PlayStop();

        public abstract void View_AnimationStop();

        public abstract void View_AnimationPlay();

        public abstract void View_AnimationPause();

        public abstract void View_AnimationLoop();

        public abstract void View_AnimationSpeed(FieldPoint p);

        public abstract void View_Copy();

        public abstract void View_Paste();

        public abstract void View_SetUndoRedo();

        public abstract void View_ScaleCombo(string scale);

        // Enable or disable the play/pause toolbar buttons
        public abstract void View_SetToolbarPlaying(bool flagEnable);
        #endregion

        #region Show Forms

        public abstract LineTypeInfo ShowLineTypeSelectionForm(FieldPoint pointScreen, enBaseLineType iType);


        public abstract LineTypeInfo ShowLineTypeSelectionForm(FieldPoint pointScreen,
                List<enBaseLineType> alTypes, bool bShow);


        public abstract bool ShowZonePropertiesForm(FieldData.Item oItem);

        public abstract bool ShowLabelPropertiesForm(FieldData.Item oItem);


        public abstract bool ShowPropertyForm(FieldData.Item oItem);

        public abstract bool ShowFreeLinePropertyForm(FieldData.Item oItem);

        public abstract bool ShowUploadToSportplan();

        public virtual string ShowSaveAs()
        {
            return "";
        }

        public virtual void ShowUploadToSportplanReminder()
        {
        }

        // Show the popup context menu at the point
        public abstract string Menu_ShowFieldItem(FieldPoint pointScreen,
                                                    Dictionary<enFieldItemMenu, MenuStatus> htMenuList);

        public abstract int Menu_SelectLine(FieldPoint pointScreen, FieldData.ItemList listItems, enLineMode iMode);

        /// <summary>
        /// Collects unselected, rendered associations of the given mode (or of every mode when All)
        /// without duplicates. The first selected match is returned at once and no menu is shown.
        /// </summary>
        public virtual FieldData.ItemAssociation Menu_SelectAssociation(FieldPoint pointScreen, FieldData.ItemList listItems, enAssociationMode iMode)
        {
            // Flatten out the item list association list so we can have some consistency when using
            //  text descriptions
            FieldData.ItemAssociationList listAssoc = new FieldData.ItemAssociationList();
            foreach (FieldData.Item i in listItems)
            {
                foreach (FieldData.ItemAssociation paa in i.AllAssociation)
                {
                    if ((paa.AssociationMode == iMode) || (iMode == enAssociationMode.All))
                    {
                        if (!paa.NotRendered)
                        {
                            if (!paa.IsSelected)
                            {
                                if (!listAssoc.Contains(paa))
                                    listAssoc.Add(paa);
                            }
                            else
                            {
                                // If this guy is selected, then just return a value for him
                                return paa;
                            }
                        }
                    }
                }
            }

            // Call the derived class for implementation specifics
            return Menu_SelectAssociation(pointScreen, listAssoc, iMode);
        }

        public abstract FieldData.ItemAssociation Menu_SelectAssociation(FieldPoint pointScreen, FieldData.ItemAssociationList listItems, enAssociationMode iMode);


        public abstract enFieldItemMenu Menu_SelectPassReceiveMode(FieldPoint pointScreen, FieldData.ItemLine oLineItem);

        public abstract enFieldItemMenu Menu_SelectPassToFrom(FieldPoint pointScreen,
                                                     enFieldItemMenu iMenuItem, FieldData.ItemLine oLineItem);

        // Displays a context menu and allows the user to select a line directional mode
        public abstract enDirectionMode Menu_SelectDirectionLine(FieldPoint pointScreen, enDirectionMode iCurrent);


        #endregion


    }
}
