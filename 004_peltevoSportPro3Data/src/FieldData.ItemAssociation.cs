/*
 * Associations between field items are kept here as typed links, and ordered lists of them carry
 * the frame bookkeeping. Static helpers walk back along the PrevAssociation chain to gather delay
 * packets into ParentsList and frames into FrameDepend; ResetFrames empties those before a
 * rebuild. HitTest and GetMidPoint compute geometry per association mode and line mode.
 * ItemAssociationList assigns ids, filters, sums frames up to a given association, and through
 * AddItemAssociation and RemoveItemAssociation keeps item back-references, prev/next links and the
 * owner's TraceAssociation consistent, calling PreSort before each Sort. ItemAssociationTree nests
 * such lists by level and searches them depth-first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Mail;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

namespace peltevo.SportPro3.Data {
    public partial class FieldData {

        /// <summary>
        /// Association between (item)points.
        /// </summary>
        public partial class ItemAssociation : IComparable<ItemAssociation>, ISelectable {

            #region Static methods
            /// <summary>
            /// Only acts when the target item is a ReceiveBall line. It then scans every
            /// association in the trace of the target's owner and collects those whose referenced
            /// association also appears in the trace of the owner of this association's reference
            /// target, which carry a different ball, and whose referenced line has the same
            /// LineLevel. Requires oAssociation.RefAssociation and Ball to be set, and both
            /// referenced targets to be ItemLine; otherwise the cast throws InvalidCastException.
            /// </summary>
            public static ItemAssociationList CheckCrossOver(ItemAssociation oAssociation) {
                if(oAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall)){
                    ItemAssociationList listCrossCheck = new ItemAssociationList();

                    foreach(ItemAssociation oAssCross in oAssociation.TargetItem.Owner.TraceAssociation) {
                        if(oAssCross.RefAssociation != null){
                            if(oAssCross.Ball != null) {
                                    // All three conditions must hold: the candidate's reference
                                    // lies in the other owner's trace (IndexOf by id, -1 when
                                    // absent), the balls differ by ItemId, and both referenced
                                    // lines sit on the same LineLevel.
                                    if(
                                      oAssociation.RefAssociation.TargetItem.Owner.TraceAssociation.IndexOf(oAssCross.RefAssociationId)!=-1 &&
                                      oAssCross.Ball.ItemId != oAssociation.Ball.ItemId &&
                                      ((ItemLine) oAssCross.RefAssociation.TargetItem).LineLevel == ((ItemLine) oAssociation.RefAssociation.TargetItem).LineLevel
                                    ){
                                        listCrossCheck.Add(oAssCross);
                                    }
                            } else {
                                // Associations with a reference but no ball are logged and
                                // skipped, so they never reach the result.
                                Logging.WriteToLog(oAssCross.ToString() + " | No Ball");
                            }
                        }
                    }
                    return listCrossCheck;
                }
                // Non-ReceiveBall targets get a fresh empty list rather than null, so callers can
                // iterate the result without a check.
                return new ItemAssociationList();
            }

            // Sets the parent list of the current parent chain.
            void SetParentList() {
                SetParentList(this, ParentsList);
            }
            /// <summary>
            /// Walks backwards from the previous association to the head of the chain. Until the
            /// first predecessor whose target is a ReceiveBall line, it adds that predecessor's
            /// FrameDelay and FrameDelayExtra once each. After that, bFound stays false and nothing
            /// more is added, though the walk still runs to the head. Example with chain A,
            /// B(receive), C, D and D as the start: C's delays are added, B switches bFound off,
            /// and A is passed over.
            /// </summary>
            static void SetParentList(ItemAssociation oAssociation, FrameParentList listParents) {
                ItemAssociation oCurAss = oAssociation.PrevAssociation;
                bool bFound = true;
                while(oCurAss != null){
                    // The bFound test keeps anything before the first ReceiveBall predecessor out
                    // of the list, even though the loop continues.
                    if(!oCurAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && bFound != false){
                        // add to parentlist?
                        if (!listParents.Contains(oCurAss.FrameDelay)) {
                            listParents.Add(oCurAss.FrameDelay);
                        }
                        // add the delayextra frames to the parent.
                        if (!listParents.Contains(oCurAss.FrameDelayExtra)) {
                            listParents.Add(oCurAss.FrameDelayExtra);
                        }
                    } else {
                        bFound = false;
                    }
                    // get the next ass
                    oCurAss = oCurAss.PrevAssociation;
                }
            }

            void SetFrameDepend() {
                SetFrameDepend(this);
            }

            /// <summary>
            /// Walks backwards like SetParentList but collects Frame objects into FrameDepend, and
            /// it stops right after the first ReceiveBall predecessor, which is itself included.
            /// For chain A, B(receive), C, D starting at D, the result is C's frame then B's frame,
            /// and A is not reached. The association's own frame is never added because the walk
            /// starts at PrevAssociation.
            /// </summary>
            static void SetFrameDepend(ItemAssociation oAssociation) {
                ItemAssociation oCurAss = oAssociation.PrevAssociation;
                bool bFound = true;
                while(oCurAss != null && bFound != false){
                    // first movement is not taken into account for dependancy. it's considered as movem.
                    if(!oCurAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && bFound != false) {
                        // prev ass is not a movement.
                        if (!oAssociation.FrameDepend.Contains(oCurAss.Frame)) {
                            oAssociation.FrameDepend.Add(oCurAss.Frame);
                        }
                    } else {
                        oAssociation.FrameDepend.Add(oCurAss.Frame);
                        bFound = false;
                    }
                    // get the next ass
                    oCurAss = oCurAss.PrevAssociation;
                }
            }

            #endregion
            /// <summary>
            /// Zeroes the frame counters and empties every list the chain walkers fill.
            /// SetParentList and SetFrameDepend only ever add, so without this reset, entries from
            /// an earlier chain layout would stay in place after links change.
            /// </summary>
            public void ResetFrames() {
            	Frame.RotationStep = 0;
                Frame.Rotation = 0;
                Frame.FramesDelayStart = 0;
                Frame.FramesLine = 0;
                Frame.FramesDelayEnd = 0;
            	
                FrameDelay.Clear();
                FrameDelayExtra.Clear();
                FrameDepend.Clear();
                ParentsList.Clear();
            	Frame.DelayPacketList.Clear();
            }
            #region Attributes
            #region Skills
            /// <summary>
            /// Start, line and end skill lists are held by reference. The setters store the given
            /// list object itself, so later edits to it through either side are shared.
            /// </summary>
            public SkillInfoList SkillsStart {
                get {
                    return listSkillsStart;
                }
                set {
                    listSkillsStart = value;
                }
            }
            public SkillInfoList SkillsLine {
                get {
                    return listSkillsLine;
                }
                set {
                    listSkillsLine = value;
                }
            }
            public SkillInfoList SkillsEnd {
                get {
                    return listSkillsEnd;
                }
                set {
                    listSkillsEnd = value;
                }
            }
            #endregion

            #endregion
            #region Methodss
            #region Parsing
            /// <summary>
            /// Rounds the point to whole pixels with Math.Round, whose default banker's rounding
            /// turns 2.5 into 2 and 3.5 into 4. It then tests it against the shape drawn for this
            /// association with a tolerance of 3. A Normal or Label association whose target is not
            /// a line never hits.
            /// </summary>
            public bool HitTest(float X, float Y) {
                ItemAssociation oAssociation = this;
                // associations are always a straight line other then the main association (end to end)
                bool bFound = false;
                // Normal and Label associations follow the target line's own shape: straight,
                // curved or rebounding.
                if (oAssociation.AssociationMode == enAssociationMode.Normal || oAssociation.AssociationMode == enAssociationMode.Label) {
                    if (oAssociation.TargetItem.ItemType == enItemType.Line) {
                        ItemLine oLine = oAssociation.TargetItem as ItemLine;
                        // get the line-style for hittesting
                        if (oLine.LineMode == enLineMode.Normal) {
                            // The line's ItemPoint width is passed so a thick line is easier to
                            // hit than a thin one.
                            bFound = LineUtils.HitTest(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi, (int)Math.Round((double)X), (int)Math.Round((double)Y), 3, oLine.ItemPoint.Wi);
                        } else if (oLine.LineMode == enLineMode.Curve) {
                            // make a distinction here (curve and curve2)
                            int curveX = oLine.CurvePoint.Xi;
                            // When the line type cannot carry a second curve point, the first one
                            // is passed twice to HitCurve.
                            int curveY = oLine.CurvePoint.Yi;
                            if (oLine.LineType.CanCurve2nd) {
                                curveX = oLine.CurvePoint2.Xi;
                                curveY = oLine.CurvePoint2.Yi;
                            }

                            bFound = LineUtils.HitCurve(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi, oLine.CurvePoint.Xi, oLine.CurvePoint.Yi, curveX, curveY, (int)Math.Round((double)X), (int)Math.Round((double)Y), 3, 3);
                        } else if (oLine.LineMode == enLineMode.Rebound) {
                            // A rebound is tested as two straight segments, source to bounce point
                            // and bounce point to line end. The second segment is only tried when
                            // the first misses, and it uses width 0.
                            bFound = LineUtils.HitTest(oAssociation.SourceXi, oAssociation.SourceYi, oLine.CurvePoint.Xi, oLine.CurvePoint.Yi, (int)Math.Round((double)X), (int)Math.Round((double)Y), 3, oLine.ItemPoint.Wi);
                            if (!bFound) {
                                bFound = LineUtils.HitTest(oLine.CurvePoint.Xi, oLine.CurvePoint.Yi, oLine.ItemPoint.Xi, oLine.ItemPoint.Yi, (int)Math.Round((double)X), (int)Math.Round((double)Y), 3, 0);
                            }
                        }
                    }
                } else if (oAssociation.AssociationMode == enAssociationMode.Delay) {
                    // A delay line starts at the middle of the previous association, matching
                    // where GetMidPoint places it, or at the source item when there is no previous
                    // association.
                    FieldPoint pSource;
                    if (oAssociation.PrevAssociation != null) {
                        pSource = oAssociation.PrevAssociation.GetMidPoint();
                    } else {
                        pSource = oAssociation.SourceItem.ItemPoint;
                    }
                    FieldPoint pTarget = oAssociation.TargetItem.ItemPoint;
                    // hittest on the delay-line.
                    bFound = LineUtils.HitTest(pSource.Xi, pSource.Yi, pTarget.Xi, pTarget.Yi, (int)Math.Round((double)X), (int)Math.Round((double)Y), 3, 0);
                } else {
                    // Every other mode (for example Tag or Direction) is a straight segment whose
                    // width comes from the source item's point.
                    bFound = LineUtils.HitTest(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi, (int)Math.Round((double)X), (int)Math.Round((double)Y), 3, oAssociation.SourceItem.ItemPoint.Wi);
                }
                return bFound;
            }

            /// <summary>
            /// Returns the point halfway along the drawn shape. Distances are integers halved with
            /// integer division, so a 7-unit line moves 3 units from the source. FieldPoint.Empty
            /// is returned for Normal or Label associations whose target is not a line.
            /// </summary>
            public FieldPoint GetMidPoint() {
                FieldPoint oPoint = FieldPoint.Empty;
                ItemAssociation oAssociation = this;
                int iDis = 0;

                if (oAssociation.AssociationMode == enAssociationMode.Normal || oAssociation.AssociationMode == enAssociationMode.Label) {
                    if (oAssociation.TargetItem.ItemType == enItemType.Line) {
                        ItemLine oLine = oAssociation.TargetItem as ItemLine;
                        if (oLine.LineMode == enLineMode.Normal) {
                            // The straight length is halved and MoveLine steps that far from
                            // source toward target.
                            iDis = LineUtils.DistanceLine(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi);
                            // halfen..
                            iDis = iDis / 2;
                            oPoint = LineUtils.MoveLine(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi, iDis);
                        } else if (oLine.LineMode == enLineMode.Curve) {
                            // make a distinction here (curve and curve2)
                            int curveX = oLine.CurvePoint.Xi;
                            int curveY = oLine.CurvePoint.Yi;
                            if (oLine.LineType.CanCurve2nd) {
                                curveX = oLine.CurvePoint2.Xi;
                                curveY = oLine.CurvePoint2.Yi;
                            }

                            // The curve length is measured with the same control points HitTest
                            // uses, so the midpoint lies on the curve that is hit-tested.
                            iDis = LineUtils.DistanceCurve(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi, oLine.CurvePoint.Xi, oLine.CurvePoint.Yi, curveX, curveY);
                            // halfen..
                            iDis = iDis / 2;
                            oPoint = LineUtils.MoveCurve(oAssociation.SourceXi, oAssociation.SourceYi, oAssociation.TargetXi, oAssociation.TargetYi, oLine.CurvePoint.Xi, oLine.CurvePoint.Yi, curveX, curveY, iDis);
                        } else if (oLine.LineMode == enLineMode.Rebound) {
                            // For a rebound, the bounce point itself is used as the middle instead
                            // of a measured halfway point.
                            oPoint.X = oLine.CurvePoint.X;
                            oPoint.Y = oLine.CurvePoint.Y;
                        }
                    }
                } else {
                    // Non-Normal, non-Label modes are anchored to the previous association's
                    // midpoint. This recurses down the PrevAssociation chain until it reaches a
                    // Normal or Label association, or one with no predecessor.
                    FieldPoint pSource;
                    if (oAssociation.PrevAssociation != null) {
                        pSource = oAssociation.PrevAssociation.GetMidPoint();
                    } else {
                        pSource = oAssociation.SourceItem.ItemPoint;
                    }
                    FieldPoint pTarget = oAssociation.TargetItem.ItemPoint;

                    // Halfway between that anchor and the target item, for example an anchor at
                    // (0,0) and target at (10,0) gives a distance of 10, halved to 5.
                    iDis = LineUtils.DistanceLine(pSource.Xi, pSource.Yi, pTarget.Xi, pTarget.Yi);
                    // halfen..
                    iDis = iDis / 2;
                    oPoint = LineUtils.MoveLine(pSource.Xi, pSource.Yi, pTarget.Xi, pTarget.Yi, iDis);
                }
                return oPoint;
            }

            /// <summary>
            /// Only Normal and Label associations have a point of their own, the target item's
            /// point; every other mode returns null, which callers must handle.
            /// </summary>
            public FieldPoint GetPoint() {
                if (AssociationMode == enAssociationMode.Normal || AssociationMode == enAssociationMode.Label) {
                    return TargetItem.ItemPoint;
                } else {
                    return null;
                }
            }
           
            #endregion
            #endregion
        }


        /// <summary>
        /// Datacontainer for commonly used associationdata, this cannot be an ArrayList as we need to
        /// maintain a correct datastructure about previous and next associations.
        /// </summary>
        public sealed class ItemAssociationList : List<ItemAssociation> {
            /// <summary>
            /// iCurrentId is the highest id assigned or seen through Add(obj, bool). Lists filled
            /// with the inherited one-argument Add leave it at 0.
            /// </summary>
            int iCurrentId, iFrameCount;
            ItemAssociationTree _associationTree;

            /// <summary>
            /// Previews the id the next Add(obj, true) will assign, without reserving it.
            /// </summary>
            public int NextId {
                get {
                    return iCurrentId + 1;
                }
            }
            public int LastId {
                get {
                    return iCurrentId;
                }
            }
            public int FrameCount {
                get {
                    return iFrameCount;
                }
            }
            public ItemAssociationList() {
                iCurrentId = 0;
                iFrameCount = 0;
            }

            /// <summary>
            /// With bIncId the counter is pre-incremented, so the first assigned id is 1. Without
            /// it, the object keeps its own id and the counter is only raised to match: counter 3,
            /// adding id 10 sets it to 10, so the next auto id is 11. Returns the new index.
            /// </summary>
            public int Add(ItemAssociation obj, bool bIncId) {
                if (bIncId) {
                    iCurrentId++;
                    obj.ItemId = iCurrentId;
                } else {
                    if (obj.ItemId > iCurrentId) {
                        iCurrentId = obj.ItemId;
                    }
                }
                base.Add(obj);
                return this.Count - 1;
            }

            /// <summary>
            /// Linear search by ItemId that returns the first match or -1. Because it takes an int,
            /// it is chosen over the inherited IndexOf(ItemAssociation).
            /// </summary>
            public int IndexOf(int iItemId) {
                int i = 0;
                bool bFound = false;
                while (!bFound && i < this.Count) {
                    ItemAssociation obj = this[i];
                    if (obj.ItemId == iItemId) {
                        bFound = true;
                    } else {
                        i++;
                    }
                }
                if (!bFound) {
                    i = -1;
                }
                return i;
            }

            /// <summary>
            /// Returns null when the id is absent, including -1, which the link fields use for "no
            /// neighbour".
            /// </summary>
            public ItemAssociation GetById(int iItemId) {
                int i = IndexOf(iItemId);
                if (i > -1) {
                    return this[i];
                }
                return null;
            }

            /// <summary>
            /// The layer is read from the source item's point, not the target's.
            /// </summary>
            public ItemAssociationList GetByLayer(int iLayerId) {
                ItemAssociationList list = new ItemAssociationList();
                foreach (ItemAssociation ass in this) {
                    if (ass.SourceItem.ItemPoint.LayerId == iLayerId) {
                        list.Add(ass);
                    }
                }
                return list;
            }

            /// <summary>
            /// enAssociationMode.All matches every association regardless of its mode.
            /// </summary>
            public ItemAssociationList GetItemsByMode(enAssociationMode iMode) {
                ItemAssociationList list = new ItemAssociationList();
                foreach (ItemAssociation ass in this) {
                    if (iMode == enAssociationMode.All || ass.AssociationMode == iMode) {
                        list.Add(ass);
                    }
                }
                return list;
            }
            /// <summary>
            /// Returns only the leading run of selected Normal associations. The scan ends at the
            /// first Normal one whose target point is not selected, and other modes are skipped
            /// without ending it. Example: [Normal sel, Label, Normal sel, Normal unsel, Normal
            /// sel] yields the first two.
            /// </summary>
            public ItemAssociationList GetItemsSelected() {
                ItemAssociationList list = new ItemAssociationList();
                bool bEnd = false;
                for (int i = 0; !bEnd && i < this.Count; i++) {
                    ItemAssociation ass = this[i];
                    if (ass.AssociationMode == enAssociationMode.Normal) {
                        if (ass.TargetItem.ItemPoint.IsSelected) {
                            list.Add(ass);
                        } else {
                            bEnd = true;
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Only Normal, rendered associations starting at the given point are kept; points are
            /// matched by PointId.
            /// </summary>
            public ItemAssociationList GetSourceItemsByPoint(FieldPoint oPoint) {
                ItemAssociationList list = new ItemAssociationList();
                foreach (ItemAssociation ass in this) {
                    if (ass.SourceItem.ItemPoint.PointId == oPoint.PointId && ass.AssociationMode == enAssociationMode.Normal && !ass.NotRendered) {
                        list.Add(ass);
                    }
                }
                return list;
            }

            /// <summary>
            /// Mirror of GetSourceItemsByPoint, matching the target point instead.
            /// </summary>
            public ItemAssociationList GetTargetItemsByPoint(FieldPoint oPoint) {
                ItemAssociationList list = new ItemAssociationList();
                foreach (ItemAssociation ass in this) {
                    if (ass.TargetItem.ItemPoint.PointId == oPoint.PointId && ass.AssociationMode == enAssociationMode.Normal && !ass.NotRendered) {
                        list.Add(ass);
                    }
                }
                return list;
            }
            /// <summary>
            /// Groups every association leaving the given point by the PointId of its target point,
            /// in any mode and whether rendered or not. List order is kept within each group.
            /// </summary>
            public Dictionary<int, ItemAssociationList> GetSourceItemsHashByPoint(FieldPoint oPoint) {
                Dictionary<int, ItemAssociationList> list = new Dictionary<int, ItemAssociationList>();

                foreach (ItemAssociation ass in this) {
                    if (ass.SourceItem.ItemPoint.PointId == oPoint.PointId) {
                        if (list.ContainsKey(ass.TargetItem.ItemPoint.PointId)) {
                            ItemAssociationList listAdd = list[ass.TargetItem.ItemPoint.PointId];
                            listAdd.Add(ass);
                        } else {
                            ItemAssociationList listNew = new ItemAssociationList();
                            listNew.Add(ass);
                            list.Add(ass.TargetItem.ItemPoint.PointId, listNew);
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Removes only the first match and does nothing when the id is absent. It does not
            /// unlink neighbours or item references; RemoveItemAssociation does that.
            /// </summary>
            public void RemoveById(int iId) {
                int i = IndexOf(iId);
                if (i != -1) {
                    RemoveAt(i);
                }
            }

            /// <summary>
            /// Sums total frames of associations that come before the given id in list order. It
            /// counts only Normal, rendered associations whose target is not a Hit, and excludes
            /// the given one. Example: [A 10, B Hit 5, C 8, target] gives 18. If the id is absent,
            /// the whole list is summed.
            /// </summary>
            public int GetFrameCount(int iAssId) {
                int iSum = 0;
                bool bEnd = false;
                for (int i = 0; !bEnd && i < this.Count; i++) {
                    ItemAssociation ass = this[i];
                    if (ass.ItemId != iAssId) {
                        if ( ! ass.TargetItem.IsBaseLineType(enBaseLineType.Hit) &&
                            ass.AssociationMode == enAssociationMode.Normal && !ass.NotRendered) {
                            iSum += ass.FrameTotal().Frames;
                        }
                    } else {
                        bEnd = true;
                    }
                }
                return iSum;
            }

            /// <summary>
            /// Same sum as GetFrameCount, plus the FramesDelayStart of the given association,
            /// applied whatever its mode. Continuing the example with a delay start of 4, the
            /// result is 22.
            /// </summary>
            public int GetFrameCountRef(int iAssId) {
                int iSum = 0;
                bool bEnd = false;
                for (int i = 0; !bEnd && i < this.Count; i++) {
                    ItemAssociation ass = this[i];
                    if (ass.ItemId != iAssId) {
                        // do not count the frames of waiting before the ball is hit, cause this is not followed.
                        if (!ass.TargetItem.IsBaseLineType(enBaseLineType.Hit) &&
                            ass.AssociationMode == enAssociationMode.Normal && !ass.NotRendered) {
                            iSum += ass.FrameTotal().Frames;
                        }
                    } else {
                        // for references we count the total frames of the last association, not just upto the delay.
                        bEnd = true;
                        // Only the start delay of the matched association is added, then the loop
                        // ends.
                        iSum += ass.FrameTotal().FramesDelayStart;
                    }
                }
                return iSum;
            }

            /// <summary>
            /// Unfiltered variant: every association before the given id counts, including Hit,
            /// non-Normal and non-rendered ones.
            /// </summary>
            public int GetFrameCountAll(int iAssId) {
                int iSum = 0;
                bool bEnd = false;
                for (int i = 0; !bEnd && i < this.Count; i++) {
                    ItemAssociation ass = this[i];
                    if (ass.ItemId != iAssId) {
                        iSum += ass.FrameTotal().Frames;
                    } else {
                        bEnd = true;
                    }
                }
                return iSum;
            }

            /// <summary>
            /// Merges the frame packets of each rendered association up to and including the given
            /// id; Contains keeps each packet only once. The end test sits outside the rendered
            /// check, so a non-rendered match still ends the scan. An absent id covers the whole
            /// list.
            /// </summary>
            public FramePacketList GetFrameList(int assID) {
                bool bEnd = false;
                int i = 0;
                FramePacketList list = new FramePacketList();
                while (!bEnd && i < this.Count) {
                    ItemAssociation ass = this[i];
                    if ( !ass.NotRendered) {
                        FramePacketList listTotal = ass.FrameTotalList();
                        foreach (FramePacket frame in listTotal) {
                            if (!list.Contains(frame)) {
                                list.Add(frame);
                            }
                        }
                    }
                    if (ass.ItemId == assID) {
                        bEnd = true;
                    }
                    i++;
                }
                return list;
            }

            public FramePacketList GetFrameListDelay(int assID) {
                FramePacketList list = new FramePacketList();
                return list;
            }

            public FramePacketList GetFramePackets(int iAssId) {
                FramePacketList list = new FramePacketList();
                return list;
            }

            /// <summary>
            /// Collects FrameDepend lists from the start of the list. It stops at the first
            /// association that is either the given id or not Normal, so a Label early in the list
            /// cuts the result short.
            /// </summary>
            public FrameParentList GetFrameParents(int iAssId) {
                bool bEnd = false;
                int i = 0;
                ItemAssociation oAss = this.GetById(iAssId);

                FrameParentList list = new FrameParentList();
                while (!bEnd && i < this.Count) {
                    ItemAssociation obj = this[i];
                    if (obj.ItemId != iAssId && obj.AssociationMode == enAssociationMode.Normal) {
                        list.Add(obj.FrameDepend);
                    } else {
                        bEnd = true;
                    }
                    i++;
                }
                return list;
            }

            /// <summary>
            /// Builds a diagnostic dump of each non-Label association with its frame, dependency,
            /// delay and parent lists, followed by the sum and maximum of FramesLine.
            /// </summary>
            public override string ToString() {
                string s = "";
                string sNext = Environment.NewLine;
                int iSum = 0;
                int iMax = 0;
                foreach (ItemAssociation ass in this) {
                    if (ass.AssociationMode != enAssociationMode.Label) {
                        iSum += ass.Frame.FramesLine;
                        iMax = Math.Max(iMax, ass.Frame.FramesLine);
                        s += ass.ToString() + " (" + ass.Frame.ToString() + "| " + ass.FrameDepend.ToString() + ")";
                        s += " DL: " + ass.FrameDelay.ToString() + " (" + ass.FrameDelay.GetFrameCount() + ") ";
                        s += " DLE: " + ass.FrameDelayExtra.ToString() + " (" + ass.FrameDelayExtra.GetFrameCount() + ") ";
                        s += " PL: " + ass.ParentsList.ToString() + " (" + ass.ParentsList.GetFrameCount() + ") ";
                        s += sNext;
                    }
                }
                s += "Frames: " + iSum.ToString() + " Max Frames: " + iMax.ToString() + sNext;
                return s;
            }


            /// <summary>
            /// First walks PrevAssociationId back from this[0] to the head of its chain. It then
            /// numbers OrderId 0, 1, 2 and so on along NextAssociationId. If a predecessor id is
            /// missing from this list, oFirst becomes null and nothing is renumbered. Associations
            /// off that chain keep their old OrderId. The links must not form a cycle, or either
            /// loop never ends.
            /// </summary>
            public void PreSort() {
                ItemAssociation oFirst = null;
                bool bEnd = false;
                if (this.Count > 0) {
                    oFirst = this[0];
                    while (!bEnd) {
                        if (oFirst.PrevAssociationId != -1) {
                            oFirst = this.GetById(oFirst.PrevAssociationId);
                            if (oFirst == null) {
                                bEnd = true;
                            }
                        } else {
                            bEnd = true;
                        }
                    }
                    if (oFirst != null) {
                        int j = 0;
                        bEnd = false;
                        while (!bEnd) {
                            oFirst.OrderId = j;
                            j++;
                            // A next id of -1 or one not in this list ends the numbering.
                            oFirst = this.GetById(oFirst.NextAssociationId);
                            if (oFirst == null) {
                                bEnd = true;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the first association in list order that passes the mode filter, lies on the
            /// layer by its source point and is hit at (X, Y), or null. NoLabels accepts any mode
            /// except Label.
            /// </summary>
            public ItemAssociation GetByXY(float X, float Y, enAssociationMode iMode, int iLayerId) {
                bool bEnd = false;
                int i = 0;
                ItemAssociation oResult = null;
                while (!bEnd && i < this.Count) {
                    oResult = this[i];
                    if (oResult.AssociationMode == iMode || iMode == enAssociationMode.All || (iMode == enAssociationMode.NoLabels && oResult.AssociationMode != enAssociationMode.Label)) {
                        if (oResult.SourceItem.ItemPoint.LayerId == iLayerId) {
                            bEnd = oResult.HitTest(X, Y);
                        }
                    }
                    i++;
                }
                if (!bEnd) {
                    return null;
                } else {
                    return oResult;
                }
            }
            /// <summary>
            /// Like GetByXY, but an association is only hit-tested when its IsSelected equals
            /// bIsSelected.
            /// </summary>
            public ItemAssociation GetByXYIsSelected(float X, float Y, bool bIsSelected, enAssociationMode iMode, int iLayerId) {
                bool bEnd = false;
                int i = 0;
                ItemAssociation oResult = null;
                while (!bEnd && i < this.Count) {
                    oResult = this[i];
                    if (oResult.AssociationMode == iMode || iMode == enAssociationMode.All || (iMode == enAssociationMode.NoLabels && oResult.AssociationMode != enAssociationMode.Label)) {
                        if (oResult.SourceItem.ItemPoint.LayerId == iLayerId && oResult.IsSelected == bIsSelected) {
                            bEnd = oResult.HitTest(X, Y);
                        }
                    }
                    i++;
                }
                if (!bEnd) {
                    return null;
                } else {
                    return oResult;
                }
            }
            /// <summary>
            /// Returns the first selected association that passes the mode filter and is on the
            /// layer, or null.
            /// </summary>
            public ItemAssociation GetByIsSelected(enAssociationMode iMode, int iLayerId) {
                bool bEnd = false;
                int i = 0;
                ItemAssociation oResult = null;
                while (!bEnd && i < this.Count) {
                    oResult = this[i];
                    if (oResult.AssociationMode == iMode || iMode == enAssociationMode.All || (iMode == enAssociationMode.NoLabels && oResult.AssociationMode != enAssociationMode.Label)) {
                        if (oResult.SourceItem.ItemPoint.LayerId == iLayerId) {
                            bEnd = oResult.IsSelected;
                        }
                    }
                    i++;
                }
                if (!bEnd) {
                    return null;
                } else {
                    return oResult;
                }
            }
            /// <summary>
            /// Returns every selected association in the list, of any layer or mode.
            /// </summary>
            public SelectableList GetAllByIsSelected(int iLayerId) {
                SelectableList list = new SelectableList();
                foreach (ItemAssociation oAss in this) {
                    if (oAss.IsSelected) {
                        list.Add(oAss);
                    }
                }
                return list;
            }

            /// <summary>
            /// Selected associations on the given source layer that pass the same mode filter as
            /// GetByXY.
            /// </summary>
            public SelectableList GetAllByIsSelected(enAssociationMode iMode, int iLayerId) {
                SelectableList list = new SelectableList();
                foreach (ItemAssociation oAss in this) {
                    if (oAss.IsSelected && oAss.SourceItem.ItemPoint.LayerId == iLayerId) {
                        if (oAss.AssociationMode == iMode || iMode == enAssociationMode.All || (iMode == enAssociationMode.NoLabels && oAss.AssociationMode != enAssociationMode.Label)) {
                            list.Add(oAss);
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Stops at the first selected association.
            /// </summary>
            public bool HasSelected() {
                foreach (ItemAssociation oAss in this) {
                    if (oAss.IsSelected) {
                        return true;
                    }
                }
                return false;
            }

            public void ClearSelected() {
                foreach (ItemAssociation obj in this) {
                    obj.IsSelected = false;
                }
            }
            //Contains free-lines?
            public bool HasFreelines() {
                foreach (ItemAssociation obj in this) {
                    if (obj.AssociationMode == enAssociationMode.Label) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Registers the association with its items according to its mode; it does not add it
            /// to this list. Neighbour ids are resolved with GetById on this list, so linked
            /// associations must already be in it. In Delay mode, both neighbours must be present,
            /// otherwise DelaySource or DelayTarget is accessed on null.
            /// </summary>
            public void AddItemAssociation(ItemAssociation oAssociation) {
                oAssociation.SourceItem.AllAssociation.Add(oAssociation);
                if (oAssociation.AssociationMode == enAssociationMode.Delay) {
                    // add association to item
                    oAssociation.SourceItem.DelayAssociation.Add(oAssociation);
                    oAssociation.TargetItem.DelayTargetAssociation.Add(oAssociation);
                    oAssociation.PrevAssociation = GetById(oAssociation.PrevAssociationId);
                    oAssociation.NextAssociation = GetById(oAssociation.NextAssociationId);
                    oAssociation.PrevAssociation.DelaySource.Add(oAssociation);
                    oAssociation.NextAssociation.DelayTarget.Add(oAssociation);
                    // The delay percentage is copied onto the following association's frame, so
                    // changing the percentage later needs this to run again.
                    oAssociation.NextAssociation.Frame.DelayFactor = oAssociation.DelayPercentage;
                } else if (oAssociation.AssociationMode == enAssociationMode.Tag) {
                    oAssociation.SourceItem.TagAssociation.Add(oAssociation);
                } else if (oAssociation.AssociationMode == enAssociationMode.Direction) {
                    oAssociation.SourceItem.DirectionAssociation.Add(oAssociation);
                } else if (oAssociation.AssociationMode == enAssociationMode.Normal) {
                    // add association to item
                    oAssociation.SourceItem.SourceAssociation.Add(oAssociation);
                    oAssociation.TargetItem.TargetAssociation.Add(oAssociation);

                    // get unlinked start
                    if (oAssociation.PrevAssociationId == -1 && oAssociation.NextAssociationId == -1 && oAssociation.SourceItem.Owner.TraceAssociation.Count > 0) {
                        // A Normal association with no links is appended after the current last
                        // entry of the owner's trace, and that entry is pointed forward to it. Its
                        // object link comes from this list and stays null if the new association
                        // is not in this list yet.
                        oAssociation.PrevAssociationId = ((ItemAssociation)oAssociation.SourceItem.Owner.TraceAssociation[oAssociation.SourceItem.Owner.TraceAssociation.Count - 1]).ItemId;
                        ((ItemAssociation)oAssociation.SourceItem.Owner.TraceAssociation[oAssociation.SourceItem.Owner.TraceAssociation.Count - 1]).NextAssociationId = oAssociation.ItemId;
                        ((ItemAssociation)oAssociation.SourceItem.Owner.TraceAssociation[oAssociation.SourceItem.Owner.TraceAssociation.Count - 1]).NextAssociation = this.GetById(oAssociation.ItemId);
                    }
                    // add to list of item.
                    oAssociation.SourceItem.Owner.TraceAssociation.Add(oAssociation);


                    // Resolving both links and then pointing each neighbour back lets an
                    // association be inserted between two existing ones with its ids already set.
                    oAssociation.PrevAssociation = GetById(oAssociation.PrevAssociationId);
                    oAssociation.NextAssociation = GetById(oAssociation.NextAssociationId);
                    if (oAssociation.PrevAssociationId != -1 && oAssociation.PrevAssociation != null) {
                        oAssociation.PrevAssociation.NextAssociationId = oAssociation.ItemId;
                        oAssociation.PrevAssociation.NextAssociation = oAssociation;
                    }
                    if (oAssociation.NextAssociationId != -1 && oAssociation.NextAssociation != null) {
                        oAssociation.NextAssociation.PrevAssociationId = oAssociation.ItemId;
                        oAssociation.NextAssociation.PrevAssociation = oAssociation;
                    }
                    // PreSort renumbers OrderId along the updated chain before the trace is
                    // sorted; the order of these two calls matters.
                    oAssociation.SourceItem.Owner.TraceAssociation.PreSort();
                    oAssociation.SourceItem.Owner.TraceAssociation.Sort();

                    // add the association to the ball, if any...& the item is a Hit
                    if (oAssociation.Ball != null && oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
                        oAssociation.Ball.TraceAssociation.Add(oAssociation);
                    }
                } else if (oAssociation.AssociationMode == enAssociationMode.Label) {
                    // Labels join the item lists and the trace but are never linked or reordered.
                    oAssociation.SourceItem.SourceAssociation.Add(oAssociation);
                    oAssociation.TargetItem.TargetAssociation.Add(oAssociation);
                    oAssociation.SourceItem.Owner.TraceAssociation.Add(oAssociation);
                }
            }
            /// <summary>
            /// Removes associations from the end of the given list. Each removal is expected to
            /// shrink that list, as when it is one of the item lists RemoveItemAssociation edits.
            /// When a pass leaves the count unchanged, the loop stops instead of spinning. Example:
            /// a detached copy of three associations loses only its last one from the items, then
            /// the loop ends.
            /// </summary>
            public void RemoveItemAssociation(ItemAssociationList listAssociation) {
                bool bFound = false;
                int iFoundSize = listAssociation.Count;
                while (!bFound && listAssociation.Count > 0) {
                    ItemAssociation oAssociation = listAssociation[listAssociation.Count - 1];
                    RemoveItemAssociation(oAssociation);

                    if (iFoundSize == listAssociation.Count) {
                        bFound = true;
                    }
                    iFoundSize = listAssociation.Count;
                }
            }
            /// <summary>
            /// Undoes AddItemAssociation's registrations; it does not remove the association from
            /// this list. For Delay mode, and for Normal mode when an id is not -1, the matching
            /// PrevAssociation or NextAssociation object must be set.
            /// </summary>
            public void RemoveItemAssociation(ItemAssociation oAssociation) {
                oAssociation.SourceItem.AllAssociation.Remove(oAssociation);
                if (oAssociation.AssociationMode == enAssociationMode.Delay) {
                    // remove association to item
                    oAssociation.SourceItem.DelayAssociation.Remove(oAssociation);
                    oAssociation.TargetItem.DelayTargetAssociation.Remove(oAssociation);
                    oAssociation.PrevAssociation.DelaySource.Remove(oAssociation);
                    oAssociation.NextAssociation.DelayTarget.Remove(oAssociation);
                    
                } else if (oAssociation.AssociationMode == enAssociationMode.Tag) {
                    oAssociation.SourceItem.TagAssociation.Remove(oAssociation);
                } else if (oAssociation.AssociationMode == enAssociationMode.Direction) {
                    oAssociation.SourceItem.DirectionAssociation.Remove(oAssociation);
                } else if (oAssociation.AssociationMode == enAssociationMode.Normal) {
                    // remove association to item
                    oAssociation.SourceItem.SourceAssociation.Remove(oAssociation);
                    oAssociation.TargetItem.TargetAssociation.Remove(oAssociation);

                    // Joins the two neighbours directly, so removing B from A, B, C leaves A
                    // linked to C.
                    if (oAssociation.PrevAssociationId != -1) {
                        oAssociation.PrevAssociation.NextAssociationId = oAssociation.NextAssociationId;
                        oAssociation.PrevAssociation.NextAssociation = oAssociation.NextAssociation;
                    }
                    if (oAssociation.NextAssociationId != -1) {
                        oAssociation.NextAssociation.PrevAssociationId = oAssociation.PrevAssociationId;
                        oAssociation.NextAssociation.PrevAssociation = oAssociation.PrevAssociation;
                    }
                    oAssociation.SourceItem.Owner.TraceAssociation.Remove(oAssociation);
                    // After removal, the trace is renumbered and sorted just as after adding.
                    oAssociation.SourceItem.Owner.TraceAssociation.PreSort();
                    oAssociation.SourceItem.Owner.TraceAssociation.Sort();

                    // remove the association from the ball, if any...& the item is a Hit
                    if (oAssociation.Ball != null && oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
                        oAssociation.Ball.TraceAssociation.Remove(oAssociation);
                    }
                } else if (oAssociation.AssociationMode == enAssociationMode.Label) {
                    oAssociation.SourceItem.SourceAssociation.Remove(oAssociation);
                    oAssociation.TargetItem.TargetAssociation.Remove(oAssociation);
                    oAssociation.SourceItem.Owner.TraceAssociation.Remove(oAssociation);

                }
            }

            #region Item Interaction
            /// <summary>
            /// Gathers delay associations attached to any source or target association of the item.
            /// A delay linked to two of the item's associations appears once for each.
            /// </summary>
            public ItemAssociationList GetDelayByAssociation(Item oItem) {
                ItemAssociationList listRes = new ItemAssociationList();
                foreach (ItemAssociation ass in oItem.SourceAssociation) {
                    listRes.AddRange(GetDelayByAssociation(ass));
                }
                foreach (ItemAssociation ass in oItem.TargetAssociation) {
                    listRes.AddRange(GetDelayByAssociation(ass));
                }
                return listRes;
            }
            /// <summary>
            /// A Delay association matches when either its previous or its next id equals the given
            /// association's id.
            /// </summary>
            public ItemAssociationList GetDelayByAssociation(ItemAssociation oAss) {
                ItemAssociationList listRes = new ItemAssociationList();
                foreach (ItemAssociation ass in this) {
                    if (ass.AssociationMode == enAssociationMode.Delay) {
                        if (ass.PrevAssociationId == oAss.ItemId || ass.NextAssociationId == oAss.ItemId) {
                            listRes.Add(ass);
                        }
                    }
                }
                return listRes;
            }
            #endregion

            /// <summary>
            /// Optional child tree that ItemAssociationTree searches descend into.
            /// </summary>
            public ItemAssociationTree AssociationTree {
                get { return _associationTree; }
                set { _associationTree = value; }
            }

            #region Copying
            /// <summary>
            /// Shallow copy: the new list holds the same association objects. Items are added
            /// through the inherited Add, so its id counter starts again at 0.
            /// </summary>
            public ItemAssociationList QuickCopy() {
                ItemAssociationList newList = new ItemAssociationList();
                foreach (ItemAssociation ass in this) {
                    newList.Add(ass);
                }
                return newList;
            }
            #endregion


            /// <summary>
            /// Throws ArgumentOutOfRangeException on an empty list.
            /// </summary>
            public ItemAssociation GetLast(){
                return base[this.Count - 1];
            }
        }

        /// <summary>
        /// Tree of association lists with a depth level. Each list can hang a further tree from its
        /// AssociationTree, and NextBranch and PrevBranch are only set by callers.
        /// </summary>
        public class ItemAssociationTree : List<FieldData.ItemAssociationList> {
            private int _level;
            private ItemAssociationTree _nextBranch, _prevBranch;

            public ItemAssociationTree NextBranch{
                get { return _nextBranch; }
                set { _nextBranch = value; }
            }
            public ItemAssociationTree PrevBranch {
                get { return _prevBranch; }
                set { _prevBranch = value; }
            }


            public int Level {
                get { return _level; }
                set { _level = value; }
            }
            /// <summary>
            /// A tree without an explicit level is level 0.
            /// </summary>
            public ItemAssociationTree() : this(0) { }

            public ItemAssociationTree(int level){
                this.Level = level;
                this.NextBranch = null;
                this.PrevBranch = null;
            }

            public bool ContainsItem(int assId){
                return ContainsItem(assId, this);
            }

            /// <summary>
            /// Depth-first search by ItemId through each list and its child tree. A list with no
            /// associations is never descended into, because the inner loop does not run.
            /// </summary>
            public bool ContainsItem(int assId, FieldData.ItemAssociationTree tree){
                foreach (FieldData.ItemAssociationList associationList in tree){
                    foreach (FieldData.ItemAssociation ass in associationList){
                        if (ass.ItemId == assId){
                            return true;
                        }else if (associationList.AssociationTree != null && ContainsItem(assId, associationList.AssociationTree)){
                            return true;
                        }
                    }
                }
                return false;
            }

            public ItemAssociationTree GetBranchByLevel(int level){
                return GetBranchByLevel(level, this);
            }
            
            /// <summary>
            /// Returns the given tree when its Level matches, otherwise the first matching subtree
            /// found depth-first through the lists' child trees, or null. NextBranch and PrevBranch
            /// are not followed, and child trees of empty lists are not searched.
            /// </summary>
            public ItemAssociationTree GetBranchByLevel(int level, FieldData.ItemAssociationTree tree){
                if (tree.Level == level){
                    return tree;
                }

                foreach (FieldData.ItemAssociationList associationList in tree){
                    foreach (ItemAssociation ass in associationList){
                        if (associationList.AssociationTree != null){
                            FieldData.ItemAssociationTree newTree = GetBranchByLevel(level, associationList.AssociationTree);
                            if (newTree != null){
                                return newTree;
                            }
                        }
                    }
                }
                return null;
            }
        }
    }
}
