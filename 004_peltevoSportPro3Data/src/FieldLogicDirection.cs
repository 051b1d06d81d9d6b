/*
 * Editing mode for drawing direction links from a player, marker or line to another item or to
 * empty ground. Hovering over a point with no button state pending starts a line when the item
 * there has no direction yet. Moving then updates the end point and previews the target, and
 * releasing at a different position saves a Direction association with an undo entry. OnPaint
 * hands the start, end, hovered point and start item to the renderer to draw the line in progress.
 */
namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Logic of direction lines of a footbal field
    /// </summary>
    public class FieldLogicDirection : FieldLogicBase
    {
        #region private members

        /// <summary>
        /// Start and end hold integer-rounded coordinates of the start item's point while drawing.
        /// The end is replaced as the pointer moves.
        /// </summary>
        private FieldPoint oPointNewLineStart;
        private FieldPoint oPointNewLineEnd;
        /// <summary>
        /// Holds the hovered point, then the start item's point once LineStart succeeds.
        /// </summary>
        private FieldPoint oSelectedPoint;
        private FieldData.Item oSelectedItemStart;

        #endregion

        #region constructors

        /// <summary>
        /// The mouse states are left at None by the parameterless base constructor.
        /// </summary>
        public FieldLogicDirection(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Data = oData;
            Info = oInfo;
            CanPaint = true;
            ViewCtrl = oCtrl;
        }

        #endregion

        #region Methods - Mouse reaction

        /// <summary>
        /// The line is saved only when the end point does not equal the start. A release without
        /// movement leaves the mode in DrawingLine.
        /// </summary>
        public override bool MouseUp(FieldPoint e)
        {
            bool bResult = true;
            enMouseState iState = MouseState;
            switch (iState)
            {
                case enMouseState.None:
                    break;
                case enMouseState.DrawingLine:
                    if (oPointNewLineStart.Equals(oPointNewLineEnd) == false)
                    {
                        // LineEnd saves the link, then the mode returns to None and the selection
                        // is cleared, whether or not LineEnd accepted the target.
                        LineEnd(oPointNewLineEnd, true);
                        MouseState = enMouseState.None;
                        this.Data.Points.ClearSelected();
                    }
                    break;
                default:
                    break;
            }
            return (bResult);
        }

        public override bool MouseDown(FieldPoint e)
        {
            bool bResult = true;
            enMouseState iState = this.MouseState;
            switch (iState)
            {
                case enMouseState.None:
                    // A press with no line pending tries to start one from the currently selected
                    // point.
                    LineStart();
                    break;
                default:
                    break;
            }
            return (bResult);
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool bResult = false;
            enMouseState iState = MouseState;
            switch (iState)
            {
                case enMouseState.None:
                    // With no line pending, the point under the pointer becomes the only selected
                    // point, and a line start is tried from it right away.
                    oSelectedPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
                    this.Data.Points.ClearSelected();
                    if (oSelectedPoint != null)
                    {
                        oSelectedPoint.IsSelected = true;
                        // LineStart reads the selected points, so this point must be selected
                        // first for a start item to be found.
                        if (LineStart())
                        {
                            oSelectedPoint.IsSelected = true;
                            bResult = true;
                        }
                    }
                    break;
                case enMouseState.DrawingLine:
                    // While the pointer stays within the start point's rectangle nothing changes.
                    // Once it leaves, the end follows the pointer and LineEnd runs without saving,
                    // only to highlight a valid target.
                    if (oSelectedPoint.InRect(e.X, e.Y) == false)
                    {
                        Data.Points.ClearSelected();
                        oPointNewLineEnd = new FieldPoint(e.X, e.Y);
                        this.LineEnd(oPointNewLineEnd, false);
                    }
                    bResult = true;
                    break;
            }
            return (bResult);
        }

        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.RenderLineDraw(this.MouseState, this.oPointNewLineStart, this.oPointNewLineEnd, this.oSelectedPoint, this.oSelectedItemStart);
        }

        /// <summary>
        /// Needs exactly one selected normal point on the current layer. Among that point's items
        /// it prefers a player, then a marker, then a line. It returns the chosen item only if its
        /// DirectionAssociation list is empty, and null in every other case.
        /// </summary>
        public FieldData.Item GetLineStartItem()
        {
            bool bResult = false;
            FieldData.Item oMovability = null;
            PointList oSelected = Data.Points.GetPointsByIsSelected(enPointMode.Normal, ViewCtrl.CurrentLayer);
            if (oSelected.Count == 1)
            {
                FieldPoint oPoint = oSelected[0];
                FieldData.ItemList oItems = Data.Items.GetItemsByPoint(oPoint);
                if (oItems.Count > 0)
                {
                    oMovability = oItems.GetItemByType(enItemType.Player);
                    if (oMovability == null)
                    {
                        oMovability = oItems.GetItemByType(enItemType.Marker);
                    }
                    if (oMovability == null)
                    {
                        oMovability = oItems.GetItemByType(enItemType.Line);
                    }
                    if (oMovability != null)
                    {
                        FieldData.ItemAssociationList oDirections = oMovability.DirectionAssociation;
                        if (oDirections.Count == 0)
                        {
                            bResult = true;
                        }
                    }
                }
                else
                {
                    bResult = false;
                    // A selected point with no items is traced and treated as no start item.
                    System.Diagnostics.Trace.WriteLine("Point has no items.", "Field Logic Directions");
                }
            }
            if (bResult == false)
            {
                oMovability = null;
            }
            return (oMovability);
        }

        public bool LineStart()
        {
            oSelectedItemStart = GetLineStartItem();
            if (oSelectedItemStart != null)
            {
                oSelectedPoint = oSelectedItemStart.ItemPoint;
                oSelectedPoint.IsSelected = true;
                // Start and end both begin at the item's point rounded to integers. They compare
                // equal until a move sets a new end.
                oPointNewLineStart = new FieldPoint((int)System.Math.Round(oSelectedPoint.PointX), (int)System.Math.Round(oSelectedPoint.PointY));
                oPointNewLineEnd = new FieldPoint((int)System.Math.Round(oSelectedPoint.PointX), (int)System.Math.Round(oSelectedPoint.PointY));
                MouseState = enMouseState.DrawingLine;
            }
            return (oSelectedItemStart != null);
        }

        /// <summary>
        /// The target priority is player, then marker, line and zone. A point with none of these,
        /// or whose chosen item is the start item itself, is rejected. A release over empty ground
        /// is always accepted.
        /// </summary>
        private bool LineEnd(FieldPoint e, bool bSave)
        {
            FieldPoint oPoint;
            bool bResult = false;
            FieldData.Item oNewItem = null;
            oPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
            if (oPoint != null)
            {
                FieldData.ItemList oItemList = this.Data.Items.GetItemsByPoint(oPoint);
                if (oItemList.Count > 0)
                {
                    oNewItem = oItemList.GetItemByType(enItemType.Player);
                    if (oNewItem == null)
                    {
                        oNewItem = oItemList.GetItemByType(enItemType.Marker);
                    }
                    if (oNewItem == null)
                    {
                        oNewItem = oItemList.GetItemByType(enItemType.Line);
                    }
                    if (oNewItem == null)
                    {
                        oNewItem = oItemList.GetItemByType(enItemType.Zone);
                    }
                    if (oNewItem != null)
                    {
                        // Linking an item to itself is rejected, so the target point is not
                        // highlighted.
                        if (oNewItem != oSelectedItemStart)
                        {
                            bResult = true;
                            oPoint.IsSelected = true;
                        }
                    }
                }
            }
            else // no point at the destination: a marker is added there
            {
                bResult = true;
                if (bSave)
                {
                    // The new marker has image id -1 and is placed at the release point on the
                    // current layer.
                    oNewItem = this.Data.AddItem(enItemType.Marker, "Direction Marker", -1, e.X, e.Y, ViewCtrl.CurrentLayer);
                }
            }
            if (bResult)
            {
                if (bSave)
                {
                    UndoItem oUndoItem = new UndoItem();
                    oUndoItem.Action = enUndoAction.Add;
                    // The undo entry holds only the new association, with Item and Point left
                    // null.
                    oUndoItem.Item = null;
                    oUndoItem.Point = null;

                    FieldData.ItemAssociation oNewAssociation = this.Data.AddAssociation(oSelectedItemStart, oNewItem, (FieldData.ItemBall)null, false, enAssociationMode.Direction);
                    // The line type is the first Move type for the config's BaseLineMode. Because
                    // it indexes [0], at least one such type must exist.
                    oNewAssociation.TagLineType = Info.LineTypes.GetByBaseType(this.Data.FieldHeader.Config.BaseLineMode, enBaseLineType.Move)[0];
                    // The direction mode is chosen through the view controller's menu at the
                    // release point, with None passed as the starting choice.
                    oNewAssociation.DirectionMode = ViewCtrl.Menu_SelectDirectionLine(e, enDirectionMode.None);
                    oUndoItem.Associations.Add(oNewAssociation);
                    this.Data.UndoList.Add(oUndoItem);
                }
            }
            return (bResult);
        }
        #endregion
    }
}
