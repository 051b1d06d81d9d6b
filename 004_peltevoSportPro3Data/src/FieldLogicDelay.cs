/*
 * Lets the user drag from an existing association, or from a point that has source associations,
 * to another association, and stores a Delay-mode association between the two. MouseDown starts
 * the drag through LineStart while the state is None. MouseMove previews the target with LineEnd
 * without saving, and MouseUp calls LineEnd with saving and returns to None. The fields oStartAss
 * and oPointNewLineEnd carry the drag from start to release and are what OnPaint draws. Saving
 * adds the association to the data, logs it for undo and updates frames, document state and play
 * length.
 */
using System;

namespace peltevo.SportPro3.Data {
    public class FieldLogicDelay : FieldLogicBase {

        /// <summary>
        /// Association the delay starts from; it stays null until LineStart finds one, which keeps
        /// OnPaint from drawing anything.
        /// </summary>
        FieldData.ItemAssociation oStartAss = null;
        /// <summary>
        /// Both are set to the start item's point by LineStart; MouseUp takes them still being
        /// equal as a drag that never moved.
        /// </summary>
        FieldPoint oPointNewLineStart = FieldPoint.Empty;
        FieldPoint oPointNewLineEnd = FieldPoint.Empty;
        /// <summary>
        /// Start item that MouseMove hit-tests, so the preview only changes once the cursor has
        /// left it.
        /// </summary>
        ISelectable oSelectedPoint = FieldPoint.Empty;


        public FieldLogicDelay(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl) {
            this.Info = oInfo;
            this.Data = oData;
            this.CanPaint = true;
            this.ViewCtrl = oCtrl;
        }


        public override bool MouseUp(FieldPoint e) {
            bool b = true;
            switch (MouseState) {
                case enMouseState.None:
                    break;
                case enMouseState.DrawingLine:
                    // While the end still equals the start, the state stays DrawingLine and the
                    // drag simply goes on.
                    if (this.oPointNewLineStart.Equals(this.oPointNewLineEnd)) //No line drawn
                        break;
                    this.LineEnd(this.oPointNewLineEnd, true);
                    MouseState = enMouseState.None;
                    this.Data.Points.ClearSelected();
                    break;
            }
            return b;
        }
        public override bool MouseDown(FieldPoint e) {
            bool b = true;
            switch (this.MouseState) {
                case enMouseState.None:
                    this.LineStart();
                    break;
            }
            return b;
        }
        public override bool MouseMove(FieldPoint e) {
            bool b = true;
            switch (MouseState) {
                case enMouseState.DrawingLine:
                    if (!oSelectedPoint.HitTest(e.X, e.Y)) {
                        this.Data.ClearSelected();
                        this.oPointNewLineEnd = new FieldPoint(e.X, e.Y);
                        this.LineEnd(this.oPointNewLineEnd, false);
                    }
                    b = true;
                    break;
            }
            return b;
        }
        public override void OnPaint(RenderObjectsBase oRender)  {
            // Nothing is drawn until LineStart has set oStartAss, since this is called regardless
            // of MouseState.
            if (this.oStartAss == null)
                return;
            oRender.RenderLineDraw(this.MouseState, this.oStartAss.GetMidPoint(), this.oPointNewLineEnd, this.oStartAss.SourceItem.ItemPoint, null);
        }

        //------------------------------------------------------------------
        public ISelectable GetLineStartAssociation() {
            // Only the current layer's selected item counts. A point qualifies when some
            // association has its source there, and an association only when its mode is Normal,
            // so a delay association cannot start another delay; anything else gives null.
            ISelectable oItem = this.Data.GetByIsSelected(ViewCtrl.CurrentLayer);
            if (oItem == null)
                return null;
            if (oItem.SelectableType == enSelectableType.Point) {
                FieldData.ItemAssociationList oAss = this.Data.Associations.GetSourceItemsByPoint(oItem as FieldPoint);
                if (oAss.Count == 0)
                    oItem = null;
            }
            else {
                if ((oItem as FieldData.ItemAssociation).AssociationMode != enAssociationMode.Normal)
                    oItem = null;
            }
            return oItem;
        }
        public bool LineStart() {
            this.oSelectedPoint = this.GetLineStartAssociation();
            if (this.oSelectedPoint != null) {
                if (this.oSelectedPoint.SelectableType == enSelectableType.Point) {
                    FieldData.ItemAssociationList lst = this.Data.Associations.GetSourceItemsByPoint(this.oSelectedPoint as FieldPoint);
                    // When several associations start at the point, the first one in the list is
                    // used.
                    if (lst.Count > 0)
                        this.oStartAss = lst[0];
                }
                else {
                    this.oStartAss = this.oSelectedPoint as FieldData.ItemAssociation;
                }
                if (this.oStartAss != null) {
                    this.oSelectedPoint.IsSelected = true;
                    this.oPointNewLineStart = this.oSelectedPoint.GetPoint();
                    this.oPointNewLineEnd = this.oSelectedPoint.GetPoint();
                    this.MouseState = enMouseState.DrawingLine;
                }
            }
            return (this.oStartAss != null);
        }
        private bool LineEnd(FieldPoint e, bool bSave) {
            ISelectable oSelected;
            bool b = false;
            FieldData.ItemAssociation oAssEnd = null;
            // The end candidate under the cursor is an association taken directly, or for a point
            // the first association that targets it.
            oSelected = this.Data.GetByXY(e.X, e.Y, enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);
            if (oSelected != null) {
                if (oSelected.SelectableType == enSelectableType.Association) {
                    oAssEnd = oSelected as FieldData.ItemAssociation;
                }
                else {
                    FieldData.ItemAssociationList oListEndAss = this.Data.Associations.GetTargetItemsByPoint(oSelected as FieldPoint);
                    if (oListEndAss.Count > 0)
                        oAssEnd = oListEndAss[0];
                }
            }
            if (oAssEnd != null) {
                // Ending on the association the drag started from gives no end, so a delay never
                // links an association to itself.
                if (oAssEnd.ItemId != this.oStartAss.ItemId) {
                    oAssEnd.IsSelected = true;
                }
                else
                    oAssEnd = null;
            }
            if (oAssEnd != null) {
                if (bSave) {
                    UndoItem oLog = new UndoItem();
                    oLog.Action = enUndoAction.Add;
                    oLog.Item = null;
                    oLog.Point = null;
                    // The delay runs from the start association's source item to the end
                    // association's target item, keeps both association ids and carries no ball.
                    FieldData.ItemAssociation oAss = this.Data.AddAssociation(this.oStartAss.SourceItem, oAssEnd.TargetItem, this.oStartAss.ItemId, oAssEnd.ItemId, (FieldData.ItemBall)null, false, enAssociationMode.Delay);
                    oLog.Associations.Add(oAss);
                    this.Data.RefreshFrames();
                    this.Data.UndoList.Add(oLog);
                    this.ViewCtrl.DocumentDirty();
                    this.ViewCtrl.View_UpdatePlayMaxFrames();
                }
            }
            return b;
        }
    }
}
