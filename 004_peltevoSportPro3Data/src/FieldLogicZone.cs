/*
 * Handles mouse and keyboard editing of a field in zone mode: picking and dragging curve control
 * points, selecting, moving and resizing a single zone through eight grab handles, moving label
 * points, rubber-band selection, and deleting selected items. MouseDown inspects the click and
 * puts the inherited MouseState into a selection or drag state, recording press-time offsets and
 * an undo snapshot. MouseMove then applies the drag that matches that state. MouseUp pushes the
 * snapshot onto Data.UndoList and returns to None. OnPaint chooses between zone rendering with
 * handles and ordinary move rendering from the current selection.
 */
using System;
using System.Collections.Generic;


namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Keeps drag state between a press, the moves that follow it and the release, so its fields
    /// are only meaningful while MouseState is not None.
    /// </summary>
    public class FieldLogicZone : FieldLogicBase
    {
        /// <summary>
        /// Point id mapped to the offset from that point to the mouse at press time; ItemMoving
        /// subtracts it from each new mouse position.
        /// </summary>
        private Dictionary<int, FieldPoint> hashPointDelta;
        /// <summary>
        /// Anchor corner of the rubber-band rectangle, fixed at the press that started group
        /// selection.
        /// </summary>
        private FieldPoint pointSelectionStart;
        /// <summary>
        /// Snapshot of the points' positions taken at press time; MouseUp adds it to the undo list
        /// and clears it.
        /// </summary>
        private Undo oCurrentUndo;
        /// <summary>
        /// Read by the selection methods to choose between replacing, extending or toggling the
        /// selection; KeyUp resets it when Shift is released.
        /// </summary>
        bool bShiftKey;
        /// <summary>
        /// Offset from the selected zone's origin to the mouse at press time, used by ZoneMove so
        /// the zone keeps its grab position.
        /// </summary>
        private FieldPoint pointDelta;
        /// <summary>
        /// Grab handle hit at press time; ZoneResize uses it to decide which edges follow the
        /// mouse.
        /// </summary>
        private enZoneGrabHandle iSelectedHandle;
        /// <summary>
        /// One MenuStatus per enFieldItemMenu value, filled in the constructor.
        /// </summary>
        private Dictionary<enFieldItemMenu, MenuStatus> htMenuList;

        public FieldLogicZone(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            this.Data = oData;
            this.Info = oInfo;
            this.CanPaint = true;
            this.ViewCtrl = oCtrl;

            // The capacity of 25 is only an initial size; the loop below adds one entry for each
            // value the enum defines.
            htMenuList = new Dictionary<enFieldItemMenu, MenuStatus>(25);
            MenuStatus oStatus;
            foreach (enFieldItemMenu en in Enum.GetValues(typeof(enFieldItemMenu)))
            {
                oStatus = new MenuStatus();
                htMenuList.Add(en, oStatus);
            }
            bShiftKey = false;
        }

        #region Events by mouse / keys

        /// <summary>
        /// Ends the drag begun in MouseDown. Only a real move commits the undo snapshot. A press
        /// that never moved stays in ItemSelected or ZoneSelected, so nothing reaches the undo
        /// list.
        /// </summary>
        public override bool MouseUp(FieldPoint e)
        {
            bool bHandled = true;
            switch (MouseState)
            {
                case enMouseState.ItemSelected:
                    MouseState = enMouseState.None;
                    break;
                // Moving points can change frame data, so the frames are rebuilt, the play range
                // is refreshed and the document is marked as changed.
                case enMouseState.Moving:
                    MouseState = enMouseState.None;
                    if (oCurrentUndo != null)
                    {
                        Data.UndoList.Add(oCurrentUndo);
                        oCurrentUndo = null;
                    }
                    Data.RefreshFrames();
                    ViewCtrl.View_UpdatePlayMaxFrames();
                    ViewCtrl.DocumentDirty();
                    break;
                case enMouseState.SelectingGroup:
                    MouseState = enMouseState.None;
                    break;
                case enMouseState.ZoneSelected:
                    MouseState = enMouseState.None;
                    break;
                // Zone drags commit their snapshot but leave frames and the dirty flag as they
                // are.
                case enMouseState.ZoneMoving:
                case enMouseState.ZoneResize:
                    MouseState = enMouseState.None;
                    if (oCurrentUndo != null)
                    {
                        Data.UndoList.Add(oCurrentUndo);
                        oCurrentUndo = null;
                    }
                    break;
                case enMouseState.None:
                    break;
                case enMouseState.GroupSelected:
                    break;
                case enMouseState.GroupMoving:
                    break;
                default:
                    break;
            }
            return bHandled;
        }

        /// <summary>
        /// Clicks are only interpreted from the idle state, tried in priority order: a curve
        /// control point of the one selected line, then the selected or clicked zone, then label
        /// points or a rubber band. Each later test runs only when the earlier one found nothing.
        /// </summary>
        public override bool MouseDown(FieldPoint e)
        {
            bool bHandled = true;
            switch (MouseState)
            {
                case enMouseState.None:
                    bool bValue = SelectCruvePoint(e);
                    if (!bValue)
                    {
                        bValue = SelectZone(e);
                        if (!bValue)
                        {
                            SelectMovePoints(e);
                        }
                    }
                    break;
                default:
                    break;
            }
            return bHandled;
        }

        /// <summary>
        /// Applies the drag chosen in MouseDown; when idle, it only updates the cursor as the mouse
        /// hovers over the single selected zone.
        /// </summary>
        public override bool MouseMove(FieldPoint e)
        {
            bool bHandled = false;
            FieldPoint oSelectedPoint = null;
            switch (MouseState)
            {
                case enMouseState.None:
                    PointList listSelectedPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Zone, ViewCtrl.CurrentLayer);
                    if (listSelectedPoints.Count == 1)
                    {
                        oSelectedPoint = listSelectedPoints[0];
                        if (oSelectedPoint.InRect(e.X, e.Y) == true)
                        {
                            // A -1 result from IsMouseOverGrabHandle is cast to the enum
                            // unchanged; when a handle is hit, that method has already set the
                            // matching cursor.
                            this.iSelectedHandle = (enZoneGrabHandle)IsMouseOverGrabHandle(oSelectedPoint, e);
                            if (iSelectedHandle == enZoneGrabHandle.None)
                            {
                                ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.All);
                            }
                        }
                        else
                        {
                            ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.None);
                        }
                    }
                    else
                    {
                        ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.None);
                    }
                    break;
                // The first move after a press turns ItemSelected into Moving, so MouseUp can tell
                // a drag from a plain click.
                case enMouseState.ItemSelected:
                case enMouseState.Moving:
                    MouseState = enMouseState.Moving;
                    ItemMoving(e);
                    bHandled = true;
                    break;
                case enMouseState.SelectingGroup:
                    bHandled = true;
                    SelectingGroup(e);
                    break;
                // In the same way, ZoneSelected becomes ZoneMoving on the first move.
                case enMouseState.ZoneSelected:
                case enMouseState.ZoneMoving:
                    MouseState = enMouseState.ZoneMoving;
                    ZoneMove(e);
                    bHandled = true;
                    break;
                case enMouseState.ZoneResize:
                    ZoneResize(e);
                    bHandled = true;
                    break;
                case enMouseState.GroupSelected:
                    break;
                case enMouseState.GroupMoving:
                    break;
                default:
                    break;
            }
            return bHandled;
        }

        /// <summary>
        /// Zone rendering with handles is used only when exactly one item is selected, it is a
        /// point, and the first item on that point is a zone. Anything else falls back to move
        /// rendering of label points and label associations.
        /// </summary>
        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.RenderZoneMode(ViewCtrl.View_GetDisplaySize());
            
            SelectableList listItems = this.Data.GetAllByIsSelected(enPointMode.Zone, enAssociationMode.Normal, ViewCtrl.CurrentLayer);
            bool bRenderMove = true;
            if(listItems.Count == 1)
            {
                FieldData.Item pItem = null; 
                if (listItems[0].SelectableType == enSelectableType.Point)
                {
                    // Only the first item returned for the point is checked, so the lookup is
                    // expected to return at least one item.
                    pItem = this.Data.Items.GetItemsByPoint((FieldPoint)listItems[0])[0];
                }
                if (pItem != null && pItem.ItemType == enItemType.Zone)
                {
                    oRender.RenderZone(MouseState, (FieldPoint)listItems[0], GetZoneGrabHandles((FieldPoint)listItems[0]));
                    bRenderMove = false;
                }
            }
            if(bRenderMove == true)
            {
                oRender.RenderMove(MouseState, Selection, enPointMode.Label, enAssociationMode.Label);
            }
        }

        /// <summary>
        /// Always reports the key as handled. Delete removes every selected label-mode item on the
        /// current layer; releasing Shift without the Shift modifier clears the Shift flag.
        /// </summary>
        public override bool KeyUp(enKeys KeyCode, enKeys Modifiers)
        {
            bool bHandled = false;
            if (KeyCode == enKeys.Delete)
            {
                int i = 0;
                bool bRestart = false;
                // Deleting an item changes the data the selection list was built from, so after
                // any successful deletion the selection is queried again and walked from the
                // start. The loop ends after a full pass in which no DeleteItem call succeeded.
                while (!bRestart)
                {
                    bRestart = true;
                    SelectableList listItems = this.Data.GetAllByIsSelected(enPointMode.Label, enAssociationMode.Label, ViewCtrl.CurrentLayer);
                    FieldPoint oPoint;
                    FieldData.ItemAssociation oListItem;
                    foreach (ISelectable jField in listItems)
                    {
                        oPoint = jField.GetPoint();
                        if (jField.SelectableType == enSelectableType.Association)
                        {
                            oListItem = jField as FieldData.ItemAssociation;
                            // A label association deletes the item it targets; any other
                            // association deletes only the association, and that alone does not
                            // restart the pass.
                            if (oListItem.AssociationMode == enAssociationMode.Label)
                            {
                                bHandled = this.Data.DeleteItem(oListItem.TargetItem);
                                if (bHandled == true)
                                {
                                    bRestart = false;
                                }
                            }
                            else
                            {
                                this.Data.DeleteAssociation(oListItem);
                            }
                        }
                        else
                        {
                            // For a selected point, every item attached to that point is deleted.
                            FieldData.ItemList listDelItems = this.Data.Items.GetItemsByPoint(oPoint);
                            for (i = 0; i < listDelItems.Count; i++)
                            {
                                FieldData.Item oItem = listDelItems[i];
                                bHandled = this.Data.DeleteItem(oItem);
                                if (bHandled == true)
                                {
                                    bRestart = false;
                                }
                            }
                        }
                    }
                }
                ViewCtrl.Document.IsDirty = true;
                Data.RefreshFrames();
            }
            else if (KeyCode == enKeys.ShiftKey && Modifiers != enKeys.Shift)
            {
                bShiftKey = false;
            }
            return true;
        }

        #endregion


        #region Tools

        /// <summary>
        /// Returns the index of the first grab handle under the mouse, in the order built by
        /// GetZoneGrabHandles, or -1 if none is hit. Callers cast that index to enZoneGrabHandle,
        /// so the array order must match that enum's values.
        /// </summary>
        private int IsMouseOverGrabHandle(FieldPoint oPoint, FieldPoint e)
        {
            bool blnResponse = false;
            int iValue = 0;
            FieldRectangle[] oRects = GetZoneGrabHandles(oPoint);
            while (blnResponse == false && iValue < oRects.Length)
            {
                // Each handle is 5 by 5, and the test also accepts up to 5 units past its right
                // and bottom edges, which widens the target toward the lower right.
                if (e.X >= oRects[iValue].Left && e.X <= oRects[iValue].Right + 5 && e.Y >= oRects[iValue].Top && e.Y <= oRects[iValue].Bottom + 5)
                {
                    blnResponse = true;
                    ViewCtrl.View_SetZoneCursor((enZoneGrabHandle)iValue);
                }
                else
                {
                    iValue++;
                }
            }
            if (blnResponse == false)
            {
                iValue = -1;
            }
            return iValue;
        }

        /// <summary>
        /// Builds the eight 5-by-5 handles in order: the top corners and top middle, the left and
        /// right middles, then the bottom corners and bottom middle. The zone's float bounds are
        /// rounded to whole units first. For a zone at 100,50 sized 200 by 80, the top-middle
        /// handle starts at 100+100-2 = 198, the top-right at 300-5 = 295, and the side handles at
        /// y 50+40-2 = 88.
        /// </summary>
        private FieldRectangle[] GetZoneGrabHandles(FieldPoint oPoint)
        {
            FieldRectangle oRect = new FieldRectangle((int)Math.Round(oPoint.PointX), (int)Math.Round(oPoint.PointY), (int)Math.Round(oPoint.PointW), (int)Math.Round(oPoint.PointH));
            FieldRectangle[] rect = new FieldRectangle[]
	            {
	            new FieldRectangle(oRect.Left, oRect.Top, 5, 5),
	            new FieldRectangle(oRect.Left + (oRect.Width / 2) - 2, oRect.Top, 5, 5),
	            new FieldRectangle(oRect.Right - 5, oRect.Top, 5, 5),
	            new FieldRectangle(oRect.Left, oRect.Top + (oRect.Height / 2) - 2, 5, 5),
	            new FieldRectangle(oRect.Right - 5, oRect.Top + (oRect.Height / 2) - 2, 5, 5),
	            new FieldRectangle(oRect.Left, oRect.Bottom - 5, 5, 5),
	            new FieldRectangle(oRect.Left + (oRect.Width / 2) - 2, oRect.Bottom - 5, 5, 5),
	            new FieldRectangle(oRect.Right - 5, oRect.Bottom - 5, 5, 5)
	            };
            return rect;
        }

        /// <summary>
        /// Returns true when the click starts a zone drag or selects a zone. If exactly one zone
        /// point is already selected and the click falls inside it, a handle hit starts a resize
        /// and any other inside hit starts a move. Otherwise the zone point under the mouse becomes
        /// the only selection. Each success stores a copy of the point in a new undo snapshot.
        /// </summary>
        private bool SelectZone(FieldPoint e)
        {
            PointList listPoints;
            FieldPoint oPoint;
            bool bReturn = false;
            listPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Zone, ViewCtrl.CurrentLayer);
            if (listPoints.Count == 1)
            {
                oPoint = (FieldPoint)listPoints[0];
                FieldData.ItemList listItems = this.Data.Items.GetItemsByPoint(oPoint);
                // The first item on the point decides whether this selected point is a zone.
                if (listItems[0].ItemType == enItemType.Zone)
                {
                    if (oPoint.InRect(e.X, e.Y) == true)
                    {
                        iSelectedHandle = (enZoneGrabHandle)IsMouseOverGrabHandle(oPoint, e);
                        if (iSelectedHandle != enZoneGrabHandle.None)
                        {
                            // No offset is stored for resizing, because ZoneResize places edges at
                            // the absolute mouse position.
                            MouseState = enMouseState.ZoneResize;
                        }
                        else
                        {
                            ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.All);
                            MouseState = enMouseState.ZoneMoving;
                            pointDelta = new FieldPoint((int)Math.Round(e.X - oPoint.PointX), (int)Math.Round(e.Y - oPoint.PointY));
                        }
                        UndoPoint oUndoPoint = new UndoPoint();
                        oUndoPoint.Action = enUndoAction.Change;
                        oUndoPoint.Points.Add(oPoint.Copy());
                        oCurrentUndo = oUndoPoint;
                        bReturn = true;
                    }
                    else
                    {
                        ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.None);
                    }
                }
                else
                {
                    ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.None);
                }
            }
            if (bReturn == false)
            {
                ViewCtrl.View_SetZoneCursor(enZoneGrabHandle.None);
                // Falls back to hit-testing zone points on the current layer under the mouse.
                oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, enPointMode.Zone, ViewCtrl.CurrentLayer);
                if (oPoint != null)
                {
                    FieldData.ItemList listUnderPoint = this.Data.Items.GetItemsByPoint(oPoint);
                    if (listUnderPoint[0].ItemType == enItemType.Zone)
                    {
                        this.Data.Points.ClearSelected();
                        oPoint.IsSelected = true;
                        // The state is ZoneSelected rather than ZoneMoving, so a click without
                        // movement does not count as a drag.
                        MouseState = enMouseState.ZoneSelected;
                        bReturn = true;
                        pointDelta = new FieldPoint((int)Math.Round(e.X - oPoint.PointX), (int)Math.Round(e.Y - oPoint.PointY));
                        UndoPoint oUndoPoint = new UndoPoint();
                        oUndoPoint.Action = enUndoAction.Change;
                        oUndoPoint.Points.Add(oPoint.Copy());
                        oCurrentUndo = oUndoPoint;
                    }
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Used when no curve point or zone claimed the click. If a label item is under the mouse,
        /// an already selected item is preferred, and the selection is updated. Then an offset and
        /// an undo copy are recorded for every point in the selection so they all move together. A
        /// click on empty space without Shift clears the selection and starts a rubber band.
        /// </summary>
        private void SelectMovePoints(FieldPoint e)
        {
            SelectableList listSelectablePoints = null;
            ISelectable jField;
            jField = this.Data.GetByXYIsSelected(e.X, e.Y, enPointMode.Label, enAssociationMode.Label, true, ViewCtrl.CurrentLayer);
            if (jField == null)
            {
                jField = this.Data.GetByXYIsSelected(e.X, e.Y, enPointMode.Label, enAssociationMode.Label, false, ViewCtrl.CurrentLayer);
            }
            if (jField != null)
            {
                MouseState = enMouseState.ItemSelected;
                listSelectablePoints = this.Data.GetAllByIsSelected(enPointMode.Label, enAssociationMode.Label, ViewCtrl.CurrentLayer);
                if (!listSelectablePoints.Contains(jField))
                {
                    // Without Shift, or when nothing was selected, the hit item replaces the
                    // selection; with Shift it is added.
                    if (!bShiftKey || listSelectablePoints.Count == 0)
                    {
                        this.Data.ClearSelected();
                        listSelectablePoints = new SelectableList();
                    }

                    jField.IsSelected = true;
                    listSelectablePoints.Add(jField);
                }
                else if(bShiftKey)
                {
                    jField.IsSelected = false;
                    listSelectablePoints.Remove(jField);
                }
                
                hashPointDelta = new Dictionary<int, FieldPoint>();
                UndoPoint oUndoPoint = new UndoPoint();
                foreach (ISelectable jCurrentField in listSelectablePoints) 
                {
                    FieldPoint oPoint = jCurrentField.GetPoint();
                    // Several selectables can share a point, so each point id is recorded only
                    // once; this keeps it from being offset or snapshotted twice.
                    if (oPoint != null && hashPointDelta.ContainsKey(oPoint.PointId) == false)
                    {
                        // Example: a point at 100,50 clicked at 120,70 stores an offset of 20,20.
                        FieldPoint oFieldPoint = new FieldPoint((int)Math.Round(e.X - oPoint.PointX), (int)Math.Round(e.Y - oPoint.PointY));
                        hashPointDelta.Add(oPoint.PointId, oFieldPoint);
                        oUndoPoint.Action = enUndoAction.Change;
                        oUndoPoint.Points.Add((FieldPoint)oPoint.Copy());
                    }
                }
                oCurrentUndo = oUndoPoint;
            }
            else
            {
                if (!bShiftKey)
                {
                    this.Data.ClearSelected();
                    MouseState = enMouseState.SelectingGroup;
                    pointSelectionStart = new FieldPoint(e.X, e.Y);
                    // A zero-size rectangle at the press position; SelectingGroup grows it as the
                    // mouse moves.
                    Selection = new FieldRectangle(e.X, e.Y, 0, 0);
                }
            }
        }

        /// <summary>
        /// Only active when exactly one label-mode item is selected. Looks for a curve control
        /// point under the mouse that belongs to one of the curve lines on that item's point. A
        /// second control point counts only when the line type allows one. A hit selects the
        /// control point and prepares a one-point drag with its own offset and undo snapshot.
        /// </summary>
        private bool SelectCruvePoint(FieldPoint e)
        {
            bool bRet = false;
            int i = 0;
            FieldPoint oPoint;
            SelectableList listSelectables = this.Data.GetAllByIsSelected(enPointMode.Label, enAssociationMode.Label, ViewCtrl.CurrentLayer);
            if (listSelectables.Count == 1)
            {
                FieldData.ItemList listItems = this.Data.Items.GetItemsToCurvesByPoint(listSelectables[0].GetPoint());
                oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, enPointMode.Curve, ViewCtrl.CurrentLayer);
                if (oPoint != null)
                {
                    // The loop stops at the first line whose control point matches, because bRet
                    // becomes true.
                    for (; bRet == false && i < listItems.Count; i++)
                    {
                        // Every item returned for curves is treated as an ItemLine.
                        FieldData.ItemLine oLine = (FieldData.ItemLine)listItems[i];
                        bool bValue = false;
                        if (oLine.CurvePoint.PointId == oPoint.PointId)
                        {
                            bValue = true;
                        }
                        else if (oLine.LineType.CanCurve2nd == true
                            && oLine.CurvePoint2.PointId == oPoint.PointId)
                        {
                            bValue = true;
                        }
                        if (bValue == true)
                        {
                            MouseState = enMouseState.ItemSelected;
                            // The existing selection is not cleared, so the single selected item
                            // stays selected together with the control point.
                            oPoint.IsSelected = true;
                            hashPointDelta = new Dictionary<int, FieldPoint>();
                            FieldPoint oFieldPoint = new FieldPoint((int)Math.Round(e.X - oPoint.PointX), (int)Math.Round(e.Y - oPoint.PointY));
                            hashPointDelta.Add(oPoint.PointId, oFieldPoint);
                            UndoPoint oUndoPoint = new UndoPoint();
                            oUndoPoint.Action = enUndoAction.Change;
                            oUndoPoint.Points.Add((FieldPoint)oPoint.Copy());
                            oCurrentUndo = oUndoPoint;
                            bRet = true;
                            Logging.WriteToLog("Found Point: " + oPoint.ToString());
                        }
                    }
                }
                else
                {
                    // When no curve point is under the mouse, the selection is cleared unless
                    // Shift is held, and the click then passes on to the zone and label tests.
                    if (!bShiftKey)
                    {
                        this.Data.ClearSelected();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Sets each recorded point to the mouse position minus its press-time offset. With an
        /// offset of 20,20 and the mouse now at 150,90, the point moves to 130,70.
        /// </summary>
        private void ItemMoving(FieldPoint e)
        {
            foreach (int iPointID in hashPointDelta.Keys)
            {
                FieldPoint oPoint = this.Data.Points.GetById(iPointID);
                FieldPoint oFieldPoint = (FieldPoint)hashPointDelta[iPointID];
                float fLastX = oPoint.PointX;
                float fLastY = oPoint.PointY;
                oPoint.SetXY(((float)e.X) - oFieldPoint.X, ((float)e.Y) - oFieldPoint.Y);
                // When a zone-mode point moves, the control points of curve lines attached to it
                // move by the same amount, so the curves keep their shape relative to the point.
                if (oPoint.Mode == enPointMode.Zone)
                {
                    FieldData.ItemList listCurves = this.Data.Items.GetItemsByPointLineMode(enLineMode.Curve, oPoint);
                    // fLast now holds old minus new; subtracting it below adds the movement. A
                    // point moved from 100 to 130 gives -30, and a control point at 200 becomes
                    // 230.
                    fLastX = fLastX - oPoint.PointX;
                    fLastY = fLastY - oPoint.PointY;
                    foreach (FieldData.Item oItem in listCurves)
                    {
                        ((FieldData.ItemLine)oItem).CurvePoint.PointX = ((FieldData.ItemLine)oItem).CurvePoint.PointX - (float)fLastX;
                        ((FieldData.ItemLine)oItem).CurvePoint.PointY = ((FieldData.ItemLine)oItem).CurvePoint.PointY - (float)fLastY;
                        if (((FieldData.ItemLine)oItem).LineType.CanCurve2nd == true)
                        {
                            ((FieldData.ItemLine)oItem).CurvePoint2.PointX = ((FieldData.ItemLine)oItem).CurvePoint2.PointX - (float)fLastX;
                            ((FieldData.ItemLine)oItem).CurvePoint2.PointY = ((FieldData.ItemLine)oItem).CurvePoint2.PointY - (float)fLastY;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the anchor and the current mouse position into a rectangle with non-negative width
        /// and height, whichever way the mouse is dragged. An anchor at 200,100 and a mouse at
        /// 150,130 give left 150, top 100, width 50 and height 30.
        /// </summary>
        private void SelectingGroup(FieldPoint e)
        {
            float fleft;
            float ftop;
            float fwidth;
            float fheight;
            if (e.X < pointSelectionStart.X)
            {
                fleft = e.X;
                fwidth = pointSelectionStart.X - e.X;
            }
            else
            {
                fleft = pointSelectionStart.X;
                fwidth = e.X - pointSelectionStart.X;
            }
            if (e.Y < pointSelectionStart.Y)
            {
                ftop = e.Y;
                fheight = pointSelectionStart.Y - e.Y;
            }
            else
            {
                ftop = pointSelectionStart.Y;
                fheight = e.Y - pointSelectionStart.Y;
            }
            Selection = new FieldRectangle(fleft, ftop, fwidth, fheight);
            // The selection is recomputed from the whole rectangle on every move, so points are
            // selected or deselected as the rectangle grows and shrinks.
            this.Data.Points.SetPointSelected(Selection, ViewCtrl.CurrentLayer);
        }

        /// <summary>
        /// Resizes the single selected zone by moving the edges that belong to the grabbed handle
        /// to the mouse position, then rebuilds the zone's marker points for the new bounds.
        /// Nothing happens unless exactly one zone point is selected.
        /// </summary>
        private void ZoneResize(FieldPoint e)
        {
            PointList listPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Zone, ViewCtrl.CurrentLayer);
            FieldPoint oPoint = null;
            if (listPoints.Count == 1)
            {
                oPoint = (FieldPoint)listPoints[0];
                // The first item on the selected point is cast to a zone.
                FieldData.ItemZone oZone = (FieldData.ItemZone)this.Data.Items.GetItemsByPoint(oPoint)[0];
                float fleft = 0f;
                float ftop = 0f;
                float fright = 0f;
                float fbottom = 0f;
                fleft = oPoint.PointX;
                ftop = oPoint.PointY;
                fright = oPoint.PointX + oPoint.PointW;
                fbottom = oPoint.PointY + oPoint.PointH;
                // Each case moves one or two edges, then clamps them so left never passes right
                // and top never passes bottom. Dragging past the opposite edge collapses the size
                // to zero instead of flipping the zone. For a zone spanning 100 to 300, dragging
                // the Left handle to 350 clamps left to 300, so the width is 0.
                switch (iSelectedHandle)
                {
                    case enZoneGrabHandle.TopLeft:
                        fleft = e.X;
                        ftop = e.Y;
                        if (fleft > fright)
                        {
                            fleft = fright;
                        }
                        if (ftop > fbottom)
                        {
                            ftop = fbottom;
                        }
                        break;
                    case enZoneGrabHandle.Top:
                        ftop = e.Y;
                        if (ftop > fbottom)
                        {
                            ftop = fbottom;
                        }
                        break;
                    case enZoneGrabHandle.TopRight:
                        fright = e.X;
                        ftop = e.Y;
                        if (fleft > fright)
                        {
                            fright = fleft;
                        }
                        if (ftop > fbottom)
                        {
                            ftop = fbottom;
                        }
                        break;
                    case enZoneGrabHandle.Left:
                        fleft = e.X;
                        if (fleft > fright)
                        {
                            fleft = fright;
                        }
                        break;
                    case enZoneGrabHandle.Right:
                        fright = e.X;
                        if (fleft > fright)
                        {
                            fright = fleft;
                        }
                        break;
                    case enZoneGrabHandle.BottomLeft:
                        fleft = e.X;
                        fbottom = e.Y;
                        if (fleft > fright)
                        {
                            fleft = fright;
                        }
                        if (ftop > fbottom)
                        {
                            fbottom = ftop;
                        }
                        break;
                    case enZoneGrabHandle.Bottom:
                        fbottom = e.Y;
                        if (ftop > fbottom)
                        {
                            fbottom = ftop;
                        }
                        break;
                    case enZoneGrabHandle.BottomRight:
                        fright = e.X;
                        fbottom = e.Y;
                        if (fleft > fright)
                        {
                            fright = fleft;
                        }
                        if (ftop > fbottom)
                        {
                            fbottom = ftop;
                        }
                        break;
                    default:
                        break;
                }
                oPoint.SetXYWH(fleft, ftop, fright - fleft, fbottom - ftop);
                // An ImageId of -1 means the zone has no image, so rectangle markers are used;
                // otherwise the marker shape comes from that image's zone type.
                if (oZone.ImageId != -1)
                {
                    oZone.CreateMakerPoints(Data.Images.GetById(oZone.ImageId).ZoneType);
                }
                else
                {
                    oZone.CreateMakerPoints(enZoneType.Rectangle);
                }
            }
        }

        /// <summary>
        /// Moves the single selected zone so the press-time offset in pointDelta is kept between
        /// its origin and the mouse. Unlike ItemMoving, no attached curve control points are
        /// shifted here.
        /// </summary>
        private void ZoneMove(FieldPoint e)
        {
            PointList listPoints = this.Data.Points.GetPointsByIsSelected(enPointMode.Zone, ViewCtrl.CurrentLayer);
            FieldPoint oPoint = null;
            if (listPoints.Count == 1)
            {
                oPoint = (FieldPoint)listPoints[0];
                oPoint.SetXY((float)(e.X - pointDelta.X), (float)(e.Y - pointDelta.Y));
            }
        }

        #endregion
    }
}
