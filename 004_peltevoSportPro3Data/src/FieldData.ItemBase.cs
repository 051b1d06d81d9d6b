/*
 * Models the items placed on a field and the lists that hold them. Item carries an id, an optional
 * owner link, a position made of a FieldPoint plus a ball offset, and several association lists.
 * Its trace list, walked in order, gives the item's frame count and the association active at a
 * given frame. ItemLabel adds text styling and its own rotation. ItemList hands out ids through a
 * running counter, builds filtered sublists that hold the same item objects, and renders per-item
 * timelines as text or HTML from the trace lists. ItemAssociationLineLevelComparer orders
 * associations by the line level of their target items, breaking ties with hit lines and with the
 * owner's trace order.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
	public partial class FieldData
	{
		/// <summary>
		/// Sorts associations by TargetItem.LineLevel, lowest first. Equal levels of 0 compare as
		/// equal; equal nonzero levels go through the tie rules below.
		/// </summary>
		public class ItemAssociationLineLevelComparer : IComparer<FieldData.ItemAssociation>
		{
			public int Compare(FieldData.ItemAssociation x ,ItemAssociation y)
			{
				int iResult = 0;
				
				int iXValue;
				int iYValue;
				
				iXValue = x.TargetItem.LineLevel;
				iYValue = y.TargetItem.LineLevel;
				
				if(iXValue > iYValue)
					iResult = 1;
				else if(iXValue < iYValue)
					iResult = -1;
				else if(iXValue != 0 && iYValue != 0 )
				{
					// For two different associations on the same level, whose targets have
					// different owners or where x's target has no owner, the hit line sorts first.
					// For example, x a hit and y not a hit gives -1.
					if(x.ItemId != y.ItemId)
					{
						if (x.TargetItem.OwnerId != y.TargetItem.OwnerId || x.TargetItem.OwnerId == 0)
						{
							if (x.TargetItem.IsBaseLineType(enBaseLineType.Hit))
								iResult = -1;
							else if (y.TargetItem.IsBaseLineType(enBaseLineType.Hit))
								iResult = 1;
						}
						else
						{
							// When both targets share one owner, the order follows the positions
							// that the owner's trace list reports for these association ids, and
							// the lower position sorts first.
							int i1 = x.TargetItem.Owner.TraceAssociation.IndexOf(x.ItemId);
							int i2 = y.TargetItem.Owner.TraceAssociation.IndexOf(y.ItemId);
							iResult = (i1 > i2 ? 1 : -1);
						}
					}
					
					// This check runs last, so it overrides the result above. When x refers to y,
					// x sorts after y if x's target is a hit line and before y otherwise.
					if (x.RefAssociation != null && y.RefAssociation != null
						&& x.RefAssociation.ItemId == y.ItemId)
						iResult = (x.TargetItem.IsBaseLineType(enBaseLineType.Hit) ? 1 : -1);
				}
				
				return iResult;
			}
		}
		
		/// <summary>
		/// Base field item. Here the virtual members report no line, no base line type, level 0 and
		/// a hit at every point; subclasses can override them.
		/// </summary>
		public class Item : IComparable<FieldData.Item>
		{
			public enum enFacing
			{
				None, //0
				Right, //1
				Left, //2
				Down, //3
				Up, //4
			}
			
			
		   	protected int iItemId;
			public int ItemId
			{
				get { return iItemId; }
				set { iItemId = value; }
			}
			
			
			private int iImageId;
			public int ImageId
			{
				get { return iImageId; }
				set { iImageId = value; }
			}
			
			/// <summary>
			/// A null value means the item has no owner. OwnerId, IsOwner and the Owner getter all
			/// read this field.
			/// </summary>
			protected FieldData.Item oOwner;
			public FieldData.Item Owner
			{
				// Assigning an item with the same ItemId, including the item itself, stores null,
				// so this setter never records an item as its own owner.
				set
				{
					oOwner = value;
					if(oOwner != null)
					{
						if(oOwner.ItemId == ItemId)
							oOwner = null;
					}
				}
				// Never returns null: an item without an owner returns itself.
				// GetItemsByOwnerNoZones relies on this when it reads Owner.ItemPoint.
				get
				{
					return oOwner == null?this:oOwner;
				}
			}
			
			protected enItemType iItemType;
			public enItemType ItemType
			{
				set { iItemType = value; }
				get { return iItemType; }
			}
			
			protected FieldPoint oPoint;
			public FieldPoint ItemPoint
			{
				set { oPoint = value; }
				get { return oPoint; }
			}
			
			protected string sName;
			public string Name
			{
				set { sName = value; }
				get { return sName; }
			}
			
			protected bool bHidden;
			public bool Hidden
			{
				set { bHidden = value;	}
				get { return bHidden;	}
			}
			
			protected float fAngle;
			public float Angle
			{
				set
				{
					fAngle = value;
				}
				get
				{
					return fAngle;
				}
			}
			
			/// <summary>
			/// The constructor creates each association list, and the setters replace them.
			/// CopyLinked makes a copy share six of these instances, so a change made through one
			/// item shows in the other.
			/// </summary>
			protected FieldData.ItemAssociationList alSourceAssociation;
			public FieldData.ItemAssociationList SourceAssociation
			{
				set
				{
					alSourceAssociation = value;
				}
				get
				{
					return alSourceAssociation;
				}
			}
			protected FieldData.ItemAssociationList alTargetAssociation;
			public FieldData.ItemAssociationList TargetAssociation
			{
				set
				{
					alTargetAssociation = value;
				}
				get
				{
					return alTargetAssociation;
				}
			}
			protected FieldData.ItemAssociationList alTraceAssociation;
			public FieldData.ItemAssociationList TraceAssociation
			{
				set
				{
					alTraceAssociation = value;
				}
				get
				{
					return alTraceAssociation;
				}
			}
			protected FieldData.ItemAssociationList alTagAssociation;
			public FieldData.ItemAssociationList TagAssociation
			{
				set
				{
					alTagAssociation = value;
				}
				get
				{
					return alTagAssociation;
				}
			}
			protected FieldData.ItemAssociationList alDelayAssociation;
			public FieldData.ItemAssociationList DelayAssociation
			{
				set
				{
					alDelayAssociation = value;
				}
				get
				{
					return alDelayAssociation;
				}
			}
			protected FieldData.ItemAssociationList alDelayTargetAssociation;
			public FieldData.ItemAssociationList DelayTargetAssociation
			{
				set
				{
					alDelayTargetAssociation = value;
				}
				get
				{
					return alDelayTargetAssociation;
				}
			}
			protected FieldData.ItemAssociationList alDirectionAssociation;
			public FieldData.ItemAssociationList DirectionAssociation
			{
				set
				{
					alDirectionAssociation = value;
				}
				get
				{
					return alDirectionAssociation;
				}
			}
			protected FieldData.ItemAssociationList alAllAssociation;
			public FieldData.ItemAssociationList AllAssociation
			{
				set
				{
					alAllAssociation = value;
				}
				get
				{
					return alAllAssociation;
				}
			}
			
			/// <summary>
			/// 0 means no owner. Ids handed out by ItemList.Add with bIncId start at 1.
			/// </summary>
			public int OwnerId
			{
				get
				{
					return oOwner == null?0:oOwner.ItemId;
				}
				
			}
			public bool IsOwner
			{
				get
				{
					return oOwner == null;
				}
			}
			
			/// <summary>
			/// Offset added to ItemPoint while UseBallPoint is on. The constructor sets it to
			/// (0,0).
			/// </summary>
			protected FieldPoint pointBall;
			public FieldPoint BallPoint
			{
				set { pointBall = value; }
				get { return pointBall; }
			}
			
			/// <summary>
			/// Adds the offset and then rounds to the nearest integer. PointX 10.4 with BallPoint.X
			/// 5 gives 15, and with UseBallPoint off it gives 10. Math.Round sends halves to the
			/// even neighbour, so 10.5 gives 10.
			/// </summary>
			public int X
			{
				get
				{
					return (int)Math.Round(ItemPoint.PointX + (UseBallPoint?BallPoint.X:0));
				}
			}
			
			public int Y
			{
				get
				{
					return (int)Math.Round(ItemPoint.PointY + (UseBallPoint?BallPoint.Y:0));
				}
			}
			
			protected bool bUseBallPoint;
			public bool UseBallPoint
			{
				get
				{
					return bUseBallPoint;
				}
				set
				{
					
					bUseBallPoint = value;
				}
			}
			
			/// <summary>
			/// These Count tests need their lists to be non-null, which the constructor provides.
			/// </summary>
			public bool HasDelayLine
			{
				get
				{
					return DelayAssociation.Count >0 || DelayTargetAssociation.Count>0;
				}
			}
			public bool HasSource
			{
				get
				{
					return SourceAssociation.Count >0 ;
				}
			}
			public bool HasTarget
			{
				get
				{
					return TargetAssociation.Count >0;
				}
			}
			public bool HasTag
			{
				get
				{
					return TagAssociation.Count >0;
				}
			}
			public bool HasDirection
			{
				get
				{
					return DirectionAssociation.Count >0;
				}
			}
			
			private int iLineLevel;
			public int LineLevel
			{
				set { iLineLevel = value; }
				get	{ return iLineLevel; }
			}

			/// <summary>
			/// Each association list starts as a new list and UseBallPoint starts true, so X and Y
			/// include BallPoint until the flag is switched off.
			/// </summary>
			public Item()
			{
				bHidden = false;
				
				alSourceAssociation = new FieldData.ItemAssociationList();
				alTargetAssociation = new FieldData.ItemAssociationList();
				alTraceAssociation = new FieldData.ItemAssociationList();
				alTagAssociation = new FieldData.ItemAssociationList();
				alDelayAssociation = new FieldData.ItemAssociationList();
				alDelayTargetAssociation = new FieldData.ItemAssociationList();
				alDirectionAssociation = new FieldData.ItemAssociationList();
				alAllAssociation = new FieldData.ItemAssociationList();
				
				oOwner = null;
				UseBallPoint = true; //Default true
				
				LineLevel = 0;
				
				BallPoint = new FieldPoint(0,0);
			}

			/// <summary>
			/// Returns a plain Item whatever the runtime type. ItemLabel overrides it so that it
			/// returns a label.
			/// </summary>
			public virtual FieldData.Item Copy()
			{
				Item objItem = new Item();
				
				Copy(objItem);
				
				return objItem;
			}
			
			/// <summary>
			/// Works like Copy, then makes six association lists the very same instances as this
			/// item's. DirectionAssociation and AllAssociation stay the copy's own lists from its
			/// constructor.
			/// </summary>
			public virtual FieldData.Item CopyLinked()
			{
				Item objItem = new Item();
				
				Copy(objItem);
				
				objItem.TargetAssociation = TargetAssociation;
				objItem.SourceAssociation = SourceAssociation;
				objItem.TraceAssociation = TraceAssociation;
				objItem.TagAssociation = TagAssociation;
				objItem.DelayAssociation = DelayAssociation;
				objItem.DelayTargetAssociation = DelayTargetAssociation;
				
				return objItem;
			}
			
			/// <summary>
			/// Copies scalar state into an existing item and leaves its association lists
			/// untouched. ItemPoint goes through ItemPoint.Copy() and BallPoint is rebuilt as a new
			/// FieldPoint, while the owner reference is shared.
			/// </summary>
			public void Copy(FieldData.Item fi)
			{
				fi.ItemId 	 = ItemId;
				// IsOwner is checked because Owner returns this item itself when it has none. The
				// setter's id check would also clear it, since ItemId was assigned just before.
				fi.Owner 	 = IsOwner ? null : Owner;
				fi.ItemType  = ItemType;
				fi.ItemPoint = this.ItemPoint.Copy();
				fi.Name 	 = this.Name;
				fi.Hidden 	 = Hidden;
				
				fi.ImageId = this.ImageId;
				
				fi.Angle = this.Angle;
				fi.BallPoint = this.BallPoint;
				fi.BallPoint = new FieldPoint(this.BallPoint.X,this.BallPoint.Y);
				
				fi.UseBallPoint = UseBallPoint;
				fi.LineLevel = LineLevel;
			}

			/// <summary>
			/// Takes identity and display fields from another item but leaves ItemPoint, LineLevel
			/// and the association lists as they are. The ball offset is written into the existing
			/// pointBall object.
			/// </summary>
			public virtual void Update(FieldData.Item oItem)
			{
				ItemId = oItem.ItemId;
				ImageId = oItem.ImageId;
				// ItemId is set first so that, when oItem has no owner and Owner yields oItem
				// itself, the setter sees matching ids and stores null.
				Owner = oItem.Owner;
				ItemType = oItem.ItemType;
				Name = oItem.Name;
				Angle = oItem.Angle;
				Hidden = oItem.Hidden;
				UseBallPoint = oItem.UseBallPoint;
				
				pointBall.X = oItem.BallPoint.X;
				pointBall.Y = oItem.BallPoint.Y;
			}

			#region IComparable

			/// <summary>
			/// Orders by ItemId only, so sorting an ItemList arranges its items by id.
			/// </summary>
			public int CompareTo(FieldData.Item obj)
			{
				return ItemId.CompareTo(obj.ItemId);
			}
			#endregion
			
			public virtual bool IsBaseLineType(enBaseLineType iType)
			{
				return false;
			}
			
			public virtual bool IsLine()
			{
				return false;
			}
			
			public virtual int GetLineLevel()
			{
				return 0;
			}

			public virtual void Rotate(enFieldRotation iRotation, float fSize)
			{
			}

			/// <summary>
			/// Counts frames until the last trace association ends: its start delay from
			/// GetStartDelayFramesDAG plus its own Frame.Frames. A start delay of 30 with 12 frames
			/// gives 42, and an empty trace list gives 0.
			/// </summary>
			public int
			GetFrameCount()
			{
				int iTot = 0;
				if( TraceAssociation.Count > 0 )
				{
					iTot = TraceAssociation[ TraceAssociation.Count-1 ].GetStartDelayFramesDAG() +
						   TraceAssociation[ TraceAssociation.Count-1 ].Frame.Frames;
				}

				return iTot;
			}

			/// <summary>
			/// Walks the trace list in order and returns the association that covers iFrame,
			/// counting frames cumulatively from the first association.
			/// </summary>
			public FieldData.ItemAssociation
			FrameToAssociation(int iFrame)
			{
				int n = 0;
				bool bFound = false;
				int iFrameCount = 0;
				ItemAssociation oAssoc = null;
				ItemAssociation oLastAssoc = null;
				
				// The loop stops after the iteration that sets bFound; n still increments but is
				// not read afterwards.
				for( ; !bFound && n < TraceAssociation.Count; n++ )
				{
					oAssoc = TraceAssociation[ n ];
					
					// Only Normal associations whose target is not a hit, or is a hit while this
					// item is a ball, advance the running count. With frames 10 then 20 and iFrame
					// 15, the first fails because 15 > 10 and the count becomes 10; then 15 <= 30
					// selects the second.
					if( oAssoc.AssociationMode == enAssociationMode.Normal )
					{
						if( oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) == false ||
						   (oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) &&
						    ItemType == enItemType.Ball) )
						{
							FramePacket oFP		= oAssoc.FrameTotal();
							if( iFrame <= iFrameCount + oFP.Frames )
							{
								bFound = true;
								oLastAssoc = oAssoc;
							}
							else
							{
								oLastAssoc = oAssoc;
							}
							
							iFrameCount += oFP.Frames;
							continue;
						}
					}
					
					// Any other association is chosen only if iFrame falls in the end-delay window
					// of the last visited association, from iFrameCount - FramesDelayEnd up to
					// iFrameCount. Otherwise it becomes the last association and the search goes
					// on.
					if( oLastAssoc != null )
					{
						FramePacket oFP = oLastAssoc.FrameTotal();
						if( iFrame >= iFrameCount - oFP.FramesDelayEnd &&
						    iFrame <= iFrameCount )
						{
							bFound = true;
							oLastAssoc = oAssoc;
						}
						else
						{
							oLastAssoc = oAssoc;
						}
					}
				}

				// Without a match this is the last association visited. It is null only when the
				// trace list is empty or holds no counted association.
				return oLastAssoc;
			}

			/// <summary>
			/// Base items report a hit at any point, and X and Y are not read.
			/// </summary>
			public virtual bool HitTest(float X, float Y)
			{
				return true;
			}
			
			public virtual string GetText()
			{
				return "";
			}
			
			/// <summary>
			/// Builds the name, the id padded to two digits in parentheses, and ^ when hidden, e.g.
			/// Ball(07)^.
			/// </summary>
			public override string ToString ()
			{
				string sResult = "";
				sResult = Name;
				sResult += "(" + ItemId.ToString("00") + ")";
				if(bHidden)
					sResult += "^";
				
				return  sResult;
			}
			
			public virtual string ToHTML()
			{
				string sResult = "";
				sResult += string.Format("<span>{0} ({1} L: {2})</span>",IdToHTML(),Name, LineLevel.ToString());

				return sResult;
			}

			/// <summary>
			/// Builds an anchor to #Inn whose classes are Inn and the item type name.
			/// TimeLineToHTML uses it as the prefix of each row.
			/// </summary>
			public virtual string IdToHTML()
			{
				return string.Format("<a href='#I{0}' class='I{0} {1}'>I{0}</a>",ItemId.ToString("00"),ItemType);
			}
		}

		/// <summary>
		/// Text item with font, colours and alpha. Update and Copy carry these fields over in
		/// addition to the base ones.
		/// </summary>
		public sealed class ItemLabel : FieldData.Item
		{
			string sFontFace;
			public string FontFace
			{
				set { sFontFace = value; }
				get { return sFontFace; }
			}
			
			private float fFontSize;
			public float FontSize
			{
				set { fFontSize = value; }
				get { return fFontSize; }
			}
			
			private int iForeColour;
			public int ForeColour
			{
		   		set { iForeColour = value; }
				get { return iForeColour; }
			}
			
			private int iBackColour;
			public int BackColour
			{
				set { iBackColour = value; }
				get { return iBackColour; }
			}
			
			private int iAlpha;
			public int Alpha
			{
				set { iAlpha = value; }
				get { return iAlpha; }
			}
			
			private bool bShowBackColour;
			public bool ShowBackColour
			{
				set { bShowBackColour = value; }
				get { return bShowBackColour; }
			}

			public 		ItemLabel()
			{
								
				FontFace = "";				
				FontSize = 8.0f;				
				ForeColour = -16777216;
				BackColour = -1;
				Alpha = 255;
				ShowBackColour = true;
			}

			/// <summary>
			/// oItem must be an ItemLabel; any other runtime type throws InvalidCastException on
			/// the first cast, after base.Update has already changed this item.
			/// </summary>
			public override void Update(FieldData.Item oItem)
			{
				base.Update(oItem);

				FontFace = ((ItemLabel)oItem).FontFace;
				FontSize = ((ItemLabel)oItem).FontSize;
				ForeColour = ((ItemLabel)oItem).ForeColour;
				BackColour = ((ItemLabel)oItem).BackColour;
				Alpha = ((ItemLabel)oItem).Alpha;
				ShowBackColour = ((ItemLabel)oItem).ShowBackColour;

			}

			/// <summary>
			/// Returns an ItemLabel, so callers of the virtual Copy keep the label type. As with
			/// the base Copy, association lists are not copied.
			/// </summary>
			public override FieldData.Item Copy()
			{
				ItemLabel obj = new ItemLabel();				
				Copy(obj);
				
				obj.FontFace = FontFace;
				obj.FontSize = FontSize;
				obj.ForeColour = ForeColour;
				obj.BackColour = BackColour;
				obj.Alpha = Alpha;
				obj.ShowBackColour = ShowBackColour;
				
				return obj;
			}

			/// <summary>
			/// Only Angle changes: Horizontal subtracts 90 and Vertical adds 90. fSize and the
			/// position are not used.
			/// </summary>
			public override void Rotate(enFieldRotation iRotation, float fSize)
			{
				if( iRotation == enFieldRotation.Horizontal )
				{
					Angle-=90;
				}
				else if(iRotation == enFieldRotation.Vertical)
				{
					Angle+=90;
				}
			}
			
			/// <summary>
			/// Shows neither the id nor the hidden flag, unlike Item.ToString.
			/// </summary>
			public override string ToString ()
			{
				string sResult = "";
				sResult = "Label: " + Name;
				
				return  sResult;
			}
		}
		
		
		/// <summary>
		/// Item list that also tracks the highest id it has seen. Its filter methods return new
		/// ItemList instances holding the same item objects.
		/// </summary>
		public sealed class ItemList : System.Collections.Generic.List<FieldData.Item>
		{
			/// <summary>
			/// Highest id assigned or seen through Add(obj, bIncId). The inherited one-argument Add
			/// leaves it unchanged, so sublists built that way report LastId 0.
			/// </summary>
			private int iCurrentId;
			public int NextId
			{
				get
				{
					return iCurrentId+1;
				}
			}

			public int LastId
			{
				get
				{
					return iCurrentId;
				}
			}

			public ItemList()
			{
				iCurrentId = 0;
			}

			/// <summary>
			/// With bIncId the item is renumbered to the next id, so LastId 4 gives id 5. Without
			/// it the item keeps its id and the counter rises to that id if larger, which keeps
			/// later assigned ids above it. Returns the index of the added item.
			/// </summary>
			public int Add(FieldData.Item obj, bool bIncId)
			{
				if(bIncId)
				{
					iCurrentId++;
					obj.ItemId = iCurrentId;
				}
				else
					iCurrentId = Math.Max(obj.ItemId, iCurrentId);
				
				base.Add(obj);
				
				return Count-1;
			}

			/// <summary>
			/// Linear search by ItemId that returns the first match's index, or -1. It overloads
			/// the inherited IndexOf that takes an Item.
			/// </summary>
			public int IndexOf(int iItemId)
			{
				int n = 0;
				bool bFound = false;
				while (! bFound && n < this.Count )
				{
					FieldData.Item oItem = base[ n ];
					if( oItem.ItemId == iItemId )
					{
						bFound = true;
					}
					else
					{
						n++;
					}
				}

				if( ! bFound )
				{
					n = -1;
				}
								
				return n;
			}
			
			public FieldData.Item GetById(int iItemId)
			{
				int iIndex = IndexOf(iItemId);
				
				if(iIndex > -1)
					return base[iIndex];
				
				return null;
			}
			
			/// <summary>
			/// Matches by PointId, so items on distinct FieldPoint objects that share an id all
			/// match. A null point yields an empty list. Add(o, false) makes the result's LastId
			/// the highest id found.
			/// </summary>
			public ItemList GetItemsByPoint(FieldPoint oPoint)
			{
				ItemList listItems = new ItemList();
				
				if(oPoint == null)
					return listItems;
				
				foreach (FieldData.Item o in this)
				{
					if(o.ItemPoint.PointId == oPoint.PointId)
					{
						listItems.Add(o, false);
					}
				}
				
				return listItems;
			}
			
			public bool PointHasType(enItemType iType, FieldPoint oPoint)
			{
				bool bReturn = false;
				
				if(oPoint == null)
					return false;
				
				int i = 0;
				while(! bReturn && i < this.Count )
				{
					FieldData.Item o = base[ i ];
					if(o.ItemType == iType && o.ItemPoint.PointId == oPoint.PointId)
					{
						bReturn = true;
					}
					i++;
				}
				
				return bReturn;
			}
			/// <summary>
			/// Unlike GetItemsByPoint, this method needs a non-null oPoint, because its PointId is
			/// read for every item.
			/// </summary>
			public ItemList GetItemsByTypePoint(enItemType iType, FieldPoint oPoint)
			{
				ItemList listItems = new ItemList();

				foreach (FieldData.Item o in this)
				{
					if(o.ItemType == iType && o.ItemPoint.PointId == oPoint.PointId)
					{
						listItems.Add(o);
					}
				}
				
				return listItems;
			}
			
			public ItemList GetItemsByLayer(int iLayerId)
			{
				ItemList listItems = new ItemList();
				
				foreach (FieldData.Item o in this)
				{
					if(o.ItemPoint.LayerId == iLayerId)
					{
						listItems.Add(o);
					}
				}
				
				return listItems;
			}
			
			/// <summary>
			/// Returns the lines at the point whose LineMode is anything but Normal. Every
			/// Line-type item there must be an ItemLine, or the cast throws.
			/// </summary>
			public ItemList GetItemsToCurvesByPoint(FieldPoint oPoint)
			{
				ItemList objTemp = this.GetItemsByPoint(oPoint);
				
				ItemList objRes = new ItemList();
				foreach(FieldData.Item objRec in objTemp.GetItemsByType(enItemType.Line))
				{
					if(((ItemLine)objRec).LineMode != enLineMode.Normal)
					{
						objRes.Add(objRec);
					}
				}
				
				return objRes;
			}
			
			public ItemList GetItemsByPointLineMode(enLineMode iMode,FieldPoint oPoint)
			{
				ItemList objTemp = this.GetItemsByPoint(oPoint);
				
				ItemList objRes = new ItemList();
				foreach(FieldData.Item objRec in objTemp.GetItemsByType(enItemType.Line))
				{
					if(((ItemLine)objRec).LineMode == iMode)
					{
						objRes.Add(objRec);
					}
				}
				
				return objRes;
			}
			
			public ItemList GetItemsByType(enItemType iType)
			{
				ItemList listItems = new ItemList();
				
				foreach (FieldData.Item o in this)
				{
					if(o.ItemType == iType)
					{
						listItems.Add(o);
					}
				}
				
				return listItems;
			}
			
			/// <summary>
			/// Uses as, so items that are not ItemLine are skipped instead of cast.
			/// </summary>
			public ItemList GetItemsByLineType(enBaseLineType iType)
			{
				ItemList listItems = new ItemList();
				
				ItemLine objLine;
				foreach (FieldData.Item o in this)
				{
					objLine = o as ItemLine;
					
					if(objLine != null && objLine.LineType.BaseType == iType)
					{
						listItems.Add(o);
					}
				}
				
				return listItems;
			}
			
			public ItemList GetItemsByLineType(System.Collections.Generic.List<enBaseLineType> listType)
			{
				ItemList listItems = new ItemList();
				
				ItemLine objLine;
				foreach (FieldData.Item o in this)
				{
					objLine = o as ItemLine;
					
					if(objLine != null && listType.Contains(objLine.LineType.BaseType))
					{
						listItems.Add(o);
					}
				}
				
				return listItems;
			}

			/// <summary>
			/// Keeps only items of the given type that have an owner, that is, a non-zero OwnerId.
			/// </summary>
			public ItemList GetItemsByTypeNoOwners(enItemType iType)
			{
				ItemList listItems = new ItemList();

				foreach (FieldData.Item o in this)
				{
					if( o.ItemType == iType
					 && o.OwnerId != 0)
					{
						listItems.Add( o );
					}
				}

				return listItems;
			}
			
			/// <summary>
			/// Returns linked copies of every marker, player and ball. The copies share the
			/// originals' association lists but have their own positions.
			/// </summary>
			public ItemList GetItemsByPlayerBallsCopy	()
			{
				ItemList listItems = new ItemList();

				FieldData.Item objItem;
				
				foreach (FieldData.Item o in this)
				{
					if(
						o.ItemType == enItemType.Marker 	||
						o.ItemType == enItemType.Player	 ||
						o.ItemType == enItemType.Ball)
					{
						objItem = o.CopyLinked();
						
						listItems.Add( objItem );
						
						// The ball offset is folded into the copy's ItemPoint and UseBallPoint is
						// cleared, so the copy's X and Y round to the same values without an
						// offset. PointX 10 with BallPoint.X 4 becomes PointX 14.
						if(objItem.ItemType == enItemType.Ball && objItem.UseBallPoint)
						{
							objItem.UseBallPoint = false;
							objItem.ItemPoint.PointX += o.BallPoint.X;
							objItem.ItemPoint.PointY += o.BallPoint.Y;
						}
					}
				}
				
				return listItems;
			}

			/// <summary>
			/// Returns only the items without an owner.
			/// </summary>
			public ItemList GetItemsByOwner()
			{
				ItemList listItems = new ItemList();

				foreach (FieldData.Item o in this)
				{
					if( o.OwnerId == 0 )
					{
						listItems.Add( o );
					}
				}

				return listItems;
			}

			/// <summary>
			/// Returns the first item matching owner id, type and PointId, or null. An iOwnerId of
			/// 0 finds items without an owner.
			/// </summary>
			public FieldData.Item GetItemByOwnerType(enItemType iType,int iOwnerId,int iPointId)
			{
				int n = 0;
				bool bFound = false;
				FieldData.Item o = null;
				while (! bFound && n < this.Count )
				{
					o = base[ n ];
					if( o.OwnerId == iOwnerId && o.ItemType == iType && o. ItemPoint.PointId == iPointId)
					{
						bFound = true;
					}
					else
					{
						n++;
					}
				}
				
				if(!bFound)
					o = null;
				
				return o;
			}
			
			/// <summary>
			/// Returns items without an owner, except zones, plus owned balls standing on a
			/// different PointId than their owner. Owned balls on their owner's point and all owned
			/// non-balls are left out.
			/// </summary>
			public ItemList GetItemsByOwnerNoZones()
			{
				ItemList listItems = new ItemList();

				foreach (FieldData.Item o in this)
				{
					if( o.OwnerId == 0 && o.ItemType != enItemType.Zone)
					{
						listItems.Add( o );
					}
					else
					{
						if(o.ItemType == enItemType.Ball && o.Owner.ItemPoint.PointId != o. ItemPoint.PointId)
						{
							listItems.Add( o );							
						}
					}
				}

				return listItems;
			}

			public ItemList GetItemsByOwnerType(enItemType iType)
			{
				ItemList listItems = new ItemList();

				foreach (FieldData.Item o in this)
				{
					if( o.OwnerId == 0
					 && o.ItemType == iType)
					{
						listItems.Add( o );
					}
				}

				return listItems;
			}

			public ItemList GetItemsByNoLines()
			{
				ItemList listItems = new ItemList();
				
				foreach (FieldData.Item o in this)
				{
					if( o.ItemType != enItemType.Line)
					{
						listItems.Add( o );
					}
				}
				
				return listItems;
			}
			public ItemList GetItemsByNoLinesZones()
			{
				ItemList listItems = new ItemList();

				foreach (FieldData.Item o in this)
				{
					if( o.ItemType != enItemType.Line && o.ItemType != enItemType.Zone)
					{
						listItems.Add( o );
					}
				}

				return listItems;
			}
			
			public ItemList GetItemsByNoLinesSelected()
			{
				ItemList listItems = new ItemList();
				
				foreach (FieldData.Item o in this)
				{
					if( o.ItemType != enItemType.Line && o.ItemPoint.IsSelected)
					{
						listItems.Add( o );
					}
				}
				
				return listItems;
			}
			
			public ItemList GetItemsBySelectedType(enItemType iType)
			{
				ItemList listItems = new ItemList();
				
				foreach (FieldData.Item o in this)
				{
				    if(o.ItemType == iType && o.ItemPoint.IsSelected)
				    {
				        listItems.Add(o);
				    }
				}
				
				return listItems;
			}
			
			public ItemList GetItemsBySelected()
			{
				ItemList listItems = new ItemList();
				
				foreach (FieldData.Item o in this)
				{
					if(o.ItemPoint.IsSelected)
					{
						listItems.Add(o);
					}
				}
				
				return listItems;
			}
			
			/// <summary>
			/// Returns visible lines whose line type allows curving and that are not rebounds.
			/// </summary>
			public ItemList GetItemsCanCurve()
			{
				ItemList objResult = new ItemList();

				ItemLine oLine;
				foreach (FieldData.Item o in this)
				{
					oLine = o as ItemLine;

					if(oLine != null && oLine.LineType.CanCurve &&
						oLine.LineMode != enLineMode.Rebound
					   	&& oLine.Hidden == false)
					{
						objResult.Add(oLine);
					}
				}
				
				return objResult;
			}
			
			/// <summary>
			/// Returns visible hit or label lines that are not curves.
			/// </summary>
			public ItemList GetItemsCanRebound()
			{
				ItemList objResult = new ItemList();

				ItemLine oLine;
				foreach (FieldData.Item o in this)
				{
					oLine = o as ItemLine;
					if(oLine != null)
					{
						if((oLine.IsBaseLineType(enBaseLineType.Hit) || oLine.IsBaseLineType(enBaseLineType.LabelLine)) && oLine.LineMode != enLineMode.Curve &&
						   oLine.Hidden == false)
						{
							objResult.Add(oLine);
						}
					}
				}

				return objResult;
			}

			public FieldData.Item GetItemByType(enItemType iType)
			{
				FieldData.Item o = null;

				int n = 0;
				bool bFound = false;
				while (! bFound && n < this.Count)
				{
					if( base[ n ].ItemType == iType )
					{
						bFound = true;
						o = base[ n ];
					}
					n++;
				}

				return o;
			}
			
			/// <summary>
			/// Compares ItemPoint with == rather than by PointId, unlike the other point lookups.
			/// </summary>
			public FieldData.Item GetItemByTypePoint(enItemType iType,FieldPoint p)
			{
				FieldData.Item o = null;

				int n = 0;
				bool bFound = false;
				while (! bFound && n < this.Count)
				{
					if( base[ n ].ItemType == iType && base[ n ].ItemPoint == p)
					{
						bFound = true;
						o = base[ n ];
					}
					n++;
				}

				return o;
			}

			/// <summary>
			/// Each Line-type item visited must be an ItemLine, or the cast throws.
			/// </summary>
			public FieldData.Item GetItemByTypeLine(enBaseLineType iBase)
			{
				FieldData.Item o = null;

				int n = 0;
				bool bFound = false;
				while (! bFound && n < this.Count)
				{
					if( base[ n ].ItemType == enItemType.Line && ((ItemLine)base[ n ]).LineType.BaseType == iBase  )
					{
						bFound = true;
						o = base[ n ];
					}
					n++;
				}

				return o;
			}

			/// <summary>
			/// Counts through the virtual IsBaseLineType, which plain Item and ItemLabel answer
			/// with false.
			/// </summary>
			public int GetBaseLineTypeCount(enBaseLineType iBase)
			{
				int iResult = 0;

				foreach(FieldData.Item i in this)
				{
					if(i.IsBaseLineType(iBase))
						iResult++;
				}

				return iResult;
			}

			public void Scale(float fScale)
			{
			}
			/// <summary>
			/// Each item rotates itself: ItemLabel changes only its angle and a plain Item does
			/// nothing.
			/// </summary>
			public void Rotate(enFieldRotation iRotation,float fSize)
			{
				foreach(FieldData.Item oItem in this)
					oItem.Rotate(iRotation,fSize);
			}
			/// <summary>
			/// Lists each item with its source and target associations, and with its trace list
			/// only when that list is not empty. Entries are separated by CR LF.
			/// </summary>
			public override string ToString ()
			{
				string sResult = "";
				string sLineBreak;
				sLineBreak = char.ToString((char)13) + char.ToString((char)10);
				
				foreach (FieldData.Item o in this)
				{
					sResult += o.ToString() + sLineBreak;
					sResult += "Source" + sLineBreak;
					sResult += o.SourceAssociation.ToString();
					sResult += "Target" + sLineBreak;
					sResult += o.TargetAssociation.ToString();
					if(o.TraceAssociation.Count > 0)
					{
					sResult += "Trace" + sLineBreak;
					sResult += o.TraceAssociation.ToString();
					}
					sResult += sLineBreak;
				 }
				
				return  sResult;
			}

			/// <summary>
			/// Bounding box of all item points, from the smallest X and Y to the largest X plus
			/// width and Y plus height.
			/// </summary>
			public FieldRectangle GetUsedFieldRect()
			{
				// -1 marks that no item has been read yet, and the first item sets left and top
				// outright. Right and bottom start at 0, so an empty list gives (-1, -1, 1, 1).
				float fLeft 	= -1;
				float fTop 		= -1;
				float fRight 	= 0;
				float fHeight 	= 0;

				foreach(FieldData.Item oItem in this)
				{
					if( fLeft != -1 )
					{
						fLeft 	= Math.Min(fLeft, oItem.ItemPoint.PointX);
						fTop 	= Math.Min(fTop,  oItem.ItemPoint.PointY);
					}
					else
					{
						fLeft 	= oItem.ItemPoint.PointX;
						fTop 	= oItem.ItemPoint.PointY;
					}

					fRight 	= Math.Max(fRight,  oItem.ItemPoint.PointX +oItem.ItemPoint.PointW);
					fHeight = Math.Max(fHeight, oItem.ItemPoint.PointY +oItem.ItemPoint.PointH);
				}
				
				// A single item at (5, 8) sized 10 by 4 gives right 15 and bottom 12, so the
				// rectangle is (5, 8, 10, 4).
				return new FieldRectangle(fLeft,  fTop, fRight - fLeft, fHeight - fTop);
			}

			/// <summary>
			/// Largest GetFrameCount among items without an owner and owned balls, the same items
			/// the timelines draw. An empty list gives 0.
			/// </summary>
			public int GetMaxNumberFrames()
			{
				int  iMax = 0;
				foreach(FieldData.Item oItem in this)
					if( oItem.OwnerId == 0 || ( oItem.OwnerId	 != 0	&& 	oItem.ItemType	 ==	 enItemType.Ball))
						iMax = Math.Max(iMax, oItem.GetFrameCount());
				return iMax;
			}
			
			/// <summary>
			/// Draws two text rows per item: one of symbols per frame and one of association labels
			/// aligned under them.
			/// </summary>
			public string TimeLineToString()
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				System.IO.StringWriter sw = new System.IO.StringWriter( sb );
				foreach(FieldData.Item oItem in this)
				{
					if( oItem.OwnerId == 0 || ( oItem.OwnerId	 != 0	&& 	oItem.ItemType	 ==	 enItemType.Ball))
					{
						string sLine = "";
						string sLine_0 = "";
						int iFrameCount = 0;
						for(int i = 0; i < oItem.TraceAssociation.Count; i++)
						{
							ItemAssociation oAssoc = oItem.TraceAssociation[i];
							// Only Normal associations targeting lines are drawn, and hit lines
							// only for balls. Skipped associations do not advance iFrameCount.
							if(oAssoc.AssociationMode == enAssociationMode.Normal && oAssoc.TargetItem.ItemType == enItemType.Line)
							{
								// also only balls may use hits
								if(
									oItem.ItemType == enItemType.Ball ||
									oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) == false )
								{
									FramePacket oAFrame = oAssoc.FrameTotal();

									// Gap between the end of the previous drawn segment and this
									// association's DAG start delay. A start delay of 30 with 20
									// frames already drawn gives 10 dashes, followed by the
									// FramesDelayStart dashes.
									int iFrameCount2 = oAssoc.GetStartDelayFramesDAG() - iFrameCount;
									sLine += CharRe("-",iFrameCount2	+ oAFrame.FramesDelayStart);
									// One letter per line frame: the first letter of the base type
									// name, or D for MoveWithBall.
									sLine += CharRe(((ItemLine)oAssoc.TargetItem).LineType.BaseType!=enBaseLineType.MoveWithBall?((ItemLine)oAssoc.TargetItem).LineType.BaseType.ToString().Substring(0,1):"D",oAssoc.Frame.FramesLine);
									sLine += CharRe("~",oAFrame.FramesDelayEnd		);
									sLine += CharRe("*",oAFrame.FramesRotation		);
									
									// Label such as |A03 - 01| from the association id and Level,
									// padded with spaces to gap plus Frames columns. A negative
									// pad adds nothing, because CharRe then loops zero times.
									string sTmpLine = "|A" + oAssoc.ItemId.ToString("00")  + " - " + oAssoc.Level.ToString("00") + "|";
									
									sLine_0 += sTmpLine;
									sLine_0 += CharRe(" ",iFrameCount2+ oAFrame.Frames - sTmpLine.Length );
									
									// Advances by the gap plus FrameTotal().Frames, so the next
									// gap is measured from here.
									iFrameCount += iFrameCount2 + oAFrame.Frames;
								}
							}
						}
						
						// actualy write only those with some lines

						if(sLine != string.Empty)
						{
							sw.WriteLine(oItem.ItemId.ToString("00") + ":" + sLine.ToString() );
							sw.WriteLine(oItem.ItemId.ToString("00") + ":" + sLine_0.ToString() );
						}
					}
				}
				
				// Closing the writer leaves the StringBuilder readable, so its text can still be
				// returned.
				sw.Close();
				
				return sb.ToString();
			}
			
			/// <summary>
			/// Repeats sText iCount times; a count of zero or less gives an empty string.
			/// </summary>
			string CharRe(string sText,int iCount)
			{
				string sResult = "";
				
				for(int i = 0; i < iCount; i++)
				{
					sResult += sText;
				}
				
				return sResult;
			}

			/// <summary>
			/// Uses the same selection and frame arithmetic as TimeLineToString, but each
			/// association becomes a span with classes Ann and ass and each frame gets its own
			/// classed span. The gap is drawn as its own % run instead of joining the start-delay
			/// dashes.
			/// </summary>
			public string TimeLineToHTML()
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				System.IO.StringWriter sw = new System.IO.StringWriter( sb );
				foreach(FieldData.Item oItem in this)
				{
					if( oItem.OwnerId == 0 || ( oItem.OwnerId	 != 0	&& 	oItem.ItemType	 ==	 enItemType.Ball))
					{
						string sLine = "";
						string sLine_0 = "";
						int iFrameCount = 0;
						for(int i = 0; i < oItem.TraceAssociation.Count; i++)
						{
							ItemAssociation oAssoc = oItem.TraceAssociation[i];
							if(oAssoc.AssociationMode == enAssociationMode.Normal && oAssoc.TargetItem.ItemType == enItemType.Line)
							{
								// also only balls may use hits
								if(
									oItem.ItemType == enItemType.Ball ||
									oAssoc.TargetItem.IsBaseLineType(enBaseLineType.Hit) == false )
								{
									FramePacket oAFrame = oAssoc.FrameTotal();

									int iFrameCount2 = oAssoc.GetStartDelayFramesDAG() - iFrameCount;
									
									// Hidden div with id dagInfoAnn holding the DAG start-delay
									// breakdown and the frame figures for this segment. It is
									// appended after the label.
									string sBisInfo;
									sBisInfo = "";
									sBisInfo += string.Format("<div id='dagInfoA{0}' style='display:none;'>",oAssoc.ItemId.ToString("00"));
									sBisInfo += oAssoc.GetStartDelayFramesDAG_HTML();
									sBisInfo += "<p>";
									sBisInfo += string.Format("iFrameCount: {0}</br>",iFrameCount);
									sBisInfo += string.Format("startDealyDAG: {0}</br>",iFrameCount2);
									sBisInfo += string.Format("startDelay: {0}</br>",oAFrame.FramesDelayStart);
									sBisInfo += string.Format("lineAction: {0}</br>",oAssoc.Frame.FramesLine);
									sBisInfo += string.Format("endDelay: {0}</br>",oAFrame.FramesDelayEnd);
									sBisInfo += string.Format("rotation: {0}</br>",oAFrame.FramesRotation);
									sBisInfo += "</p>";
									sBisInfo += "</div>";
									
									sLine += string.Format("<span name='A{0}' class='A{0} ass'>",oAssoc.ItemId.ToString("00"));
									
									string sbaseLineType = (((ItemLine)oAssoc.TargetItem).LineType.BaseType!=enBaseLineType.MoveWithBall?((ItemLine)oAssoc.TargetItem).LineType.BaseType.ToString().Substring(0,1):"D");
									
									sLine += CharReHTML("%","startDelayDAG",iFrameCount2);
									sLine += CharReHTML("-","startDelay",oAFrame.FramesDelayStart);
									sLine += CharReHTML(sbaseLineType,"lineAction-" + sbaseLineType,oAssoc.Frame.FramesLine);
									sLine += CharReHTML("~","endDelay",oAFrame.FramesDelayEnd);
									sLine += CharReHTML("*","rotation",oAFrame.FramesRotation);
									
									sLine += string.Format("</span>");
									
									string sTmpLine = string.Format("[{0} - {1}]",oAssoc.ItemId.ToString("00"),oAssoc.Level.ToString("00"));
									
									sLine_0 += string.Format("<span name='A{0}' class='A{0} ass'>",oAssoc.ItemId.ToString("00"));
									
									sLine_0 += sTmpLine;
									// Padding is still measured against the plain label length,
									// since each &nbsp; displays as a single character.
									sLine_0 += CharRe("&nbsp;",iFrameCount2 + oAFrame.Frames - sTmpLine.Length );
									
									sLine_0 += string.Format("</span>");
									
									sLine_0 += sBisInfo;
									
									iFrameCount += iFrameCount2 + oAFrame.Frames;
								}
							}
						}
						
						// actualy write only those with some lines

						if(sLine != string.Empty)
						{
							sw.WriteLine(string.Format("{0}:{1}<br/>",oItem.IdToHTML(), sLine.ToString() ));
							sw.WriteLine(string.Format("{0}:{1}<br/>",oItem.IdToHTML(), sLine_0.ToString() ));
						}
					}
				}
				
				sw.Close();
				
				return sb.ToString();
			}
			
			/// <summary>
			/// Wraps each repetition in its own span with the given class, so an iCount of 3 yields
			/// three spans.
			/// </summary>
			string CharReHTML(string sText,string _class,int iCount)
			{
				string sResult = "";
				
				for(int i = 0; i < iCount; i++)
				{
					sResult += string.Format("<span class='{1}'>{0}</span>",sText,_class);
				}
				
				return sResult;
			}
		}

		public sealed partial class ItemRenderComparer : IComparer<FieldData.Item>
		{
			public ItemRenderComparer(ImageInfoList oList)
			{
				imageList = oList;
			}

			ImageInfoList imageList;
		}
	}
}
