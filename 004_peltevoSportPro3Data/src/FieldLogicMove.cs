/*
 * Implements the editing mode in which field points are picked, dragged, nudged with the arrow
 * keys, rubber-band selected and deleted. MouseDown tries a curve control point first and
 * otherwise hit-tests items. It records in hashPointDelta each grabbed point's offset from the
 * cursor and keeps a snapshot of those points in oCurrentUndo. MouseMove then repositions the
 * grabbed points, and MouseUp pushes the snapshot to the undo list. The mouse state inherited from
 * FieldLogicBase goes from None to ItemSelected or SelectingGroup on press, to Moving on drag, and
 * back to None on release. While a lone free ball is dragged, CheckCanAddBall highlights a free
 * player under the cursor so that the release can attach the ball to it.
 */
using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    public class FieldLogicMove : FieldLogicBase
    {
        /// <summary>
        /// Maps a point id to the rounded cursor-minus-point offset taken at the last mouse press;
        /// only the points listed here are moved by dragging and by the arrow keys.
        /// </summary>
        private Dictionary<int, FieldPoint> hashPointDelta;
        /// <summary>
        /// Corner where the current rubber-band selection started.
        /// </summary>
        private FieldPoint pointSelectionStart;
        /// <summary>
        /// Point snapshots taken at press time; MouseUp pushes them to the undo list when a drag
        /// ends without attaching a ball.
        /// </summary>
        private Undo oCurrentUndo;
        /// <summary>
        /// Free player under the cursor that a dragged free ball can be attached to; null when
        /// there is none.
        /// </summary>
        private FieldData.ItemPlayer oFoundPlayer;
        /// <summary>
        /// Set while the Shift key is held, as tracked by KeyDown and KeyUp; makes a click add to
        /// or toggle the selection instead of replacing it.
        /// </summary>
        private bool bShiftKey;
        
        public FieldLogicMove(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Info = oInfo;
            Data = oData;
            CanPaint = true;
            oCurrentUndo = null;
            ViewCtrl = oCtrl;
            oFoundPlayer = null;
            bShiftKey = false;
            hashPointDelta = new Dictionary<int, FieldPoint>();
        }
        
        public override bool MouseUp(FieldPoint e)
        {
            bool returnValue = true;

            switch (MouseState)
            {
                // A click without a drag: nothing moved, so no undo entry is added.
                case enMouseState.ItemSelected:
                    MouseState = enMouseState.None;
                    break;
                case enMouseState.Moving:
                    MouseState = enMouseState.None;
                    // CheckCanAddBall left a player highlighted under the dropped ball, so the
                    // ball is attached to it instead of a plain move being recorded.
                    if (oFoundPlayer != null)
                    {
                        PointList oPoints = Data.Points.GetPointsByIsSelected(enPointMode.Normal, ViewCtrl.CurrentLayer);
                        // Exactly two selected points are expected: the dragged ball's point and
                        // the player's point that CheckCanAddBall selected. Any other count leaves
                        // the positions as dragged.
                        if (oPoints.Count == 2)
                        {
                            FieldData.ItemBall oBall = null;

                            int iCounter = 0;
                            // Looks for the ball on either of the two points; found stops the loop
                            // after the first hit.
                            for (bool found = false; !found && iCounter < oPoints.Count; iCounter++)
                            {
                                FieldPoint oPoint = oPoints[iCounter];
                                oBall = (FieldData.ItemBall)Data.Items.GetItemByTypePoint(enItemType.Ball, oPoint);
                                if (oBall != null)
                                {
                                    found = true;
                                }                                
                            }

                            if (oBall != null)
                            {
                                // The undo entry records the new association and a copy of the
                                // ball taken after Owner is set, together with the ball's own
                                // point before that point is dropped.
                                UndoItem oUndo = new UndoItem();
                                oUndo.Associations.Add(Data.AddAssociation(oFoundPlayer, oBall, null, true, enAssociationMode.Normal));
                                oBall.Owner = oFoundPlayer;

                                oUndo.Item = oBall.Copy();
                                oUndo.Point = oBall.ItemPoint;
                                oUndo.Action = enUndoAction.Change;
                                // The ball's own point is removed from the point list, and the
                                // ball then shares the player's point object. BallPoint holds its
                                // offset, computed from the player's image and the document's ball
                                // position.
                                Data.Points.RemoveAt(Data.Points.IndexOf(oBall.ItemPoint.PointId));
                                oBall.ItemPoint = oFoundPlayer.ItemPoint;
                                oBall.BallPoint = oFoundPlayer.GetBallPoint(Data.Images.GetById(oFoundPlayer.ImageId), Data.BallPosition);
                                Data.UndoList.Add(oUndo);
                            }
                            // Frames, the play range and the dirty flag are refreshed whenever two
                            // points were selected, even if neither carried a ball.
                            Data.RefreshFrames();
                            ViewCtrl.View_UpdatePlayMaxFrames();
                            ViewCtrl.DocumentDirty();
                        }
                        oFoundPlayer = null;
                    }
                    else
                    {
                        // Ordinary drag: commits the pre-drag snapshots taken at press time.
                        if (oCurrentUndo != null)
                        {
                            Data.UndoList.Add(oCurrentUndo);
                            oCurrentUndo = null;
                        }
                        Data.RefreshFrames();
                        ViewCtrl.View_UpdatePlayMaxFrames();
                        ViewCtrl.DocumentDirty();
                    }
                    break;
                case enMouseState.SelectingGroup:
                    MouseState = enMouseState.None;
                    break;
                case enMouseState.None:
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Only a press in the None state starts a gesture; presses in other states are ignored.
        /// </summary>
        public override bool MouseDown(FieldPoint e)
        {
            bool returnValue = true;
            switch (MouseState)
            {
                case enMouseState.None:
                    // first check mouse-down over a curve point
                    if (!SelectCruvePoint(e))
                    {
                        // no curve point found
                        SelectMovePoints(e);
                    }
                    break;
            }
            
            return returnValue; 
        }
        
        /// <summary>
        /// Returns false only in the None state. Otherwise a drag moves the grabbed points, or a
        /// rubber band updates the selection.
        /// </summary>
        public override bool MouseMove(FieldPoint e)
        {
            bool returnValue = true;
            switch (MouseState)
            {
                case enMouseState.None:
                    returnValue = false;
                    break;
                case enMouseState.ItemSelected:
                case enMouseState.Moving:
                    // The first move after a press turns ItemSelected into Moving, which is what
                    // makes MouseUp commit the undo snapshot.
                    MouseState = enMouseState.Moving;
                    bool moved = false;
                    foreach (int pId in hashPointDelta.Keys)
                    {
                        FieldPoint oPoint = Data.Points.GetById(pId);
                        FieldPoint oPointDelta = hashPointDelta[pId];
                        float originalX = oPoint.PointX;
                        float originalY = oPoint.PointY;
                        moved = true;
                        // Each point keeps its press-time offset to the cursor. For example, a
                        // point at (100,50) grabbed at (110,55) has delta (10,5); with the cursor
                        // at (130,70) it is placed at (120,65).
                        oPoint.SetXY(e.X - oPointDelta.X, e.Y - oPointDelta.Y);
                        if (oPoint.Mode == enPointMode.Normal)
                        {
                            //relocate curve points
                            FieldData.ItemList oCurves = Data.Items.GetItemsByPointLineMode(enLineMode.Curve, oPoint);
                            // originalX and originalY now hold old minus new position, so
                            // subtracting them shifts each attached curve's control points by the
                            // same displacement. In the example above they become -20 and -15, so
                            // the control points move by +20 and +15.
                            originalX -= oPoint.PointX;
                            originalY -= oPoint.PointY;
                            foreach (FieldData.ItemLine oCurve in oCurves)
                            {
                                oCurve.CurvePoint.PointX -= originalX;
                                oCurve.CurvePoint.PointY -= originalY;
                                // A second control point exists only on line types that can curve
                                // twice.
                                if (oCurve.LineType.CanCurve2nd)
                                {
                                    oCurve.CurvePoint2.PointX -= originalX;
                                    oCurve.CurvePoint2.PointY -= originalY;
                                }
                            }
                        }
                    }
                    if (moved)
                    {
                        Data.RefreshFrames();
                    }
                    // Checked on every drag step, so the highlighted player follows the cursor.
                    CheckCanAddBall(e);
                    break;
                case enMouseState.SelectingGroup:
                    float fx, fy, fw, fh;
                    // Builds a rectangle with non-negative size whichever way the cursor moves.
                    // For example, start (50,40) and cursor (20,60) give x 20, y 40, width 30 and
                    // height 20.
                    if (e.X < pointSelectionStart.X)
                    {
                        fx = e.X;
                        fw = pointSelectionStart.X - e.X;
                    }
                    else
                    {
                        fx = pointSelectionStart.X;
                        fw = e.X - pointSelectionStart.X;
                    }
                    if (e.Y < pointSelectionStart.Y)
                    {
                        fy = e.Y;
                        fh = pointSelectionStart.Y - e.Y;
                    }
                    else
                    {
                        fy = pointSelectionStart.Y;
                        fh = e.Y - pointSelectionStart.Y;
                    }
                    Selection = new FieldRectangle(fx, fy, fw, fh);

                    // The selection is recomputed from the whole rectangle on each move and is
                    // limited to the current layer.
                    Data.Points.SetPointSelected(Selection, ViewCtrl.CurrentLayer);
                    break;
            }            

            return returnValue;
        }

        /// <summary>
        /// Arrow keys nudge the points grabbed at the last mouse press; the Shift key only updates
        /// bShiftKey. Returns false for every other key.
        /// </summary>
        public override bool KeyDown(enKeys KeyCode, enKeys Modifiers)
        {
            bool returnValue = true;
            float fShiftX = 0;
            float fShiftY = 0;
            // Large step for Control+arrow, truncated to int: a Scale of 1.5 gives 15 units, and a
            // Scale below 0.1 gives 0.
            int iMoveMod = (int)(Data.FieldHeader.Scale * 10);

            switch (KeyCode)
            {
                case enKeys.Left:
                    // Modifiers must equal Control exactly, so Control combined with another
                    // modifier gives the 1-unit step.
                    if (Modifiers == enKeys.Control)
                    {
                        fShiftX = -1 * iMoveMod;
                    }
                    else
                    {
                        fShiftX = -1f;
                    }
                    break;
                case enKeys.Right:
                    if (Modifiers == enKeys.Control)
                    {
                        fShiftX = 1 * iMoveMod;

                    }
                    else
                    {
                        fShiftX = 1f;
                    }
                    break;
                case enKeys.Up:
                    if (Modifiers == enKeys.Control)
                    {
                        fShiftY = -1 * iMoveMod;

                    }
                    else
                    {
                        fShiftY = -1f;
                    }
                    break;
                case enKeys.Down:
                    if (Modifiers == enKeys.Control)
                    {
                        fShiftY = 1 * iMoveMod;
                    }
                    else
                    {
                        fShiftY = 1f;
                    }
                    break;
                case enKeys.ShiftKey:
                    if (Modifiers == enKeys.Shift)
                    {
                        bShiftKey = true;
                    }
                    // A false returnValue also skips the move block below.
                    returnValue = false;
                    break;
                default:
                    returnValue = false;
                    break;
            }

            if (returnValue)
            {
                UndoPoint oUndo = new UndoPoint();
                bool bMoved = false;
                // Only selected points whose ids are keys of hashPointDelta move; a rubber-band
                // selection does not refill that map.
                SelectableList oList = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);
                foreach (ISelectable oSelectable in oList)
                {
                    FieldPoint oPoint = oSelectable.GetPoint();
                    if (oPoint != null)
                    {
                        if (hashPointDelta.ContainsKey(oPoint.PointId))
                        {
                            FieldPoint oPointDelta = hashPointDelta[oPoint.PointId];
                            oUndo.Action = enUndoAction.Change;
                            // Each point is copied before it is shifted, so one keypress becomes
                            // one undo step covering all moved points.
                            oUndo.Points.Add(oPoint.Copy());
                            bMoved = true;
                            oPoint.PointX += fShiftX;
                            oPoint.PointY += fShiftY;
                        }
                    }
                }
                // Nothing is recorded or refreshed when no grabbed point was selected.
                if (bMoved)
                {
                    Data.UndoList.Add(oUndo);
                    Data.RefreshFrames();
                    ViewCtrl.View_UpdatePlayMaxFrames();
                    ViewCtrl.DocumentDirty();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        /// Always returns true. Delete removes the selected items, and releasing Shift clears
        /// bShiftKey.
        /// </summary>
        public override bool KeyUp(enKeys KeyCode, enKeys Modifiers)
        {
            bool returnValue = false;

            if (KeyCode == enKeys.Delete)
            {
                int iCounter = 0;
                // Repeats full passes, each with a freshly fetched selection, until a pass deletes
                // nothing, because a deletion changes the collections the current list was built
                // from.
                for (bool ok = false; !ok;)
                {
                    ok = true;
                    SelectableList oList = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.NoLabels, ViewCtrl.CurrentLayer);
                    foreach (ISelectable oSelectable in oList)
                    {
                        FieldPoint oPoint = oSelectable.GetPoint();
                        if (oSelectable.SelectableType == enSelectableType.Association)
                        {
                            FieldData.ItemAssociation oAssociation = oSelectable as FieldData.ItemAssociation;
                            //delete target item, except if it is a helpline...
                            if (oAssociation.AssociationMode == enAssociationMode.Normal)
                            {
                                returnValue = Data.DeleteItem(oAssociation.TargetItem);
                                if (returnValue)
                                {
                                    ok = false;
                                }
                            }
                            else
                            {
                                // Help line delete association only
                                Data.DeleteAssociation(oAssociation);
                            }
                        }
                        else
                        {
                            // For a plain point, every item on that point is deleted.
                            FieldData.ItemList oItems = Data.Items.GetItemsByPoint(oPoint);
                            for (iCounter = 0; iCounter < oItems.Count; iCounter++)
                            {
                                FieldData.Item oItem = (FieldData.Item)oItems[iCounter];
                                returnValue = Data.DeleteItem(oItem);
                                if (returnValue)
                                {
                                    ok = false;
                                }
                            }
                        }
                    }
                }
                // Marks the document dirty and refreshes frames even when nothing was deleted.
                ViewCtrl.Document.IsDirty = true;
                Data.RefreshFrames();
            }
            else if(KeyCode == enKeys.ShiftKey && Modifiers != enKeys.Shift)
            {
                // Shift is released and no longer reported as a modifier.
                bShiftKey = false;
            }
            return true;
        }
        
        /// <summary>
        /// Draws the field in Normal point and association mode, plus the rubber band held in
        /// Selection.
        /// </summary>
        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.RenderMove(MouseState, Selection, enPointMode.Normal, enAssociationMode.Normal);
        }

        private void SelectMovePoints(FieldPoint e)
        {
                SelectableList oSelectedList = null;
                // Queries with the flag true first, and falls back to false when nothing is
                // returned.
                ISelectable oSelectable = Data.GetByXYIsSelected(e.X, e.Y, enPointMode.Normal, enAssociationMode.NoLabels, true, ViewCtrl.CurrentLayer);
                if (oSelectable == null)
                {
                    oSelectable = Data.GetByXYIsSelected(e.X, e.Y, enPointMode.Normal, enAssociationMode.NoLabels, false, ViewCtrl.CurrentLayer);
                }
                if (oSelectable != null)
                {
                    MouseState = enMouseState.ItemSelected;
                    oSelectedList = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.NoLabels, ViewCtrl.CurrentLayer);
                    // Clicking an unselected item replaces the selection, unless Shift is held
                    // with a non-empty selection, in which case the item is added.
                    if (!oSelectedList.Contains(oSelectable))
                    {
                        if (!bShiftKey || oSelectedList.Count == 0)
                        {
                            Data.ClearSelected();
                            oSelectedList = new SelectableList();
                        }
                        oSelectable.IsSelected = true;
                        oSelectedList.Add(oSelectable);
                    }
                    else if (bShiftKey)
                    {
                        // A Shift-click on an already selected item deselects it and leaves it out
                        // of the drag.
                        oSelectable.IsSelected = false;
                        oSelectedList.Remove(oSelectable);
                    }
                    // Deltas and snapshots are rebuilt for the whole selection; a point shared by
                    // several selectables is recorded once.
                    hashPointDelta = new Dictionary<int,FieldPoint>();
                    UndoPoint oUndo = new UndoPoint();
                    foreach (ISelectable oItem in oSelectedList)
                    {
                        FieldPoint oPoint = oItem.GetPoint();
                        if (oPoint != null && !hashPointDelta.ContainsKey(oPoint.PointId))
                        {
                            // The offset is rounded: for example, a cursor at (10.4,5) over a
                            // point at (0,0) gives (10,5).
                            FieldPoint oDelta = new FieldPoint((float)Math.Round(e.X - oPoint.PointX), (float)Math.Round(e.Y - oPoint.PointY));
                            hashPointDelta.Add(oPoint.PointId, oDelta);
                            oUndo.Action = enUndoAction.Change;
                            oUndo.Points.Add(oPoint.Copy());
                        }
                    }
                    // Replaces any snapshot left over from a previous press.
                    oCurrentUndo = oUndo;
                }
                else if (!bShiftKey)
                {
                    // Empty space without Shift starts a rubber band at the press point. With
                    // Shift held nothing happens and the state stays None.
                    Data.ClearSelected();
                    MouseState = enMouseState.SelectingGroup;
                    pointSelectionStart = new FieldPoint((float)e.X, (float)e.Y);
                    Selection = new FieldRectangle(e.X, e.Y, 0f, 0f);
                }
        }

        /// <summary>
        /// Lets a press grab a control point of a curve attached to the single selected item.
        /// Returns true when one was grabbed, which makes MouseDown skip SelectMovePoints.
        /// </summary>
        private bool SelectCruvePoint(FieldPoint e)
        {
            bool bFound = false;
            int iCounter = 0;

            SelectableList oSelectedList = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);
            // Control points are offered only when exactly one item is selected.
            if (oSelectedList.Count == 1)
            {
                FieldData.ItemList oList = Data.Items.GetItemsToCurvesByPoint(oSelectedList[0].GetPoint());
                FieldPoint oPoint = Data.Points.GetPointByXY(e.X, e.Y, enPointMode.Curve, ViewCtrl.CurrentLayer);
                if (oPoint != null)
                {
                    while (!bFound && iCounter < oList.Count)
                    {
                        FieldData.ItemLine oCurve = (FieldData.ItemLine)oList[iCounter];
                        bool bOk = false;
                        // The point under the cursor must be one of this curve's own control
                        // points; the second one counts only when the line type allows it.
                        if (oCurve.CurvePoint.PointId == oPoint.PointId)
                        {
                            bOk = true;
                        }
                        else if (oCurve.LineType.CanCurve2nd && oCurve.CurvePoint2.PointId == oPoint.PointId) {
                            bOk = true;
                        }
                        if (bOk)
                        {
                            MouseState = enMouseState.ItemSelected;
                            oPoint.IsSelected = true;
                            // The drag then moves only this control point.
                            hashPointDelta = new Dictionary<int,FieldPoint>();
                            FieldPoint oDelta = new FieldPoint((float)Math.Round(e.X - oPoint.PointX), (float)Math.Round(e.Y - oPoint.PointY));
                            hashPointDelta.Add(oPoint.PointId, oDelta);
                            UndoPoint oUndo = new UndoPoint();
                            oUndo.Action = enUndoAction.Change;
                            oUndo.Points.Add(oPoint.Copy());
                            oCurrentUndo = oUndo;

                            bFound = true;
                            Logging.WriteToLog("Found Point: " + oPoint.ToString());
                        }
                        iCounter++;
                    }
                }
                else if (!bShiftKey)
                {
                    // No control point under the cursor and no Shift: the selection is cleared, so
                    // SelectMovePoints starts from an empty selection. A control point of some
                    // other curve returns false without clearing.
                    Data.ClearSelected();
                }
            }
            return bFound;
        }

        /// <summary>
        /// Drag-time check for dropping a free ball on a free player. When such a player is under
        /// the cursor, it leaves oFoundPlayer set and the player's point selected.
        /// </summary>
        private void CheckCanAddBall(FieldPoint e)
        {
            if (oFoundPlayer != null)
            {
                // First unselects the player highlighted on the previous move, so the count below
                // again sees only the dragged point.
                oFoundPlayer.ItemPoint.IsSelected = false;
            }
            PointList oPoints = Data.Points.GetPointsByIsSelected(enPointMode.Normal, ViewCtrl.CurrentLayer);
            // Only a drag of exactly one point can carry a ball.
            if (oPoints.Count == 1)
            {
                FieldData.ItemBall oBall = (FieldData.ItemBall)Data.Items.GetItemByTypePoint(enItemType.Ball, oPoints[0]);
                // The ball must have no owner and no incoming association.
                if (oBall != null && oBall.OwnerId == 0)
                {
                    if (oBall.TargetAssociation.Count == 0 && oBall.OwnerId == 0)
                    {
                        bool bOk = false;
                        int iCounter = 0;
                        // Searches every point under the cursor for a player with no source or
                        // target associations.
                        oPoints = Data.Points.GetPointsByXY(e.X, e.Y, enPointMode.Normal, ViewCtrl.CurrentLayer);
                        while (!bOk && iCounter < oPoints.Count)
                        {
                            FieldPoint oPoint = oPoints[iCounter];
                            oFoundPlayer = (FieldData.ItemPlayer)Data.Items.GetItemByTypePoint(enItemType.Player, oPoint);
                            if (oFoundPlayer != null)
                            {
                                if (oFoundPlayer.SourceAssociation.Count == 0 && oFoundPlayer.TargetAssociation.Count == 0)
                                {
                                    bOk = true;
                                    // Selecting the player's point brings the selected count to
                                    // two, which MouseUp requires before attaching.
                                    oPoint.IsSelected = true;
                                }
                                else
                                {
                                    oFoundPlayer = null;
                                }
                            }
                            iCounter++;
                        }
                    }
                    else
                    {
                        oFoundPlayer = null;
                    }
                }
                else
                {
                    oFoundPlayer = null;
                }
            }
        }
    }
}
