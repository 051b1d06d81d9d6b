/*
 * Editing mode for freehand label lines. A line runs from an existing selected label point, or
 * from a new unsaved label at the pointer, to wherever the mouse is released. The DrawingLine
 * state is entered only through LineStart, because MouseDown here just returns true. Mouse moves
 * then track the end point and mouse up saves, adding the label if needed, a line item, a Label
 * association and an undo entry, before the view refreshes play frames and marks the document
 * dirty.
 */
using System.Diagnostics;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Logic of freedraw lint of a footbal field
    /// </summary>
    public class FieldLogicFreeDraw : FieldLogicBase
    {
        #region private members

        private FieldPoint oPointNewLineStart;
        private FieldPoint oPointNewLineEnd;
        private FieldPoint oSelectedPoint;
        private FieldData.Item oSelectedItemStart;
        private FieldData.ItemLine oItemLine;
        private FieldData.ItemBall oBall;

        #endregion

        #region constructors

        /// <summary>
        /// The point and start-item fields are reset to null explicitly. The mouse states stay None
        /// from the parameterless base constructor.
        /// </summary>
        public FieldLogicFreeDraw(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Info = oInfo;
            Data = oData;
            CanPaint = true;
            ViewCtrl = oCtrl;
            oPointNewLineStart = null;
            oPointNewLineEnd = null;
            oSelectedPoint = null;
            oSelectedItemStart = null;
        }

        #endregion

        #region Methods - Mouse reaction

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
                        // The selection is cleared before saving, so the new line point that
                        // SaveLine selects is the only one this path leaves selected.
                        Data.Points.ClearSelected();
                        LineEnd(oPointNewLineEnd, true);
                        // The mode returns to None only when the end differs from the start.
                        // Otherwise it stays in DrawingLine.
                        MouseState = enMouseState.None;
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
            enMouseState iState = MouseState;
            return (bResult);
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool bResult = true;
            enMouseState iState = MouseState;
            switch (iState)
            {
                case enMouseState.None:
                    break;
                case enMouseState.DrawingLine:
                    // oSelectedPoint is set by LineStart. The end follows the pointer once it
                    // leaves that point's rectangle, and the unsaved LineEnd call does no work in
                    // this mode.
                    if (oSelectedPoint.InRect(e.X, e.Y) == false)
                    {
                        Data.Points.ClearSelected();
                        oPointNewLineEnd = new FieldPoint(e.X, e.Y);
                        this.LineEnd(oPointNewLineEnd, false);
                    }
                    bResult = true;
                    break;
                default:
                    break;
            }
            return (bResult);
        }

        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.RenderLineDraw(this.MouseState, this.oPointNewLineStart, this.oPointNewLineEnd, this.oSelectedPoint, this.oSelectedItemStart);
        }

        /// <summary>
        /// No condition is checked here; it always reports true.
        /// </summary>
        public bool CanStartLine()
        {
            return (true);
        }


        /// <summary>
        /// Looks at selected label points and label associations on the current layer. With exactly
        /// one, it returns the first item at that selectable's point, of any type. Otherwise it
        /// returns null.
        /// </summary>
        public FieldData.Item GetLineStartItem()
        {
            bool bResult = false;
            FieldData.Item oSelectedItem = null;
            SelectableList oSelected = Data.GetAllByIsSelected(enPointMode.Label, enAssociationMode.Label, ViewCtrl.CurrentLayer);
            if (oSelected.Count == 1)
            {
                FieldPoint oPoint = oSelected[0].GetPoint();
                FieldData.ItemList oItems = Data.Items.GetItemsByPoint(oPoint);
                if (oItems.Count > 0)
                {
                    int nCount = oItems.Count;
                    oSelectedItem = oItems[0];
                    bResult = true;
                }
                else
                {
                    bResult = false;
                    // A selected point with no items is traced and treated as no start item.
                    Trace.WriteLine("Point has no items.", "Field Logic Draw");
                }
            }
            if (bResult == false)
            {
                oSelectedItem = null;
            }
            return (oSelectedItem);
        }

        /// <summary>
        /// With no selected label item, a placeholder ItemLabel is built in memory at the pointer,
        /// with ItemId -1 and the first label image. It is added to the data only when the line is
        /// saved. The method always returns true.
        /// </summary>
        public bool LineStart(FieldPoint e)
        {
            oSelectedItemStart = GetLineStartItem();
            if (oSelectedItemStart != null)
            {
                oSelectedPoint = oSelectedItemStart.ItemPoint;
                oSelectedPoint.IsSelected = true;
            }
            else
            {
                oSelectedItemStart = new FieldData.ItemLabel();
                oSelectedItemStart.Name = "";
                oSelectedItemStart.ItemId = -1;
                oSelectedItemStart.ImageId = this.Data.Images.GetByType(enItemType.Label)[0].Id;
                oSelectedPoint = new FieldPoint(e.X, e.Y);
            }
            // Start and end are separate FieldPoint objects at the same unrounded coordinates, so
            // MouseUp does not save until a move replaces the end.
            oPointNewLineStart = new FieldPoint(oSelectedPoint.PointX, oSelectedPoint.PointY);
            oPointNewLineEnd = new FieldPoint(oSelectedPoint.PointX, oSelectedPoint.PointY);
            MouseState = enMouseState.DrawingLine;
            return (true);
        }

        private bool LineEnd(FieldPoint e, bool bSave)
        {
            // Preview calls, where bSave is false, do nothing and report false. Only a save
            // reaches SaveLine.
            bool bResult = false;
            if (bSave)
            {
                bResult = SaveLine(e);
            }
            return (bResult);
        }

        private bool SaveLine(FieldPoint e)
        {
            bool bResult = true;
            // ItemId -1 marks the placeholder from LineStart. It is replaced by a real label added
            // at its point on the current layer.
            if (oSelectedItemStart.ItemId == -1)
            {
                oSelectedItemStart = this.Data.AddItem(enItemType.Label, "", oSelectedItemStart.ImageId, oSelectedPoint.X, oSelectedPoint.Y, ViewCtrl.CurrentLayer);
            }
            UndoItem oUndoItem = new UndoItem();
            oUndoItem.Action = enUndoAction.Add;

            // The line item sits at the release point and takes the first line image's style and
            // defaults.
            oItemLine = (FieldData.ItemLine)this.Data.AddItem(enItemType.Line, "Line", -1, e.X, e.Y, ViewCtrl.CurrentLayer);
            oItemLine.LineStyleId = this.Data.Images.GetFirstOfType(enItemType.Line).Id;
            oItemLine.SetDefaults(this.Data.Images.GetFirstOfType(enItemType.Line).Defaults);

            oUndoItem.Item = oItemLine;
            oUndoItem.Point = oItemLine.ItemPoint;
            // The association links the start label to the new line and is recorded with the line
            // and its point in one undo entry.
            FieldData.ItemAssociation oNewAssociation = this.Data.AddAssociation(oSelectedItemStart, oItemLine, oBall, false, enAssociationMode.Label);
            oUndoItem.Associations.Add(oNewAssociation);
            // When the start item is itself a label line, the new line copies its style id, style,
            // width and both arrowheads, so the continuation matches the line it starts from.
            if (oSelectedItemStart.IsBaseLineType(enBaseLineType.LabelLine))
            {
                oItemLine.LineStyleId = ((FieldData.ItemLine)oSelectedItemStart).LineStyleId;
                oItemLine.SetStyle(this.Data.Images.GetById(oItemLine.LineStyleId).Defaults);
                oItemLine.LineWidth = ((FieldData.ItemLine)oSelectedItemStart).LineWidth;
                oItemLine.ArrowHeadEnd = ((FieldData.ItemLine)oSelectedItemStart).ArrowHeadEnd;
                oItemLine.ArrowHeadStart = ((FieldData.ItemLine)oSelectedItemStart).ArrowHeadStart;
            }
            this.Data.UndoList.Add(oUndoItem);
            // The view is told to recount the play's frames and mark the document as changed after
            // every saved line.
            this.ViewCtrl.View_UpdatePlayMaxFrames();
            this.ViewCtrl.DocumentDirty();
            oItemLine.ItemPoint.IsSelected = true;
            return (bResult);
        }

        #endregion
    }
}
