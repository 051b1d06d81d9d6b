using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Collection of undo and redo objects
	/// </summary>
	public class UndoList : List<Undo>
	{
		/// <summary>
		/// Index 0 holds the newest undo record, and records before iCurrentIndex have already been
		/// undone and can be redone. A value of 2 means the two newest records are in the redo zone
		/// and this[2] is the next to undo.
		/// </summary>
		int iCurrentIndex;
		FieldData oFieldData;
		/// <summary>
		/// Stays 0 until Scale is first called, and every record is scaled to it before it is
		/// undone or redone.
		/// </summary>
		float fScale;

		public int CurrentIndex
		{
			get { return iCurrentIndex; }
			set { iCurrentIndex = value; }
		}

		public bool CanUndo
		{
			get
			{
				// True while iCurrentIndex < Count. For example, with Count 3 undo stays possible
				// until the index reaches 3.
				if (Count > 0 && (CurrentIndex + 1) <= Count)
				{
					return true;
				}

				return false;
			}
		}

		public bool CanRedo
		{
			get
			{
				// Something can be redone only when at least one record sits before the current
				// index.
				if (CurrentIndex > 0)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Starts empty at index 0, so nothing can be undone or redone yet.
		/// </summary>
		public UndoList(FieldData oData)
		{
			oFieldData = oData;
			iCurrentIndex = 0;
		}

		/// <summary>
		/// An undo object was added
		/// </summary>
		public event EventHandler OnAdd;

		/// <summary>
		/// Add an undo object to the list
		/// </summary>
		public new int Add(Undo obj)
		{
			//Clear out any redo information when we add an undo record
			if (iCurrentIndex > 0 && Count > 0)
			{
				// Drops the undone records from the front of the list, so they can no longer be
				// redone once a new change is made.
				RemoveRange(0, iCurrentIndex);
			}

			iCurrentIndex = 0;
			// The new record goes to the front and becomes the next to undo.
			Insert(iCurrentIndex, obj);

			if (OnAdd != null)
			{
				OnAdd(this, new EventArgs());
			}

			// Always returns 0, the position of the new record.
			return iCurrentIndex;
		}

		/// <summary>
		/// The field scale changed
		/// </summary>
		public void Scale(float fCurrent, float fNew)
		{
			//Remember the new scale
			fScale = fNew;
		}

		/// <summary>
		/// The caller must check CanUndo first, because this indexer throws once the index reaches
		/// Count. The return value is always false.
		/// </summary>
		public bool Undo()
		{
			bool bRes = false;

			// Takes the record at the index before moving past it, so it then lies in the redo
			// zone.
			Undo oUndo = this[iCurrentIndex];

			//Log the undo action
			oFieldData.AddAudit(string.Format("Undo - {0}", oUndo.ToString()));

			//Increment the index
			iCurrentIndex++;

			//Scale the item before we undo it
			oUndo.Scale(fScale);

			//Do the undo action
			oUndo.DoUndo(oFieldData);

			//Rebuild the item associations
			oFieldData.RebuildItemAssociations();
			// Associations are rebuilt before frames are refreshed, so the frames see the restored
			// links.
			oFieldData.RefreshFrames();

			return bRes;
		}

		/// <summary>
		/// Replays the record just before the index and moves the index back by one. It does
		/// nothing when the index is 0, and the return value is always false.
		/// </summary>
		public bool Redo()
		{
			bool bRes = false;

			//RedoList is previous ony
			if (iCurrentIndex > 0)
			{
				//Get item to redo:
				Undo oUndo = this[iCurrentIndex - 1];

				//Log the redo action
				oFieldData.AddAudit(string.Format("Redo - {0}", oUndo.ToString()));

				//Scale the item
				oUndo.Scale(fScale);

				//Redo item:
				oUndo.DoRedo(oFieldData);

				//Rebuild the item associations
				oFieldData.RebuildItemAssociations();
				oFieldData.RefreshFrames();

				//Move to next item:
				iCurrentIndex--;
			}

			return bRes;
		}
	}

	/// <summary>
	/// Undo/Redo - base class
	/// </summary>
	public abstract class Undo
	{
		/// <summary>
		/// Decides which handler DoUndo and DoRedo call. An action outside the four handled ones
		/// does nothing.
		/// </summary>
		enUndoAction iAction;

		/// <summary>
		/// Field data
		/// </summary>
		protected FieldData oData;

		/// <summary>
		/// Undo action
		/// </summary>
		public enUndoAction Action
		{
			get { return iAction; }
			set { iAction = value; }
		}

		public Undo()
		{ }

		/// <summary>
		/// Do the undo action
		/// </summary>
		public void DoUndo(FieldData _Data)
		{
			// Kept in oData so the Add, Remove, Change and Insert overrides work on this field.
			oData = _Data;

			switch (Action)
			{
				case enUndoAction.Add:
					Add(enUndoType.Undo);
					break;
				case enUndoAction.Remove:
					Remove(enUndoType.Undo);
					break;
				case enUndoAction.Change:
					Change(enUndoType.Undo);
					break;
				case enUndoAction.Insert:
					Insert(enUndoType.Undo);
					break;
			}
		}

		/// <summary>
		/// Do the Redo Action
		/// </summary>
		public void DoRedo(FieldData _Data)
		{
			oData = _Data;

			switch (Action)
			{
				case enUndoAction.Add:
					Add(enUndoType.Redo);
					break;
				case enUndoAction.Remove:
					Remove(enUndoType.Redo);
					break;
				case enUndoAction.Change:
					Change(enUndoType.Redo);
					break;
				case enUndoAction.Insert:
					Insert(enUndoType.Redo);
					break;
			}
		}

		/// <summary>
		/// Each override handles both directions, and the enUndoType passed in selects between
		/// them.
		/// </summary>
		public abstract void Add(enUndoType iType);
		public abstract void Remove(enUndoType iType);
		public abstract void Change(enUndoType iType);
		public abstract void Insert(enUndoType iType);

		/// <summary>
		/// Scale points when values change
		/// </summary>
		public abstract void Scale(float fNew);
	}

	/// <summary>
	/// Owner has a changed size or image
	/// </summary>
	public class UndoItemOwner : Undo
	{
		/// <summary>
		/// The same item object is put back into the lists, so its references stay the same.
		/// </summary>
		FieldData.Item oItem;

		public FieldData.Item Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public UndoItemOwner()
			: base()
		{ }

		public override void Scale(float fNew)
		{
			// Item must be set, otherwise this throws.
			this.Item.ItemPoint.Scale(fNew);
		}

		/// <summary>
		/// Undo / Redo Item Added to List
		/// </summary>
		public override void Add(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				// The item is removed before its point. Both must still be present, because an
				// index of -1 makes RemoveAt throw.
				oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
				oData.Points.RemoveAt(oData.Points.IndexOf(oItem.ItemPoint.PointId));
			}
			else if (iType == enUndoType.Redo)
			{
				oData.Points.Add(oItem.ItemPoint, false);
				oData.Items.Add(oItem, false);
			}
		}

		/// <summary>
		/// Undo / Redo Item Removed from List
		/// </summary>
		public override void Remove(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Restore item to the point and item lists:
				oData.Points.Add(oItem.ItemPoint, false);
				oData.Items.Add(oItem, false);
			}
			else if (iType == enUndoType.Redo)
			{
				oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
				oData.Points.RemoveAt(oData.Points.IndexOf(oItem.ItemPoint.PointId));
			}
		}

		/// <summary>
		/// Undo / Redo Item Changed
		/// </summary>
		public override void Change(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				// The same swap serves both directions. The live item takes the stored state, and
				// the stored copy takes the old live state, so the next call toggles it back.
				FieldData.Item oCurrent = oData.Items[oData.Items.IndexOf(oItem.ItemId)];
				FieldData.Item oOld = oCurrent.Copy();

				oCurrent.Update(oItem);
				oItem.Update(oOld);
			}
			else if (iType == enUndoType.Redo)
			{
				FieldData.Item oCurrent = oData.Items[oData.Items.IndexOf(oItem.ItemId)];
				FieldData.Item oOld = oCurrent.Copy();

				oCurrent.Update(oItem);
				oItem.Update(oOld);
			}
		}

		/// <summary>
		/// Undo / Redo Item Inserted to List
		/// </summary>
		public override void Insert(enUndoType iType)
		{
			//No insert for owner
			if (iType == enUndoType.Undo)
			{ }
		}

		public override string ToString()
		{
			return string.Format("Owner {0} {1}", Item.ToString(), Action.ToString());
		}
	}

	/// <summary>
	/// Item is added, removed or changed
	/// </summary>
	public class UndoItem : Undo
	{
		FieldData.Item oItem;
		FieldPoint oPoint;
		/// <summary>
		/// Associations captured when the change was recorded. Undo and redo add or remove these
		/// exact objects.
		/// </summary>
		FieldData.ItemAssociationList alAssociations;
		LineTypeInfo oLineType;
		int iConvertedLineId;
		FieldData.Item oReceiveItem;

		public FieldData.Item Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public FieldData.Item ReceiveItem
		{
			get { return oReceiveItem; }
			set { oReceiveItem = value; }
		}

		public FieldPoint Point
		{
			get { return oPoint; }
			set { oPoint = value; }
		}

		public LineTypeInfo LineType
		{
			get { return oLineType; }
			set { oLineType = value; }
		}

		/// <summary>
		/// Association changed from/to arrow to/from no arrow
		/// </summary>
		public int ConvertedLineId
		{
			get { return iConvertedLineId; }
			set { iConvertedLineId = value; }
		}

		public FieldData.ItemAssociationList Associations
		{
			get { return alAssociations; }
			set { alAssociations = value; }
		}

		public UndoItem()
			: base()
		{
			alAssociations = new FieldData.ItemAssociationList();

			oLineType = null;
			// -1 means no line was converted between arrow and no arrow.
			iConvertedLineId = -1;
			oReceiveItem = null;
			oItem = null;
			oPoint = null;
		}

		public override void Scale(float fNew)
		{
			if (Point != null)
			{
				Point.Scale(fNew);
			}
		}

		/// <summary>
		/// Undo / Redo Item Added to List
		/// </summary>
		public override void Add(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Remove the point/item if it exists:
				if (oPoint != null)
				{
					oData.Points.RemoveAt(oData.Points.IndexOf(oPoint.PointId));
				}

				if (oItem != null)
				{
					oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
				}

				if (oReceiveItem != null)
				{
					oData.Items.RemoveAt(oData.Items.IndexOf(oReceiveItem.ItemId));
				}

				//Remove all the item associations that were created when the item was added:
				foreach (FieldData.ItemAssociation iaAssoc in alAssociations)
				{
					// The association is removed by id and also unlinked from its items. Both
					// steps are needed to detach it fully.
					oData.Associations.RemoveById(iaAssoc.ItemId);
					oData.Associations.RemoveItemAssociation(iaAssoc);

					//Clear the owners if ball assoc
					if (iaAssoc.TargetItem.ItemType == enItemType.Ball)
					{
						iaAssoc.TargetItem.Owner = null;
					}
					else if (iaAssoc.SourceItem.ItemType == enItemType.Line && oLineType != null)
					{
						// Only the recorded converted line has its line type swapped. The swap
						// leaves the previous type in oLineType, so a later redo can restore it.
						if (iaAssoc.SourceItem.ItemId == iConvertedLineId)
						{
							LineTypeInfo oTemp = ((FieldData.ItemLine)iaAssoc.SourceItem).LineType;
							((FieldData.ItemLine)iaAssoc.SourceItem).LineType = oLineType.Copy();
							oLineType = oTemp;
						}
					}
					//Label in association
					else if (iaAssoc.SourceItem.ItemType == enItemType.Label)
					{
						//Not in a text sample:
						if (oData.Items.GetItemsByPoint(iaAssoc.SourceItem.ItemPoint).Count == 1)
						{
							//Remove
							oData.Items.Remove(iaAssoc.SourceItem);
							oData.Points.Remove(iaAssoc.SourceItem.ItemPoint);
						}
					}

					// When the partner association is not part of this record, it stays on the
					// field, so its back reference is cleared and its distance is recomputed.
					if (iaAssoc.RefAssociation != null && alAssociations.GetById(iaAssoc.RefAssociationId) == null)
					{
						iaAssoc.RefAssociation.RefAssociation = null;
						oData.SetLineDistance(iaAssoc.RefAssociation);
					}

					oData.SetLineDistance(iaAssoc);
				}
			}
			else if (iType == enUndoType.Redo)
			{
				// Redoing an add is the same as undoing a remove, so the two directions reuse each
				// other.
				Remove(enUndoType.Undo);
			}
		}

		/// <summary>
		/// Undo / Redo Item Removed from List
		/// </summary>
		public override void Remove(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Restore item to the point and item lists:
				if (oPoint != null)
				{
					oData.Points.Add(oPoint, false);
				}

				if (oItem != null)
				{
					oData.Items.Add(oItem, false);
				}

				if (oReceiveItem != null)
				{
					oData.Items.Add(oReceiveItem, false);
				}

				//Add back in all the associations that were created when the item was removed:
				foreach (FieldData.ItemAssociation iaAssoc in alAssociations)
				{
					oData.Associations.Add(iaAssoc, false);

					//Restore the owner
					if (iaAssoc.TargetItem.ItemType == enItemType.Ball)
					{
						// The ball goes back to the source's owner when the source has one,
						// otherwise to the source itself.
						if (iaAssoc.SourceItem.OwnerId != 0)
						{
							iaAssoc.TargetItem.Owner = iaAssoc.SourceItem.Owner;
						}
						else
						{
							iaAssoc.TargetItem.Owner = iaAssoc.SourceItem;
						}
					}
					else if (iaAssoc.SourceItem.ItemType == enItemType.Line && oLineType != null)
					{
						//For a move association only swap the type if it really is a move type:
						if (((FieldData.ItemLine)iaAssoc.SourceItem).LineType.BaseType == enBaseLineType.Move)
						{
							LineTypeInfo oTemp = ((FieldData.ItemLine)iaAssoc.SourceItem).LineType;
							((FieldData.ItemLine)iaAssoc.SourceItem).LineType = oLineType.Copy();
							oLineType = oTemp;
						}
					}
					//Label in association
					else if (iaAssoc.SourceItem.ItemType == enItemType.Label)
					{
						//Not on the list yet:
						if (oData.Items.GetById(iaAssoc.SourceItem.ItemId) == null)
						{
							//Add label and point
							oData.Items.Add(iaAssoc.SourceItem, false);
							oData.Points.Add(iaAssoc.SourceItem.ItemPoint, false);
						}
					}

					//Restore reference / answering association:
					if (iaAssoc.RefAssociation != null)
					{
						// Re-links the partner association to this one, so both sides point at
						// each other again.
						iaAssoc.RefAssociation.RefAssociation = iaAssoc;
						oData.SetLineDistance(iaAssoc.RefAssociation);
					}

					oData.Associations.AddItemAssociation(iaAssoc);
					oData.SetLineDistance(iaAssoc);
				}
			}
			else if (iType == enUndoType.Redo)
			{
				// Redoing a remove reverses the restore above.
				Add(enUndoType.Undo);
			}
		}

		/// <summary>
		/// Undo / Redo Item Changed
		/// </summary>
		public override void Change(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				if (oItem != null)
				{
					FieldData.Item oCurrent = oData.Items[oData.Items.IndexOf(oItem.ItemId)];
					FieldData.Item oOld = oCurrent.Copy();

					// A plain property change is used for items that are not balls and have no
					// recorded associations. Anything else is a point swap with association
					// relinking.
					if (oItem.ItemType != enItemType.Ball && Associations.Count == 0)
					{
						//Set the curve point, which being a vector can't be undone...
						if (oOld.ItemType == enItemType.Line)
						{
							((FieldData.ItemLine)oOld).CurvePoint = ((FieldData.ItemLine)oCurrent).CurvePoint;
						}

						oCurrent.Update(oItem);

						//Restore curve control point as a point and update association links
						if (oCurrent.ItemType == enItemType.Line && ((FieldData.ItemLine)oCurrent).CurvePoint != null)
						{
							// After the update the live curve point has to be listed among the
							// field points again.
							oData.Points.Add(((FieldData.ItemLine)oCurrent).CurvePoint, false);
							if (((FieldData.ItemLine)oCurrent).CurvePoint2 != null)
								oData.Points.Add(((FieldData.ItemLine)oCurrent).CurvePoint2, false);
						}

						oItem.Update(oOld);
					}
					else
					{
						// When oPoint is null, undo does nothing here.
						if (oPoint != null)
						{
							//Put back point (can't be modified during change):
							oData.Points.Add(oPoint, false);

							//Swap points, for undo of change:
							FieldPoint pTemp = oCurrent.ItemPoint;
							oCurrent.ItemPoint = oPoint;
							// The recorded item takes over the current owner, so a redo can
							// restore that owner.
							oItem.Owner = oCurrent.Owner;
							oPoint = pTemp;

							//Remove links on associations:
							foreach (FieldData.ItemAssociation iaAssoc in Associations)
							{
								oData.Associations.RemoveAt(oData.Associations.IndexOf(iaAssoc.ItemId));

								//Remove owners if ball assoc
								if (iaAssoc.TargetItem.ItemType == enItemType.Ball)
								{
									iaAssoc.TargetItem.Owner = null;
								}
							}
						}
					}
				}
			}
			else if (iType == enUndoType.Redo)
			{
				if (oItem != null)
				{
					FieldData.Item oCurrent = oData.Items[oData.Items.IndexOf(oItem.ItemId)];
					FieldData.Item oOld = oCurrent.Copy();

					if (oItem.ItemType != enItemType.Ball && Associations.Count == 0)
					{
						//Set the curve point, which being a vector can't be undone...
						if (oOld.ItemType == enItemType.Line)
						{
							((FieldData.ItemLine)oOld).CurvePoint = ((FieldData.ItemLine)oCurrent).CurvePoint;
						}

						oCurrent.Update(oItem);

						//Restore curve control point as a point and update association links
						if (oCurrent.ItemType == enItemType.Line && ((FieldData.ItemLine)oCurrent).CurvePoint == null && ((FieldData.ItemLine)oOld).CurvePoint != null)
						{
							// The line lost its curve, so its old control point is taken out of
							// the point list.
							oData.Points.RemoveAt(oData.Points.IndexOf(((FieldData.ItemLine)oOld).CurvePoint.PointId));
							if (((FieldData.ItemLine)oOld).CurvePoint2 != null)
								oData.Points.RemoveAt(oData.Points.IndexOf(((FieldData.ItemLine)oOld).CurvePoint2.PointId));
						}

						oItem.Update(oOld);
					}
					else
					{
						// The current point must be in the list, because an index of -1 makes
						// RemoveAt throw.
						oData.Points.RemoveAt(oData.Points.IndexOf(oCurrent.ItemPoint.PointId));

						//Swap points, for redo of change:
						FieldPoint pTemp = oCurrent.ItemPoint;
						oCurrent.ItemPoint = oPoint;
						oCurrent.Owner = oItem.Owner;
						oPoint = pTemp;

						//Add new links:
						foreach (FieldData.ItemAssociation iaAssoc in Associations)
						{
							oData.Associations.Add(iaAssoc);
						}
					}
				}
			}
		}

		/// <summary>
		/// Undo / Redo Item Inserted to List
		/// </summary>
		public override void Insert(enUndoType iType)
		{
			FieldData.ItemAssociation oIA;
			FieldData.ItemAssociation oNewIA;

			if (iType == enUndoType.Undo)
			{
				// An insert record must hold at least one association, and the first one's
				// NextAssociation must be set.
				oIA = Associations[0];
				oNewIA = oIA.NextAssociation;

				//Undo changes to the item associations that were created at the time of the insert:
				oData.Associations.RemoveItemAssociation(oIA);
				// The following association gets back the source it had before the insert. This
				// has to happen before the inserted association is removed.
				oNewIA.SourceItem = oIA.SourceItem;
				oData.Associations.RemoveById(oIA.ItemId);

				//Undo changes to the item list that was created at the time of the insert:
				if (oPoint != null) oData.Points.RemoveAt(oData.Points.IndexOf(oPoint.PointId));
				if (oItem != null) oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));
			}
			else if (iType == enUndoType.Redo)
			{
				//Redo changes to the item list that was created at the time of the insert:
				if (oPoint != null) oData.Points.Add(oPoint, false);
				if (oItem != null) oData.Items.Add(oItem, false);

				//Redo changes to the item associations that were created at the time of the insert:
				oIA = Associations[0];
				oNewIA = oIA.NextAssociation;

				// Redo re-points the following association to the inserted item before the
				// inserted association is added back.
				oNewIA.SourceItem = oItem;
				oData.Associations.Add(oIA, false);
				oData.Associations.AddItemAssociation(oIA);
			}
		}

		public override string ToString()
		{
			if (Item != null)
			{
				return string.Format("Item {0} {1}", Item.ToString(), Action.ToString());
			}

			return string.Format("Item is null {0}", Action.ToString());
		}
	}

	/// <summary>
	/// Points are added, removed or changed
	/// </summary>
	public class UndoPoint : Undo
	{
		/// <summary>
		/// Stores the point values from the other side of the change. Each call swaps them with the
		/// live values.
		/// </summary>
		PointList alPoints;

		public PointList Points
		{
			get { return alPoints; }
			set { alPoints = value; }
		}

		public UndoPoint()
			: base()
		{
			alPoints = new PointList();
		}

		public override void Scale(float fNew)
		{
			foreach (FieldPoint pPoint in alPoints)
			{
				pPoint.Scale(fNew);
			}
		}

		/// <summary>
		/// Undo / Redo Items Added to List
		/// </summary>
		public override void Add(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Points are removed via their items
			}
			else if (iType == enUndoType.Redo)
			{
			}
		}

		/// <summary>
		/// Undo / Redo Items removed from List
		/// </summary>
		public override void Remove(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Points are restored via their items
			}
			else if (iType == enUndoType.Redo)
			{
			}
		}

		/// <summary>
		/// Undo / Redo Items Changed
		/// </summary>
		public override void Change(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Restore points to original values
				foreach (FieldPoint pPoint in alPoints)
				{
					int iCurr = oData.Points.IndexOf(pPoint.PointId);

					// A point missing from the field is logged and skipped. The redo branch has no
					// such check and throws on -1.
					if (iCurr == -1)
					{
						Logging.WriteToLog("Undo Change: PointId " + pPoint.PointId + " not in oData.Points ");
					}
					else
					{
						FieldPoint pCurrent = oData.Points[iCurr];
						FieldPoint pOld = pCurrent.Copy();

						pCurrent.PointX = pPoint.PointX;
						pCurrent.PointY = pPoint.PointY;

						//Need to keep the current scale -> don't change
						pCurrent.CurrentScale = pPoint.CurrentScale;

						//Only change W and H for resizable points
						if (pPoint.Mode == enPointMode.Zone)
						{
							pCurrent.SetXYWH(pPoint.PointX, pPoint.PointY, pPoint.PointW, pPoint.PointH);
						}

						// The old live values are stored back into the record, so the next call
						// swaps them again.
						pPoint.PointX = pOld.PointX;
						pPoint.PointY = pOld.PointY;
						pPoint.PointW = pOld.PointW;
						pPoint.PointH = pOld.PointH;

						//Need to keep the current scale -> don't change
						pPoint.CurrentScale = pOld.CurrentScale;
					}
				}
			}
			else if (iType == enUndoType.Redo)
			{
				switch (Action)
				{
					case enUndoAction.Change:
						foreach (FieldPoint pPoint in alPoints)
						{
							int iCurr = oData.Points.IndexOf(pPoint.PointId);
							FieldPoint pCurrent = oData.Points[iCurr];
							FieldPoint pOld = pCurrent.Copy();

							pCurrent.PointX = pPoint.PointX;
							pCurrent.PointY = pPoint.PointY;

							//Need to keep the current scale -> don't change
							pCurrent.CurrentScale = pPoint.CurrentScale;

							// On redo, only zone points take the stored width and height.
							if (pPoint.Mode == enPointMode.Zone)
							{
								pCurrent.SetXYWH(pPoint.PointX, pPoint.PointY, pPoint.PointW, pPoint.PointH);
							}

							pPoint.PointX = pOld.PointX;
							pPoint.PointY = pOld.PointY;
							pPoint.PointW = pOld.PointW;
							pPoint.PointH = pOld.PointH;

							//Need to keep the current scale -> don't change
							pPoint.CurrentScale = pOld.CurrentScale;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Undo / Redo Item Inserted to List
		/// </summary>
		public override void Insert(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Not used for points
			}
			else if (iType == enUndoType.Redo)
			{
				//Not used for points
			}
		}

		public override string ToString()
		{
			return string.Format("Point {0}", Action.ToString());
		}
	}

	/// <summary>
	/// A snippet is pasted
	/// </summary>
	public class UndoPaste : Undo
	{
		FieldSnippet oSnippet;
		int iLayerId;

		public FieldSnippet Snippet
		{
			get { return oSnippet; }
			set { oSnippet = value; }
		}

		public int LayerId
		{
			get { return iLayerId; }
			set { iLayerId = value; }
		}

		public UndoPaste()
			: base()
		{ }

		public override void Scale(float fNew)
		{
			// Snippet must be set, otherwise this throws.
			this.Snippet.Data.Scale(fNew);
		}

		/// <summary>
		/// Undo / Redo Items Added to List
		/// </summary>
		public override void Add(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Remove any items from the added items list
				foreach (object oAdd in Snippet.AddedItems)
				{
					if (oAdd is FieldData.Item)
					{
						FieldData.Item oItem = (FieldData.Item)oAdd;

						// Items may already be gone, so each removal is checked first and a
						// missing entry is skipped.
						if (oData.Items.IndexOf(oItem.ItemId) != -1)
						{
							oData.Items.RemoveAt(oData.Items.IndexOf(oItem.ItemId));

							if (oData.Points.IndexOf(oItem.ItemPoint.PointId) != -1)
							{
								oData.Points.RemoveAt(oData.Points.IndexOf(oItem.ItemPoint.PointId));
							}
						}
					}
					else if (oAdd is FieldData.ItemAssociation)
					{
						FieldData.ItemAssociation oIA = (FieldData.ItemAssociation)oAdd;

						if (oData.Associations.IndexOf(oIA.ItemId) != -1)
						{
							oData.Associations.RemoveAt(oData.Associations.IndexOf(oIA.ItemId));
						}
					}
				}
			}
			else if (iType == enUndoType.Redo)
			{
				// Redo pastes the snippet again into the recorded layer, at the snippet's own
				// field size.
				this.Snippet.Paste(oData, this.Snippet.SizeField, iLayerId);
			}

			// Associations are rebuilt after either direction.
			this.oData.RebuildItemAssociations();
		}

		/// <summary>
		/// Undo / Redo Items removed from List
		/// </summary>
		public override void Remove(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Remove is not used for Paste
			}
			else if (iType == enUndoType.Redo)
			{
				//Remove is not used for Paste
			}
		}

		/// <summary>
		/// Undo / Redo Items Changed
		/// </summary>
		public override void Change(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Change is not done in Paste
			}
			else if (iType == enUndoType.Redo)
			{
				//Change is not done in Paste
			}
		}

		/// <summary>
		/// Undo / Redo Item Inserted to List
		/// </summary>
		public override void Insert(enUndoType iType)
		{
			if (iType == enUndoType.Undo)
			{
				//Insert is not used for Paste
			}
			else if (iType == enUndoType.Redo)
			{
				//Insert is not used for Paste
			}
		}

		public override string ToString()
		{
			return string.Format("Item {0}", Action.ToString());
		}
	}
}
