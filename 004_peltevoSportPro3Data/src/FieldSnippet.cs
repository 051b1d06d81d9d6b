using System;
using System.Collections;

namespace peltevo.SportPro3.Data {
    /// <summary>
    /// This is a basically a clipboard tool. It provides Copy and Paste.
    /// Copy scans the current data for selected items, and the selected items are packaged neatly
    /// into a Data block. Paste operates in the opposite direction.
    /// Take the Data, unpack it and insert into the current Field's Data.
    /// </summary>
    public class FieldSnippet {
        #region Variables
        /// <summary>
        /// The data that will be used to encapsulate the snippet
        /// </summary>
        private FieldData oData;

        private SportController oSportCtrl;

        private Hashtable     hashItemList;
        private Hashtable     hashPointList;
        private FieldData.ItemList alNewItems;
        #endregion

        #region Properties

        public SportController SportCtrl {
          get { return oSportCtrl; }
          set { oSportCtrl = value; }
        }

        public FieldData.ItemList AddedItems {
          get { return alNewItems; }
        }
        private FieldSize fieldSize;
        public FieldSize SizeField {
          get { return fieldSize; }
        }

        public FieldData Data {
          get { return oData; }
          set { oData = value; }
        }

        #endregion

        public FieldSnippet() {
        }

        public void Cut(FieldData oCurrentData) {

        }

        /// <summary>
        /// Take the Currently selected items and place in in the buffer
        /// Leave the current Data alone.
        /// </summary>
        public bool Copy(FieldData oCurrentData) {
          bool bStatus = true;

          // Replaces any earlier buffer. The header's scale, rotation and field id are kept so
          // Paste can rescale and rotate, and CanPaste can compare line types; the images and
          // ball position are kept for the buffer's own Scale.
          oData = new FieldData();
          oData.FieldHeader.Scale = oCurrentData.FieldHeader.Scale;
          oData.FieldHeader.Rotation = oCurrentData.FieldHeader.Rotation;
          oData.FieldHeader.FieldId = oCurrentData.FieldHeader.FieldId;
          oData.Images = oCurrentData.Images.Copy();
          oData.BallPosition = oCurrentData.BallPosition;
          FieldData.ItemList oList = oCurrentData.Items.GetItemsByNoLinesSelected();
          // Returns false when nothing qualifies, but the header is still written into the new
          // buffer.
          bStatus = oList.Count > 0;
          FieldData.Item      oItemCopyDone = null;
          foreach ( FieldData.Item oItem in oList ) {
            oItemCopyDone = oItem.Copy();
            // The item stored holds the point stored, so the buffer's Scale and Rotate move both.
            // Several items can share one point; Add stores a point id only once and returns the
            // index of the point held.
            oItemCopyDone.ItemPoint = oData.Points[oData.Points.Add(oItemCopyDone.ItemPoint, false)];
            oData.Items.Add(oItemCopyDone, false);
            // Balls carry no outgoing lines of their own, so only non-ball items have their
            // associations followed.
            if (oItem.ItemType != enItemType.Ball)
              CopyAssociations(oItem, oCurrentData);

          }
          return bStatus;
        }

        /// <summary>
        /// Walks selected outgoing lines recursively. The owner is the item's OwnerId, or the item
        /// itself when that is 0.
        /// </summary>
        private void CopyAssociations(FieldData.Item oItem, FieldData oCurrentData) {
          FieldData.ItemAssociationList oAssociationList = oItem.SourceAssociation.GetItemsSelected();
          int                           iOwnerId;
          if (oItem.OwnerId != 0)
            iOwnerId = oItem.OwnerId;
          else
            iOwnerId = oItem.ItemId;
          bool                          bCopyItem;
          FieldData.ItemAssociation     oCopyItem;
          foreach ( FieldData.ItemAssociation oAssociation in oAssociationList ) {
            bCopyItem  = true;

            oCopyItem = oAssociation.CopySnippet();
            oData.Associations.Add(oCopyItem);

            // A receive-ball line owned by another player is recorded, but the walk stops there so
            // that player's lines are not pulled in. The association itself is still added above.
            if ( oAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) &&
                 oAssociation.TargetItem.OwnerId != iOwnerId )
                  bCopyItem = false;
            if ( oAssociation.SourceItem.IsBaseLineType(enBaseLineType.ReceiveBall) &&
                 oAssociation.TargetItem.OwnerId != iOwnerId )
                  bCopyItem = false;
            if (bCopyItem)
              CopyAssociations(oCopyItem.TargetItem, oCurrentData);
          }
        }

        /// <summary>
        /// Paste the current contents of the buffer into oCurrentData. Make no attempt to
        /// determine if formats are compatiable.
        /// </summary>
        public void Paste(FieldData oCurrentData, FieldSize sizeField, int iLayerId ) {
          // Fresh maps per paste: old item id to new item, and old point id to new point. A second
          // paste of the same buffer therefore creates new copies again.
          hashItemList  = new Hashtable();
          hashPointList = new Hashtable();
          alNewItems    = new FieldData.ItemList();
          oCurrentData.AddAudit("Pasting");
          fieldSize = sizeField;
          oCurrentData.Points.ClearSelected();
          //
          // Make sure items are the right scale and orientation
          oData.Scale(oCurrentData.FieldHeader.Scale);
          if (oCurrentData.FieldHeader.Rotation != oData.FieldHeader.Rotation)
            oData.Rotate(sizeField);

          FieldData.Item oItemNew;
          foreach ( FieldData.Item oItem in oData.Items ) {
            oItemNew = oItem.Copy();
            // A separate point copy so the pasted item does not share its point with the buffer.
            oItemNew.ItemPoint = oItem.ItemPoint.Copy();

            oItemNew.ItemPoint.LayerId = iLayerId;
            // Items that shared one point in the buffer share one new point after pasting.
            if (!hashPointList.ContainsKey(oItem.ItemPoint.PointId)) {
              oCurrentData.Points.Add(oItemNew.ItemPoint, true);
              hashPointList.Add(oItem.ItemPoint.PointId, oItemNew.ItemPoint);
            } else {
              oItemNew.ItemPoint = (FieldPoint)hashPointList[oItem.ItemPoint.PointId];
            }
            oCurrentData.Items.Add(oItemNew, true);
            oItemNew.ItemPoint.IsSelected = true;
            // Throws if two buffered items have the same ItemId.
            hashItemList.Add(oItem.ItemId, oItemNew);
            alNewItems.Add(oItemNew);
          }

          // All buffered items must be mapped first, because an association may point to any of
          // them.
          FieldData.Item oItemNew1;
          foreach ( FieldData.Item oItem in oData.Items ) {
            oItemNew1 = (FieldData.Item)hashItemList[oItem.ItemId];
            // A pasted item is owned by the pasted copy of its owner, or by none when the owner
            // was not copied.
            if (oItem.OwnerId != 0)
              oItemNew1.Owner = (FieldData.Item)hashItemList[oItem.OwnerId];
            if (oItem.ItemType != enItemType.Ball)
              PasteAssociations(oItem, oItemNew1, oCurrentData, iLayerId);
          }
          UndoPaste         oUndoItem;
          oUndoItem        = new UndoPaste();
          oUndoItem.Action  = enUndoAction.Add;
          // The undo entry keeps its own copy of this snippet, holding this paste's state, and
          // AddedItems lists what to remove. The next paste starts new lists.
          oUndoItem.Snippet = (FieldSnippet)MemberwiseClone();
          oUndoItem.LayerId = iLayerId;
          oCurrentData.UndoList.Add(oUndoItem);
          oCurrentData.RebuildItemAssociations();
          oCurrentData.AddAudit("Pasting Complete");
        }

        /// <summary>
        /// Mirrors CopyAssociations. Targets already pasted are reused; any others are created on
        /// the fly.
        /// </summary>
        private void PasteAssociations(FieldData.Item oItem, FieldData.Item oNew, FieldData oCurrentData, int iLayerId ) {
          FieldData.ItemAssociationList   oAssociationList = oItem.SourceAssociation;
          bool                            bPasteItem;
          FieldData.Item                  oItemNew;
          int                             iOwnerId;

          foreach ( FieldData.ItemAssociation oAssociation in oAssociationList ) {
            bPasteItem = true;
            oItemNew   = null;

            if (oItem.OwnerId != 0)
              iOwnerId = oItem.OwnerId;
            else
              iOwnerId = oItem.ItemId;

            if ( hashItemList.ContainsKey(oAssociation.TargetItem.ItemId) ) {
              oItemNew = (FieldData.Item)hashItemList[oAssociation.TargetItem.ItemId];
            } else {
              // A target that sat on the source's point gets the new source's point, so joined
              // lines stay joined.
              if (oItem.ItemPoint.PointId == oAssociation.TargetItem.ItemPoint.PointId) {
                oItemNew = oCurrentData.AddItem(oAssociation.TargetItem.ItemType, oAssociation.TargetItem.Name,
                                                oAssociation.TargetItem.ImageId, oNew.ItemPoint);
              } else {
                oItemNew = oCurrentData.AddItem(oAssociation.TargetItem.ItemType, oAssociation.TargetItem.Name,
                                                oAssociation.TargetItem.ImageId, oAssociation.TargetItem.ItemPoint.PointX,
                                                oAssociation.TargetItem.ItemPoint.PointY, iLayerId);
              }
              oItemNew.ItemPoint.IsSelected = true;
              // Curved or other non-normal lines also need their control point copied into the
              // target layer and registered.
              if ( oAssociation.TargetItem.ItemType == enItemType.Line &&
                   ((FieldData.ItemLine)oAssociation.TargetItem).LineMode != enLineMode.Normal ) {
                ((FieldData.ItemLine)oItemNew).LineMode   = ((FieldData.ItemLine)oAssociation.TargetItem).LineMode;
                ((FieldData.ItemLine)oItemNew).CurvePoint = ((FieldData.ItemLine)oAssociation.TargetItem).CurvePoint.Copy();
                ((FieldData.ItemLine)oItemNew).CurvePoint.LayerId = iLayerId;
                oCurrentData.Points.Add(((FieldData.ItemLine)oItemNew).CurvePoint, true);
              }
              hashItemList.Add(oAssociation.TargetItem.ItemId, oItemNew);
              alNewItems.Add(oItemNew);
            }

            // A line owned by the same player is given the new owner, either the new item or that
            // item's owner.
            if ( oAssociation.TargetItem.OwnerId == iOwnerId ) {
              if ( oNew.OwnerId == 0 )
                oItemNew.Owner = oNew;
              else
                oItemNew.Owner = oNew.Owner;
            }

            if (oAssociation.Ball != null) {
              FieldData.ItemBall oBallNew = (FieldData.ItemBall)hashItemList[oAssociation.Ball.ItemId];
            }

            if ( oAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) &&
                 oAssociation.TargetItem.OwnerId != iOwnerId )
              bPasteItem = false;
            if ( oAssociation.SourceItem.IsBaseLineType(enBaseLineType.ReceiveBall) &&
                 oAssociation.TargetItem.OwnerId != iOwnerId )
              bPasteItem = false;

            if (bPasteItem)
              PasteAssociations(oAssociation.TargetItem, oItemNew, oCurrentData, iLayerId);
          }
        }

        /// <summary>
        /// Check to see if current contents of buffer can be paste into oCurrentData.
        /// </summary>
        public bool CanPaste(FieldData oCurrentData) {
          bool                       bStatus = true;

          // Within one field type a paste is always allowed. Across types, the line types must
          // match pairwise.
          if (oData.FieldHeader.FieldId != oCurrentData.FieldHeader.FieldId) {
            bStatus = CompareLineInfo(oSportCtrl.Info.GetFieldByFieldId(oData.FieldHeader.FieldId).LineTypes,
                                      oSportCtrl.Info.GetFieldByFieldId(oCurrentData.FieldHeader.FieldId).LineTypes);
          }

        return bStatus;
        }

        /// <summary>
        /// Every coordinate goes through Math.Max from 0, so the start is the largest corner and
        /// not the smallest, and the width and height come out zero or negative.
        /// </summary>
        private FieldRectangle GetPointBoundingBox() {
          float fStartX = 0;
          float fStartY = 0;
          float fEndX   = 0;
          float fEndY   = 0;
          foreach ( FieldPoint oPoint in oData.Points ) {
            fStartX = Math.Max(fStartX,oPoint.PointX);
            fStartY = Math.Max(fStartY,oPoint.PointY);
            fEndX   = Math.Max(fEndX,oPoint.PointX + oPoint.PointW);
            fEndY   = Math.Max(fEndY,oPoint.PointY + oPoint.PointH);
          }
          return new FieldRectangle( (float)(int)Math.Round(fStartX), (float)(int)Math.Round(fStartY), (float)(int)Math.Round(fStartX-fEndX), (float)(int)Math.Round(fStartY-fEndY));
        }

        private bool CompareLineInfo(LineTypeList oList1, LineTypeList oList2) {
          bool bStatus = true;

          // Compares by position: same count, and at each index the same base type and curve
          // ability. Names are ignored.
          if (oList1.Count == oList2.Count) {
            for ( int i = 0; bStatus && i < oList1.Count; i++ ) {
              LineTypeInfo oInfo1 = oList1[i];
              LineTypeInfo oInfo2 = oList2[i];
              if (oInfo1.BaseType != oInfo2.BaseType || oInfo1.CanCurve != oInfo2.CanCurve)
                bStatus = false;
            }
          } else {
            bStatus = false;
          }
          return bStatus;
        }

    }
}
