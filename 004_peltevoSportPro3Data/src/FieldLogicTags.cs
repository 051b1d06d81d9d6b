/*
 * Lets the user draw a tag line from one player to another on the current layer and store it as a
 * tag association. When no action is running, MouseMove marks the player under the cursor and, if
 * that player can start a tag, switches to DrawingLine. MouseMove then tracks the free end and
 * highlights a valid target, and MouseUp saves the link once the end has left the start point. The
 * four fields hold this drag state, which the mouse handlers share and OnPaint hands to the
 * renderer.
 */
using System;
using System.Diagnostics;

namespace peltevo.SportPro3.Data
{
    public class FieldLogicTags : FieldLogicBase 
    {
        //point of current dragging line start
        private FieldPoint oPointNewLineStart = null;
        //point of current dragging line end
        private FieldPoint oPointNewLineEnd = null;
        //point selected for line start
        private FieldPoint oSelectedPoint = null;
        //item selected for line start
        private FieldData.Item oSelectedItemStart = null;

        public FieldLogicTags(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Data = oData;
            Info = oInfo;
            CanPaint = true;
            ViewCtrl = oCtrl;
        }

        public override bool MouseUp(FieldPoint e)
        {
            bool bReturn = true;

            switch (MouseState)
            {
                case enMouseState.DrawingLine:
                    // Start and end both begin at the same rounded start coordinates, so they stay
                    // equal until MouseMove has moved the end outside the start point; a release
                    // before that saves nothing and leaves the state as DrawingLine.
                    if (!(oPointNewLineStart.Equals(oPointNewLineEnd)))
                    {
                        // Passing true makes LineEnd record the association and an undo entry, but
                        // only if the end lies on a player other than the start player.
                        LineEnd(oPointNewLineEnd, true);
                        MouseState = enMouseState.None;
                        //clear selected points
                        Data.Points.ClearSelected();
                    }
                    break;
            }

            return bReturn;
        }

        public override bool MouseDown(FieldPoint e)
        {
            bool bReturn = true;

            switch (MouseState)
            {
                case enMouseState.None:
                    // From idle, a press tries to start a line from the single selected point; if
                    // that fails the state stays None.
                    LineStart();

                    break;
            }

            return bReturn;
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool bReturn = false;

            switch (MouseState)
            {
                case enMouseState.None:
                    // The point is marked selected before LineStart runs because GetLineStartItem
                    // finds its start by reading the selected points, not the cursor position.
                    oSelectedPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
                    Data.Points.ClearSelected();
                    if (oSelectedPoint != null)
                        oSelectedPoint.IsSelected = true;
                    if ((oSelectedPoint != null) && (LineStart()))
                    {
                        oSelectedPoint.IsSelected = true;
                        bReturn = true;
                    }
                    else
                        Data.Points.ClearSelected();
                    break;
                case enMouseState.DrawingLine:
                    // The free end moves only once the cursor leaves the start point's area, so
                    // small movements over the start keep start and end equal.
                    if (!(oSelectedPoint.InRect(e.X, e.Y)))
                    {
                        Data.Points.ClearSelected();
                        oPointNewLineEnd = new FieldPoint(e.X, e.Y);
                        // With false, LineEnd only highlights a valid target player and saves
                        // nothing.
                        LineEnd(oPointNewLineEnd, false);
                    }
                    bReturn = true;
                    break;
            }

            return bReturn;
        }

        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.RenderLineDraw(MouseState, oPointNewLineStart, oPointNewLineEnd, oSelectedPoint, oSelectedItemStart);
        }

        /// <summary>
        /// Returns the player on the one selected normal point of the current layer, provided that
        /// player has no tag associations yet; two selected points, a point holding no player, or a
        /// player that already has a tag all give null.
        /// </summary>
        public FieldData.Item GetLineStartItem()
        {
            bool bValid = false;
            FieldData.Item oItem = null;            

            PointList oPoints = Data.Points.GetPointsByIsSelected(enPointMode.Normal, ViewCtrl.CurrentLayer);
            if (oPoints.Count == 1)
            {
                FieldPoint oPoint = oPoints[0];
                FieldData.ItemList oItems = Data.Items.GetItemsByPoint(oPoint);
                if (oItems.Count > 0) //start point is ball or source player
                {
                    oItem = oItems.GetItemByType(enItemType.Player);
                    if (oItem != null) //start point is a player
                    {
                        FieldData.ItemAssociationList oAssocs = oItem.TagAssociation;
                        if (oAssocs.Count == 0) //player has no tags assigned yet
                            bValid = true;
                    }
                }
                else
                {
                    bValid = false;
                    Trace.WriteLine("Point has no items.", "Field Logic Tags");
                }
            }

            if (!(bValid))
                oItem = null;

            return oItem;
        }

        public bool LineStart()
        {            
            oSelectedItemStart = GetLineStartItem();
            if (oSelectedItemStart != null)
            {
                oSelectedPoint = oSelectedItemStart.ItemPoint;
                oSelectedPoint.IsSelected = true;
                // Both ends start at the same rounded position, which MouseUp uses to tell a plain
                // click from a finished drag.
                oPointNewLineStart = new FieldPoint((float)Math.Round(oSelectedPoint.PointX), (float)Math.Round(oSelectedPoint.PointY));
                oPointNewLineEnd = new FieldPoint((float)Math.Round(oSelectedPoint.PointX), (float)Math.Round(oSelectedPoint.PointY));
                MouseState = enMouseState.DrawingLine;
            }
         
            return (oSelectedItemStart != null);
        }

        private bool LineEnd(FieldPoint e, bool bSave)
        {
            FieldPoint oEndPoint;
            bool bValid = false;
            FieldData.Item oItemEnd = null;

            // The end must sit on a point of the current layer holding a player other than the
            // start player; that point is then marked selected.
            oEndPoint = Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
            if (oEndPoint != null)
            {
                FieldData.ItemList oItems = Data.Items.GetItemsByPoint(oEndPoint);
                if (oItems.Count > 0)
                {
                    oItemEnd = oItems.GetItemByType(enItemType.Player);
                    if ((oItemEnd != null) && (oItemEnd != oSelectedItemStart))
                    {
                        bValid = true;
                        oEndPoint.IsSelected = true;
                    }
                }
            }
            if (bValid)
            {
                //save
                if (bSave)
                {
                    UndoItem oUndo = new UndoItem();
                    oUndo.Action = enUndoAction.Add;
                    oUndo.Item = null;
                    oUndo.Point = null;

                    // Links start to end as a Tag association with no ball and gives it the first
                    // line type of the Move base type for the field's base line mode; the undo
                    // entry carries only this association.
                    FieldData.ItemAssociation oNewAssoc = Data.AddAssociation(oSelectedItemStart, oItemEnd, (FieldData.ItemBall)null, false, enAssociationMode.Tag);
                    oNewAssoc.TagLineType = Info.LineTypes.GetByBaseType(Data.FieldHeader.Config.BaseLineMode, enBaseLineType.Move)[0];
                    oUndo.Associations.Add(oNewAssoc);
                    Data.UndoList.Add(oUndo);
                }
            }

            return bValid;
        }
    }
}
