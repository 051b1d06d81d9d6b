/*
 * Base for field editing modes. It holds the field data, field info, view controller, current and
 * previous mouse state, a selection rectangle and a paint flag, and it declares the mouse handlers
 * each mode implements. It also handles dropping a palette image onto the field: DragOver and
 * DragDrop share DragFindItem, which checks the target and, only on a drop, adds the item, any
 * association and an undo entry. GetZoomByList steps a zoom factor up or down a fixed ladder of
 * levels.
 */
using System;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Logic for a specified field
    /// </summary>
    public abstract class FieldLogicBase
    {
        #region public enums

        public enum enMouseState
        {
            None,
            ItemSelected,
            Moving,
            DrawingLine,
            DrawingDelay,
            DrawingZone,
            InMenu,
            InRename,
            MovingField,
            SelectingGroup,
            GroupSelected,
            GroupMoving,
            ZoneSelected,
            ZoneMoving,
            ZoneResize,
            ZoomIn,
            ZoomOut
        }

        #endregion

        #region private members

        private FieldData oFieldData;
        private FieldInfo oFieldInfo;
        private FieldViewController oViewCtrl;
        private enMouseState iMouseState;
        private enMouseState iLastMouseState;
        private FieldRectangle rectSelection;
        private bool bCanPaint;

        #endregion

        #region public properties

        /// <summary>
        /// Each set first moves the old state into LastMouseState, even when the new value equals
        /// the old one. Setting the same state twice therefore makes LastMouseState equal the
        /// current state.
        /// </summary>
        public enMouseState MouseState { get { return iMouseState; } set { iLastMouseState = iMouseState; iMouseState = value; } }
        /// <summary>
        /// Setting LastMouseState directly leaves MouseState untouched.
        /// </summary>
        public enMouseState LastMouseState { get { return iLastMouseState; } set { iLastMouseState = value; } }
        public FieldData Data { get { return oFieldData; } set { oFieldData = value; } }
        public FieldInfo Info { get { return oFieldInfo; } set { oFieldInfo = value; } }
        public FieldViewController ViewCtrl { get { return oViewCtrl; } set { oViewCtrl = value; } }
        public FieldRectangle Selection { get { return rectSelection; } set { rectSelection = value; } }
        public bool CanPaint { get { return bCanPaint; } set { bCanPaint = value; } }

        #endregion

        #region constructors

        /// <summary>
        /// Sets nothing, so the fields keep their defaults: null references, None for both mouse
        /// states (the first enum member) and CanPaint false. A derived constructor that uses this
        /// one must assign the properties itself.
        /// </summary>
        public FieldLogicBase()
        {
        }

        /// <summary>
        /// Both mouse states start at None and painting is enabled.
        /// </summary>
        public FieldLogicBase(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            oFieldData = oData;
            oFieldInfo = oInfo;
            oViewCtrl = oCtrl;
            iMouseState = enMouseState.None;
            iLastMouseState = enMouseState.None;
            bCanPaint = true;
        }

        #endregion

        #region Methods - Mouse reaction

        public abstract bool MouseUp(FieldPoint e);

        /// <summary>
        /// A right-button release is ignored by default and reported as not handled (false).
        /// </summary>
        public virtual bool MouseUpRight(FieldPoint e)
        {
            return (false);
        }

        public abstract bool MouseDown(FieldPoint e);

        public abstract bool MouseMove(FieldPoint e);

        #endregion

        #region Methods

        /// <summary>
        /// Draws nothing by default. Modes that preview an action in progress override it.
        /// </summary>
        public virtual void OnPaint(RenderObjectsBase oRender)
        {
        }

        /// <summary>
        /// Key events are reported as not handled unless a mode overrides them.
        /// </summary>
        public virtual bool KeyUp(enKeys KeyCode, enKeys Modifiers)
        {
            return (false);
        }

        public virtual bool KeyDown(enKeys KeyCode, enKeys Modifiers)
        {
            return (false);
        }

        /// <summary>
        /// Sets new point for an item
        /// </summary>
        /// <param name="e"></param>
        /// <param name="oImgInfo">item id</param>
        public bool DragDrop(FieldPoint e, ImageInfo oImgInfo)
        {
            bool bResult = true;
            enItemType iType = oImgInfo.ItemType;
            // A drop is the saving variant of DragFindItem, and its result replaces the initial
            // true.
            bResult = DragFindItem(e, oImgInfo, true);
            return (bResult);
        }

        public bool DragOver(FieldPoint e, ImageInfo oImgInfo)
        {
            // Runs the same check as a drop with saving off. It only reports whether a drop would
            // be accepted, though it still clears the selection and may select a target point.
            return (DragFindItem(e, oImgInfo, false));
        }

        /// <summary>
        /// Check if point on field exists to perform drag and drop
        /// </summary>
        /// <param name="e">mouse point on canvas</param>
        /// <param name="oImgInfo">item to drag and drop</param>
        /// <param name="bSave">drag an drop or drag over</param>
        /// <returns>item point found</returns>
        private bool DragFindItem(FieldPoint e, ImageInfo oImgInfo, bool bSave)
        {
            bool bResult = false;
            FieldPoint oPoint;
            FieldData.Item oItem = null;
            FieldData.Item oNewItem = null;
            enItemType iType = oImgInfo.ItemType;
            // The selection is cleared first. Only a ball over a free player leaves a point
            // selected afterwards.
            this.Data.Points.ClearSelected();
            switch (iType)
            {
                // A ball dropped on a point is accepted only when exactly one item sits there,
                // that item is a player, and the player's SourceAssociation list is empty. A ball
                // dropped on empty ground is always accepted.
                case enItemType.Ball:
                    oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
                    if (oPoint != null)
                    {
                        FieldData.ItemList oItemList = this.Data.Items.GetItemsByPoint(oPoint);
                        // With zero or several items on the point, bResult stays false and nothing
                        // is added.
                        if (oItemList.Count == 1)
                        {
                            oItem = oItemList[0];
                            if (oItem.ItemType == enItemType.Player && oItem.SourceAssociation.Count == 0)
                            {
                                bResult = true;
                                oPoint.IsSelected = true;
                                if (bSave)
                                {
                                    UndoItem oUndoItem = new UndoItem();
                                    // The ball is added at the player's point. Its BallPoint then
                                    // comes from the player's GetBallPoint, using the player's
                                    // image and the field's BallPosition.
                                    oUndoItem.Item = oNewItem = this.Data.AddItem(iType, oImgInfo.Title, oImgInfo.Id, oItem.ItemPoint);
                                    ((FieldData.ItemBall)oNewItem).BallPoint = ((FieldData.ItemPlayer)oItem).GetBallPoint(this.Data.Images.GetById(((FieldData.ItemPlayer)oItem).ImageId), this.Data.BallPosition);
                                    oNewItem.Owner = oItem;
                                    // The ball is one level deeper than its owner. For example, a
                                    // player at LineLevel 0 gives a ball at level 1.
                                    oNewItem.LineLevel = oItem.LineLevel + 1;
                                    // The player-to-ball association goes into the same undo entry
                                    // as the ball item.
                                    oUndoItem.Associations.Add(this.Data.AddAssociation(oItem, oNewItem, (FieldData.ItemBall)null, true, enAssociationMode.Normal));
                                    this.Data.UndoList.Add(oUndoItem);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no point under the drop, the ball is added as a standalone item on
                        // the current layer, recorded by an owner-style undo entry.
                        if (bSave)
                        {
                            oNewItem = this.Data.AddItem(iType, oImgInfo.Title, oImgInfo.Id, e.X, e.Y, oViewCtrl.CurrentLayer);
                            UndoItemOwner oUndoItem = new UndoItemOwner();
                            oUndoItem.Action = enUndoAction.Add;
                            oUndoItem.Item = oNewItem;
                            this.Data.UndoList.Add(oUndoItem);
                        }
                        bResult = true;
                    }
                    break;

                // A line drop creates a label at the drop point and a line item offset by 50 ×
                // Scale in both X and Y, joined by a Label association. For example, Scale 2 puts
                // the line at e.X + 100, e.Y + 100.
                case enItemType.Line:
                    if (bSave)
                    {
                        // Indexes the first label image, so at least one image of type Label must
                        // exist.
                        ImageInfo oLabelImage = this.Data.Images.GetByType(enItemType.Label)[0];
                        oNewItem = this.Data.AddItem(enItemType.Label,
                                                          "",
                                                          oLabelImage.Id, e.X, e.Y, oViewCtrl.CurrentLayer);
                        var oUndoLabel = new UndoItem();
                        oUndoLabel.Action = enUndoAction.Add;
                        FieldData.ItemLine oNewLine = (FieldData.ItemLine)this.Data.AddItem(enItemType.Line,
                                          "",
                                          -1, e.X + 50 * this.Data.FieldHeader.Scale, e.Y + 50 * this.Data.FieldHeader.Scale, oViewCtrl.CurrentLayer);
                        // The dropped image supplies the line's style id and default settings. The
                        // line item itself is added with image id -1.
                        oNewLine.LineStyleId = oImgInfo.Id;
                        oNewLine.SetDefaults(oImgInfo.Defaults);
                        oUndoLabel.Item = oNewLine;
                        FieldData.ItemAssociation oNewAssociation = this.Data.AddAssociation(oNewItem, oNewLine, (FieldData.ItemBall)null, false, enAssociationMode.Label);
                        oUndoLabel.Associations.Add(oNewAssociation);
                        this.Data.UndoList.Add(oUndoLabel);

                        // The ShowLines view option is switched on after a line is saved.
                        ViewCtrl.View_SetOption("ShowLines", true);
                    }
                    bResult = true;
                    break;

                default:
                    // Every other type is added at the drop point when saving, except Unkown and
                    // Delay. The drop is still reported as accepted for every type, including
                    // those two.
                    if (bSave && iType != enItemType.Unkown && iType != enItemType.Delay)
                    {
                        oNewItem = this.Data.AddItem(iType, oImgInfo.Title, oImgInfo.Id, e.X, e.Y, oViewCtrl.CurrentLayer);
                        UndoItemOwner oUndoItem = new UndoItemOwner();
                        oUndoItem.Action = enUndoAction.Add;
                        oUndoItem.Item = oNewItem;
                        this.Data.UndoList.Add(oUndoItem);
                    }
                    bResult = true;
                    break;
            }
            return (bResult);
        }

        /// <summary>
        /// Finds the first level strictly above fCurrent. Zooming in returns that level. Zooming
        /// out returns the level below it, or two below when fCurrent sits exactly on a level. For
        /// example: 1.0 in gives 1.5, 1.0 out gives 0.5, and 1.2 out gives 1.0. At or above 16 no
        /// level is found and fCurrent comes back unchanged.
        /// </summary>
        public static float GetZoomByList(float fCurrent, bool bZoomIn)
        {
            float fResult = fCurrent;
            float[] fLevels = { 0.25f, 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 5.0f, 6.0f, 7.0f, 8.0f, 12.0f, 16.0f };

            bool bFound = false;
            int i = 0;
            while (bFound == false && i < fLevels.Length)
            {
                if (fCurrent < fLevels[i])
                {
                    bFound = true;
                    // fCurrent equals the level just below the one found. Stepping i back makes
                    // zoom out skip that level, so the result is a real change rather than
                    // fCurrent again.
                    if (i > 0 && fCurrent == fLevels[i - 1])
                    {
                        if (bZoomIn == false)
                        {
                            i--;
                        }
                    }
                }
                else
                {
                    i++;
                }
            }
            if (bFound == true)
            {
                if (bZoomIn == true)
                {
                    fResult = fLevels[i];
                }
                else
                {
                    // At the bottom of the ladder there is nothing lower, so zooming out keeps
                    // fCurrent. For example, 0.25 or 0.1 out stays as it is.
                    if (i > 0)
                    {
                        fResult = fLevels[i - 1];
                    }
                }
            }
            return (fResult);
        }

        #endregion
    }
}
