using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;
using System.IO;

using peltevo.SportPro3;
using peltevo.SportPro3.Data;

using System.Linq;

namespace peltevo.SportPro3.Data
{
	public partial class FieldData
	{
    #region Item Zone

    public sealed partial class ItemRenderComparer : IComparer<Item>
        {
			#region IComparer Members

			public int Compare(Item x, Item y)
			{
				Item first = null;
				Item second = null;
				int iResult = 0;
				if (x != null)
				{
					first = x;
				}

				if (y != null)
				{
					second = y;
				}

				if ((first != null) && (second != null))
				{
					// Sorts in descending z-order, so an item with a higher z-order comes first.
					// If either side is null the result is 0 and the pair counts as equal.
					int firstOrder = imageList.GetZOrder(first.ImageId);
					int secondOrder = imageList.GetZOrder(second.ImageId);
					// A ball in bounce pass mode is given order 100 in place of its image's
					// z-order, whichever image it uses.
					if (first.ItemType == enItemType.Ball)
						if (((ItemBall)first).PlayPassMode == enLinePassMode.Bounce)
							firstOrder = 100;
					if (second.ItemType == enItemType.Ball)
						if (((ItemBall)second).PlayPassMode == enLinePassMode.Bounce)
							secondOrder = 100;
					if (firstOrder < secondOrder)
					{
						iResult = 1;
					}
					else if (firstOrder > secondOrder)
					{
						iResult = -1;
					}
				}

				return iResult;
			}
			#endregion
		}

		public sealed class ItemZone : Item
		{
			#region Private attributes

			private int colorZone;
			private bool bShowBorder;
			private bool bShowFill;
			private int iForeColour;
			private int iNumMarkers;
			private int iMarkerId;
			private int iAlpha;
			private enZoneType iZoneType;
			private List<FieldPoint> listPoints;
			private ImageInfo oZoneImage;

			#endregion

      

			#region Accessors
			public int ZoneColour
			{
				get { return colorZone; }
				set 
				{
				  
				colorZone = value; 
				}
			}

			public bool ShowBorder
			{
				get { return bShowBorder; }
				set { bShowBorder = value; }
			}

			public bool ShowFill
			{
				get { return bShowFill; }
				set { bShowFill = value; }
			}


			public int NumMarkers
			{
				get { return iNumMarkers; }
				set { iNumMarkers = value; }
			}

			public int MarkerId
			{
				get { return iMarkerId; }
				set { iMarkerId = value; }
			}

			public int ForeColour
			{
				get { return iForeColour; }
				set { iForeColour = value; }
			}

			/// <summary>
			/// This is null until CreateMakerPoints runs, and each run replaces the list.
			/// </summary>
			public List<FieldPoint> MarkerPoints
			{
				get { return listPoints; }
			}

            public ImageInfo ZoneImage
            {
                get { return oZoneImage; }
                set { oZoneImage = value; }
            }

            public int Alpha
            {
                get { return iAlpha; }
                set { iAlpha = value; }
            }

			#endregion
			#region Constructor

			public ItemZone()
			{
				ItemType = enItemType.Zone;
                Alpha = 60;
			}

			#endregion
			#region public

			/// <summary>
			/// Rebuilds MarkerPoints from scratch for the current ItemPoint size. A type other than
			/// the two marker types, or NumMarkers of zero or less, leaves the list empty. The type
			/// is stored so that SetZoneSize can rebuild with the same layout.
			/// </summary>
			public void CreateMakerPoints(enZoneType iType)
			{
				listPoints = new List<FieldPoint>();

				float fAngleInc,fAngle;
				int iTempX, iTempY;
				switch (iType)
				{
					case enZoneType.EllipseMarkers:
						if (iNumMarkers > 0)
						{
							// This is float division, so the step is not truncated to whole
							// degrees. With 4 markers the step is 90 and the
							// angles are -90, 0, 90 and 180, so the first marker sits at the top
							// of the ellipse.
							fAngleInc = 360f / iNumMarkers;
							fAngle = -90;
							// Angles run over one full turn starting at -90. The loop adds one
							// point per marker, so no point lands on 270.
							for (int iMarker = 0; iMarker < iNumMarkers; iMarker++)
							{
								listPoints.Add(LineUtils.PointFromEllipse(new FieldRectangle(0, 0, ItemPoint.Wi, ItemPoint.Hi), fAngle));
								fAngle += fAngleInc;
							}
						}
						
						break;
					case enZoneType.RectangleMarkers:
						if (iNumMarkers > 0)
						{
							listPoints.Add(new FieldPoint(0, 0));
							listPoints.Add(new FieldPoint(ItemPoint.Wi, 0));
							listPoints.Add(new FieldPoint(ItemPoint.Wi, ItemPoint.Hi));
							listPoints.Add(new FieldPoint(0, ItemPoint.Hi));
							
							if (iNumMarkers > 4)
							{
								// The markers beyond the four corners are shared among the four
								// edges. Each edge gets (extra / 4), and the first (extra % 4)
								// edges get one more. For example, 10 markers leave 6 extra: iRow
								// is 1 and the remainder is 2, so edges 0 and 1 get 2 points each
								// and edges 2 and 3 get 1.
								int iRow = (iNumMarkers - 4) / 4;
								int iRemainder = 0;
								
								for (int iLine = 0; iLine < 4; iLine++)
								{
									iTempX = 0;
									iTempY = 0;
									int iIncX = 0;
									int iIncY = 0;
									int iPoints = iRow;
									
									if (((iNumMarkers - 4) % 4) != 0)
									{
										// iRemainder is declared outside the edge loop, so it
										// counts how many edges have already taken an extra point.
										if (iRemainder < ((iNumMarkers - 4) % 4))
										{
											iRemainder++;
											iPoints++;
										}
									}

									switch(iLine)
									{
										// Edge 0 is the top edge, edge 1 the right, edge 2 the
										// bottom and edge 3 the left. Each starts at the corner
										// given here and steps by the item size divided by its
										// point count plus one, so no point lands on a corner. A
										// zero size gives a zero step.
										case 0:
											iTempX = 0;
											iTempY = 0;
											iIncX = ItemPoint.Wi > 0 ? ItemPoint.Wi / (iPoints + 1) : 0;
											iIncY = 0;
											break;
										case 1:
											iTempX = ItemPoint.Wi;
											iTempY = 0;
											iIncX = 0;
											iIncY = ItemPoint.Hi > 0 ? ItemPoint.Hi / (iPoints + 1) : 0;
											break;
										case 2:
											iTempX = 0;
											iTempY = ItemPoint.Hi;
											iIncX = ItemPoint.Wi > 0 ? ItemPoint.Wi / (iPoints + 1) : 0;
											iIncY = 0;
											break;
										case 3:
											iTempX = 0;
											iTempY = 0;
											iIncX = 0;
											iIncY = ItemPoint.Hi > 0 ? ItemPoint.Hi / (iPoints + 1) : 0;
											break;
									}
									if (iPoints > 0 && (iIncX > 0 || iIncY > 0))
									{
										for (int iAdd = 0; iAdd < iPoints; iAdd++)
										{
											iTempX += iIncX;
											iTempY += iIncY;
											listPoints.Add(new FieldPoint(iTempX, iTempY));
										}
									}
								}
							}
						}
						break;
				}
				iZoneType = iType;
			}

			public override void Rotate(enFieldRotation iRotation, float fSize)
			{
				switch (iRotation)
				{
					// Horizontal and Vertical turn the item a quarter turn in opposite directions,
					// so one of each restores the angle. Any other rotation leaves it unchanged.
					case enFieldRotation.Horizontal:
						Angle -= 90;
						break;
					case enFieldRotation.Vertical:
						Angle += 90;
						break;
					default:
						break;
				}
			}

			public void SetZoneSize(enFieldRotation iRotation)
			{
				FieldSize oNew = new FieldSize(ItemPoint.PointW, ItemPoint.PointH);
				if (iRotation == enFieldRotation.Vertical)
				{
					oNew = new FieldSize(oNew.Height, oNew.Width);
				}
				ItemPoint.PointW = oNew.Width;
				ItemPoint.PointH = oNew.Height;
				// Rebuilds the marker points from the current item size, using the zone type
				// stored by the last CreateMakerPoints call.
				CreateMakerPoints(iZoneType);
			}

			public override Item Copy()
			{
				ItemZone zoneNext = new ItemZone();
				
				zoneNext.ZoneColour = this.ZoneColour;
				zoneNext.ShowBorder = this.ShowBorder;
				zoneNext.ShowFill = this.ShowFill;
				zoneNext.NumMarkers = this.NumMarkers;
				zoneNext.MarkerId = this.MarkerId;
				zoneNext.ForeColour = this.ForeColour;
                // The zone image is duplicated only when ImageId is -1. Otherwise the copy's
                // ZoneImage is left null.
                if (this.ImageId == -1)
                {
                     zoneNext.ZoneImage = this.ZoneImage.Copy();
                }
			
				base.Copy(zoneNext);

				return zoneNext;
			}

			public override Item CopyLinked()
			{
				ItemZone zoneNext = (ItemZone)Copy();

				return zoneNext;
			}

			#endregion
		}

		public sealed class ItemMarker : Item
		{
			#region Constructor

			public ItemMarker()
			{
				ItemType = enItemType.Marker;
			}

			#endregion
			#region public

			public override Item Copy()
			{
				ItemMarker markerNext = new ItemMarker();

				base.Copy(markerNext);

				return markerNext;
			}

			public override Item CopyLinked()
			{
				ItemMarker linkedNext = (ItemMarker)Copy();

				return linkedNext;
			}


			public override void Rotate(enFieldRotation iRotation, float fSize)
			{
				switch (iRotation)
				{
					case enFieldRotation.Horizontal:
						Angle -= 90;
						break;
					case enFieldRotation.Vertical:
						Angle += 90;
						break;
					default:
						break;
				}
			}
			#endregion
	  }
		

		public sealed class ItemLine : Item
		{
			#region protected attributes

			private LineTypeInfo oLineType;
			private enLineMode iLineMode;
			private FieldPoint oCurvePoint;
			private FieldPoint oCurvePoint2;
			private enPassReceiveMode iPassReceiveMode;
            private float _rotationSpeed = 1;
			private float fSpeed;
			private int iLineWidth;
			private int iLineColour;
			private int _LineStyleId = 0;
			private enLineCap _ArrowHeadStart;
			private enLineCap _ArrowHeadEnd;
            private enBaseLineStyles _FreeLineType;
			#endregion
			#region Accessors
			public int LineStyleId
			{
				get { return _LineStyleId; }
				set { _LineStyleId = value; }
			}

			public enLineCap ArrowHeadStart
			{
				get { return _ArrowHeadStart; }
				set { _ArrowHeadStart = value; }
			}

			public enLineCap ArrowHeadEnd
			{
				get { return _ArrowHeadEnd; }
				set { _ArrowHeadEnd = value; }
			}

			
			
			
			public enBaseLineStyles FreeLineType
			{
			 get { return _FreeLineType; }
             set { _FreeLineType = value; }
			}//endof FreeLineType


			public LineTypeInfo LineType
			{
				get { return oLineType; }
				set { oLineType = value; }
			}

			public enLineMode LineMode
			{
				get { return iLineMode; }
				set { iLineMode = value; }
			}

			public FieldPoint CurvePoint
			{
				get { return oCurvePoint; }
				set { oCurvePoint = value; }
			}

			public FieldPoint CurvePoint2
			{
				get { return oCurvePoint2; }
				set { oCurvePoint2 = value; }
			}

			public enPassReceiveMode PassReceiveMode
			{
				get { return iPassReceiveMode; }
				set { iPassReceiveMode = value; }
			}

			public float SpeedMod
			{
				get { return fSpeed; }
				set { fSpeed = value; }
			}


			public float RotationSpeed
			{
				get { return _rotationSpeed; }
				set { _rotationSpeed = value; }
			}//endof RotationSpeed

			
			
			public int LineWidth
			{
				get { return iLineWidth; }
				set { iLineWidth = value; }
			}

			public int LineColour
			{
				get { return iLineColour; }
				set { iLineColour = value; }
			}

			#endregion

			#region Constructor

			public ItemLine()
			{
				ItemType = enItemType.Line;
				LineMode = enLineMode.Normal;
				PassReceiveMode = enPassReceiveMode.Timed;
				LineWidth = 1;
				LineColour = -16777216;
				ArrowHeadEnd = enLineCap.Arrow;
				ArrowHeadStart = enLineCap.None;
                RotationSpeed = 1f;
			}

			#endregion

			#region public

			/// <summary>
			/// creates a copy of this object and all the objects
			/// that are associated with it.
			/// </summary>
			/// <returns></returns>
			public override Item Copy()
			{
				ItemLine lineNext = new ItemLine();

				base.Copy(lineNext);
			
				lineNext.LineType = this.LineType;
				lineNext.LineMode = this.LineMode;
				lineNext.CurvePoint = this.CurvePoint;
				lineNext.CurvePoint2 = this.CurvePoint2;
				lineNext.LineStyleId = this.LineStyleId;
				lineNext.PassReceiveMode = this.PassReceiveMode;
				lineNext.SpeedMod = this.SpeedMod;
                lineNext.RotationSpeed = this.RotationSpeed;
				lineNext.LineWidth = this.LineWidth;
				lineNext.LineColour = this.LineColour;
				lineNext.ArrowHeadStart = this.ArrowHeadStart;
				lineNext.ArrowHeadEnd = this.ArrowHeadEnd;
				lineNext.FreeLineType = this.FreeLineType;
				
				return lineNext;
			}

			/// <summary>
			/// Differs from Copy by also carrying over the target, source, trace and tag
			/// associations of this line.
			/// </summary>
			public override Item CopyLinked()
			{
				ItemLine lineNext = (ItemLine)Copy();

				lineNext.TargetAssociation = this.TargetAssociation;
				lineNext.SourceAssociation = this.SourceAssociation;
				lineNext.TraceAssociation = this.TraceAssociation;
				lineNext.TagAssociation = this.TagAssociation;

				return lineNext;
			}

			/// <summary>
			/// oItem must be an ItemLine, or the casts throw InvalidCastException. The base fields
			/// are updated first and the line-specific ones after.
			/// </summary>
			public override void Update(Item oItem)
			{
				base.Update(oItem);
				this.LineMode = ((ItemLine)oItem).LineMode;
				this.CurvePoint = ((ItemLine)oItem).CurvePoint;
				this.CurvePoint2 = ((ItemLine)oItem).CurvePoint2;
				this.LineType = ((ItemLine)oItem).LineType;
				this.PassReceiveMode = ((ItemLine)oItem).PassReceiveMode;
				this.SpeedMod = ((ItemLine)oItem).SpeedMod;
				this.LineWidth = ((ItemLine)oItem).LineWidth;
				this.LineColour = ((ItemLine)oItem).LineColour;
				this.ArrowHeadStart = ((ItemLine)oItem).ArrowHeadStart;
				this.ArrowHeadEnd = ((ItemLine)oItem).ArrowHeadEnd;
                this.FreeLineType = ((ItemLine)oItem).FreeLineType;
			}//endof Update


			/// <summary>
			/// Converts the line into a formatted string value
			/// </summary>
			/// <returns>the line as a formattte string</returns>
			public override string ToString()
			{
				string strReturn = "";

				// LineType must be set. The id and owner are padded to two digits (7 gives "07"),
				// followed by ^ for hidden, C for curve or R for rebound.
				strReturn = oLineType.Name;
				strReturn += "< " + ItemId.ToString("00") + ": O:" + OwnerId.ToString("00") + " L: " + LineLevel.ToString() + ">";
					
				if(bHidden)
					{	strReturn += "^";	}
				if(LineMode == enLineMode.Curve)
					{	strReturn += "C";	}
				if(LineMode == enLineMode.Rebound)
					{	strReturn += "R";	}
				return strReturn;
			}

			/// <summary>
			/// Converts the line object into an HMTL string which describes
			/// its type and cross referencves its owner and its LineID
			/// (if the owner was also a line).
			/// </summary>
			/// <returns>the line description in HTML format</returns>
			public override string ToHTML()
			{
				string strReturn = "";
				string styleType = "";
				if(bHidden)
					{	styleType += " hidden ";	}
				if(LineMode == enLineMode.Curve)
					{	styleType += " curve ";	}
				if(LineMode == enLineMode.Rebound)
					{	styleType += " rebound ";	}

				// get the name of the owner if there is one
				string strOwner = string.Empty;
				// Owner must be set. An owner that is not a line contributes its own HTML; a line
				// owner is described by this line's id, name and level.
				if(Owner.ItemType != enItemType.Line)
				{
					strOwner = Owner.ToHTML();
				}
				else
				{
					strOwner = string.Format("<span>{0} ({1} L: {2})</span>", IdToHTML(), Name, LineLevel.ToString());
				}

				strReturn += string.Format(@"<span class='{4}'>{0} ({1} L: {3} O: {2})<span>", IdToHTML(), oLineType.Name, strOwner, LineLevel, styleType);

				if(bHidden)
					{	strReturn += " H ";	}
				if(LineMode == enLineMode.Curve)
					{	strReturn += " C ";	}
				if(LineMode == enLineMode.Rebound)
					{	strReturn += " R ";	}

				return strReturn;
			}

			public override bool IsBaseLineType(enBaseLineType iType)
			{
				return (oLineType.BaseType == iType);
			}

			public override bool IsLine()
			{
				return true;
			}

			public override int GetLineLevel()
			{
				return LineLevel;
			}

			public int Speed
			{
				// Scales the line type's speed by SpeedMod and rounds the result. For example, 1.5
				// × 7 = 10.5, which becomes 10 because a midpoint rounds to even.
				get { return (int)Math.Round((fSpeed * LineType.Speed)); }
			}

			public override bool HitTest(float X, float Y)
			{
				// Needs at least one target association; the first one supplies both end points of
				// the line.
				ItemAssociation ia = TargetAssociation[0];
				bool bHit = false;

				if(LineMode == enLineMode.Normal)
				{
					// A straight line is hit within a tolerance of 3 around the segment from
					// source to target. The pointer position is rounded to whole units first.
					bHit = LineUtils.HitTest(ia.SourceXi, ia.SourceYi, ia.TargetXi, ia.TargetYi, (int)Math.Round(X), (int)Math.Round(Y), 3, ItemPoint.Wi);
				}
				else if(LineMode == enLineMode.Curve)
				{
					int iFirstPoint = CurvePoint.Xi;
					int iSecondPoint = CurvePoint.Yi;
					// A line type that supports a second curve point uses CurvePoint2 as the
					// second control point. Otherwise CurvePoint is passed twice.
					if(LineType.CanCurve2nd)
					{
						iFirstPoint = CurvePoint2.Xi;
						iSecondPoint = CurvePoint2.Yi;
					}
					bHit = LineUtils.HitCurve(ia.SourceXi, ia.SourceYi, ia.TargetXi, ia.TargetYi, CurvePoint.Xi, CurvePoint.Yi, iFirstPoint, iSecondPoint, (int)Math.Round(X), (int)Math.Round(Y));
				}
				else if(LineMode == enLineMode.Rebound)
				{
					// A rebound line is tested as two segments, from the source to CurvePoint and
					// then from CurvePoint to the item's own point. The second segment is tested
					// with a width of 0.
					bHit = LineUtils.HitTest(ia.SourceXi, ia.SourceYi, CurvePoint.Xi, CurvePoint.Yi, (int)Math.Round(X), (int)Math.Round(Y), 3, ItemPoint.Wi);
					if(!bHit)
					{ 
						bHit = LineUtils.HitTest(CurvePoint.Xi, CurvePoint.Yi, ItemPoint.Xi, ItemPoint.Yi, (int)Math.Round(X), (int)Math.Round(Y), 3, 0);
					}
				}
				return bHit;
			}

			/// <summary>
			/// Sets the line styles for a line
			/// </summary>
			/// <param name="defaultSettings">should be a comma delimited string of five values.</param>
			public void SetDefaults (string defaultSettings)
			{
				// interpret the string
				if (defaultSettings!=string.Empty)
				{
					// The expected form is exactly five comma-separated fields: base style, shape,
					// width, start cap and end cap. Any other count is ignored without error, and
					// a non-numeric field in a numeric position throws FormatException. LineType
					// must be set beforehand.
					string[] defSettings=defaultSettings.Split(new System.Char[]{','});

					if (defSettings.Length==5)
					{
						FreeLineType = (enBaseLineStyles)int.Parse(defSettings[0]);
						LineType.Shape=defSettings[1];
						LineWidth=int.Parse(defSettings[2]);
						ArrowHeadStart=(enLineCap)int.Parse(defSettings[3]);
						ArrowHeadEnd=(enLineCap)int.Parse(defSettings[4]);
					}
				}
			}
            
            public void SetStyle(string defaultSettings)
            {
                // interpret the string
                if (defaultSettings != string.Empty)
                {
                    // Takes the same five-field string as SetDefaults but applies only the style
                    // and shape. Width and arrow heads are left unchanged.
                    string[] defSettings = defaultSettings.Split(new System.Char[] { ',' });

                    if (defSettings.Length == 5)
                    {
                        FreeLineType = (enBaseLineStyles)int.Parse(defSettings[0]);
                        LineType.Shape = defSettings[1];
                    }
                }
            }

			#endregion
	}

		public sealed class ItemBall : Item
		{
			#region Private attributes

			int playImageIndex;
			enLinePassMode playPassMode;

			#endregion 
			#region Properties
			public int PlayImageIndex
			{
				get { return playImageIndex; }
				set { playImageIndex = value; }
			}

            public enLinePassMode PlayPassMode
            {
                  get { return playPassMode; }
                  set { playPassMode = value; }
            }
			#endregion
			#region Constructor

			public ItemBall()
			{
				ItemType = enItemType.Ball;
				// A new ball starts at the origin with PlayImageIndex -1 and normal pass mode.
				BallPoint = new FieldPoint(0,0);
				PlayImageIndex = -1;
				PlayPassMode = enLinePassMode.Normal;
			}

            #endregion

            #region Public methods

			/// <summary>
			/// Creates a new ball object and copies the current object property
			/// values to this new object..
			/// </summary>
			/// <returns>the copied ball object</returns>
			public override Item Copy()
			{
				ItemBall ballNext = new ItemBall();

				ballNext.PlayImageIndex = this.PlayImageIndex;
				ballNext.PlayPassMode = this.PlayPassMode;

				// copy the base
				base.Copy(ballNext);

				return ballNext;
			}

            /// <summary>
            /// Creates a new item of type ItemBall and associates the
            /// SourceAssociation, TargetAssociation, etc. from the current item
            /// into the new object.
            /// </summary>
            /// <returns>the copied ball (with its associations)l</returns>
			public override Item CopyLinked()
			{
				ItemBall ballNext = (ItemBall)Copy();

				ballNext.TargetAssociation = this.TargetAssociation;
				ballNext.SourceAssociation = this.SourceAssociation;
				ballNext.TraceAssociation = this.TraceAssociation;
				ballNext.TagAssociation = this.TagAssociation;

				return ballNext;
			}
           
            /// <summary>
            /// converts the ball into a string
            /// </summary>
            /// <returns>the ball object in string form</returns>
            public override string ToString()
			{
				string strReturn = "";

				strReturn = Name;
				strReturn += "(" + ItemId.ToString("00") + "O:" + OwnerId.ToString("00") + " L: " + LineLevel.ToString() + ")";
					
				return strReturn;
			}

			#endregion
		}

		public sealed class ItemPlayer : Item
		{
			#region Private attributes

			private	ItemBall oBall;
			#endregion
			#region Accessors
			public ItemBall Ball
			{	
				get { return oBall; }
				set { oBall = value; }
			}
			#endregion
			#region Constructor

			public ItemPlayer()
			{
				ItemType = enItemType.Player;
			}
			#endregion

			#region Public

			public override Item Copy()
			{
				ItemPlayer playerNext = new ItemPlayer();

				// copy the base
				base.Copy(playerNext);

				return playerNext;
			}

			public override Item CopyLinked()
			{
				ItemPlayer playerNext = (ItemPlayer)Copy();

				playerNext.TargetAssociation = this.TargetAssociation;
				playerNext.SourceAssociation = this.SourceAssociation;
				playerNext.TraceAssociation = this.TraceAssociation;
				playerNext.TagAssociation = this.TagAssociation;

				return playerNext;
			}

			public override string ToString()
			{
				string strReturn = "";

				strReturn = Name;
				strReturn += "(" + ItemId.ToString("00") + " L: " + LineLevel.ToString() + ")";
					
				return strReturn;
			}


			public override void Rotate(enFieldRotation iRotation , float fSize)
			{
				switch (iRotation)
				{
					case enFieldRotation.Horizontal:
						Angle -= 90;
						break;
					case enFieldRotation.Vertical:
						Angle += 90;
						break;
					default:
						break;
				}
			}

			public FieldPoint GetBallPoint(ImageInfo oImgInfo, enBallPosition iPos)
			{
				FieldPoint oRet = new FieldPoint(0F,0F);

				FieldSize oImgSize = oImgInfo.GetMainSize();

				switch(iPos)
				{
					case enBallPosition.Left:
						// The ball anchors are fractions of the image size, turned into an offset
						// from the image centre. For example, width 40 with BallLeft.X of 0.75
						// gives 30 - 20 = 10. A position not listed leaves the point at (0, 0).
						oRet.X = (oImgSize.Width * oImgInfo.BallLeft.X) - oImgSize.Width/2;
						oRet.Y = (oImgSize.Height * oImgInfo.BallLeft.Y) - oImgSize.Height/2;
						break;
					case enBallPosition.Middle:
						oRet.X = (oImgSize.Width * oImgInfo.BallMiddle.X) - oImgSize.Width/2;
						oRet.Y = (oImgSize.Height * oImgInfo.BallMiddle.Y) - oImgSize.Height/2;
						break;
					case enBallPosition.Right:
						oRet.X = (oImgSize.Width * oImgInfo.BallRight.X) - oImgSize.Width/2;
						oRet.Y = (oImgSize.Height * oImgInfo.BallRight.Y) - oImgSize.Height/2;
						break;
				}
				return oRet;
			}
			#endregion
		}	
        #region c3 frame packet class

        public class FramePacket
            {
			#region Attributes

			private int iId;
			private int iRotation;
			private float rotationStep;
			private int iFramesDelayStart;
			private int iFramesDelayEnd;
			private int iFramesLine;
			private int iAssId;
			private enAssociationMode iMode;
			private float delayFactor;
			private FramePacketList _delayPacketList;
			private ItemAssociation _association;
			#endregion

			#region Properties

			public ItemAssociation Association
			{
				get { return _association; }
				set { _association = value; }
			}

			public int Id
				{
				get { return iId; }
				set { iId = value; }
				}

			public int AssociationId
			{
				get { return iAssId; }
				set { iAssId= value; }
			}

			public int Rotation
			{
				get { return iRotation; }
				set { iRotation= value; }
			}

			public int RotationFrames
			{
				get { return Math.Abs(iRotation); }
			}

			public float RotationStep
			{
				get { return rotationStep; }
				set { rotationStep= value; }
			}

			public int FramesDelayStart
				{
				get { return iFramesDelayStart; }
				set { iFramesDelayStart = value; }
				}

			public int FramesDelayEnd
				{
				get { return iFramesDelayEnd; }
				set { iFramesDelayEnd = value; }
				}
			/// <summary>
			/// FramesEnd uses the size of the rotation, whatever its sign.
			/// </summary>
			public int FramesEnd
				{
				get { return Math.Abs(iRotation) + iFramesDelayEnd ; }
				}

			public int FramesRotation
			{
				get { return Math.Abs(iRotation); } 
			}


			public int FramesLine
				{
				get { return iFramesLine; }
				set { iFramesLine = value; }
				}

			public int Frames
				{
				// Only the start delay and the line frames are scaled by DelayFactor; rotation and
				// end delay count at full length. For example, Rotation -3, start 2, line 5, end 4
				// and factor 1.5 give 3 + Math.Round(10.5) + 4 = 3 + 10 + 4 = 17, because
				// Math.Round rounds a midpoint to the even value.
				get { return Math.Abs(iRotation) + (int)Math.Round((double)((iFramesDelayStart + iFramesLine) * delayFactor)) + iFramesDelayEnd; 
				}
				}

			public float DelayFactor
			{
				get { return delayFactor; }
				set { delayFactor = value; }
			}

			public enAssociationMode Mode
			{
				get { return iMode; }
				set {iMode = value; }
			}

			public FramePacketList DelayPacketList
                {
                 get { return _delayPacketList; }
				set { _delayPacketList = value; }
               }
            #endregion

			#region Constructors

			public FramePacket()
			{
				FramesDelayStart = FramesDelayEnd = FramesLine = 0;
				DelayPacketList = new FramePacketList();
				Rotation = 0;
				DelayFactor = 1;
				}//endof FramePacket

			public FramePacket(int iStart, int iEnd, int iLine)
				{
				FramesDelayStart = iStart;
				FramesDelayEnd = iEnd;
				FramesLine = iLine;
				DelayPacketList = new FramePacketList();
				Rotation = 0;
				DelayFactor = 1;
				}
			#endregion


			#region Methods

			/// <summary>
			/// creates and returns a string that represents the
			/// contents of the packet.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				string sVal = "";

				// Mode Normal shows as N and every other mode as D. A non-empty delay list is
				// appended inside braces.
				sVal = "A" + iAssId.ToString("00") + (iMode == enAssociationMode.Normal ? " N" : " D") + " [S: " + iFramesDelayStart.ToString() + " L: " + iFramesLine.ToString() + " E: " + iFramesDelayEnd.ToString() + " R: " + Math.Abs(Rotation).ToString() + "]";

				if(DelayPacketList.Count > 0)
					{
					sVal += "{" + DelayPacketList.ToString() + "}";
					}
				return sVal;
			}
			#endregion
		}//endof class FramePacket

        public class FramePacketList : List<FramePacket>
            {
			#region Attributes

			private int iAssId;
			private ItemAssociation _association;
			private int iCurrentId;
			#endregion 

			#region Properties
			public ItemAssociation Association
			{
                get { return _association; }
				set { _association = value; }
			}

			public int AssociationId
			{
				get { return iAssId; }
				set { iAssId= value; }
			}

			/// <summary>
			/// NextId is only a preview; the counter moves only when Add is called with bIncId.
			/// </summary>
			public int NextId
			{
				get { return iCurrentId + 1; }
			}

			public int LastId
			{
				get { return iCurrentId; }
			}
			#endregion
			#region Constructors

			public FramePacketList() : base()
			{
				
				iCurrentId = 0;
			}//endof constructor

			#endregion
			#region Methods

            /// <summary>
            /// Add an object with the ability to indicate whether the id of the
            /// object should be incremented.
            /// </summary>
            /// <param name="obj">the object whose id we want to increment.</param>
            /// <param name="bIncId">whether we should increment the ID - true: increment false: object already has the
            /// correct id.</param>
            /// <returns>the position of the inserted item.</returns>
			public int Add(FramePacket obj, bool bIncId)
			{
                //increment the ID of the item before adding it
                if (bIncId)
                {
                    iCurrentId = iCurrentId + 1;
                    obj.Id = iCurrentId;
                }
                else
                {
                    //make sure that our id number is ahead of the inserted item
                    if (obj.Id > iCurrentId)
                    {
                        iCurrentId = obj.Id;
                    }
                }

                base.Add(obj);

                //return the position of the inserted item.
                return Count - 1;
			}//endof Add

			/// <summary>
			/// performs a lookup for an item, given an ID for the item.
			/// </summary>
			/// <param name="iItemId">The item's ID.</param>
			/// <returns></returns>
			public FramePacket GetById(int iItemId)
			{
				int ndx = IndexOf(iItemId);
				if (ndx > -1)
				{
					return this[ndx];
				}
				return null;
			}//endof GetById


			/// <summary>
			/// excutes a lookup for the position of an item, given the item ID to
			/// look for.
			/// </summary>
			/// <param name="iItemId">The item ID to look for.</param>
			/// <returns>the position of the item in our list.</returns>
			public int IndexOf(int iItemId)
			{
				int i = 0;
				bool bFound = false;

				while (!bFound && i < this.Count)
				{
					FramePacket ball = this[i];
					if (ball.Id == iItemId)
					{
						bFound = true;
					}
					else
					{
						i++;
					}
				}

				if (!bFound)
				{
					i = -1;
				}

				return i;
			}//endof IndexOf

			/// <summary>
			/// calls GetFrameCount with a default parameter of false.
			/// </summary>
			/// <returns></returns>
			public int GetFrameCount()
			{
				return GetFrameCount(false);
			}

			/// <summary>
			/// whether or not we are building a looping animation
			/// </summary>
			/// <param name="loop"></param>
			/// <returns></returns>
			public int GetFrameCount(bool loop)
				{
				int iCount = 0;
				foreach(FramePacket packetCur in this)
					{
                        iCount += packetCur.Frames;

					// When looping, the frames of each packet's association delay are added on top
					// of the packet's own frames.
					if(loop && packetCur.Association != null)
						{
						iCount += packetCur.Association.FrameDelay.GetFrameCount();
						}
					}
				return iCount;
				}


			/// <summary>
			/// Creates and returns a string representation of the contents of this object.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				string sVal = "";
				string sDiv = "";

				foreach (FramePacket packet in this)
				{
					sVal += sDiv;
					sVal += packet.ToString();
					sDiv = ", ";
				}
				return sVal;
			}//endof ToString




			/// <summary>
			/// loops through the list of associations and removes any association that
			/// is set for the indicated mode.
			/// </summary>
			/// <param name="iMode">The mode to purge from the list.</param>
			public void RemoveByMode(enAssociationMode iMode)
			{
				int i = 0;
				bool bFound = false;

				// bFound is never set, so this loop always walks the whole list. After RemoveAt
				// the index stays put, because the next packet has shifted into the slot just
				// emptied and still has to be checked.
				while (!bFound && i < this.Count)
				{
					FramePacket packet = this[i];
					if (packet.Mode == iMode)
					{
						RemoveAt(i);						
					}
					else
					{
						i++;
					}
				}
			}//endof RemoveByMode

			/// <summary>
			/// Determines whether the specified association is already in the collection...
			/// </summary>
			/// <param name="associationID"></param>
			/// <returns></returns>
			public bool HasAssociation(int associationID)
			{
				foreach(FramePacket packet in this)
				{
				if(packet.AssociationId == associationID) { return true; }
				}
				return false;
			}
			#endregion
		}//endof FramePacketList

        public class FrameParentList : List<FramePacketList>
            {
			/// <summary>
			/// gets the frame count (delay) for this parent list item.
			/// </summary>
			/// <returns></returns>
			public int GetFrameCount()
				{
				int iVal = 0;
				foreach (FramePacketList oPacket in this)
					{
					iVal += oPacket.GetFrameCount();
					}
				return iVal;
				}//endof GetFrameCount

			/// <summary>
			/// returns a string representation of the framePacketList contents.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
				{
				string sVal = "";
				string sDiv = "";
				// Lists are numbered from 1 in the text and separated by " / ".
				int i = 1;
				foreach (FramePacketList framePacket in this)
					{
					sVal += sDiv;
					sVal += i.ToString() + " [A" + framePacket.AssociationId.ToString("00") + "] " + framePacket.ToString();
					sDiv = " / ";
					i++;
					}
				return sVal;
				}//endof ToString
		}//endof FrameParentList class

		#endregion 

		#region Video Item

		#region ItemVideo
		public class VideoItem : IComparable
		{
			private int iVideoId;
			private string sFilename;
			private string sComments;

			public int VideoId
			{
				get { return iVideoId; }
				set { iVideoId = value; }
			}

			public string Filename
			{
				get { return sFilename; }
				set { sFilename = value; }
			}

			public string Comments
			{
				get { return sComments; }
				set { sComments = value; }
			}

			public string Name
			{
				get 
				{
					// FileInfo throws on a null or empty Filename. Name is the file name without
					// its directory.
					FileInfo oFileInfo = new FileInfo(sFilename);
					return oFileInfo.Name;
				}				
			}

			public VideoItem()
			{
				sComments = "";
			}

			#region IComparable Members

			/// <summary>
			/// Orders videos by id. Anything that is not a VideoItem, including null, throws
			/// ArgumentException.
			/// </summary>
			public int CompareTo(object obj)
			{
				if(obj is VideoItem)
				{
					VideoItem item2 = (VideoItem)obj;
					return iVideoId.CompareTo(item2.VideoId);
				}
				throw new ArgumentException("object is not a VideoItem");
			}
			#endregion
		}
		#endregion

		#region VideoList
		public class VideoList : List<VideoItem>
		{
			private int iCurrentId;

			public int NextId
			{
				get { return iCurrentId + 1; }
			}

			public int LastId
			{
				get { return iCurrentId; }
			}

			public VideoList() : base()
			{
				// The next id for the video item
				iCurrentId = 0;
			}

			/// <summary>
			/// Add an object with the ability to indicate whether the id of the
			/// object should be incremented.
			/// </summary>
			/// <param name="obj">the object whose id we want to increment.</param>
			/// <param name="bIncId">whether we should increment the ID - true: increment false: object already has the
			/// correct id.</param>
			/// <returns>the position of the inserted item.</returns>
			public int Add(VideoItem obj, bool bIncId)
			{
				int iPos = -1;

				//increment the ID of the item before adding it
				if (bIncId)
				{
					iCurrentId = iCurrentId + 1;
					obj.VideoId = iCurrentId;
					base.Add(obj);
					iPos = Count - 1;
				}
				else
				{
					// With a supplied id, a video whose id is already in the list is not added and
					// -1 is returned. An added video raises the counter to at least its id.
					if (IndexOf(obj.VideoId) == -1)
					{
						base.Add(obj);
						iPos = Count - 1;
						iCurrentId = Math.Max(obj.VideoId, iCurrentId);
					}
				}

				//return the position of the inserted item.
				return iPos;
			}
    
    /// <summary>
    /// performs a lookup for the position of an item, given an ID for the item.
    /// </summary>
    /// <param name="iItemId">The item's ID.</param>
    /// <returns></returns>
    public int IndexOf(int iItemId)
    {
        int i = 0;
        bool bFound = false;

        while (!bFound && i < this.Count)
        {
            VideoItem videoItem = this[i];
            if (videoItem.VideoId == iItemId)
            {
                bFound = true;
            }
            else
            {
                i++;
            }
        }

        if (!bFound)
        {
            i = -1;
        }

        return i;
    }//endof IndexOf
		}
		#endregion

		#endregion

		#region Layer Item

		/// <summary>
		/// Used to create LayerItem objects used for the Layers organisation
		/// </summary>
		public class LayerItem : IComparable
		{
			private int iLayerId;
			private string sName;
			private bool bIsVisible;

			#region IComparable Members

			public int LayerId
			{
				get { return iLayerId; }
				set { iLayerId = value; }
			}

			public string Name
			{
				get { return sName; }
				set { sName = value; }
			}

			public bool IsVisible
			{
				get { return bIsVisible; }
				set { bIsVisible = value; }
			}

			public LayerItem()
			{

			}
			/// <summary>
			/// Orders layers by id. Anything that is not a LayerItem throws ArgumentException.
			/// </summary>
			public int CompareTo(object obj)
			{
				if (obj is LayerItem)
				{
					LayerItem item2 = (LayerItem)obj;
					return iLayerId.CompareTo(item2.LayerId);
				}
				throw new ArgumentException("object is not a VideoItem");
			}

			public LayerItem Copy()
			{
				LayerItem oReturn = new LayerItem();
				oReturn.LayerId = LayerId;
				oReturn.Name = Name;
				oReturn.IsVisible = IsVisible;
				return oReturn;
			}

			#endregion
		}

		public class LayerList : List<LayerItem>
		{
			private int iCurrentId;

			public int NextId
			{
				get { return iCurrentId + 1; }
			}

			public int LastId
			{
				get { return iCurrentId; }
			}

			public LayerList() : base()
			{
				// The next id for the layer item
				iCurrentId = 0;
			}

            public int Add(LayerItem obj, bool bIncId)
            {
                int iPos = -1;

                //increment the ID of the item before adding it
                if (bIncId)
                {
                    iCurrentId = iCurrentId + 1;
                    obj.LayerId = iCurrentId;
                    base.Add(obj);
                    iPos = Count - 1;
                }
                else
                {
                    // With a supplied id, a layer whose id is already present is not added and -1
                    // is returned. An added layer raises the counter so generated ids stay above
                    // it.
                    if (this.IndexOf(obj.LayerId) == -1)
                    {
                        base.Add(obj);
                        iPos = Count - 1;
                        iCurrentId = Math.Max(obj.LayerId, iCurrentId);
                    }
                }

                //return the position of the inserted item.
                return iPos;
            }

            /// <summary>
            /// Add an object with the ability to indicate whether the id of the
            /// object should be incremented.
            /// </summary>
            /// <param name="index">the position to insert the item</param>
            /// <param name="obj">the item being added</param>
            /// <param name="bIncId">whether we should increment the ID - true: increment false: object already has the
            /// correct id.</param>
            public void Insert(int index, LayerItem obj, bool bIncId)
            {
                //increment the ID of the item before adding it
                if (bIncId)
                {
                    iCurrentId = iCurrentId + 1;
                    obj.LayerId = iCurrentId;
                    base.Insert(index, obj);
                }
                else
                {
                    // Same id rules as Add. A layer whose id is already present is not inserted.
                    if (this.IndexOf(obj.LayerId) == -1)
                    {
                        base.Insert(index, obj);
                        iCurrentId = Math.Max(obj.LayerId, iCurrentId);
                    }
                }
            }

			/// <summary>
			/// whether the layer is visible
			/// </summary>
			/// <param name="iLayerId"></param>
			/// <returns></returns>
			public bool IsVisible(int iLayerId)
			{
				// The layer id must exist. An unknown id makes IndexOf return -1, and the indexer
				// then throws ArgumentOutOfRangeException.
				LayerItem oLayerItem = this[IndexOf(iLayerId)];
				return oLayerItem.IsVisible;
			}

			/// <summary>
			/// Lookup the position of a layer, given an ID for the layer.
			/// </summary>
			/// <param name="iItemId">The item's ID.</param>
			/// <returns></returns>
			public int IndexOf(int iItemId)
			{
				int i = 0;
				bool bFound = false;

				while (!bFound && i < this.Count)
				{
					LayerItem layerItem = this[i];
					if (layerItem.LayerId == iItemId)
					{
						bFound = true;
					}
					else
					{
						i++;
					}
				}

				if (!bFound)
				{
					i = -1;
				}

				return i;
			}

			/// <summary>
			/// Copies the contents of this LayerItem list to a new list.
			/// </summary>
			/// <returns></returns>
			public LayerList Copy()
			{
				LayerList layerCopy = new LayerList();
				layerCopy.iCurrentId = iCurrentId;
				foreach (LayerItem layerItem in this)
				{
					// This is List's own single-argument Add, so each copied layer keeps its id.
					layerCopy.Add(layerItem.Copy());
				}
				return layerCopy;
			}
		}
		#endregion

		#region Helper - Header
		public partial class Header
		{
            private DrillConfig _config;

            public DrillConfig Config
                {
                get { return _config; }
				set { _config = value; }
                }
			#region Attributes

			private int iSportId;
			private int iFieldId;
			private float fScale;
			private string sVersion;
			private string sCategory;
			private enFieldRotation iRotation;
			private enFieldRotation iPrintRotation;
			private int iPageVertPos;
			private int iPageHorizPos;
			private int iPrintScale;
			private bool bColour;
			private string sTitle;
			private string sObjective;
			private string sComments;

			private float fSectionLeft;
			private float fSectionTop;
			private float fSectionWidth;
			private float fSectionHeight;
			#endregion
			#region Accessors

			public int SportId
			{	
				get { return iSportId; }
				set { iSportId = value; }
			}

			public int FieldId
			{	
				get { return iFieldId; }
				set { iFieldId = value; }
			}

			public float Scale
			{	
				get { return fScale; }
				set { fScale = value; }
			}

			public string Version
			{	
				get { return sVersion; }
				set { sVersion = value; }
			}

			public string Category
			{
				get { return sCategory; }
				set { sCategory = value; }
			}
		#endregion

			#region Methods

			public enFieldRotation Rotation
			{	
				get { return iRotation; }
				set { iRotation = value; }
			}
			#endregion
		}
		#endregion
		#endregion
	}
}
