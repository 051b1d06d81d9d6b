/*
 * Turns a mouse drag on the field into a new line item and the associations that tie it to
 * players, balls and other lines. GetLineStartItem and the LineStart* checks pick a start item
 * from the single selected point and switch the state to DrawingLine. Each MouseMove then runs
 * LineEnd without saving to find and mark an acceptable end, and MouseUp runs it again with
 * saving. LineEnd tries the items at the cursor through LineWithEnd and the LineEnd* checks,
 * falling back to LineNoEnd for a free end; these checks leave the base line type, the ball and a
 * second association in fields that SaveLine reads. SaveLine asks for the line type, adds the
 * line, any hidden receive line and the associations, and logs all of it in one undo entry.
 */
using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    public class FieldLogicDraw : FieldLogicBase
    {

        /// <summary>
        /// Start and end of the dragged line, built as new points from the start item's
        /// coordinates; MouseUp compares them to detect a drag that never moved.
        /// </summary>
        FieldPoint oPointNewLineStart = null;
        FieldPoint oPointNewLineEnd = null;
        /// <summary>
        /// Point of the start item; MouseMove only moves the end once the cursor leaves its
        /// rectangle.
        /// </summary>
        FieldPoint oSelectedPoint = null;
        /// <summary>
        /// Item the new line is drawn from; LineStart sets it and every end check and SaveLine read
        /// it.
        /// </summary>
        FieldData.Item oSelectedItemStart = null;


        /// <summary>
        /// The next four fields hold the end checks' results: the line SaveLine creates, the ball
        /// the new line carries, the base type offered in the type dialog, and the association the
        /// line is tied to at its end. LineEnd clears three of them first.
        /// </summary>
        FieldData.ItemLine oItemLine = null;
        FieldData.ItemBall oBall = null;
        enBaseLineType iBaseLineType;
        FieldData.ItemAssociation o2ndAssociation = null;

        public FieldLogicDraw(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl) {
            this.Info = oInfo;
            this.Data = oData;
            this.CanPaint = true;
            this.ViewCtrl = oCtrl;
        }

        //------------------------------------------------------------------
        public override bool MouseUp(FieldPoint e) {
            bool b = true;
            switch (MouseState) {
                case enMouseState.None:
                    break;
                case enMouseState.DrawingLine:
                    if (this.oPointNewLineStart.Equals(this.oPointNewLineEnd)) //No line drawn
                        break;
                    // The selection is cleared first, so only the points that LineEnd and SaveLine
                    // select stay marked.
                    this.Data.Points.ClearSelected();
                    LineEnd(this.oPointNewLineEnd, true);
                    this.MouseState = enMouseState.None;

                    break;
            }
            return b;
        }
        public override bool MouseDown(FieldPoint e) {
            bool b = true;
            switch (this.MouseState)  {
                case enMouseState.None:
                    this.LineStart();
                    break;
            }
            return b;
        }
        public override bool MouseMove(FieldPoint e) {
            bool b = true;
            switch (MouseState) {
                case enMouseState.None:
                    // With no drag running, hovering selects the point under the cursor and
                    // LineStart is tried at once; when it accepts, the state becomes DrawingLine
                    // before any button is pressed.
                    this.oSelectedPoint = this.Data.Points.GetPointByXY(e.X, e.Y, ViewCtrl.CurrentLayer);
                    this.Data.Points.ClearSelected();
                    if (this.oSelectedPoint != null) {
                        this.oSelectedPoint.IsSelected = true;
                        if (this.LineStart()) {
                            oSelectedPoint.IsSelected = true;
                        }
                        b = true;
                    }
                    break;
                case enMouseState.DrawingLine:
                    if (!oSelectedPoint.InRect(e.X, e.Y)) {
                        this.Data.Points.ClearSelected();
                        this.oPointNewLineEnd = new FieldPoint(e.X, e.Y);
                        LineEnd(this.oPointNewLineEnd, false);
                    }
                    b = true;
                    break;
            }
            return b;
        }
        public override void OnPaint(RenderObjectsBase oRender) {
            oRender.RenderLineDraw(this.MouseState, this.oPointNewLineStart, this.oPointNewLineEnd, this.oSelectedPoint, this.oSelectedItemStart);
        }

        //------------------------------------------------------------------
        public FieldData.Item GetLineStartItem() {
            bool bFound = false;
            FieldData.Item oItem = null;
            // Exactly one selected normal point or association in the current layer is needed;
            // zero or several selected give null.
            SelectableList selectedAll = this.Data.GetAllByIsSelected(
                enPointMode.Normal, 
                enAssociationMode.Normal,
                this.ViewCtrl.CurrentLayer
                );
            if (selectedAll.Count == 1) {
                FieldPoint oPoint = selectedAll[0].GetPoint();
                FieldData.ItemList olst = this.Data.Items.GetItemsByPoint(oPoint);
                if (olst.Count > 0) {
                    // Items at the point are tried from last to first, and the first one whose
                    // type check accepts is returned; types other than ball, line and player are
                    // passed over.
                    for (int i = olst.Count - 1; !bFound && i >= 0; i--) {
                        oItem = olst[i];
                        switch (oItem.ItemType) {
                            case enItemType.Ball:
                                bFound = LineStartBall(oItem as FieldData.ItemBall);
                                break;
                            case enItemType.Line:
                                bFound = LineStartLine(oItem as FieldData.ItemLine);
                                break;
                            case enItemType.Player:
                                bFound = LineStartPlayer(oItem as FieldData.ItemPlayer);
                                break;
                        }
                    }
                } else {
                    bFound = false;
                    System.Diagnostics.Trace.WriteLine("Point has no items.", "Field Logic Draw");
                }
            }
            if (!bFound) {
                oItem = null;
            }
            return oItem;
        }

        public bool LineStart() {
            this.oSelectedItemStart = this.GetLineStartItem();
            if (this.oSelectedItemStart != null) {
                this.oSelectedPoint = this.oSelectedItemStart.ItemPoint;
                this.oSelectedPoint.IsSelected = true;
                // The start and end are new FieldPoint objects, so dragging the end does not move
                // the item's own point.
                this.oPointNewLineStart = new FieldPoint(this.oSelectedPoint.PointX, this.oSelectedPoint.PointY);
                this.oPointNewLineEnd = new FieldPoint(this.oSelectedPoint.PointX, this.oSelectedPoint.PointY);
                this.MouseState = enMouseState.DrawingLine;
            }
            return (this.oSelectedItemStart != null);
        }

        private bool LineStartBall(FieldData.ItemBall oItem) {
            bool bOk = false;
            // A ball qualifies only when exactly one association targets it and none start from
            // it; with one outgoing association bOk stays false whatever item it leads to.
            FieldData.ItemAssociationList AssList = oItem.TargetAssociation;
            if (AssList.Count == 1) {
                AssList = oItem.SourceAssociation;
                switch (AssList.Count) {
                    case 0:
                        bOk = true;
                        break;
                    case 1:
                        FieldData.Item oLineStart = AssList[0].TargetItem;
                        if (oLineStart.ItemType == enItemType.Line) {
                            bOk = false;
                        }
                        break;
                }
            } else {
                bOk = false;
            }
            return bOk;
        }

        private bool LineStartPlayer(FieldData.ItemPlayer oItem) {
            bool bOk = false;
            // A player can start a line when nothing starts from it, or when its one outgoing
            // association goes to a ball whose first outgoing target is not a MoveWithBall line.
            // Example: player → ball → Hit line qualifies; player → ball → MoveWithBall line does
            // not.
            FieldData.ItemAssociationList AssList = oItem.SourceAssociation;
            if (AssList.Count == 0) { //No Lines
                bOk = true;
            } else if (AssList.Count == 1) {
                
                if (AssList[0].TargetItem.ItemType == enItemType.Ball) {
                    if (AssList[0].TargetItem.SourceAssociation.Count > 0 && !AssList[0].TargetItem.SourceAssociation[0].TargetItem.IsBaseLineType(enBaseLineType.MoveWithBall)) {
                        bOk = true;
                    }
                } else {
                    bOk = false; //No Player to Player
                }
            } else {
                bOk = false; //Only One! {0}
            }
            return bOk;
        }
        private bool LineStartLine(FieldData.ItemLine oItem) {
            bool bOk = false;
            FieldData.ItemAssociationList oAssList = oItem.SourceAssociation;
            // Hit lines and any other base type never qualify as a start.
            switch (oItem.LineType.BaseType) {
                case enBaseLineType.Move:
                    if (oAssList.Count == 0) { //No Lines
                        bOk = true;
                    } else if (oAssList.Count == 1) {
                        FieldData.ItemAssociation oAss = oAssList[0];
                        FieldData.Item itemTmpTarget = oAss.TargetItem;
                        // A Move line that already has one association only qualifies through a
                        // ball: Move → ball → Hit, where the ball has exactly one outgoing
                        // association.
                        if (itemTmpTarget.ItemType == enItemType.Ball) {
                            FieldData.ItemAssociationList oBallTargets = itemTmpTarget.SourceAssociation;
                            if (oBallTargets.Count == 1) {
                                FieldData.ItemAssociation oTargetAssoc = oBallTargets[0];
                                FieldData.Item oTargetT = oTargetAssoc.TargetItem;
                                if (oTargetT.IsBaseLineType(enBaseLineType.Hit)) {
                                    bOk = true;
                                }
                            }
                        } else {
                            bOk = false; //No Player to Player
                        }
                    } else {
                        bOk = false; //Only One! {0}
                    }
                    break;
                case enBaseLineType.MoveWithBall: //No Lines
                    if (oAssList.Count == 0) {
                        bOk = true;
                    } else if (oAssList.Count == 1) {
                        FieldData.Item itemTmp = oAssList[0].TargetItem;
                        if (itemTmp.IsBaseLineType(enBaseLineType.Hit)) {
                            bOk = true;
                        }
                    } else {
                        bOk = false; //Only One! {0}
                    }
                    break;
                case enBaseLineType.ReceiveBall:
                    if (oAssList.Count == 0) { //No Lines
                        bOk = true;
                    } else if (oAssList[oAssList.Count - 1].TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
                        bOk = true;
                    } else {
                        bOk = false; //Only Move Behind! {0}
                    }

                    break;
                case enBaseLineType.Hit:

                    break;
            }
            return bOk;
        }

        private bool LineEnd(FieldPoint e, bool bSave) {
            FieldPoint oPoint = null;
            bool bOk = false;
            // Clearing these keeps results from an earlier preview out of this pass.
            this.oItemLine = null;
            this.oBall = null;
            this.o2ndAssociation = null;
            PointList pnt = this.Data.Points.GetAllPointByXY(e.X, e.Y, enPointMode.Normal, ViewCtrl.CurrentLayer);
            if (pnt.Count > 0) {
                // Points at the cursor are tried in order, and the first one with an item that
                // accepts the line becomes the end.
                for (int i = 0; !bOk && i < pnt.Count; i++) {
                    oPoint = pnt[i];
                    bOk = LineWithEnd(oPoint);
                }
            }
            if (!bOk) {
                // With no accepting end the line gets a free end, and oPoint is dropped so that
                // SaveLine places the line at the cursor.
                bOk = LineNoEnd();
                if (bOk) {
                    oPoint = null;
                }
            }
            if (oPoint != null) {
                if (bOk) {
                    oPoint.IsSelected = true; //RED Mark
                }
            }
            if (bOk) {
                if (bSave) {
                    bOk = this.SaveLine(e, oPoint);
                }
            }
            return bOk;
        }


        private bool SaveLine(FieldPoint e, FieldPoint oPoint) {
            bool bOk = true;
            UndoItem oLog = new UndoItem();
            oLog.Action = enUndoAction.Add;

            LineTypeInfo oLineType = null;
            if (oPoint != null) { // Ende der Linie benötigt -> LineTypeDlg als MODAL mit L/P/B
                // With an end point the dialog is limited to the single base type the end check
                // found; the third argument is true unless that type is Hit.
                oLineType = this.ViewCtrl.ShowLineTypeSelectionForm(e, new List<enBaseLineType>{ this.iBaseLineType }, (this.iBaseLineType != enBaseLineType.Hit));
            } else {
                oLineType = this.ViewCtrl.ShowLineTypeSelectionForm(e, this.iBaseLineType);
            }
            if (oLineType != null) { //Line Type by UserDialg
                // Choosing MoveWithBall drops the end point and the second association, so the
                // line is saved free-standing at the cursor.
                if (oLineType.BaseType == enBaseLineType.MoveWithBall) {
                    oPoint = null;
                    this.o2ndAssociation = null;
                }
                LineTypeInfo oLineTypeR = null;
                // When the end is a Move line, a ReceiveBall type for converting it is asked for
                // as well; a null answer returns before any item or undo entry exists.
                if (this.o2ndAssociation != null && this.o2ndAssociation.TargetItem.ItemType == enItemType.Line
                    && ((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineType.BaseType == enBaseLineType.Move) {
                    oLineTypeR = this.ViewCtrl.ShowLineTypeSelectionForm(e, enBaseLineType.ReceiveBall);
                    if (oLineTypeR == null) {
                        return false;
                    }
                }
                if (oPoint == null) {
                    // A free end adds a new point at the cursor in the current layer, so the undo
                    // entry records that point too; an existing end point is reused and Point
                    // stays null.
                    this.oItemLine = (FieldData.ItemLine)this.Data.AddItem(enItemType.Line, "Line", oLineType.Id, e.X, e.Y, ViewCtrl.CurrentLayer);
                    oLog.Item = this.oItemLine;
                    oLog.Point = this.oItemLine.ItemPoint;
                } else {
                    this.oItemLine = (FieldData.ItemLine)this.Data.AddItem(enItemType.Line, "Line", oLineType.Id, oPoint);
                    oLog.Item = this.oItemLine;
                    oLog.Point = null;
                }

                oItemLine.PassReceiveMode = (enPassReceiveMode)ViewCtrl.Document.SportCtrl.Info.RecevieModeDefault;
                oItemLine.LineLevel = 1;
                // The line belongs to the start item's owner and sits one level above the owner's
                // last traced line. Example: a last trace target at level 2 gives level 3; with no
                // trace the level stays 1.
                oItemLine.Owner = this.oSelectedItemStart.Owner;
                if (this.oSelectedItemStart.Owner.TraceAssociation.Count > 0) {
                    FieldData.ItemAssociation oTraceLast = this.oSelectedItemStart.Owner.TraceAssociation.GetLast();
                    this.oItemLine.LineLevel = oTraceLast.TargetItem.LineLevel + 1;
                }
                if (this.o2ndAssociation != null) {
                    FieldData.ItemLine oItemLineTmp = null;
                    switch (this.o2ndAssociation.TargetItem.ItemType) {
                        case enItemType.Line: //LineTarget
                            switch (((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineType.BaseType) {
                                // A Hit end and the new line both take the higher of their two
                                // levels; e.g. a Hit line at 4 and a new line at 3 both end up at
                                // 4.
                                case enBaseLineType.Hit:
                                    if (((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineLevel < this.oItemLine.LineLevel) {
                                        ((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineLevel = this.oItemLine.LineLevel;
                                    } else {
                                        this.oItemLine.LineLevel = ((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineLevel;
                                    }
                                    break;
                                case enBaseLineType.Move:
                                    //LineType convert to Receive, Player and Ball must be bewteen
                                    if (oLineTypeR != null) { //Line Type by UserDialg
                                        // The old type and the line's id go into the undo entry
                                        // before the Move line becomes the chosen receive type and
                                        // takes over the ball.
                                        oLog.LineType = ((FieldData.ItemLine)o2ndAssociation.TargetItem).LineType.Copy(); //Alten Typ speichern!
                                        oLog.ConvertedLineId = o2ndAssociation.TargetItem.ItemId;
                                        ((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineType = oLineTypeR;
                                        this.o2ndAssociation.Ball = this.oBall;
                                        if (((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineLevel < this.oItemLine.LineLevel) {
                                            ((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineLevel = this.oItemLine.LineLevel;
                                        } else {
                                            this.oItemLine.LineLevel = ((FieldData.ItemLine)this.o2ndAssociation.TargetItem).LineLevel;
                                        }
                                    } else {
                                        // Cancelling the receive dialog aborts the save before the
                                        // line item is added.
                                        bOk = false;
                                    }
                                    break;
                                case enBaseLineType.MoveWithBall:
                                case enBaseLineType.ReceiveBall:
                                    // A MoveWithBall or ReceiveBall end gets a hidden ReceiveBall
                                    // line, using the first such type for the field's base line
                                    // mode, added at its point. Both lines end at the higher of
                                    // the end line's level plus one and the new line's level: end
                                    // at 2 and new line at 1 give 3 for both. The second
                                    // association is then replaced by a new one from the end line
                                    // to the hidden line.
                                    oItemLineTmp = (FieldData.ItemLine) this.Data.AddItem(
                                        enItemType.Line,
                                        "Line",
                                        this.Info.LineTypes.GetByBaseType(this.Data.FieldHeader.Config.BaseLineMode, enBaseLineType.ReceiveBall)[0].Id,
                                        this.o2ndAssociation.TargetItem.ItemPoint);
                                    oItemLineTmp.PassReceiveMode = (enPassReceiveMode)ViewCtrl.Document.SportCtrl.Info.RecevieModeDefault;

                                    oItemLineTmp.Owner = this.o2ndAssociation.TargetItem.Owner;
                                    oItemLineTmp.LineLevel = this.o2ndAssociation.TargetItem.LineLevel+1;
                                    if (oItemLineTmp.LineLevel < this.oItemLine.LineLevel) {
                                        oItemLineTmp.LineLevel = this.oItemLine.LineLevel;
                                    } else {
                                        this.oItemLine.LineLevel = oItemLineTmp.LineLevel;
                                    }
                                    oItemLineTmp.Hidden = true;

                                    oLog.ReceiveItem = oItemLineTmp;
                                    this.o2ndAssociation = this.Data.AddAssociation(
                                            this.o2ndAssociation.TargetItem,
                                            oItemLineTmp,
                                            this.oBall,
                                            false,
                                            enAssociationMode.Normal);
                                    oLog.Associations.Add(this.o2ndAssociation);
                                    break;
                            }
                            break;
                        case enItemType.Player:
                            // A player end, reached through the placeholder from LineEndPlayer,
                            // gets a hidden ReceiveBall line owned by that player, added at its
                            // point at the new line's level; the placeholder is replaced by a real
                            // association from the player to that line.
                            oItemLineTmp = (FieldData.ItemLine) this.Data.AddItem(
                                enItemType.Line,
                                "Line",
                                this.Info.LineTypes.GetByBaseType(this.Data.FieldHeader.Config.BaseLineMode, enBaseLineType.ReceiveBall)[0].Id,
                                this.o2ndAssociation.TargetItem.ItemPoint);
                            oItemLineTmp.PassReceiveMode = (enPassReceiveMode)ViewCtrl.Document.SportCtrl.Info.RecevieModeDefault;

                            oItemLineTmp.Owner = this.o2ndAssociation.TargetItem;
                            oItemLineTmp.Hidden = true;
                            oItemLineTmp.LineLevel = this.oItemLine.LineLevel;
                            oLog.ReceiveItem = oItemLineTmp;
                            this.o2ndAssociation = this.Data.AddAssociation(
                                    this.o2ndAssociation.TargetItem,
                                    oItemLineTmp,
                                    this.oBall,
                                    false,
                                    enAssociationMode.Normal);
                            oLog.Associations.Add(this.o2ndAssociation);
                            break;
                    }
                }
                // A ball end has no case in the switch above, so its placeholder reaches this
                // block unchanged.
                if (bOk) {
                    // The main association links the start item to the new line and carries the
                    // ball the end checks found.
                    FieldData.ItemAssociation oAss = this.Data.AddAssociation(this.oSelectedItemStart, this.oItemLine, this.oBall, false, enAssociationMode.Normal);
                    oLog.Associations.Add(oAss);
                    if (this.o2ndAssociation != null) {
                        // A line or player end is cross-linked through RefAssociation in both
                        // directions; a ball end instead gets an association from the new line to
                        // the ball, with the fourth argument true, and the ball takes the line's
                        // owner.
                        if (this.o2ndAssociation.TargetItem.ItemType != enItemType.Ball) {
                            oAss.RefAssociation = this.o2ndAssociation;
                            this.o2ndAssociation.RefAssociation = oAss;
                        } else {
                            //2ndAssociation to Ball
                            oLog.Associations.Add(this.Data.AddAssociation(this.oItemLine, o2ndAssociation.TargetItem, this.oBall, true, enAssociationMode.Normal));
                            o2ndAssociation.TargetItem.Owner = this.oItemLine.Owner;
                        }
                        o2ndAssociation.SetLineFrames();
                    }
                    // Distances are set for the main association and its linked one before their
                    // frames are set, and the document frames are refreshed before the play length
                    // is updated.
                    this.Data.SetLineDistance(oAss);
                    if (oAss.RefAssociation != null) {
                        this.Data.SetLineDistance(oAss.RefAssociation);
                        oAss.RefAssociation.SetLineFrames();
                    }
                    oAss.SetLineFrames();
                    this.Data.UndoList.Add(oLog);
                    this.Data.RefreshFrames();
                    this.ViewCtrl.View_UpdatePlayMaxFrames();
                    this.ViewCtrl.DocumentDirty();
                    this.oItemLine.ItemPoint.IsSelected = true;
                }
            } else {
                bOk = false;
            }
            return bOk;
        }

        private bool LineNoEnd() {
            bool bOk = false;
            bool bBall = false;
            // Decides whether a free-ended line carries the ball, giving Hit, or not, giving Move.
            FieldData.ItemAssociationList oAssList = this.oSelectedItemStart.SourceAssociation;
            switch (this.oSelectedItemStart.ItemType) {
                case enItemType.Ball:
                    // A ball with nothing leading away from it is itself the ball the line
                    // carries.
                    if (oAssList.Count == 0) {
                        bBall = true;
                        this.oBall = (FieldData.ItemBall)this.oSelectedItemStart;
                    } else {
                        bBall = false;
                    }
                    break;
                case enItemType.Player:
                    // A player with at most one outgoing association and exactly one incoming one
                    // takes the ball of that incoming association.
                    if (oAssList.Count <= 1) {
                        oAssList = this.oSelectedItemStart.TargetAssociation;
                        if (oAssList.Count == 1) {
                            bBall = true;
                            this.oBall = oAssList[0].Ball;
                        }
                    } else {
                        bBall = false;
                    }
                    break;
                case enItemType.Line:
                    // A line that is not Move and has no outgoing association gives a Hit; its
                    // ball comes from its incoming association only when there is exactly one,
                    // otherwise oBall is not set here.
                    if (!this.oSelectedItemStart.IsBaseLineType(enBaseLineType.Move)) {
                        if (oAssList.Count == 0) {
                            bBall = true;
                            oAssList = this.oSelectedItemStart.TargetAssociation;
                            if (oAssList.Count == 1) {
                                this.oBall = oAssList[0].Ball;
                            }
                        } else {
                            bBall = false;
                        }
                    } else {
                        bBall = false;
                    }
                    break;
            }
            // Both branches return true, so a failed end check always falls back to a free end in
            // LineEnd.
            if (bBall) {
                iBaseLineType = enBaseLineType.Hit;
                bOk = true;
            } else {
                iBaseLineType = enBaseLineType.Move;
                bOk = true;
            }
            return bOk;
        }
        private bool LineWithEnd(FieldPoint oPoint) {
            bool bOk = false;
            FieldData.Item oSItem = null;
            bool bDone = false;
            // Items at the end point are tried from first to last, unlike the start search; label
            // lines are skipped and the first item that accepts ends the search.
            FieldData.ItemList oList = this.Data.Items.GetItemsByPoint(oPoint);
            int i = 0;
            if (oList.Count > 0) {
                while (!bOk && !bDone && i < oList.Count) {
                    oSItem = oList[i];
                    switch (oSItem.ItemType) {
                        case enItemType.Ball:
                            bOk = LineEndBall(oSItem as FieldData.ItemBall);
                            break;
                        case enItemType.Line:
                            if (!oSItem.IsBaseLineType(enBaseLineType.LabelLine))
                                bOk = LineEndLine(oSItem as FieldData.ItemLine);
                            break;
                        case enItemType.Player:
                            bOk = LineEndPlayer(oSItem as FieldData.ItemPlayer);
                            bDone = bOk;
                            break;
                    }
                    ++i;
                }
            } else {
                bOk = false;
                System.Diagnostics.Trace.WriteLine("Point has no items.", "Field Logic Draw");
            }
            return bOk;
        }
        private bool LineEndPlayer(FieldData.ItemPlayer oItem) {
            bool bOk = false;
            bool bSource = false;
            bool bBall = false;
            // A player end can only receive the ball, so success always means Hit; a player start
            // has no case here and fails.
            FieldData.ItemAssociationList oAssList = oItem.SourceAssociation;
            switch (this.oSelectedItemStart.ItemType) {
                case enItemType.Ball: //Schuss oder Pass
                    // From a ball, the player receives when nothing starts from it, or when every
                    // traced association leads to a Hit line; with more than one trace, non-Hit
                    // ones that have a shared point are tolerated.
                    if (oAssList.Count == 0) {
                        bBall = true;
                        this.oBall = this.oSelectedItemStart as FieldData.ItemBall;
                    } else {
                        bBall = false;
                        oAssList = oItem.TraceAssociation;
                        for (int i = 0; !bSource && i < oAssList.Count; i++) {
                            FieldData.ItemAssociation oAss = oAssList[i];
                            if (oAssList.Count > 1) {
                                if (!oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit) && !oAss.HasSharedPoint()) {
                                    bSource = true;
                                }
                            } else {
                                if (!oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
                                    bSource = true;
                                }
                            }
                        }
                        if (!bSource) {
                            this.oBall = this.oSelectedItemStart as FieldData.ItemBall;
                            bBall = true;
                        }
                    }
                    break;
                case enItemType.Line:
                    // A ReceiveBall start is refused when one of the player's traces leads to an
                    // item that is neither a Hit line nor a ball.
                    if ((this.oSelectedItemStart as FieldData.ItemLine).LineType.BaseType == enBaseLineType.ReceiveBall) {
                        oAssList = oItem.TraceAssociation;
                        for (int i = 0; !bSource && i < oAssList.Count; i++) {
                            FieldData.ItemAssociation oAss = oAssList[i];
                            if (!oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit) && oAss.TargetItem.ItemType != enItemType.Ball) {
                                bSource = true;
                            }
                        }
                    }
                    if (!bSource) {
                        // The ball comes from the start line's single incoming association; a
                        // MoveWithBall start must also have no outgoing association, a ReceiveBall
                        // start need not.
                        if ((this.oSelectedItemStart as FieldData.ItemLine).LineType.BaseType == enBaseLineType.MoveWithBall
                            && this.oSelectedItemStart.TargetAssociation.Count == 1
                            && this.oSelectedItemStart.SourceAssociation.Count == 0) {
                                this.oBall = this.oSelectedItemStart.TargetAssociation[0].Ball;
                                bBall = true;
                        } 
                        if ((this.oSelectedItemStart as FieldData.ItemLine).LineType.BaseType == enBaseLineType.ReceiveBall
                            && this.oSelectedItemStart.TargetAssociation.Count == 1) {
                                this.oBall = this.oSelectedItemStart.TargetAssociation[0].Ball;
                                bBall = true;
                        }
                    }
                    break;
            }
            if (bBall) {
                this.iBaseLineType = enBaseLineType.Hit;
                // This association is only a placeholder holding the player as TargetItem with
                // ItemId 0; SaveLine swaps it for a real association to a hidden receive line.
                this.o2ndAssociation = new FieldData.ItemAssociation();
                this.o2ndAssociation.ItemId = 0;
                this.o2ndAssociation.TargetItem = oItem;
                bOk = true;
            } else {
                bOk = false;
            }
            return bOk;
        }
        private bool LineEndBall(FieldData.ItemBall oItem) {
            bool bOk = false;
            // A ball end must not be the target of any association. Players and balls can always
            // reach it, and so can a Move line; a MoveWithBall line only when something already
            // starts from it.
            FieldData.ItemAssociationList oAssList = oItem.TargetAssociation;

            if (oAssList.Count == 0) {
                switch (this.oSelectedItemStart.ItemType) {
                    case enItemType.Player:
                        bOk = true;
                        break;
                    case enItemType.Ball:
                        bOk = true;
                        break;
                    case enItemType.Line:
                        enBaseLineType iBaseLineType = (this.oSelectedItemStart as FieldData.ItemLine).LineType.BaseType;
                        if (iBaseLineType == enBaseLineType.Move) {
                            bOk = true;
                        } else if (iBaseLineType == enBaseLineType.MoveWithBall) {
                            oAssList = this.oSelectedItemStart.SourceAssociation;
                            if (oAssList.Count > 0) {
                                bOk = true;
                            }
                        }
                        break;
                }
            }
            // A line to a ball is a Move; the placeholder targeting the ball makes SaveLine link
            // the new line to it and hand it the line's owner.
            if (bOk) {
                this.iBaseLineType = enBaseLineType.Move;
                this.o2ndAssociation = new FieldData.ItemAssociation();
                this.o2ndAssociation.ItemId = 0;
                this.o2ndAssociation.TargetItem = oItem;
            }
            return bOk;
        }
        private bool LineEndLine(FieldData.ItemLine oItem) {
            bool bOk = false;
            FieldData.ItemAssociationList oAssList = oItem.SourceAssociation;
            bool BallDone = false;
            // BallDone marks an end line that can no longer take the ball. With no outgoing
            // associations (-1), that is a MoveWithBall line, or a Hit line when the start is a
            // Hit line, a ball, or a MoveWithBall line whose own result is 1; a result of 1 always
            // counts as done.
            int iHasBallBeenPassed = this.HasBallBeenPassed(oItem);
            if (iHasBallBeenPassed == -1) {

                if (oItem.IsBaseLineType(enBaseLineType.MoveWithBall)) {
                    BallDone = true;
                } else if (oItem.IsBaseLineType(enBaseLineType.Hit)) {
                    if (this.oSelectedItemStart.IsBaseLineType(enBaseLineType.Hit) || this.oSelectedItemStart.ItemType == enItemType.Ball) {
                        BallDone = true;
                    } else if (this.oSelectedItemStart.IsBaseLineType(enBaseLineType.MoveWithBall)) {
                        int iHBBP = this.HasBallBeenPassed(this.oSelectedItemStart);
                        if (iHBBP == 1) {
                            BallDone = true;
                        }
                    }
                }
            } else if (iHasBallBeenPassed == 1) {
                BallDone = true;
            }
            if (!BallDone) {
                // Ending on a Hit line makes the new line a receive: the Hit line needs exactly
                // one incoming association that is not yet cross-linked; its ball is taken and it
                // becomes the second association.
                if (oItem.IsBaseLineType(enBaseLineType.Hit)) { //R
                    oAssList = oItem.TargetAssociation;
                    if (oAssList.Count == 1 && oAssList[0].RefAssociation == null) { //One Ball only
                        this.oBall = oAssList[0].Ball;
                        bOk = true;
                        this.iBaseLineType = enBaseLineType.ReceiveBall;
                        this.o2ndAssociation = oAssList[0];
                    }
                } else { //M, MwB
                    // On other lines the new line is a Hit. A ball start passes itself when the
                    // end has exactly one incoming association. A line start takes the ball from
                    // its single incoming association, and a MoveWithBall start must have no
                    // outgoing one; the end line then needs at least one incoming association. A
                    // player start has no case and fails.
                    this.iBaseLineType = enBaseLineType.Hit;
                    switch (this.oSelectedItemStart.ItemType) {  //If Ball-Line-to-Line then One Target from Ball and one from Line
                        case enItemType.Ball:
                            this.oBall = this.oSelectedItemStart as FieldData.ItemBall;
                            if (oItem.TargetAssociation.Count == 1) {
                                this.o2ndAssociation = oItem.TargetAssociation[0];
                                bOk = true;
                            }
                            break;
                        case enItemType.Line:
                            if (this.oSelectedItemStart.IsBaseLineType(enBaseLineType.MoveWithBall)) { //Only One Ball
                                if (this.oSelectedItemStart.TargetAssociation.Count == 1 && this.oSelectedItemStart.SourceAssociation.Count == 0) {
                                    this.oBall = this.oSelectedItemStart.TargetAssociation[0].Ball;
                                    if (oItem.TargetAssociation.Count >= 1) {
                                        this.o2ndAssociation = oItem.TargetAssociation[0];
                                        bOk = true;
                                    }
                                }
                            } else if (this.oSelectedItemStart.TargetAssociation.Count == 1) {
                                this.oBall = this.oSelectedItemStart.TargetAssociation[0].Ball;
                                if (oItem.TargetAssociation.Count >= 1) {
                                    this.o2ndAssociation = oItem.TargetAssociation[0];
                                    bOk = true;
                                }
                            }
                            break;
                    }
                }
            }
            // Without a ball the check fails and the second association is dropped, whatever the
            // branches above decided.
            if (this.oBall == null) {
                bOk = false;
                o2ndAssociation = null;
            }
            return bOk;
        }
        /// <summary>
        /// Returns -1 when the item has no outgoing associations. It returns 1 when one of them
        /// either has a ReceiveBall source and a target owned by the start item's owner, or leads
        /// to a non-Hit item without a shared point, and 0 otherwise. Example: a single outgoing
        /// association to a Hit line, with a source that is not ReceiveBall, gives 0.
        /// </summary>
        private int HasBallBeenPassed(FieldData.Item oItem) {
            FieldData.ItemAssociationList oList = oItem.SourceAssociation;
            int i = 0;
            bool bIsPassedBall = false;
            if (oList.Count > 0) {
                while (!bIsPassedBall && i < oList.Count) {
                    FieldData.ItemAssociation oAss = oList[i];
                    if (oAss.SourceItem.IsBaseLineType(enBaseLineType.ReceiveBall) && oAss.TargetItem.OwnerId == this.oSelectedItemStart.OwnerId) {
                        bIsPassedBall = true;
                    } else if (!oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit) && !oAss.HasSharedPoint())
                        bIsPassedBall = true;
                    i++;
                }
            }
            if (i == 0 && !bIsPassedBall) {
                return -1;
            } else
                if (bIsPassedBall) {
                    return 1;
                } else {
                    return 0;
                }
        }
    }
}
