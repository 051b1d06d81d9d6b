/*
 * Computes the geometry and frame timing of an association that links a source item to a target
 * item, usually a line that a player or ball travels along. Endpoints are the items' points plus
 * pass offsets. SetPassFromPosition and SetPassToPosition derive those offsets from image ball
 * anchors rotated to the play direction. SetLineDistance then turns the path length into
 * FramesLine and refreshes the owner's angle through SetAngle, so both reflect whatever offsets
 * were stored last. The frame section links associations by Prev/Next ids (-1 for none) and a
 * reference association, fills packet and parent lists with packets owned by other associations,
 * and FrameTotal sums those into one start delay. The wait modes compare this association's
 * arrival time with the reference's, and ToString and ToHTML print links and timing for
 * diagnostics.
 */
namespace peltevo.SportPro3.Data
{
using System;

    public partial class FieldData {
        public partial class ItemAssociation : IComparable<ItemAssociation>, ISelectable {
            #region [  Public Props  ]
            /// <summary>
            /// Integer endpoints used for distance and movement: the item's point plus the pass
            /// offset, rounded with Math.Round's default to-even rule, so 10.4 + 2.3 = 12.7 gives
            /// 13 while 12.5 gives 12. The Y and target versions follow the same pattern, with
            /// PassToPoint on the target side.
            /// </summary>
            public int SourceXi {
                get {
                    return (int)System.Math.Round(SourceItem.ItemPoint.PointX + PassFromPoint.X);
                }
            }
            public int SourceYi {
                get {
                    return (int)System.Math.Round(SourceItem.ItemPoint.PointY + PassFromPoint.Y);
                }
            }
            public int TargetXi {
                get {
                    return (int)System.Math.Round(TargetItem.ItemPoint.PointX + PassToPoint.X);
                }
            }
            public int TargetYi {
                get {
                    return (int)System.Math.Round(TargetItem.ItemPoint.PointY + PassToPoint.Y);
                }
            }
            /// <summary>
            /// Sort key for CompareTo; associations sort ascending by it and nothing else.
            /// </summary>
            public int OrderId { get => iOrderId; set => iOrderId = value; }
            public Item SourceItem {
                get {
                    return oSourceItem;
                }
                set {
                    oSourceItem = value;
                }
            }
            public Item TargetItem {
                get {
                    return oTargetItem;
                }
                set {
                    oTargetItem = value;
                }
            }
            /// <summary>
            /// When set, SetAngle takes the owner's angle only from RefAssociation, and the
            /// diagnostics print a star instead of the line frame count.
            /// </summary>
            public Boolean NotRendered {
                get {
                    return bNotRendered;
                }
                set {
                    bNotRendered = value;
                }
            }

            public ItemBall Ball {
                get {
                    return oBall;
                }
                set {
                    oBall = value;
                }
            }

            public float DistPlayed {
                get {
                    return fDistPlayed;
                }
                set {
                    fDistPlayed = value;
                }
            }

            /// <summary>
            /// Rounded form of DistPlayed, using the same to-even rounding as the endpoint
            /// properties.
            /// </summary>
            public int DistPlayedi {
                get {
                    return (int)System.Math.Round(fDistPlayed);
                }
            }
            /// <summary>
            /// Normal, Direction and Tag select the branches of SetAngle; only Normal is timed by
            /// SetLineFramesOld, and Delay also prints its percentage in the diagnostics.
            /// </summary>
            public enAssociationMode AssociationMode {
                get {
                    return iAssMode;
                }
                set {
                    iAssMode = value;
                }
            }
            public LineTypeInfo TagLineType { 
                get {
                    return oTagLineType;
                }
                set {
                    oTagLineType = value;
                }
            }
            public enDirectionMode DirectionMode {
                get {
                    return iDirectionMode;
                }
                set {
                    iDirectionMode = value;
                }
            }
            /// <summary>
            /// Fraction of the next association's frames that a delay association lasts. The
            /// constructor sets 1, SetLineFramesDelay multiplies by it, and the diagnostics print
            /// it times 100.
            /// </summary>
            public float DelayPercentage { 
                get {
                    return fDelayPercentage;
                }
                set {
                    fDelayPercentage = value;
                }
            }
            #endregion

            #region [  Public Function  ]
            /// <summary>
            /// Compares point ids only, not coordinates, and needs both items set.
            /// </summary>
            public Boolean HasSharedPoint() {
                return oSourceItem.ItemPoint.PointId == oTargetItem.ItemPoint.PointId;
            }
            /// <summary>
            /// Starts with no links (Prev/Next ids -1, which the diagnostics read as none), empty
            /// packet and dependency lists, both pass offsets at zero on the right-hand ball
            /// position, and a delay percentage of 1. oPacketCount is the single packet that
            /// FrameTotal overwrites and returns.
            /// </summary>
            public ItemAssociation() {
                fDistPlayed = 0;
                oRefAss = null;
                oNextAss = null;
                oPrevAss = null;

                oFramePacket = new FramePacket();
                oFrameDepend = new FramePacketList();
                oFrameDelay = new FramePacketList();
                oFrameDelayExtra = new FramePacketList();
                listParents = new FrameParentList();

                oFramePacket.Mode = enAssociationMode.Normal;
                NextAssociationId = -1;
                PrevAssociationId = -1;

                listSkillsStart = new SkillInfoList();
                listSkillsLine = new SkillInfoList(); ;
                listSkillsEnd = new SkillInfoList(); ;


                PassToPosition = enBallPosition.Right;
                PassFromPosition = enBallPosition.Right;
                PassFromPoint = new FieldPoint(0, 0);
                PassToPoint = new FieldPoint(0, 0);

                oPacketCount = new FramePacket();
                fDelayPercentage = 1;

                DelaySource = new ItemAssociationList();
                DelayTarget = new ItemAssociationList();
                Parent = null;

                
                DependenciesStart = new ItemAssociationList();
                DependenciesLine = new ItemAssociationList();
                DependenciesEnd = new ItemAssociationList();
                DependenciesEndDelay = new ItemAssociationList();
                DependenciesChildern = new ItemAssociationList();
                DependenciesReceive = new ItemAssociationList();
                DependenciesPass = new ItemAssociationList();
            }

	/// <summary>
	/// Copies identity, mode, link ids, tag line type and pass settings. The pass points get new
	/// FieldPoint instances, so editing one copy's offset does not move the other's, while
	/// TagLineType stays the same reference. Source, target, ball, order, distance and all frame
	/// and dependency lists keep constructor defaults.
	/// </summary>
	public ItemAssociation Copy() {
		ItemAssociation oAss_out = new ItemAssociation();
		oAss_out.ItemId = this.ItemId;
		oAss_out.NotRendered = this.NotRendered;
		oAss_out.AssociationMode = this.AssociationMode;
		oAss_out.NextAssociationId = this.NextAssociationId;
		oAss_out.PrevAssociationId = this.PrevAssociationId;
		if (this.TagLineType != null) {
			oAss_out.TagLineType = this.TagLineType;
		}
		oAss_out.PassToPosition = PassToPosition;
		oAss_out.PassFromPosition = this.PassFromPosition;
		oAss_out.PassFromPoint = new FieldPoint(this.PassFromPoint.X, this.PassFromPoint.Y);
		oAss_out.PassToPoint = new FieldPoint(this.PassToPoint.X, this.PassToPoint.Y);
		oAss_out.DelayPercentage = this.DelayPercentage;
		return oAss_out;
	}

	/// <summary>
	/// Unlike Copy, this duplicates the source, target and ball items through their own Copy
	/// methods. It leaves Prev/Next ids at -1 and pass offsets at zero, so the result carries no
	/// links to other associations.
	/// </summary>
	public ItemAssociation CopySnippet() {
		ItemAssociation oAss_out = new ItemAssociation();
		oAss_out.ItemId = this.ItemId;
		oAss_out.NotRendered = this.NotRendered;
		if (this.Ball != null) {
			oAss_out.Ball = (ItemBall)this.Ball.Copy();
		} else {
			oAss_out.Ball = null;
		}
		oAss_out.SourceItem = this.SourceItem.Copy();
		oAss_out.TargetItem = this.TargetItem.Copy();
		oAss_out.AssociationMode = this.AssociationMode;
		if (this.TagLineType != null) {
			oAss_out.TagLineType = this.TagLineType;
		}
		// For any line mode other than Normal, the copied target's CurvePoint is replaced by a
		// copy of this target's CurvePoint, so moving the control point on one does not move it on
		// the other.
		if (this.TargetItem.ItemType == enItemType.Line) {
			if (((ItemLine)this.TargetItem).LineMode != enLineMode.Normal) {
				((ItemLine)oAss_out.TargetItem).CurvePoint = ((ItemLine)this.TargetItem).CurvePoint.Copy();
			}
		}
		oAss_out.PassToPosition = PassToPosition;
		oAss_out.PassFromPosition = this.PassFromPosition;
		oAss_out.DelayPercentage = this.DelayPercentage;
		return oAss_out;
	}

	/// <summary>
	/// Equal OrderId values compare as 0 regardless of any other field.
	/// </summary>
	public int CompareTo(ItemAssociation obj) {
		return this.OrderId.CompareTo(obj.OrderId);
	}
	#endregion
	#region [  Diagnostic  ]

/// <summary>
/// Builds a one-line trace such as "A05: [..] -&gt; [..] P: A04 N: -1 M: Delay DP: 50.00% F: 12".
/// Ids are padded by the "00" format, so 5 prints as 05 and 123 stays 123.
/// </summary>
public override string ToString() {
	string str = "";
	str += "A" + this.iItemId.ToString("00") + ": [" + this.SourceItem.ToString() + "] -> [" + this.TargetItem.ToString() + "]";
	if (this.PrevAssociationId != -1) {
		str += " P: A" + this.PrevAssociationId.ToString("00");
	} else {
		str += " P: -1";
	}
	if (this.NextAssociationId != -1) {
		str += " N: A" + this.NextAssociationId.ToString("00");
	} else {
		str += " N: -1";
	}
	// A reference id of 0 counts as no reference here, while previous and next use -1.
	if (this.RefAssociationId != 0) {
		str += " R: A" + this.RefAssociationId.ToString("00");
	}
	if (this.Ball != null) {
		str += " B: " + this.Ball.ItemId;
	}
	if (this.AssociationMode != enAssociationMode.Normal) {
		str += " M: " + this.AssociationMode;
		if (this.AssociationMode == enAssociationMode.Delay) {
			str += " DP: " + (this.DelayPercentage * 100).ToString("0.00") + "%";
		}
	}
	if (this.NotRendered) {
		str += " *";
	} else {
		str += " F: " + this.Frame.FramesLine;
	}
	return str;
}

/// <summary>
/// Carries the same fields as ToString, but ids become anchors via IdToHTML and missing links print
/// NA. Only the Delay mode adds text (its percentage), and an unrendered association prints "F:
/// 0*".
/// </summary>
public string ToHTML() {
	string str = "";
	str += string.Format("{0} - [{1}] - [{2}]", IdToHTML(), this.SourceItem.ToHTML(), this.TargetItem.ToHTML());
	if (this.PrevAssociationId != -1) {
		str += string.Format(" P: {0}", IdToHTML(this.PrevAssociationId));
	} else {
		str += " P: NA";
	}
	if (this.NextAssociationId != -1) {
		str += string.Format(" N: {0}", IdToHTML(this.NextAssociationId));
	} else {
		str += " N: NA";
	}
	if (this.RefAssociationId != 0) {
		str += string.Format(" R: {0}", IdToHTML(this.RefAssociationId));
	}
	if (this.Ball != null) {
		str += string.Format(" B: {0}", this.Ball.IdToHTML());
	}
	if (this.AssociationMode != enAssociationMode.Normal) {
		if (this.AssociationMode == enAssociationMode.Delay) {
			str += string.Format(" DP: {0}%", (this.DelayPercentage * 100).ToString("0.00"));
		}
	}
	if (this.NotRendered) {
		str += " F: 0*";
	} else {
		str += " F: " + this.Frame.FramesLine;
	}
	return str;
}
public virtual string IdToHTML() {
	return IdToHTML(this.ItemId);
}
/// <summary>
/// For id 7 this yields an anchor pointing at #A07, with class list "A07 ass" and text A07; the
/// padded id ties each mention to the matching anchor.
/// </summary>
public static string IdToHTML(int id) {
	return string.Format("<a href='#A{0}' class='A{0} ass'>A{0}</a>", id.ToString("00"));
}
#endregion
#region [  Passing Points - Frames  ]

/// <summary>
/// Writes the coordinates onto the existing pointPassFrom object instead of replacing it;
/// SetPassFromPosition calls this with the unrotated offset and rotates afterwards.
/// </summary>
public void SetPointFrom(float fX, float fY) {
	pointPassFrom.X = fX;
	pointPassFrom.Y = fY;
}
public void SetPointTo(float fX, float fY) {
	pointPassTo.X = fX;
	pointPassTo.Y = fY;
}

/// <summary>
/// Each returns the packet or list created in the constructor, not a copy, so callers such as
/// SetLineFrameMoving add to another association's lists in place.
/// </summary>
public FramePacket Frame { get { return oFramePacket; } }
public FramePacketList FrameDelay { get { return oFrameDelay; } }
public FramePacketList FrameDelayExtra { get { return oFrameDelayExtra; } }
public FramePacketList FrameDepend { get { return oFrameDepend; } }
public FrameParentList ParentsList { get { return listParents; } }


/// <summary>
/// Copies the own rotation, start, line and end frames into oPacketCount, then adds every related
/// packet to FramesDelayStart only. The same oPacketCount object is returned every time and
/// overwritten on the next call. For example, an own start of 2, one dependent hit of 10 frames and
/// one delay of 5 give 17.
/// </summary>
public FramePacket FrameTotal() {
	this.oPacketCount.Rotation = this.oFramePacket.Rotation;
	this.oPacketCount.FramesDelayStart = this.oFramePacket.FramesDelayStart;
	this.oPacketCount.FramesLine = this.oFramePacket.FramesLine;
	this.oPacketCount.FramesDelayEnd = this.oFramePacket.FramesDelayEnd;
	// Dependent packets whose association targets a receive-ball line contribute only their
	// rotation frames; every other dependent contributes its full Frames.
	foreach (FramePacket oFrame in this.FrameDepend) {
		if (oFrame.Association.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall)) {
			this.oPacketCount.FramesDelayStart += oFrame.RotationFrames;
		} else {
			this.oPacketCount.FramesDelayStart += oFrame.Frames;
		}
	}

	foreach (FramePacket oFrame in this.FrameDelay) {
		this.oPacketCount.FramesDelayStart += oFrame.Frames;
	}
	// Extra delay packets from hit lines contribute only their own start delay; the rest
	// contribute their full Frames.
	foreach (FramePacket oExtraFrame in this.FrameDelayExtra) {
		if (oExtraFrame.Association.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
			this.oPacketCount.FramesDelayStart += oExtraFrame.FramesDelayStart;
		} else {
			this.oPacketCount.FramesDelayStart += oExtraFrame.Frames;
		}
	}
	foreach (FramePacketList listParent in this.ParentsList) {
			foreach (FramePacket oPR in listParent) {
			this.oPacketCount.FramesDelayStart += oPR.Frames;
		}
	}
	return this.oPacketCount;
}

/// <summary>
/// Returns a flat list: the own packet first, then delay, extra delay, dependent and parent packets
/// in that order. Nothing is filtered here, so a packet can appear more than once; GetDelayFrames
/// filters by association id.
/// </summary>
public FramePacketList FrameTotalList() {
	FramePacketList listPackets = new FramePacketList();
	listPackets.Add(this.Frame);
	listPackets.AddRange(this.FrameDelay);
	listPackets.AddRange(this.FrameDelayExtra);
	listPackets.AddRange(this.FrameDepend);
	foreach (FramePacketList listParent in this.ParentsList) {
		listPackets.AddRange(listParent);
	}
	return listPackets;
}

/// <summary>
/// Sets FramesLine from the path length of a visible line target. Normal uses a straight line,
/// Curve a curve through one or two control points, and Rebound two legs via CurvePoint. Hidden
/// lines, non-line targets and any other mode give 0. The path runs between the rounded endpoint
/// properties, so pass offsets are included.
/// </summary>
public void SetLineDistance() {
	int iLineDist = 0;
	if (this.TargetItem.ItemType == enItemType.Line) {
		if (!this.TargetItem.Hidden) {
			if (((ItemLine)this.TargetItem).LineMode == enLineMode.Normal) {
				iLineDist = LineUtils.DistanceLine(this.SourceXi, this.SourceYi, this.TargetXi, this.TargetYi);
			} else if (((ItemLine)this.TargetItem).LineMode == enLineMode.Curve) {
				int iX2 = ((ItemLine)this.TargetItem).CurvePoint.Xi;
				int iY2 = ((ItemLine)this.TargetItem).CurvePoint.Yi;
				if (((ItemLine)this.TargetItem).LineType.CanCurve2nd) {
					iX2 = ((ItemLine)this.TargetItem).CurvePoint2.Xi;
					iY2 = ((ItemLine)this.TargetItem).CurvePoint2.Yi;
				}
				// With CanCurve2nd the second control point is CurvePoint2; otherwise CurvePoint
				// is passed as both controls.
				iLineDist = LineUtils.DistanceCurve(this.SourceXi, this.SourceYi, this.TargetXi, this.TargetYi, ((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi, iX2, iY2);
			} else if (((ItemLine)this.TargetItem).LineMode == enLineMode.Rebound) {
				iLineDist = LineUtils.DistanceLine(this.SourceXi, this.SourceYi, ((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi);
				iLineDist += LineUtils.DistanceLine(((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi, this.TargetXi, this.TargetYi);
			}
			// Integer division drops the remainder, so 255 units at Speed 10 gives 25 frames; a
			// Speed of 0 throws DivideByZeroException.
			this.Frame.FramesLine = iLineDist / ((ItemLine)this.TargetItem).Speed;
		} else {
			this.Frame.FramesLine = 0;
		}
	} else {
		this.Frame.FramesLine = 0;
	}
	// Runs on every path, including hidden and non-line targets, so the owner's angle is refreshed
	// even when FramesLine is 0.
	SetAngle();
}

/// <summary>
/// Sets the source owner's facing angle, chosen by association mode; every branch writes
/// SourceItem.Owner.Angle.
/// </summary>
public void SetAngle() {
	if (this.AssociationMode == enAssociationMode.Normal) {
		// Only a rendered player's first association (no previous) or a ball source sets the angle
		// here; a rendered player with a previous association keeps its current angle.
		if (!this.NotRendered && (((this.SourceItem.ItemType == enItemType.Player) && (this.PrevAssociationId == -1)) || (this.SourceItem.ItemType == enItemType.Ball))) {
			this.SourceItem.Owner.Angle = LineUtils.XYToDegrees(this.TargetItem.ItemPoint, this.SourceItem.ItemPoint);
			if (this.TargetItem.ItemType == enItemType.Line) {
				// For a hidden line with a reference, the direction is taken from the referenced
				// association's two points instead; PlayerAngle from the line type is added in
				// both cases.
				if (this.RefAssociation != null && ((ItemLine)this.TargetItem).Hidden) {
					this.SourceItem.Owner.Angle = LineUtils.XYToDegrees(this.RefAssociation.SourceItem.ItemPoint, this.RefAssociation.TargetItem.ItemPoint);
				}
				this.SourceItem.Owner.Angle += ((ItemLine)this.TargetItem).LineType.PlayerAngle;
			}
		} else if (this.NotRendered) {
			if (this.RefAssociation != null) {
				this.SourceItem.Owner.Angle = LineUtils.XYToDegrees(this.RefAssociation.SourceItem.ItemPoint, this.RefAssociation.TargetItem.ItemPoint);
			}
		}
	} else if (this.AssociationMode == enAssociationMode.Direction) {
		// Direction and Tag modes always set the angle toward the target, plus PlayerAngle for
		// line targets, whether rendered or not. Any other mode, such as Delay, leaves the angle
		// unchanged.
		this.SourceItem.Owner.Angle = LineUtils.XYToDegrees(this.TargetItem.ItemPoint, this.SourceItem.ItemPoint);
		if (this.TargetItem.ItemType == enItemType.Line) {
			this.SourceItem.Owner.Angle += ((ItemLine)this.TargetItem).LineType.PlayerAngle;
		}
	} else if (this.AssociationMode == enAssociationMode.Tag) {
		this.SourceItem.Owner.Angle = LineUtils.XYToDegrees(this.TargetItem.ItemPoint, this.SourceItem.ItemPoint);
		if (this.TargetItem.ItemType == enItemType.Line) {
			this.SourceItem.Owner.Angle += ((ItemLine)this.TargetItem).LineType.PlayerAngle;
		}
	}
}

public void SetPassFromPosition(ImageInfo oImgInfo) {
	FieldSize oSize = oImgInfo.GetMainSize();
	float fAngle1 = 0;
	// While a rotation speed is in use, the offset follows this association's own direction. With
	// -1 it follows the previous association's direction, or 0 degrees when there is none.
	if (DefaultRotationSpeed != -1) {
		fAngle1 = LineUtils.XYToDegrees(this.TargetItem.ItemPoint, this.SourceItem.ItemPoint);
	} else {
		if (this.PrevAssociation != null) {
			fAngle1 = LineUtils.XYToDegrees(this.PrevAssociation.TargetItem.ItemPoint, this.PrevAssociation.SourceItem.ItemPoint);
		}
	}
	switch (this.PassFromPosition) {
		case enBallPosition.Left:
			// Ball anchors are fractions of the image size, and subtracting half the size makes
			// the offset relative to the image centre. For example, width 40 and BallRight.X 0.75
			// give 30 - 20 = 10.
			SetPointFrom(oSize.Width * oImgInfo.BallLeft.X - oSize.Width / 2, oSize.Height * oImgInfo.BallLeft.Y - oSize.Height / 2);
			break;
		case enBallPosition.Middle:
			SetPointFrom(oSize.Width * oImgInfo.BallMiddle.X - oSize.Width / 2, oSize.Height * oImgInfo.BallMiddle.Y - oSize.Height / 2);
			break;
		case enBallPosition.Right:
			SetPointFrom(oSize.Width * oImgInfo.BallRight.X - oSize.Width / 2, oSize.Height * oImgInfo.BallRight.Y - oSize.Height / 2);
			break;
	}
	// Rotates the offset about the origin by the chosen angle and records that angle in AngleFrom;
	// a ball source also stores the rotated offset as its BallPoint.
	PassFromPoint = LineUtils.rotatePoint(FieldPoint.Empty, PassFromPoint, fAngle1);
	AngleFrom = fAngle1;

	if (this.SourceItem.ItemType == enItemType.Ball) {
		this.SourceItem.BallPoint = this.PassFromPoint;
	}
}
	/// <summary>
	/// Without a RefAssociation, this returns before touching PassToPoint or AngleTo.
	/// </summary>
	public void SetPassToPosition(ImageInfo oImgInfo) {
		if (this.RefAssociation == null)  return;
		FieldSize oSize = oImgInfo.GetMainSize();
		float fAngle2 = LineUtils.XYToDegrees(this.TargetItem.ItemPoint, this.SourceItem.ItemPoint);
		switch (this.PassToPosition) {
			case enBallPosition.Left:
				SetPointTo(oSize.Width * oImgInfo.BallLeft.X - oSize.Width / 2, oSize.Height * oImgInfo.BallLeft.Y - oSize.Height / 2);
				break;
			case enBallPosition.Middle:
				SetPointTo(oSize.Width * oImgInfo.BallMiddle.X - oSize.Width / 2, oSize.Height * oImgInfo.BallMiddle.Y - oSize.Height / 2);
				break;
			case enBallPosition.Right:
				SetPointTo(oSize.Width * oImgInfo.BallRight.X - oSize.Width / 2, oSize.Height * oImgInfo.BallRight.Y - oSize.Height / 2);
				break;
		}

		// If the reference's target is visible, the angle is the reference's own direction; if it
		// is hidden, the angle is the direction from the reference's source to this source. The
		// angle is stored on both associations, so the reference's AngleTo is overwritten here.
		if (!RefAssociation.TargetItem.Hidden) {
			fAngle2 = LineUtils.XYToDegrees(this.RefAssociation.TargetItem.ItemPoint, this.RefAssociation.SourceItem.ItemPoint);
		} else {
			fAngle2 = LineUtils.XYToDegrees(this.SourceItem.ItemPoint, this.RefAssociation.SourceItem.ItemPoint);
		}
		this.AngleTo = fAngle2;
		this.RefAssociation.AngleTo = fAngle2;

		this.PassToPoint = LineUtils.rotatePoint(FieldPoint.Empty, this.PassToPoint, fAngle2);
	}

	/// <summary>
	/// Returns the position reached after iFrames frames along the target line. The start value is
	/// the source item's point without its pass offset, while the paths use the offset endpoints.
	/// At Speed 10, 3 frames means 30 units along.
	/// </summary>
	public FieldPoint GetLinePoint(int iFrames) {
		FieldPoint oResult = this.SourceItem.ItemPoint.Copy();
		// The distance uses the line speed only when TargetItem is a line. A non-line target
		// returns the source point.
		int distDone = this.TargetItem.ItemType == enItemType.Line ? iFrames * ((ItemLine)this.TargetItem).Speed : 0;
		if (this.TargetItem.ItemType == enItemType.Line) {
			if (((ItemLine)this.TargetItem).LineMode == enLineMode.Normal) {
				oResult.FromFieldPoint(LineUtils.MoveLine(this.SourceXi, this.SourceYi, this.TargetXi, this.TargetYi, distDone));
			} else if (((ItemLine)this.TargetItem).LineMode == enLineMode.Curve) {
				int iX2 = ((ItemLine)this.TargetItem).CurvePoint.Xi;
				int iY2 = ((ItemLine)this.TargetItem).CurvePoint.Yi;
				if (((ItemLine)this.TargetItem).LineType.CanCurve2nd) {
					iX2 = ((ItemLine)this.TargetItem).CurvePoint2.Xi;
					iY2 = ((ItemLine)this.TargetItem).CurvePoint2.Yi;
				}
				oResult.FromFieldPoint(LineUtils.MoveCurve(
					this.SourceXi, this.SourceYi, this.TargetXi, this.TargetYi, ((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi, iX2, iY2, distDone));

			} else if (((ItemLine)this.TargetItem).LineMode == enLineMode.Rebound) {
				// For Rebound, up to the first leg's length the point lies on the
				// source-to-CurvePoint segment; past it, the remainder is measured along the
				// second leg. So a 50-unit first leg with 70 units done places the point 20 units
				// into the second leg.
				int iHitFrameDist = LineUtils.DistanceLine(this.SourceXi, this.SourceYi, ((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi);
				if (distDone <= iHitFrameDist) {
					oResult.FromFieldPoint(LineUtils.MoveLine(this.SourceXi, this.SourceYi, ((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi, distDone));
				} else {
					oResult.FromFieldPoint(LineUtils.MoveLine(((ItemLine)this.TargetItem).CurvePoint.Xi, ((ItemLine)this.TargetItem).CurvePoint.Yi, this.TargetXi, this.TargetYi, distDone - iHitFrameDist));
				}
			}
		}
		return oResult;
	}

	#endregion
	#region [  Frame Section  ]

/// <summary>
/// Entry point for frame timing; all work is done by SetPassReceiveDelayVisit.
/// </summary>
public void SetLineFrames() {
	this.SetPassReceiveDelayVisit();
}

/// <summary>
/// Computes frame timing only for a Normal-mode association; other modes skip everything, including
/// their delay targets. It first sets rotation on a preceding receive, then dispatches on the
/// target's base line type, then sizes each delay association in DelayTarget.
/// </summary>
public void SetLineFramesOld() {
	ItemAssociation oAssociation = this;
	if (oAssociation.AssociationMode == enAssociationMode.Normal) {

		if (oAssociation.PrevAssociation != null && (oAssociation.PrevAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))) {
			// The turn from where the previous receive ended (its AngleTo) to this association's
			// direction is split into steps of DefaultRotationSpeed times the line's
			// RotationSpeed. A 90-degree difference with 3 and 2 gives a step of 6 and 15 rotation
			// frames, rounded to the nearest int.
			if (DefaultRotationSpeed != -1) {
				//find rotation target
				float iAngleFrom = oAssociation.PrevAssociation.AngleTo;//PassTo Destination
				float iAngleTo = LineUtils.XYToDegrees(oAssociation.TargetXi, oAssociation.TargetYi, oAssociation.SourceXi, oAssociation.SourceYi); //Where Cursor wants to go
				float iAngleDist = LineUtils.CalculateDifferenceBetweenAngles((float)iAngleFrom, (float)iAngleTo);
				oAssociation.PrevAssociation.Frame.Rotation = (int)System.Math.Round((double)(iAngleDist / (DefaultRotationSpeed * ((ItemLine)oAssociation.PrevAssociation.TargetItem).RotationSpeed)));
				oAssociation.PrevAssociation.Frame.RotationStep = DefaultRotationSpeed * ((ItemLine)oAssociation.PrevAssociation.TargetItem).RotationSpeed;
			}
		}

		// Receives and hits with a reference go through pass timing, and a hit with no reference
		// is timed as a pass into space. A receive without a reference gets no timing here.
		if (oAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) || oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
			if (oAssociation.RefAssociation != null) {
				SetLineFramePassing(oAssociation);
			} else {
				if (oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
					SetLineFramePassingToSpace(oAssociation);
				}
			}
		} else if (oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Move)) {
			SetLineFrameMoving(oAssociation);
		}
		foreach (ItemAssociation oRef in oAssociation.DelayTarget) {
			SetLineFramesDelay(oRef, true);
		}
	}
}

/// <summary>
/// Chooses the pass-receive mode for a pass with a reference, then fills dependencies and parent
/// lists, then sets the wait through SetLineFramesByMode. It clears this instance's FrameDepend
/// first, so dependencies are rebuilt on every call.
/// </summary>
private void SetLineFramePassing(ItemAssociation oAssociation) {

	oFrameDepend.Clear();
	enPassReceiveMode iPassMode = ((ItemLine)oAssociation.TargetItem).PassReceiveMode;
	// When the same owner sits on both ends, the mode is forced to NoWait and written back to the
	// line.
	if (oAssociation.TargetItem.OwnerId == oAssociation.RefAssociation.TargetItem.OwnerId) {
		iPassMode = enPassReceiveMode.NoWait;
		((ItemLine)oAssociation.TargetItem).PassReceiveMode = iPassMode;
	} else {
		ItemAssociationList listAssCO = CheckCrossOver(oAssociation);
		// Exactly one crossing association also forces NoWait for this association. If the
		// reference itself has a reference and its line is not yet NoWait, three associations are
		// switched to NoWait and retimed with isCrossover true: the reference, the crossing
		// association and the crossing association's reference.
		if (listAssCO.Count == 1) {
			iPassMode = enPassReceiveMode.NoWait;

			if (oAssociation.RefAssociation.RefAssociation != null && ((ItemLine)oAssociation.RefAssociation.TargetItem).PassReceiveMode != iPassMode) {
				((ItemLine)oAssociation.RefAssociation.TargetItem).PassReceiveMode = iPassMode;
				((ItemLine)listAssCO[0].TargetItem).PassReceiveMode = iPassMode;
				this.SetLineFramesByMode(oAssociation.RefAssociation, iPassMode, true);
				this.SetLineFramesByMode(listAssCO[0], iPassMode, true);
				this.SetLineFramesByMode(listAssCO[0].RefAssociation, iPassMode, true);
			}
		}
	}



	// Hits compute dependencies and parents on this instance; receives build their parent list
	// from the reference association.
	if (oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
		this.SetFrameDepend();
		this.SetParentList();
	} else {
		SetParentList(oAssociation.RefAssociation, oAssociation.ParentsList);
	}
	// Runs last, so the wait uses the mode chosen above.
	this.SetLineFramesByMode(oAssociation, iPassMode, false);

}

/// <summary>
/// A move that follows a hit depends on the hit's packet, and FrameTotal then adds the hit's Frames
/// to the move's start delay. Each call appends again; nothing here clears FrameDepend.
/// </summary>
private void SetLineFrameMoving(ItemAssociation oAssociation) {
	if (oAssociation.PrevAssociationId != -1) {
		ItemAssociation oPrevAss = oAssociation.PrevAssociation;
		if (oPrevAss.TargetItem.IsBaseLineType(enBaseLineType.Hit)) {
			oAssociation.FrameDepend.Add(oPrevAss.Frame);
		}
	}
}

/// <summary>
/// Builds dependencies and parents, then aligns the start delay with the nearest earlier receive
/// when that receive is NoWait.
/// </summary>
private void SetLineFramePassingToSpace(ItemAssociation oAssociation) {

	this.SetFrameDepend();
	this.SetParentList();

	ItemAssociation oPrevAss = oAssociation.PrevAssociation;
	Boolean bStop = true;
	// Walks back to the nearest earlier receive and stops right after it; associations before that
	// receive are not visited.
	while (oPrevAss != null && bStop != false) {
		if (oPrevAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) ) {
			bStop = false;
			ItemLine oPrevLine = (ItemLine)oPrevAss.TargetItem;
			if (oPrevLine.PassReceiveMode == enPassReceiveMode.NoWait) {
				int iLevelDist = 0;
				int iRefLevelDist = 0;
				iLevelDist = oAssociation.TargetItem.Owner.TraceAssociation.GetFrameCount(oAssociation.ItemId);
				iRefLevelDist = oPrevAss.RefAssociation.TargetItem.Owner.TraceAssociation.GetFrameCount(oPrevAss.RefAssociation.ItemId) + oPrevAss.RefAssociation.Frame.Frames;
				// Since FrameTotal includes the own start delay, after this step
				// FrameTotal().FramesDelayStart equals iLevelDist - iRefLevelDist. For example,
				// level 50, reference level 30 plus 10 frames, and a current total of 12 add 50 -
				// 40 - 12 = -2, bringing the total to 10.
				oAssociation.Frame.FramesDelayStart += iLevelDist - iRefLevelDist - oAssociation.FrameTotal().FramesDelayStart;
			}
		}
		oPrevAss = oPrevAss.PrevAssociation;
	}
}

public void SetLineFramesDelay(ItemAssociation oAssociation, Boolean setFrameDelay) {
	// A next association of 30 frames at DelayPercentage 0.5 gives 15, and Math.Round rounds
	// halves to even, so 12.5 gives 12. NextAssociation and PrevAssociation must both be set.
	oAssociation.Frame.FramesLine = (int)System.Math.Round((double)(oAssociation.NextAssociation.Frame.Frames * oAssociation.DelayPercentage));
	// Tags the packet with the next association's id, the value that HasAssociation matches on in
	// GetDelayFrames.
	oAssociation.Frame.AssociationId = oAssociation.NextAssociationId;

	// The previous association carries the delay. The packet goes into its FrameDelay, and the
	// packets along the next association's chain go into its FrameDelayExtra, minus the next
	// association's own packet, which the percentage already covers.
	oAssociation.PrevAssociation.FrameDelay.Add(oAssociation.Frame);
	FramePacketList oPacketDelays = GetDelayFrames(oAssociation.NextAssociation, oAssociation.PrevAssociationId, oAssociation.NextAssociation.Level);
	oAssociation.PrevAssociation.FrameDelayExtra.AddRange(oPacketDelays);
	oAssociation.PrevAssociation.FrameDelayExtra.Remove(oAssociation.NextAssociation.Frame);


}
/// <summary>
/// Walks back from oAssociation collecting packets. A non-receive contributes every packet from
/// FrameTotalList, plus those of associations reached through its DelaySource, keeping only the
/// first packet per association id. The first receive reached adds its own packet only if its level
/// is at most maxLineLevel, and ends the walk. The walk also ends after the association whose
/// NextAssociationId equals targetAssId.
/// </summary>
private FramePacketList GetDelayFrames(ItemAssociation oAssociation, int targetAssId, int maxLineLevel) {
	FramePacketList listDelayFrames = new FramePacketList();
	ItemAssociation oPrevAss = oAssociation;
	Boolean bStop = true;
	while (oPrevAss != null && bStop != false) {
		if (!oPrevAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && bStop != false) {
			FramePacketList listFP = oPrevAss.FrameTotalList();
			foreach (FramePacket oFP in listFP) {
				if (!listDelayFrames.HasAssociation(oFP.AssociationId)) {
					listDelayFrames.Add(oFP);
				}
			}
			if (oPrevAss.DelaySource.Count > 0) {
				foreach (ItemAssociation oDSAss in oPrevAss.DelaySource) {
					// Recursion follows each delay source's next association with the same stop id
					// and level limit.
					FramePacketList listFPDelay = GetDelayFrames(oDSAss.NextAssociation, targetAssId, maxLineLevel);
					foreach (FramePacket oFPD in listFPDelay) {
						if (!listDelayFrames.HasAssociation(oFPD.AssociationId)) {
							listDelayFrames.Add(oFPD);
						}
					}
				}
			}
		} else {
			if (!listDelayFrames.Contains(oPrevAss.Frame)) {
				if (oPrevAss.Frame.Association.Level <= maxLineLevel) {
					listDelayFrames.Add(oPrevAss.Frame);
				}
			}
			bStop = false;
		}
		if (oPrevAss.NextAssociationId != targetAssId) {
			oPrevAss = oPrevAss.PrevAssociation;
		} else {
			oPrevAss = null;
		}
	}

	return listDelayFrames;
}

/// <summary>
/// Uses the same backward walk to the first receive, but without recursion, level limit or stop id,
/// and filters duplicates by the packet itself rather than by association id.
/// </summary>
private FramePacketList GetPrevDelayFrames(ItemAssociation oAssociation) {
	FramePacketList listDelayFrames = new FramePacketList();
	ItemAssociation oPrevAss = oAssociation;
	Boolean bStop = true;
	while (oPrevAss != null && bStop != false) {
		if (!oPrevAss.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && bStop != false) {
			FramePacketList listFP = oPrevAss.FrameTotalList();
			foreach (FramePacket oFP in listFP) {
				if (!listDelayFrames.Contains(oFP)) {
					listDelayFrames.Add(oFP);
				}
			}
		} else {
			if (!listDelayFrames.Contains(oPrevAss.Frame)) {
				listDelayFrames.Add(oPrevAss.Frame);
			}
			bStop = false;
		}
		oPrevAss = oPrevAss.PrevAssociation;
	}
	return listDelayFrames;
}



/// <summary>
/// Both level values come from the owners' trace: this association's frame count, and the
/// reference's count through GetFrameCountRef. Modes other than Wait, NoWait and Timed change
/// nothing, and RefAssociation must be set.
/// </summary>
private void SetLineFramesByMode(ItemAssociation oAssociation, enPassReceiveMode iMode, Boolean isCrossover) {
	int iLevelDist = 0;
	int iRefLevelDist = 0;
	iLevelDist = oAssociation.TargetItem.Owner.TraceAssociation.GetFrameCount(oAssociation.ItemId);
	iRefLevelDist = oAssociation.RefAssociation.TargetItem.Owner.TraceAssociation.GetFrameCountRef(oAssociation.RefAssociation.ItemId);
	switch (iMode) {
		case enPassReceiveMode.Wait:
			SetLineFramesModeWait(oAssociation, iLevelDist, iRefLevelDist);
			break;
		case enPassReceiveMode.NoWait:
			SetLineFramesModeNoWait(oAssociation, iLevelDist, iRefLevelDist);
			break;
		case enPassReceiveMode.Timed:
			SetLineFramesModeTimed(oAssociation, iLevelDist, iRefLevelDist);
			break;
	}
}

/// <summary>
/// Arrival is level plus line frames, and the start delay becomes the amount by which the reference
/// arrives later, or 0. For example, 20 + 10 = 30 against 25 + 15 = 40 gives a start delay of 10.
/// The value is assigned, replacing any earlier start delay.
/// </summary>
private static void SetLineFramesModeTimed(ItemAssociation oAssociation, int iLevelDist, int iRefLevelDist) {
	if (iLevelDist + oAssociation.Frame.FramesLine >= iRefLevelDist + oAssociation.RefAssociation.Frame.FramesLine) {
		oAssociation.Frame.FramesDelayStart = 0;
	} else {
		oAssociation.Frame.FramesDelayStart = (iRefLevelDist + oAssociation.RefAssociation.Frame.FramesLine) - (iLevelDist + oAssociation.Frame.FramesLine);
	}
}

/// <summary>
/// Puts the same gap on FramesDelayEnd, so the wait comes after the line rather than before it.
/// When the same owner is on both ends, FramesDelayEnd is left as it was.
/// </summary>
private static void SetLineFramesModeNoWait(ItemAssociation oAssociation, int iLevelDist, int iRefLevelDist) {
	if (oAssociation.TargetItem.OwnerId != oAssociation.RefAssociation.TargetItem.OwnerId) {
		if (iLevelDist + oAssociation.Frame.FramesLine >= iRefLevelDist + oAssociation.RefAssociation.Frame.FramesLine) {
			oAssociation.Frame.FramesDelayEnd = 0;
		} else {
			oAssociation.Frame.FramesDelayEnd = (iRefLevelDist + oAssociation.RefAssociation.Frame.FramesLine) - (iLevelDist + oAssociation.Frame.FramesLine);
		}
	}
}

/// <summary>
/// Same computation as Timed, assigned to FramesDelayStart.
/// </summary>
private static void SetLineFramesModeWait(ItemAssociation oAssociation, int iLevelDist, int iRefLevelDist) {
	if (iLevelDist + oAssociation.Frame.FramesLine >= iRefLevelDist + oAssociation.RefAssociation.Frame.FramesLine) {
		oAssociation.Frame.FramesDelayStart = 0;
	} else {
		oAssociation.Frame.FramesDelayStart = (iRefLevelDist + oAssociation.RefAssociation.Frame.FramesLine) - (iLevelDist + oAssociation.Frame.FramesLine);
	}
}

/// <summary>
/// Checks this association; SetLineFramePassing acts on the count of the returned list.
/// </summary>
public ItemAssociationList CheckCrossOver() {
	return CheckCrossOver(this);
}
	#endregion
}

//End Class

}

//End Namespace
}
