/*
 * Checks a loaded drill's field data for consistency, repairs a few problems in place, and raises
 * an exception on the first hard rule that fails. Verify runs three passes over the document's
 * FieldData. The first cleans up items, the second checks the prev/next links on association
 * chains, and the third applies per-association rules chosen by the source item's type, plus a
 * frame timing check for passes. Every rule goes through the Assert helper at the end, which logs
 * each failure and throws unless told not to. So one failed hard rule ends verification, and the
 * caller sees its message.
 */
using System;

namespace peltevo.SportPro3.Data
{
    public sealed class FieldVerifier
    {
        #region Variables

        /// <summary>
        /// Drill whose Data is inspected and changed; items may be removed and association links
        /// cleared here.
        /// </summary>
        private SportDocDrill oDoc;
        private SportController oSportCtrl;
        private string sError;
        /// <summary>
        /// Carriage return plus line feed, placed between the message text and the dumped item or
        /// association in log and assert messages.
        /// </summary>
        private string sLF = String.Concat('\r','\n');

        #endregion

        #region Propeties

        public SportController SportCtrl
        {
            get { return oSportCtrl; }
            set { oSportCtrl = value; }
        }

        public string Error
        {
            get { return sError; }
        }

        #endregion

        #region Constructor
        
        public FieldVerifier(SportDocDrill _Doc, SportController _SportCtrl)
        {
            this.oDoc = _Doc;
            this.oSportCtrl = _SportCtrl;
            this.sError = "";
        }
	
        #endregion

        /// <summary>
        /// The result is always true; a failed hard check leaves through the exception Assert
        /// throws, so callers must catch it. The passes run in this order, so CheckAssociations
        /// sees items already cleaned by CheckItems and Next links already cleared by
        /// CheckAssOrder.
        /// </summary>
        public bool Verify()
        {
            bool bRet = true;

            CheckItems();
            CheckAssOrder();
            CheckAssociations();
            
            return bRet;
        }

        /// <summary>
        /// Clamps line speed modifiers and drops receive lines that have no association on either
        /// side. Example: SpeedMod 2.5 becomes 1.0, while exactly 2.0 is kept.
        /// </summary>
        private void CheckItems()
        {
            // Removals are collected here and applied after the loop, so the item collection is
            // not changed while it is being enumerated.
            FieldData.ItemList oRemoveList = new FieldData.ItemList();
            foreach (FieldData.Item oItem in this.oDoc.Data.Items)
            {
                FieldData.ItemLine oLine = oItem as FieldData.ItemLine;
                if (oLine != null)
                {
                    if (oLine.SpeedMod > 2.0f)
                        oLine.SpeedMod = 1.0f;

                    if (oLine.IsBaseLineType(enBaseLineType.ReceiveBall) && oLine.SourceAssociation.Count == 0 && oLine.TargetAssociation.Count == 0)
                    {
                        Logging.WriteToLog("FieldVerifier: Orphaned received line" + sLF + oLine.ToString());
                        oRemoveList.Add(oLine);
                    }
                }
            }

            foreach (FieldData.Item oItem in oRemoveList)
            {
                this.oDoc.Data.Items.Remove(oItem);
            }
        }

        /// <summary>
        /// Only Normal associations are checked; other modes are skipped entirely. Sources that are
        /// not a player, ball or line get no type rule but still get the pass frame check.
        /// </summary>
        private void CheckAssociations()
        {
            foreach (FieldData.ItemAssociation oAss in this.oDoc.Data.Associations)
            {
                if (oAss.AssociationMode == enAssociationMode.Normal)
                {
                    if (oAss.SourceItem.ItemType == enItemType.Player)
                    {
                        CheckAssPlayer(oAss);
                    }
                    else if (oAss.SourceItem.ItemType == enItemType.Ball)
                    {
                        CheckAssBall(oAss);
                    }
                    else if (oAss.SourceItem.ItemType == enItemType.Line)
                    {
                        CheckAssLine(oAss);
                    }

                    CheckPassFrames(oAss);
                }
            }
        }

        /// <summary>
        /// Rules for an association whose source is a line. oTarget is null when the target is not
        /// a line, for example a ball.
        /// </summary>
        private void CheckAssLine(FieldData.ItemAssociation oAss)
        {
            FieldData.ItemLine oSource = oAss.SourceItem as FieldData.ItemLine;
            FieldData.ItemLine oTarget = oAss.TargetItem as FieldData.ItemLine;

            //Control Checks
            switch (oSource.LineType.BaseType)
            {
                // Inside this case the condition is already true, so any Normal association
                // starting from a hit line fails and throws.
                case enBaseLineType.Hit:
                    Assert.IsFalse(oSource.LineType.BaseType == enBaseLineType.Hit, "Normal: Hit line can not a source item" + sLF + oAss.ToString());
                    break;
                case enBaseLineType.Move:
                    Assert.IsTrue(oAss.TargetItem.IsLine() || oAss.TargetItem.ItemType == enItemType.Ball, "Normal: Move must link to a line or ball" + sLF + oAss.ToString());
                    if (oAss.TargetItem.IsLine())
                    {
                        Assert.IsTrue(oTarget.LineType.BaseType == enBaseLineType.Move || oTarget.LineType.BaseType == enBaseLineType.ReceiveBall, "Normal: Move can only have a move, receive line or a ball" + sLF + oAss.ToString());
                    }
                    else if (oAss.TargetItem.ItemType == enItemType.Ball)
                    {
                        // A move line leading to a ball must be hidden and must follow an earlier
                        // association in its chain, where a PrevAssociationId of -1 marks the
                        // first.
                        Assert.IsTrue(oAss.NotRendered, "Normal: Move to Ball must not rendered");
                        Assert.IsTrue(oAss.PrevAssociationId != -1, "Normal: Move to Ball can not be the first line");
                    }
                    break;
                case enBaseLineType.MoveWithBall:
                    Assert.IsTrue(oAss.TargetItem.IsLine(), "Normal: MWB line must link to a line" + sLF + oAss.ToString());
                    // A move or receive line following a move-with-ball line needs the previous
                    // association in the chain to end in a hit line.
                    if (oAss.TargetItem.IsBaseLineType(enBaseLineType.Move) || oAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))
                    {
                        //get the previous association
                        FieldData.ItemAssociation oPrev = this.oDoc.Data.Associations.GetById(oAss.PrevAssociationId);
                        Assert.IsTrue(oPrev.TargetItem.IsBaseLineType(enBaseLineType.Hit), "Normal: MWB line must have a passing line before a move or receive line" + sLF + oAss.ToString());
                    }
                    break;
                case enBaseLineType.ReceiveBall:
                    Assert.IsTrue(oAss.TargetItem.IsLine(), "Normal: Receive line must link to a line" + sLF + oAss.ToString());
                    if (oAss.TargetItem.IsBaseLineType(enBaseLineType.Move) || oAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))
                    {
                        //get the previous association
                        FieldData.ItemAssociation oPrev = this.oDoc.Data.Associations.GetById(oAss.PrevAssociationId);
                        Assert.IsTrue(oPrev.TargetItem.IsBaseLineType(enBaseLineType.Hit), "Normal: Receive line must have a passing line before a move or receive line" + sLF + oAss.ToString());
                    }
                    break;
            }

            //receive an pass check.
            if (oTarget != null && oTarget.IsBaseLineType(enBaseLineType.Hit) && oAss.RefAssociation != null)
            {
                // A hit line and its referenced association's target must share the same line
                // level; bThrow is false, so a mismatch is only logged.
                Assert.IsTrue(oTarget.LineLevel == ((FieldData.ItemLine)oAss.RefAssociation.TargetItem).LineLevel, "Normal: Receive and Pass Line Level does not match " + oTarget.LineLevel + sLF + oAss.ToString() + sLF + oAss.RefAssociation.ToString(), false);
            }
        }

        /// <summary>
        /// A ball may only lead to a line. Reaching a move or receive line needs the previous
        /// association in the chain to end in a hit line, the same rule applied to move-with-ball
        /// and receive sources.
        /// </summary>
        private void CheckAssBall(FieldData.ItemAssociation oAss)
        {
            Assert.IsTrue(oAss.TargetItem.IsLine(), "Normal: Ball must link to a line" + sLF + oAss.ToString());
            if (oAss.TargetItem.IsBaseLineType(enBaseLineType.Move) || oAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))
            {

                //get the previous association
                FieldData.ItemAssociation oPrev = this.oDoc.Data.Associations.GetById(oAss.PrevAssociationId);
                Assert.IsTrue(oPrev.TargetItem.IsBaseLineType(enBaseLineType.Hit), "Normal: Ball must have a passing line before a move or receive line" + sLF + oAss.ToString());

            }
        }

        /// <summary>
        /// A player may link to a ball or a line, but never straight to a hit or move-with-ball
        /// line.
        /// </summary>
        private void CheckAssPlayer(FieldData.ItemAssociation oAss)
        {
            Assert.IsTrue(oAss.TargetItem.IsLine() || oAss.TargetItem.ItemType == enItemType.Ball, "Normal: Player must link to a line or ball" + sLF + oAss.ToString());

            if (oAss.TargetItem.IsLine())
            {
                Assert.IsFalse(oAss.TargetItem.IsBaseLineType(enBaseLineType.MoveWithBall) || oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit), "Normal: Player can not link to a Hit or MWB line." + sLF + oAss.ToString());
            }
        }

        /// <summary>
        /// Walks the association chains of top-level items (OwnerId 0) and checks that every Prev
        /// and Next id other than -1 resolves to an existing association.
        /// </summary>
        private void CheckAssOrder()
        {
            foreach (FieldData.Item oItem in this.oDoc.Data.Items)
            {
                if (oItem.OwnerId != 0)
                    continue;

                for (int i = 0; i < oItem.TraceAssociation.Count; i++)
                {
                    FieldData.ItemAssociation oAss = oItem.TraceAssociation[i];
                    if (oAss.PrevAssociationId != -1)
                    {
                        // A missing previous association is a hard failure and throws.
                        Assert.IsTrue(!(this.oDoc.Data.Associations.GetById(oAss.PrevAssociationId) == null), "PrevAssociationId not found" + sLF + oAss.ToString());
                    }

                    if (oAss.NextAssociationId != -1)
                    {
                        // A missing next association is only logged; the link is then cut so the
                        // chain ends at this association.
                        Assert.IsTrue(!(this.oDoc.Data.Associations.GetById(oAss.NextAssociationId) == null), "NextAssociationId not found" + sLF + oAss.ToString(), false);

                        if (this.oDoc.Data.Associations.GetById(oAss.NextAssociationId) == null)
                        {
                            oAss.NextAssociationId = -1;
                            oAss.NextAssociation = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a hit line with a referenced association, compares the frame at which each side
        /// finishes, excluding rotation frames. A mismatch is logged, and nothing is thrown or
        /// changed.
        /// </summary>
        private void CheckPassFrames(FieldData.ItemAssociation oAss)
        {

            if (oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit) && oAss.RefAssociation != null)
            {
                int iLine = oAss.GetStartDelayFramesDAG();
                int iRef = oAss.RefAssociation.GetStartDelayFramesDAG();

                // Example: a start delay of 10 and 40 total frames, 6 of them rotation, gives 10 +
                // 40 - 6 = 44. For a Timed pass, the referenced association must also reach 44.
                iLine += oAss.FrameTotal().Frames - oAss.Frame.FramesRotation;
                iRef += oAss.RefAssociation.FrameTotal().Frames - oAss.RefAssociation.Frame.FramesRotation;

                if (((FieldData.ItemLine)oAss.TargetItem).PassReceiveMode == enPassReceiveMode.Timed)
                {
                    if (iLine != iRef)
                    {
                        Logging.WriteToLog(oAss.ToString() + " - iLine: " + iLine);
                        Logging.WriteToLog(oAss.RefAssociation.ToString() + " - iRef: " + iRef);
                        Logging.WriteToLog("Verifier -" + oAss.ToString() + " - Pass Receive frames do not match ");
                    }
                }
                else
                {
                    // Pass modes other than Timed skip the comparison and only log which mode was
                    // used.
                    Logging.WriteToLog("Verifier -" + oAss.ToString() + " - " + ((FieldData.ItemLine)oAss.TargetItem).PassReceiveMode.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Minimal check helper: a failing condition writes "Assert: " plus the text to the log and,
    /// unless bThrow is false, throws a plain Exception carrying the same text.
    /// </summary>
    class Assert
    {
        /// <summary>
        /// The two-argument forms always throw on failure.
        /// </summary>
        public static void IsTrue(bool bFlag, string sText)
        {
            IsTrue(bFlag, sText, true);
        }
        public static void IsTrue(bool bFlag, string sText, bool bThrow)
        {
            if (!bFlag)
            {
                Logging.WriteToLog(string.Format("Assert: {0}", sText));
                if (bThrow)
                    throw new Exception(sText);
            }
        }

        public static void IsFalse(bool bFlag, string sText)
        {
            IsFalse(bFlag, sText, true);
        }
        public static void IsFalse(bool bFlag, string sText, bool bThrow)
        {
            if (bFlag)
            {
                Logging.WriteToLog(string.Format("Assert: {0}", sText));
                if (bThrow)
                    throw new Exception(sText);
            }
        }
    }
}
