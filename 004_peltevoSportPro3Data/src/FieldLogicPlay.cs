/*
 * Plays back the drawn moves frame by frame. UpdateData must run first: it rebuilds associations
 * and frame counts, sets MaxFrame and takes the list of players and balls that playback moves.
 * NextScreen or SetFrame then places each item of that list by walking its trace associations in
 * FrameToPoint. That method moves the item along its line, turns it, animates a passed ball and
 * places a carried ball through SetPlayerAngle and CalPlayerAngle. An item with no running
 * association chases its tag target.
 */
using System;

namespace peltevo.SportPro3.Data
{
    public class FieldLogicPlay : FieldLogicBase
    {
        private bool bShowOwners;
        private int iFrame;
        private int iMaxFrame;
        /// <summary>
        /// fSecondsPerFrame and fDistanceMod are only held for callers; nothing in this class reads
        /// them.
        /// </summary>
        private float fSecondsPerFrame;
        private float fDistanceMod;
        /// <summary>
        /// Items moved during playback, filled by UpdateData; while it is null, SetFrame does
        /// nothing.
        /// </summary>
        private FieldData.ItemList oOwnerList;

        public float DistanceMod
        {
            get
            {
                return fDistanceMod;
            }
            set
            {
                fDistanceMod = value;
            }
        }
        public float SecondsPerFrame
        {
            get
            {
                return fSecondsPerFrame;
            }
            set
            {
                fSecondsPerFrame = value;
            }
        }
        public int MaxFrame
        {
            get
            {
                return iMaxFrame;
            }
            set
            {
                iMaxFrame = value;
            }
        }

        public int Frame
        {
            get
            {
                return iFrame;
            }
            set
            {
                iFrame = value;
            }
        }

        public bool ShowOwners
        {
            get
            {
                return bShowOwners;
            }
            set
            {
                bShowOwners = value;
            }
        }

        public FieldData.ItemList Owners
        {
            get
            {
                return oOwnerList;
            }
        }

        public FieldLogicPlay(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Info = oInfo;
            Data = oData;
            CanPaint = false;
            ViewCtrl = oCtrl;
            Frame = 0;
            SecondsPerFrame = 0.02f;
            DistanceMod = 1.0f;
        }

        /// <summary>
        /// Advances one frame and returns true once the frame passes MaxFrame. With MaxFrame 10,
        /// the call made at frame 10 leaves Frame at 11, moves nothing and returns true.
        /// </summary>
        public bool NextScreen()
        {
            bool bReturnValue = true;

            iFrame++;
            if (iFrame <= iMaxFrame)
            {
                bReturnValue = false;
                SetFrame(iFrame);
            }
            return bReturnValue;
        }

        //sets Items to the position of the given frame
        public void SetFrame(int iNewFrame)
        {
            if (oOwnerList != null)
            {
                // Frame changes only when there is an owner list.
                iFrame = iNewFrame;
                foreach (FieldData.Item oOwner in oOwnerList)
                {
                    FieldPoint oCurrentPoint = oOwner.ItemPoint;
                    // oCurrentPoint refers to the owner's own point object, so FrameToPoint moves
                    // the owner by writing into it.
                    FrameToPoint(oOwner, iFrame, ref oCurrentPoint, oOwnerList);
                }
            }
        }

        //find out what frame to play and set ItemPoint accordingly
        public FieldData.ItemAssociation FrameToPoint(FieldData.Item oItem, int iFrame, ref FieldPoint oCurrentPoint, FieldData.ItemList oOwnerList)
        {
            // Returns the association whose line the item is travelling on at iFrame, or null
            // while the item waits, rotates or has no running association.
            int iCounter = 0;
            bool found = false;
            FieldData.ItemAssociation oReturnedAss = null;
            FieldData.ItemAssociation oAsso = null;
            // Associations are tried in trace order; one already finished at iFrame is passed
            // over, and the first one still running decides the item's state.
            for (; !found && iCounter < oItem.TraceAssociation.Count; iCounter++)
            {
                oReturnedAss = oItem.TraceAssociation[iCounter];
                // Associations in other modes are skipped without affecting found.
                if (oReturnedAss.AssociationMode == enAssociationMode.Normal)
                {
                    // Hit lines drive only the ball; other items pass over them.
                    if (oReturnedAss.TargetItem.IsBaseLineType(enBaseLineType.Hit) && oItem.ItemType != enItemType.Ball)
                    {
                        continue;
                    }
                    FieldData.FramePacket oTotal = oReturnedAss.FrameTotal();
                    // All bounds are measured from this association's start delay, iDelayDAG.
                    int iDelayDAG = oReturnedAss.GetStartDelayFramesDAG();
                    if (iFrame <= iDelayDAG + oTotal.Frames)
                    {
                        found = true;
                        // Example with iDelayDAG 10, FramesDelayStart 5 and FramesLine 20: frames
                        // up to 15 only turn the item, frames 16 to 35 move it along the line, and
                        // frame 18 uses line position 3.
                        if (iFrame <= iDelayDAG + oTotal.FramesDelayStart)
                        {
                            //oItem settings
                            SetPlayerAngle(oItem, oReturnedAss, oCurrentPoint, true);
                        }
                        else if (iFrame <= iDelayDAG + oTotal.FramesDelayStart + oTotal.FramesLine)
                        {
                            //oItem settings
                            int dummyFrame = iFrame - (iDelayDAG + oTotal.FramesDelayStart);
                            int iLinePosition = dummyFrame;

                            {
                                FieldPoint oPoint = oReturnedAss.GetLinePoint(iLinePosition);
                                oCurrentPoint.PointX = oPoint.PointX;
                                oCurrentPoint.PointY = oPoint.PointY;
                            }
                            oAsso = oReturnedAss;

                            SetPlayerAngle(oItem, oReturnedAss, oCurrentPoint, true);

                            // Pass animation
                            if (oItem.ItemType == enItemType.Ball)
                            {
                                // The pass image index scales with the share of the line covered:
                                // 8 images at frame 10 of 20 give round(8 * 0.5) - 1 = 3.
                                float fPosPercent = (float)dummyFrame / (float)oTotal.FramesLine;
                                FieldData.ItemLine line = oAsso.TargetItem as FieldData.ItemLine;
                                ((FieldData.ItemBall)oItem).PlayPassMode = line.LineType.LinePassMode;
                                if (line.LineType.LinePassMode != enLinePassMode.Normal)
                                {
                                    int iTotalImages = this.Data.Images.GetById(oItem.ImageId).GetTotalImages(line.LineType.LinePassMode);
                                    int iPos = (int)Math.Round(iTotalImages * fPosPercent) - 1;
                                    ((FieldData.ItemBall)oItem).PlayImageIndex = iPos;
                                }
                                else
                                {
                                    ((FieldData.ItemBall)oItem).PlayImageIndex = 0;
                                }
                            }
                        }
                        else if (iFrame > iDelayDAG + (oTotal.Frames - oTotal.RotationFrames))
                        {
                            // The rotation branch covers the last RotationFrames frames of the
                            // association. Frames between the end of the line and the rotation
                            // match no branch and leave the item where it is.
                            if (iFrame <= iDelayDAG + oTotal.Frames)
                            {
                                //in rotation
                                int iRotationFrame = iFrame - (iDelayDAG + oTotal.FramesDelayStart + oTotal.FramesLine + oTotal.FramesDelayEnd);
                                // The angle steps from AngleTo by RotationStep per rotation frame,
                                // upwards when Rotation is positive and downwards otherwise;
                                // iRotationFrame counts from the end of FramesDelayEnd.
                                if (oTotal.Rotation > 0)
                                {
                                    oItem.Angle = oReturnedAss.AngleTo + iRotationFrame * oReturnedAss.Frame.RotationStep;

                                }
                                else
                                {
                                    oItem.Angle = oReturnedAss.AngleTo - iRotationFrame * oReturnedAss.Frame.RotationStep;

                                }
                                // Passing false keeps the stepped angle instead of recomputing it
                                // from the line.
                                SetPlayerAngle(oItem, oReturnedAss, oCurrentPoint, false);

                            }
                            else
                            {
                                found = false;
                                oAsso = oReturnedAss;
                                oCurrentPoint.PointX = oReturnedAss.TargetX;
                                oCurrentPoint.PointY = oReturnedAss.TargetY;
                            }
                        }
                    }
                    else
                    {
                        // A finished association leaves no current line.
                        oAsso = null;
                    }
                }
            }
            // When no association is running, the item's tag association takes over.
            if (!found)
            {
                ProcessTagAssociation(oItem, oOwnerList, oReturnedAss);
            }
            return oAsso;
        }

        private void ProcessTagAssociation(FieldData.Item oItem, FieldData.ItemList oOwnerList, FieldData.ItemAssociation oAss)
        {
            // Only the first tag association is used. The aim point is the tagged item's point
            // plus (Wi, Hi/2) rotated by the angle between the source and the tagged item. The
            // item is moved toward it with MoveLine at the tag line's speed, then turned by
            // XYToDegrees between the aim point and the source item's point.
            if (oItem.TagAssociation.Count > 0)
            {
                FieldData.Item oTag = oOwnerList.GetById(oItem.TagAssociation[0].TargetItem.ItemId);
                FieldPoint oPointTag = new FieldPoint(oTag.ItemPoint.Xi, oTag.ItemPoint.Yi);
                float fAngle = LineUtils.XYToDegrees(oItem.TagAssociation[0].SourceItem.ItemPoint, oTag.ItemPoint);
                FieldPoint oPointRotateTag = LineUtils.rotatePoint(oTag.ItemPoint.Wi, oTag.ItemPoint.Hi / 2, 0, 0, fAngle);
                oPointTag.X += oPointRotateTag.X;
                oPointTag.Y += oPointRotateTag.Y;

                oItem.ItemPoint.FromFieldPoint(LineUtils.MoveLine(oItem.ItemPoint.Xi, oItem.ItemPoint.Yi, oPointTag.Xi, oPointTag.Yi, oItem.TagAssociation[0].TagLineType.Speed));

                oItem.Angle = LineUtils.XYToDegrees(oPointTag, oItem.TagAssociation[0].SourceItem.ItemPoint);
                oAss = oItem.TagAssociation[0];
            }
        }

        //only called during playing mode so updateAngle is always for moving, false if animating rotation...
        private void SetPlayerAngle(FieldData.Item oItem, FieldData.ItemAssociation oAss, FieldPoint oPoint, bool updateAngle)
        {
            // With updateAngle true, the angle is recomputed from the path and the line type's
            // PlayerAngle is added. With false, used during rotation, the stepped angle is kept.
            if (oAss != null)
            {
                if (updateAngle)
                {
                    oItem.Angle = CalPlayerAngle(oItem, oAss, oPoint);
                }
                if (oAss.AssociationMode == enAssociationMode.Normal)
                {
                    if (oAss.TargetItem.ItemType == enItemType.Line)
                    {
                        if (updateAngle)
                        {
                            oItem.Angle += ((FieldData.ItemLine)oAss.TargetItem).LineType.PlayerAngle;
                        }
                    }
                    if (oItem.ItemType == enItemType.Player)
                    {
                        // A player moving with the ball or on a hit line carries the ball: the
                        // playing copy is placed at the player's position plus BallPoint rotated
                        // by the player's angle.
                        if (oAss.TargetItem.IsBaseLineType(enBaseLineType.MoveWithBall) || oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit))
                        {
                            if (oAss.Ball != null)
                            {
                                FieldData.ItemBall oPlayBall = (FieldData.ItemBall)oOwnerList.GetById(oAss.Ball.ItemId);
                                FieldPoint oNewRot = LineUtils.rotatePoint(new FieldPoint(0, 0), oItem.BallPoint, oItem.Angle);
                                oPlayBall.ItemPoint.PointX = oPoint.PointX + oNewRot.PointX;
                                oPlayBall.ItemPoint.PointY = oPoint.PointY + oNewRot.PointY;
                            }
                        }
                        else if (!updateAngle)
                        {
                            //playing rotation...
                            if (oAss.Ball != null)
                            {
                                // During rotation, BallPoint is first recomputed for the
                                // association's PassToPosition and stored on the item before being
                                // rotated.
                                FieldData.ItemBall oPlayBall = (FieldData.ItemBall)oOwnerList.GetById(oAss.Ball.ItemId);
                                // Save new BallPoint
                                FieldPoint ballPoint = ((FieldData.ItemPlayer)oItem).GetBallPoint(this.Data.Images.GetById(oItem.ImageId), oAss.PassToPosition);
                                oItem.BallPoint = ballPoint;

                                ballPoint = LineUtils.rotatePoint(new FieldPoint(0, 0), ballPoint, oItem.Angle);
                                oPlayBall.ItemPoint.PointX = oPoint.PointX + ballPoint.PointX;
                                oPlayBall.ItemPoint.PointY = oPoint.PointY + ballPoint.PointY;
                            }
                        }
                    }
                }
            }
        }

        private float CalPlayerAngle(FieldData.Item oItem, FieldData.ItemAssociation oAss, FieldPoint oPoint)
        {
            // Falls back to the current angle whenever no direction can be derived.
            float fAngle = oItem.Angle;
            FieldData.ItemLine line = oAss.TargetItem as FieldData.ItemLine;
            if (line != null)
            {
                if (line.LineMode == enLineMode.Normal)
                {
                    // A hidden target line takes its start from the referenced association's
                    // source item.
                    if (!oAss.TargetItem.Hidden)
                    {
                        fAngle = LineUtils.XYToDegrees(oAss.TargetItem.ItemPoint, oAss.SourceItem.ItemPoint);
                    }
                    else
                    {
                        fAngle = LineUtils.XYToDegrees(oAss.RefAssociation.SourceItem.ItemPoint, oAss.SourceItem.ItemPoint);
                    }
                }
                else if (line.LineMode == enLineMode.Curve)
                {
                    int xi = line.CurvePoint.Xi;
                    int yi = line.CurvePoint.Yi;
                    // Without a second control point, the first one is passed to HitCurve twice.
                    if (line.LineType.CanCurve2nd)
                    {
                        xi = line.CurvePoint2.Xi;
                        yi = line.CurvePoint2.Yi;
                    }
                    FieldPoint oNearest = LineUtils.HitCurve(oAss.SourceXi, oAss.SourceYi, oAss.TargetXi, oAss.TargetYi, line.CurvePoint.Xi, line.CurvePoint.Yi, xi, yi, oPoint.Xi, oPoint.Yi, line.Speed * 10);
                    FieldPoint oDestination = new FieldPoint((float)oAss.TargetXi, (float)oAss.TargetYi);
                    // The angle is left unchanged when the nearest point and the current point, or
                    // either of them and the destination, coincide.
                    if (!oNearest.Equals(oPoint) && !oNearest.Equals(oDestination) && !oPoint.Equals(oDestination))
                    {
                        fAngle = LineUtils.XYToDegrees(oNearest, oPoint);
                    }
                }
                else if (line.LineMode == enLineMode.Rebound)
                {
                    // A rebound line has two legs, source to CurvePoint and CurvePoint to the
                    // line's end. The leg the current point lies on gives the direction, and a
                    // point on neither leg keeps the angle.
                    if (LineUtils.HitTest(oAss.SourceXi, oAss.SourceYi, line.CurvePoint.Xi, line.CurvePoint.Yi, oPoint.Xi, oPoint.Yi))
                    {
                        fAngle = LineUtils.XYToDegrees(line.CurvePoint, oAss.SourceItem.ItemPoint);
                    }
                    else if (LineUtils.HitTest(line.CurvePoint.Xi, line.CurvePoint.Yi, line.ItemPoint.Xi, line.ItemPoint.Yi, oPoint.Xi, oPoint.Yi))
                    {
                        fAngle = LineUtils.XYToDegrees(oAss.TargetItem.ItemPoint, line.CurvePoint);
                    }
                }
            }
            return fAngle;
        }

        public void UpdateData()
        {
            //calculates max frames
            Data.RebuildItemAssociations();
            // Must run before NextScreen or SetFrame can move anything; each call replaces
            // oOwnerList with a new list from the data.
            Data.RefreshFrames();
            iMaxFrame = Data.Items.GetMaxNumberFrames();
            oOwnerList = Data.Items.GetItemsByPlayerBallsCopy();
        }

        public override bool MouseUpRight(FieldPoint e)
        {
            return false;
        }

        /// <summary>
        /// Lines are drawn at alpha 50 for iFrame, then alpha is restored to 255 before the moved
        /// items are drawn. IsPlaying is set only for the duration of this call.
        /// </summary>
        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.Config.IsPlaying = true;
            oRender.Config.Alpha = 50;
            oRender.Config.AlphaLabels = 80;
            oRender.RenderLines(Data, iFrame);
            oRender.Config.Alpha = 255;
            oRender.Config.AlphaLabels = 80;
            if (ShowOwners)
            {
                oRender.RenderOwnerList(Data, oOwnerList);
            }
            oRender.Config.IsPlaying = false;
        }

        /// <summary>
        /// Any mouse release stops playback through the view controller, when one is set.
        /// </summary>
        public override bool MouseUp(FieldPoint e)
        {
            bool returnValue = false;

            if (ViewCtrl != null)
            {
                ViewCtrl.View_PlayStop();
            }

            return returnValue;
        }

        /// <summary>
        /// Presses and moves are ignored during playback.
        /// </summary>
        public override bool MouseDown(FieldPoint e)
        {
            bool returnValue = false;

            return returnValue;
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool returnValue = false;

            return returnValue;
        }
    }
}
