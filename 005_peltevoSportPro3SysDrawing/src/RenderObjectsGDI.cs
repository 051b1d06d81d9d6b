/*
 * Renders a drill's field content, editing overlays and field-tool widgets with System.Drawing
 * onto the Graphics stored by SetContext, which must be called before any drawing method because
 * each one draws through the g field. Item and line overrides turn field coordinates into drawing
 * coordinates through P and R, which add the offset held in the inherited oOffset field. Every
 * association style funnels through RenderLineStyle or RenderLineLabel into LinePath, which builds
 * the point list, and DrawStyledLine, which strokes it, adds zig-zags through ShapePoints and
 * PointAlong, and finishes both ends with DrawCap. Pens, brushes, fonts and paths are created per
 * call and disposed by using blocks, so no GDI object outlives a render call. RenderLineIcon
 * builds its own instance on a private bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Draws the drill's items, lines and labels with System.Drawing on the Graphics set by
  /// SetContext; all positions are field pixels shifted by Offset.
  /// </summary>
  public class RenderObjectsGDI : RenderObjectsBase
  {
    #region Variables

    /// <summary>
    /// Null until SetContext runs; every drawing method dereferences it, and this class never
    /// disposes it, so the caller keeps the Graphics alive for as long as it renders.
    /// </summary>
    protected Graphics g;

    #endregion

    public RenderObjectsGDI()
    {
      // A zero offset makes P and R return field positions unchanged until the offset is set to
      // something else.
      this.oOffset = new FieldPoint(0, 0);
      // Gives a renderer made on its own, such as the one in RenderLineIcon, a configuration
      // object from the start.
      this.oConfig = new DrillConfig();
    }

    /// <summary>
    /// The Graphics the next render calls draw on.
    /// </summary>
    public void SetContext(Graphics oGraphics)
    {
      this.g = oGraphics;
    }

    #region Helpers

    protected float OffsetX
    {
      // A null offset counts as zero, so the helpers below never throw on a renderer without an
      // offset.
      get { return this.oOffset == null ? 0f : this.oOffset.X; }
    }

    protected float OffsetY
    {
      get { return this.oOffset == null ? 0f : this.oOffset.Y; }
    }

    /// <summary>
    /// Example: field point (10, 20) with offset (5, -3) becomes drawing point (15, 17).
    /// </summary>
    protected PointF P(float x, float y)
    {
      return new PointF(x + this.OffsetX, y + this.OffsetY);
    }

    protected PointF P(FieldPoint p)
    {
      return P(p.X, p.Y);
    }

    protected RectangleF R(FieldRectangle r)
    {
      // Only the corner is shifted; width and height pass through unchanged.
      return new RectangleF(r.X + this.OffsetX, r.Y + this.OffsetY, r.Width, r.Height);
    }

    protected float DrillScale
    {
      // Falls back to 1 when there is no data or the scale is zero or negative, so scaled font
      // sizes never reach zero; FontSize 10 with Scale 1.5 gives a 15-point font.
      get { return (this.oData != null && this.oData.FieldHeader.Scale > 0) ? this.oData.FieldHeader.Scale : 1f; }
    }

    protected Color SelectColour
    {
      // Always fully opaque; callers that want a translucent highlight wrap it again with
      // Color.FromArgb(100, ...).
      get { return GdiTools.ToColor(this.Config.SelectColour, 255); }
    }

    protected ImageInfo GetImageInfo(FieldData.Item oItem)
    {
      // Null when no drill data is loaded; callers treat a null result as an item without a
      // picture.
      return this.oData == null ? null : this.oData.Images.GetById(oItem.ImageId);
    }

    /// <summary>
    /// An owner's picture centred on its point, turned by its angle; a plain circle when it has
    /// no picture.
    /// </summary>
    protected void DrawOwner(FieldData.Item oItem, Image oImage, int iAlpha)
    {
      // The item's X and Y are its centre, so the shape is drawn half its size to each side.
      float x = oItem.X + this.OffsetX;
      float y = oItem.Y + this.OffsetY;
      float fWidth = oItem.ItemPoint.PointW;
      float fHeight = oItem.ItemPoint.PointH;
      if (oImage != null)
      {
        // A ball shares its owner's point, so the picture's own (scaled) size is drawn.
        fWidth = oImage.Width;
        // The picture's size replaces the point size so the selection ring below fits what is
        // actually drawn.
        fHeight = oImage.Height;
        GdiTools.DrawImageCentred(this.g, oImage, x, y, fWidth, fHeight, oItem.Angle, iAlpha);
      }
      else
      {
        // A point of zero size still shows as an 8-pixel grey dot instead of vanishing.
        fWidth = Math.Max(fWidth, 8f);
        fHeight = Math.Max(fHeight, 8f);
        using (Brush oBrush = new SolidBrush(Color.FromArgb(iAlpha, Color.Gray)))
          this.g.FillEllipse(oBrush, x - fWidth / 2, y - fHeight / 2, fWidth, fHeight);
      }
      // The ring lies 3 pixels outside the drawn shape on every side, hence the -3 offsets and the
      // +6 on both sizes.
      if (oItem.ItemPoint.IsSelected)
      {
        using (Pen oPen = new Pen(this.SelectColour, 2f))
          this.g.DrawEllipse(oPen, x - fWidth / 2 - 3, y - fHeight / 2 - 3, fWidth + 6, fHeight + 6);
      }
    }

    protected void DrawText(string sText, Font oFont, Color colText, Color colBack, PointF pCentre, bool bBack)
    {
      // Measuring first lets the text be centred on pCentre; the background, when asked for, is
      // filled before the text so the text stays on top.
      SizeF size = this.g.MeasureString(sText, oFont);
      RectangleF rect = new RectangleF(pCentre.X - size.Width / 2, pCentre.Y - size.Height / 2, size.Width, size.Height);
      if (bBack)
        using (Brush oBack = new SolidBrush(colBack))
          this.g.FillRectangle(oBack, rect);
      using (Brush oBrush = new SolidBrush(colText))
        this.g.DrawString(sText, oFont, oBrush, rect.Location);
    }

    /// <summary>
    /// The item's name under it, in the drill's label font.
    /// </summary>
    protected void DrawOwnerLabel(FieldData.Item oItem)
    {
      if (string.IsNullOrEmpty(oItem.Name))
        return;
      // The label font follows the drill configuration and grows with DrillScale.
      using (Font oFont = GdiTools.CreateFont(this.Config.FontFace, this.Config.FontSize * this.DrillScale, FontStyle.Regular))
      {
        float fHeight = oFont.GetHeight(this.g);
        // Places the text centre half the point height plus half the font height plus 1 pixel
        // below the item, so the text top sits 1 pixel under the point's lower edge; PointH 20 and
        // a 14-pixel font give y + 18, spanning y + 11 to y + 25.
        PointF p = P(oItem.X, oItem.Y + oItem.ItemPoint.PointH / 2 + fHeight / 2 + 1);
        // The background is white at the configured label alpha so the name stays readable over
        // the field.
        DrawText(oItem.Name, oFont, GdiTools.ToColor(this.Config.FontColour, 255), Color.FromArgb(this.Config.AlphaLabels, Color.White), p, true);
      }
    }

    /// <summary>
    /// The points of a line from start to end, through its curve or rebound point, with Offset.
    /// </summary>
    protected PointF[] LinePath(FieldData.ItemLine oLine, FieldPoint oStart, FieldPoint oEnd)
    {
      // A curve needs a CurvePoint; without one the line falls through to the cases below.
      if (oLine.LineMode == enLineMode.Curve && oLine.CurvePoint != null)
      {
        // The second control point is CurvePoint2 only when the line type allows it and it is set;
        // otherwise CurvePoint serves as both control points.
        FieldPoint oDot2 = (oLine.LineType != null && oLine.LineType.CanCurve2nd && oLine.CurvePoint2 != null) ? oLine.CurvePoint2 : oLine.CurvePoint;
        using (GraphicsPath oPath = new GraphicsPath())
        {
          oPath.AddBezier(P(oStart), P(oLine.CurvePoint), P(oDot2), P(oEnd));
          // Flattening with a 0.5 tolerance turns the Bezier into a polyline, so dashing,
          // zig-zags, label placement and the caps can all work on straight segments.
          oPath.Flatten(null, 0.5f);
          // The points are read out before the using block disposes the path.
          return oPath.PathPoints;
        }
      }
      // A rebound is two straight segments that meet at the CurvePoint.
      if (oLine.LineMode == enLineMode.Rebound && oLine.CurvePoint != null)
        return new PointF[] { P(oStart), P(oLine.CurvePoint), P(oEnd) };
      // Normal mode, or a curve or rebound with no CurvePoint, gives a plain two-point line.
      return new PointF[] { P(oStart), P(oEnd) };
    }

    /// <summary>
    /// A line of the given style along aPoints, with its caps and, for shape styles, the shape
    /// named by sShape ("Wave" waves, anything else zig-zags).
    /// </summary>
    protected void DrawStyledLine(PointF[] aPoints, enBaseLineStyles iStyle, string sShape, Color colLine, float fWidth, enLineCap iStart, enLineCap iEnd)
    {
      // The caps below read aPoints[1] and the second-to-last point, so a path of fewer than two
      // points draws nothing at all.
      if (aPoints.Length < 2 || iStyle == enBaseLineStyles.None)
        return;
      using (Pen oPen = new Pen(colLine, fWidth))
      {
        // Round joins keep the sharp corners of flattened curves and zig-zags from showing pointed
        // spikes.
        oPen.LineJoin = LineJoin.Round;
        switch (iStyle)
        {
          case enBaseLineStyles.Solid:
          case enBaseLineStyles.ShapeSolidLine:
            this.g.DrawLines(oPen, aPoints);
            break;
          case enBaseLineStyles.Dash:
          case enBaseLineStyles.ShapeDashLine:
            // A custom pattern of 4 on, 3 off, in multiples of the pen width; the pen goes back to
            // solid afterwards so the zig-zag drawn with it below stays unbroken on the
            // ShapeDashLine style.
            oPen.DashPattern = new float[] { 4f, 3f };
            this.g.DrawLines(oPen, aPoints);
            oPen.DashStyle = DashStyle.Solid;
            break;
          case enBaseLineStyles.DoubleLine:
            using (Pen oDouble = new Pen(colLine, fWidth * 3))
            {
              // The compound array paints two bands, each a third of the pen, with a gap between;
              // width 2 gives a 6-pixel pen showing two 2-pixel strokes 2 pixels apart.
              oDouble.CompoundArray = new float[] { 0f, 1f / 3f, 2f / 3f, 1f };
              oDouble.LineJoin = LineJoin.Round;
              this.g.DrawLines(oDouble, aPoints);
            }
            break;
        }
        // The switch has no Shape case, so plain Shape draws only the zig-zag, while the two
        // combined styles draw it on top of their base line.
        if (iStyle == enBaseLineStyles.Shape || iStyle == enBaseLineStyles.ShapeSolidLine || iStyle == enBaseLineStyles.ShapeDashLine)
        {
          PointF[] aShape = ShapePoints(aPoints, fWidth);
          // Names containing "wave" in any case get a smooth cardinal spline through the zig-zag
          // points; a path too short for any peak returns two points and is drawn as a straight
          // line.
          if (aShape.Length > 2 && sShape != null && sShape.ToLower().Contains("wave"))
            this.g.DrawCurve(oPen, aShape);
          else
            this.g.DrawLines(oPen, aShape);
        }
        // Each cap takes its direction from the segment at its own end, and caps are drawn in the
        // line colour whatever the style.
        DrawCap(colLine, fWidth, aPoints[0], aPoints[1], iStart);
        DrawCap(colLine, fWidth, aPoints[aPoints.Length - 1], aPoints[aPoints.Length - 2], iEnd);
      }
    }

    /// <summary>
    /// Zig-zag points alternating on both sides of the path; the last stretch runs straight
    /// into the end point so the cap sits on the line.
    /// </summary>
    protected static PointF[] ShapePoints(PointF[] aPoints, float fWidth)
    {
      // Peak spacing and height grow with the line width; width 2 gives a step of 9 and an
      // amplitude of 6.
      float fStep = 3 * fWidth + 3;
      float fAmp = 2 * fWidth + 2;
      float fLength = 0;
      for (int i = 1; i < aPoints.Length; i++)
        fLength += Distance(aPoints[i - 1], aPoints[i]);
      List<PointF> listShape = new List<PointF>();
      listShape.Add(aPoints[0]);
      int iSide = 1;
      float fPos = fStep;
      // Peaks stop while more than two steps of path remain; a 50-pixel path at step 9 gets peaks
      // at 9, 18 and 27, then runs straight from 27 to 50, and a path no longer than three steps
      // gets no peaks.
      while (fPos < fLength - 2 * fStep)
      {
        PointF pDir;
        PointF p = PointAlong(aPoints, fPos, out pDir);
        // (-dir.Y, dir.X) is the unit normal of the segment, and iSide flips each time so
        // successive peaks alternate sides.
        listShape.Add(new PointF(p.X - pDir.Y * fAmp * iSide, p.Y + pDir.X * fAmp * iSide));
        iSide = -iSide;
        fPos += fStep;
      }
      listShape.Add(aPoints[aPoints.Length - 1]);
      return listShape.ToArray();
    }

    protected static float Distance(PointF a, PointF b)
    {
      // Plain Euclidean distance between two points.
      return (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
    }

    protected static PointF PointAlong(PointF[] aPoints, float fPos, out PointF pDir)
    {
      // Walks the segments, subtracting each length from fPos until the position falls inside one;
      // on points (0,0), (10,0), (10,10) and fPos 15, the second segment is reached with 5 left,
      // giving (10,5) and direction (0,1).
      for (int i = 1; i < aPoints.Length; i++)
      {
        float fSeg = Distance(aPoints[i - 1], aPoints[i]);
        // Zero-length segments are skipped to avoid dividing by zero, and the last segment takes
        // any position past the end.
        if (fSeg > 0 && (fPos <= fSeg || i == aPoints.Length - 1))
        {
          // Clamping t at 1 pins positions beyond the path to its end point.
          float t = Math.Min(1f, fPos / fSeg);
          pDir = new PointF((aPoints[i].X - aPoints[i - 1].X) / fSeg, (aPoints[i].Y - aPoints[i - 1].Y) / fSeg);
          return new PointF(aPoints[i - 1].X + (aPoints[i].X - aPoints[i - 1].X) * t, aPoints[i - 1].Y + (aPoints[i].Y - aPoints[i - 1].Y) * t);
        }
        fPos -= fSeg;
      }
      // Reached only when no later segment had length, for example when all points coincide; the
      // direction then defaults to +X.
      pDir = new PointF(1, 0);
      return aPoints[aPoints.Length - 1];
    }

    /// <summary>
    /// An arrow head or a bar at pTip, pointing away from pFrom.
    /// </summary>
    protected void DrawCap(Color colLine, float fWidth, PointF pTip, PointF pFrom, enLineCap iCap)
    {
      float fLength = Distance(pFrom, pTip);
      // A zero-length segment has no direction, so no cap is drawn for it.
      if (iCap == enLineCap.None || fLength <= 0)
        return;
      float dx = (pTip.X - pFrom.X) / fLength;
      float dy = (pTip.Y - pFrom.Y) / fLength;
      // The cap grows with the line width; width 2 gives a 12-pixel cap.
      float fSize = 4 * fWidth + 4;
      if (iCap == enLineCap.Arrow)
      {
        // The triangle's base lies fSize back from the tip along the line and is fSize wide, half
        // on each side.
        PointF[] aHead = {
          pTip,
          new PointF(pTip.X - dx * fSize - dy * fSize / 2, pTip.Y - dy * fSize + dx * fSize / 2),
          new PointF(pTip.X - dx * fSize + dy * fSize / 2, pTip.Y - dy * fSize - dx * fSize / 2) };
        using (Brush oBrush = new SolidBrush(colLine))
          this.g.FillPolygon(oBrush, aHead);
      }
      else if (iCap == enLineCap.Line)
      {
        // The bar crosses the line at the tip, fSize long and centred on it.
        using (Pen oPen = new Pen(colLine, fWidth))
          this.g.DrawLine(oPen, pTip.X - dy * fSize / 2, pTip.Y + dx * fSize / 2, pTip.X + dy * fSize / 2, pTip.Y - dx * fSize / 2);
      }
    }

    /// <summary>
    /// An association line (move, pass, dribble...) in its line type's style and colour.
    /// </summary>
    protected void RenderLineStyle(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha, enBaseLineStyles iStyle)
    {
      // The target must be an ItemLine with a LineType, since both are read here without checks.
      FieldData.ItemLine oLine = (FieldData.ItemLine)oAss.TargetItem;
      // With coloured lines switched off every style is drawn in black, still at the alpha the
      // caller passes.
      Color colLine = this.Config.ColouredLines ? GdiTools.ToColor(oLine.LineType.LineColour, alpha) : Color.FromArgb(alpha, Color.Black);
      PointF[] aPoints = LinePath(oLine, oStartPoint, oEndPoint);
      DrawStyledLine(aPoints, iStyle, oLine.LineType.Shape, colLine, this.GetLineWidth(), oLine.ArrowHeadStart, oLine.ArrowHeadEnd);
      // The label goes at half the length of the drawn path, so curved and rebound lines get it on
      // the line itself rather than on the straight chord.
      if (this.Config.CanShowLabelLines && !string.IsNullOrEmpty(oLine.LineType.Label))
      {
        PointF pDir;
        float fLength = 0;
        for (int i = 1; i < aPoints.Length; i++)
          fLength += Distance(aPoints[i - 1], aPoints[i]);
        PointF pMid = PointAlong(aPoints, fLength / 2, out pDir);
        using (Font oFont = GdiTools.CreateFont(this.Config.FontFace, this.Config.FontSize * this.DrillScale, FontStyle.Regular))
          DrawText(oLine.LineType.Label, oFont, colLine, Color.FromArgb(this.Config.AlphaLabels, Color.White), pMid, true);
      }
    }

    protected void DrawLink(FieldData.ItemAssociation oAss, Color colLine, float fWidth, DashStyle iDash, enLineCap iEnd)
    {
      // Draws straight from the association's source coordinates to its target coordinates,
      // shifted by the offset.
      DrawLink(P(oAss.SourceX, oAss.SourceY), P(oAss.TargetX, oAss.TargetY), colLine, fWidth, iDash, iEnd);
    }

    protected void DrawLink(PointF pFrom, PointF pTo, Color colLine, float fWidth, DashStyle iDash, enLineCap iEnd)
    {
      PointF[] aPoints = { pFrom, pTo };
      using (Pen oPen = new Pen(colLine, fWidth))
      {
        // The dash style only affects the shaft; DrawCap fills or strokes the arrow head with its
        // own solid brush or pen.
        oPen.DashStyle = iDash;
        this.g.DrawLines(oPen, aPoints);
      }
      DrawCap(colLine, fWidth, aPoints[1], aPoints[0], iEnd);
    }

    protected void DrawHandle(PointF p)
    {
      // A 6 by 6 square centred on the point, filled white and outlined in the selection colour.
      RectangleF rect = new RectangleF(p.X - 3, p.Y - 3, 6, 6);
      this.g.FillRectangle(Brushes.White, rect);
      using (Pen oPen = new Pen(this.SelectColour))
        this.g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    #endregion

    #region Owners

    protected override void RenderPlayer(FieldData.ItemPlayer oItem)
    {
      ImageInfo oInfo = GetImageInfo(oItem);
      // Players without a picture fall back to the grey circle drawn by DrawOwner.
      DrawOwner(oItem, oInfo == null ? null : (Image)oInfo.GetImage(), this.Config.Alpha);
      if (this.Config.CanShowStick && oInfo != null && oInfo.DrawStick)
      {
        // The stick runs from the player towards its right-hand ball position.
        FieldPoint pEnd = LineUtils.rotatePoint(new FieldPoint(0, 0), oInfo.BallRight, oItem.Angle);
        // The stick reaches 1.3 times the rotated BallRight offset from the player's centre and is
        // at least 2 pixels wide.
        using (Pen oPen = new Pen(Color.FromArgb(this.Config.Alpha, Color.SaddleBrown), Math.Max(2f, this.GetLineWidth() * 2f)))
          this.g.DrawLine(oPen, P(oItem.X, oItem.Y), P(oItem.X + pEnd.X * 1.3f, oItem.Y + pEnd.Y * 1.3f));
      }
    }

    protected override void RenderBall(FieldData.ItemBall oItem)
    {
      ImageInfo oInfo = GetImageInfo(oItem);
      Image oImage = null;
      if (oInfo != null)
      {
        // Only during playback, and only with a pass mode other than Normal, is the frame chosen
        // by PlayImageIndex and PlayPassMode; otherwise the plain picture is used.
        if (this.Config.IsPlaying && oItem.PlayPassMode != enLinePassMode.Normal)
          oImage = (Image)oInfo.GetImageByIndex(oItem.PlayImageIndex, oItem.PlayPassMode);
        else
          oImage = (Image)oInfo.GetImage();
      }
      DrawOwner(oItem, oImage, this.Config.Alpha);
    }

    protected override void RenderMaker(FieldData.ItemMarker oItem)
    {
      ImageInfo oInfo = GetImageInfo(oItem);
      DrawOwner(oItem, oInfo == null ? null : (Image)oInfo.GetImage(), this.Config.Alpha);
    }

    protected override void RenderLabel(FieldData.ItemLabel oItem)
    {
      // Requires both the configuration switch and a non-empty name.
      if (!this.Config.CanShowLabelItems || string.IsNullOrEmpty(oItem.Name))
        return;
      // Free labels carry their own font face, size, colours and alpha, and only the size is
      // scaled by the drill.
      using (Font oFont = GdiTools.CreateFont(oItem.FontFace, oItem.FontSize * this.DrillScale, FontStyle.Regular))
      {
        DrawText(oItem.Name, oFont, GdiTools.ToColor(oItem.ForeColour, oItem.Alpha), GdiTools.ToColor(oItem.BackColour, oItem.Alpha),
          P(oItem.ItemPoint.PointX, oItem.ItemPoint.PointY), oItem.ShowBackColour);
      }
      if (oItem.ItemPoint.IsSelected)
      {
        // The dashed selection box is centred on the label point using the point's own size, not
        // the measured text size.
        RectangleF rect = new RectangleF(oItem.ItemPoint.PointX + this.OffsetX - oItem.ItemPoint.PointW / 2, oItem.ItemPoint.PointY + this.OffsetY - oItem.ItemPoint.PointH / 2, oItem.ItemPoint.PointW, oItem.ItemPoint.PointH);
        using (Pen oPen = new Pen(this.SelectColour))
        {
          oPen.DashStyle = DashStyle.Dash;
          this.g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
        }
      }
    }

    protected override void RenderZone(FieldData.ItemZone oItem)
    {
      // An ImageId of -1 means the zone's own picture; otherwise the shared image is looked up,
      // and ZoneImage is also used when that lookup finds nothing.
      ImageInfo oInfo = oItem.ImageId == -1 ? oItem.ZoneImage : GetImageInfo(oItem);
      if (oInfo == null)
        oInfo = oItem.ZoneImage;
      // Here the point is the zone's top-left corner, with the point size as its extent.
      RectangleF rect = new RectangleF(oItem.ItemPoint.PointX + this.OffsetX, oItem.ItemPoint.PointY + this.OffsetY, oItem.ItemPoint.PointW, oItem.ItemPoint.PointH);
      // A picture-file zone is stretched into the box at the item's alpha, and fill, border and
      // markers are skipped.
      if (oInfo != null && oInfo.ImageType == enImageType.ImageFile)
      {
        Image oImage = (Image)oInfo.GetImage();
        if (oImage != null)
          GdiTools.DrawImageAlpha(this.g, oImage, rect, oItem.Alpha);
      }
      else
      {
        // Only Ellipse and EllipseMarkers zones are round; any other type, or no image info, gives
        // a rectangle.
        bool bEllipse = oInfo != null && (oInfo.ZoneType == enZoneType.Ellipse || oInfo.ZoneType == enZoneType.EllipseMarkers);
        if (oItem.ShowFill)
          using (Brush oBrush = new SolidBrush(GdiTools.ToColor(oItem.ZoneColour, oItem.Alpha)))
          {
            if (bEllipse) this.g.FillEllipse(oBrush, rect);
            else this.g.FillRectangle(oBrush, rect);
          }
        if (oItem.ShowBorder)
          using (Pen oPen = new Pen(GdiTools.ToColor(oItem.ForeColour, this.Config.Alpha), this.GetLineWidth()))
          {
            if (bEllipse) this.g.DrawEllipse(oPen, rect);
            else this.g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
          }
        // Marker points are relative to the zone's top-left corner, and each one gets the marker
        // picture centred on it at its main size, unrotated.
        ImageInfo oMarker = (oItem.MarkerId != -1 && this.oData != null) ? this.oData.Images.GetById(oItem.MarkerId) : null;
        if (oMarker != null && oItem.MarkerPoints != null)
        {
          Image oImage = (Image)oMarker.GetImage();
          FieldSize size = oMarker.GetMainSize();
          foreach (FieldPoint p in oItem.MarkerPoints)
          {
            if (oImage != null)
              GdiTools.DrawImageCentred(this.g, oImage, rect.X + p.X, rect.Y + p.Y, size.Width, size.Height, 0, this.Config.Alpha);
          }
        }
      }
      // The dashed selection box follows the zone's box whatever its shape or picture.
      if (oItem.ItemPoint.IsSelected)
        using (Pen oPen = new Pen(this.SelectColour))
        {
          oPen.DashStyle = DashStyle.Dash;
          this.g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
        }
    }

    protected override void RenderPlayerLabel(FieldData.ItemPlayer oItem)
    {
      // Players, balls and markers all share the same name label below the item.
      DrawOwnerLabel(oItem);
    }

    protected override void RenderBallLabel(FieldData.ItemBall oItem)
    {
      DrawOwnerLabel(oItem);
    }

    protected override void RenderMakerLabel(FieldData.ItemMarker oItem)
    {
      DrawOwnerLabel(oItem);
    }

    #endregion

    #region Lines

    protected override void RenderLineStyleSolid(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
      // The line-style overrides differ only in the style value they pass to RenderLineStyle.
      RenderLineStyle(oAss, oStartPoint, oEndPoint, alpha, enBaseLineStyles.Solid);
    }

    protected override void RenderLineStyleDash(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
      RenderLineStyle(oAss, oStartPoint, oEndPoint, alpha, enBaseLineStyles.Dash);
    }

    protected override void RenderLineStyleShape(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
      RenderLineStyle(oAss, oStartPoint, oEndPoint, alpha, enBaseLineStyles.Shape);
    }

    protected override void RenderLineStyleShapeWithSolidLine(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
      RenderLineStyle(oAss, oStartPoint, oEndPoint, alpha, enBaseLineStyles.ShapeSolidLine);
    }

    protected override void RenderLineStyleShapeWithDashedLine(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
      RenderLineStyle(oAss, oStartPoint, oEndPoint, alpha, enBaseLineStyles.ShapeDashLine);
    }

    protected override void RenderLineStyleDoubleLine(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
      RenderLineStyle(oAss, oStartPoint, oEndPoint, alpha, enBaseLineStyles.DoubleLine);
    }

    /// <summary>
    /// A free line: its own style, shape, width, colour and arrow heads.
    /// </summary>
    protected override void RenderLineLabel(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint)
    {
      FieldData.ItemLine oLine = (FieldData.ItemLine)oAss.TargetItem;
      // Free lines use their own colour and the free-line alpha rather than their line type's
      // settings.
      int iAlpha = this.Config.FreelineAlpha;
      Color colLine = this.Config.ColouredLines ? GdiTools.ToColor(oLine.LineColour, iAlpha) : Color.FromArgb(iAlpha, Color.Black);
      // None is drawn as Solid so a free line never disappears.
      enBaseLineStyles iStyle = oLine.FreeLineType == enBaseLineStyles.None ? enBaseLineStyles.Solid : oLine.FreeLineType;
      // The width is the line's own width, at least 1, times the base width: LineWidth 3 with a
      // base of 2 gives 6. Without a line type the shape name is empty, which gives zig-zags.
      DrawStyledLine(LinePath(oLine, oStartPoint, oEndPoint), iStyle, oLine.LineType == null ? "" : oLine.LineType.Shape, colLine,
        Math.Max(1, oLine.LineWidth) * this.GetLineWidth(), oLine.ArrowHeadStart, oLine.ArrowHeadEnd);
    }

    /// <summary>
    /// Drawn where the data library's hit test finds it: from the previous line's midpoint, when
    /// there is one, to the target item.
    /// </summary>
    protected override void RenderDelayLine(FieldData.ItemAssociation oAss)
    {
      // Delay links are thin dotted grey lines with no cap.
      DrawDelayLink(oAss, Color.FromArgb(this.Config.Alpha, Color.DimGray), 1f, DashStyle.Dot);
    }

    protected void DrawDelayLink(FieldData.ItemAssociation oAss, Color colLine, float fWidth, DashStyle iDash)
    {
      // Starts from the middle of the previous association when there is one, otherwise from the
      // source item's point, and ends at the target item's point.
      FieldPoint pSource = oAss.PrevAssociation != null ? oAss.PrevAssociation.GetMidPoint() : oAss.SourceItem.ItemPoint;
      DrawLink(P(pSource), P(oAss.TargetItem.ItemPoint), colLine, fWidth, iDash, enLineCap.None);
    }

    protected override void RenderTagLine(FieldData.ItemAssociation oAss)
    {
      // Tag links are dash-dot lines with an arrow at the target.
      DrawLink(oAss, Color.FromArgb(this.Config.Alpha, Color.Firebrick), 1f, DashStyle.DashDot, enLineCap.Arrow);
    }

    protected override void RenderDirectionLine(FieldData.ItemAssociation oAss)
    {
      // Direction links are solid at the base width, with an arrow at the target.
      DrawLink(oAss, Color.FromArgb(this.Config.Alpha, Color.DarkSlateGray), this.GetLineWidth(), DashStyle.Solid, enLineCap.Arrow);
    }

    protected override void RenderAssociationSelection(FieldData.ItemAssociation oAss)
    {
      // The highlight is a translucent stroke five times the base width along the same path the
      // association is drawn on, so delay links get their own delay path.
      if (oAss.AssociationMode == enAssociationMode.Delay)
        DrawDelayLink(oAss, Color.FromArgb(100, this.SelectColour), this.GetLineWidth() * 5f, DashStyle.Solid);
      else
        DrawLink(oAss, Color.FromArgb(100, this.SelectColour), this.GetLineWidth() * 5f, DashStyle.Solid, enLineCap.None);
    }

    protected override void RenderLineSelection(FieldData.ItemAssociation oAss)
    {
      // The cast gives null for targets that are not lines, and then only the end handle is drawn.
      FieldData.ItemLine oLine = oAss.TargetItem as FieldData.ItemLine;
      DrawHandle(P(oAss.TargetX, oAss.TargetY));
      // Curve and rebound lines get a handle on their CurvePoint, and the second handle appears
      // under the same conditions LinePath uses for the second control point.
      if (oLine != null && oLine.LineMode != enLineMode.Normal && oLine.CurvePoint != null)
      {
        DrawHandle(P(oLine.CurvePoint));
        if (oLine.LineMode == enLineMode.Curve && oLine.LineType != null && oLine.LineType.CanCurve2nd && oLine.CurvePoint2 != null)
          DrawHandle(P(oLine.CurvePoint2));
      }
    }

    #endregion

    #region Editing overlays

    public override void RenderMove(FieldLogicBase.enMouseState iMouseState, FieldRectangle rectSelection, enPointMode iMode, enAssociationMode iAssMode)
    {
      // Dashed while the rectangle is being dragged out, dotted once the group is selected or
      // moving.
      if (iMouseState == FieldLogicBase.enMouseState.SelectingGroup || iMouseState == FieldLogicBase.enMouseState.GroupSelected || iMouseState == FieldLogicBase.enMouseState.GroupMoving)
      {
        RectangleF rect = GdiTools.Box(rectSelection.X + this.OffsetX, rectSelection.Y + this.OffsetY, rectSelection.Width, rectSelection.Height);
        using (Pen oPen = new Pen(this.SelectColour))
        {
          oPen.DashStyle = iMouseState == FieldLogicBase.enMouseState.SelectingGroup ? DashStyle.Dash : DashStyle.Dot;
          this.g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
        }
      }
    }

    public override void RenderLineDraw(FieldLogicBase.enMouseState iMouseState, FieldPoint oPointNewLineStart, FieldPoint oPointNewLineEnd, FieldPoint oSelectedPoint, FieldData.Item oSelectedItemStart)
    {
      // Only drawn while a line or a delay is being drawn.
      if (iMouseState != FieldLogicBase.enMouseState.DrawingLine && iMouseState != FieldLogicBase.enMouseState.DrawingDelay)
        return;
      using (Pen oPen = new Pen(this.SelectColour, this.GetLineWidth()))
      {
        if (oPointNewLineStart != null && oPointNewLineEnd != null)
        {
          oPen.DashStyle = DashStyle.Dash;
          this.g.DrawLine(oPen, P(oPointNewLineStart), P(oPointNewLineEnd));
          // Set back to solid so the rings below are not dashed.
          oPen.DashStyle = DashStyle.Solid;
        }
        if (oSelectedPoint != null)
        {
          // The ring radius is half the point width, at least 4, plus 3; PointW 20 gives a radius
          // of 13.
          float r = Math.Max(oSelectedPoint.PointW, 8f) / 2 + 3;
          PointF p = P(oSelectedPoint);
          this.g.DrawEllipse(oPen, p.X - r, p.Y - r, 2 * r, 2 * r);
        }
        // A free line's new label (FieldLogicFreeDraw.LineStart) has no point until the line is saved.
        if (oSelectedItemStart != null && oSelectedItemStart.ItemPoint != null)
        {
          float r = Math.Max(oSelectedItemStart.ItemPoint.PointW, 8f) / 2 + 3;
          PointF p = P(oSelectedItemStart.X, oSelectedItemStart.Y);
          this.g.DrawEllipse(oPen, p.X - r, p.Y - r, 2 * r, 2 * r);
        }
      }
    }

    public override void RenderZoom(FieldLogicBase.enMouseState iMouseState, FieldRectangle rectSelection)
    {
      // Drawn only in the ZoomIn state, in black rather than the selection colour.
      if (iMouseState != FieldLogicBase.enMouseState.ZoomIn)
        return;
      RectangleF rect = GdiTools.Box(rectSelection.X + this.OffsetX, rectSelection.Y + this.OffsetY, rectSelection.Width, rectSelection.Height);
      using (Pen oPen = new Pen(Color.Black))
      {
        oPen.DashStyle = DashStyle.Dash;
        this.g.DrawRectangle(oPen, rect.X, rect.Y, rect.Width, rect.Height);
      }
    }

    public override void RenderZone(FieldLogicBase.enMouseState iMouseState, FieldPoint oPoint, FieldRectangle[] aZoneResize)
    {
      // Nothing is drawn without a zone point; its PointX and PointY are the box's top-left
      // corner.
      if (oPoint == null)
        return;
      using (Pen oPen = new Pen(this.SelectColour))
      {
        oPen.DashStyle = DashStyle.Dash;
        this.g.DrawRectangle(oPen, oPoint.PointX + this.OffsetX, oPoint.PointY + this.OffsetY, oPoint.PointW, oPoint.PointH);
      }
      if (aZoneResize == null)
        return;
      // Each resize handle rectangle comes in field coordinates and is shifted by R.
      foreach (FieldRectangle rectHandle in aZoneResize)
      {
        RectangleF rect = R(rectHandle);
        this.g.FillRectangle(Brushes.White, rect);
        this.g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
      }
    }

    public override void RenderZoneMode(FieldSize size)
    {
      // Frames the whole view, inset 1 pixel, with no offset applied, to mark zone mode.
      using (Pen oPen = new Pen(Color.FromArgb(128, this.SelectColour), 2f))
        this.g.DrawRectangle(oPen, 1, 1, size.Width - 3, size.Height - 3);
    }

    #endregion

    #region Field tools

    public override void RenderFieldTools(FieldRectangle rect, int iAlpha)
    {
      // The panel is a rounded rectangle, filled light grey and outlined in a darker grey, both at
      // the given alpha.
      using (GraphicsPath oPath = GdiTools.RoundRect(R(rect), 4))
      using (Brush oBrush = new SolidBrush(Color.FromArgb(iAlpha, 245, 245, 245)))
      using (Pen oPen = new Pen(Color.FromArgb(iAlpha, 134, 134, 134)))
      {
        this.g.FillPath(oBrush, oPath);
        this.g.DrawPath(oPen, oPath);
      }
    }

    public override void RenderFieldToolsButton(FieldTools.enButtonType iType, FieldRectangle rect, string sText, int iAlpha, bool bSelected, bool bClicked, bool bChecked, bool bShowText)
    {
      RectangleF rc = R(rect);
      // Clicked wins over checked, checked over hovered; Color.Empty means no background is drawn.
      Color colBack = bClicked ? Color.FromArgb(iAlpha, 190, 205, 225) : bChecked ? Color.FromArgb(iAlpha, 215, 228, 245) : bSelected ? Color.FromArgb(iAlpha, 232, 240, 250) : Color.Empty;
      if (colBack != Color.Empty)
      {
        using (GraphicsPath oPath = GdiTools.RoundRect(rc, 3))
        using (Brush oBrush = new SolidBrush(colBack))
        using (Pen oPen = new Pen(Color.FromArgb(iAlpha, 120, 150, 190)))
        {
          this.g.FillPath(oBrush, oPath);
          this.g.DrawPath(oPen, oPath);
        }
      }
      // The glyph is inset by a fifth of the button on each side, so a 30-pixel button gets an
      // 18-pixel glyph.
      DrawButtonGlyph(iType, RectangleF.Inflate(rc, -rc.Width / 5, -rc.Height / 5), Color.FromArgb(iAlpha, 40, 40, 40));
      if (bShowText && !string.IsNullOrEmpty(sText))
      {
        using (Font oFont = GdiTools.CreateFont("Arial", 11, FontStyle.Regular))
        {
          SizeF size = this.g.MeasureString(sText, oFont);
          // The text box sits 4 pixels under the button, with 2 pixels of padding around the
          // measured text.
          RectangleF rcTip = new RectangleF(rc.X, rc.Bottom + 4, size.Width + 4, size.Height + 2);
          this.g.FillRectangle(Brushes.LightYellow, rcTip);
          this.g.DrawRectangle(Pens.Gray, rcTip.X, rcTip.Y, rcTip.Width, rcTip.Height);
          this.g.DrawString(sText, oFont, Brushes.Black, rcTip.X + 2, rcTip.Y + 1);
        }
      }
    }

    /// <summary>
    /// A small vector picture for each tool button.
    /// </summary>
    protected void DrawButtonGlyph(FieldTools.enButtonType iType, RectangleF rc, Color colGlyph)
    {
      // Shared anchor points: the middles of the left and right edges, the bottom-left and the
      // top-right corners.
      PointF pLeft = new PointF(rc.Left, rc.Top + rc.Height / 2);
      PointF pRight = new PointF(rc.Right, rc.Top + rc.Height / 2);
      PointF pBL = new PointF(rc.Left, rc.Bottom);
      PointF pTR = new PointF(rc.Right, rc.Top);
      using (Pen oPen = new Pen(colGlyph, 1.5f))
      {
        switch (iType)
        {
          case FieldTools.enButtonType.DrawLine:
            this.g.DrawLine(oPen, pBL, pTR);
            DrawCap(colGlyph, 1.5f, pTR, pBL, enLineCap.Arrow);
            break;
          case FieldTools.enButtonType.DrawDelayLine:
            oPen.DashStyle = DashStyle.Dot;
            this.g.DrawLine(oPen, pBL, pTR);
            break;
          case FieldTools.enButtonType.DrawTagLine:
            oPen.DashStyle = DashStyle.DashDot;
            this.g.DrawLine(oPen, pBL, pTR);
            DrawCap(colGlyph, 1.5f, pTR, pBL, enLineCap.Arrow);
            break;
          case FieldTools.enButtonType.DrawDirectionLine:
            this.g.DrawLine(oPen, pLeft, pRight);
            DrawCap(colGlyph, 1.5f, pRight, pLeft, enLineCap.Arrow);
            break;
          case FieldTools.enButtonType.DrawFreeLine:
          case FieldTools.enButtonType.MakeFreeLine:
            // A zig-zag along the diagonal at width 1 (step 6, amplitude 4), smoothed by
            // DrawCurve.
            this.g.DrawCurve(oPen, ShapePoints(new PointF[] { pBL, pTR }, 1f));
            break;
          case FieldTools.enButtonType.ToCurve:
            // Both control points sit on the top-left corner, bending the curve towards it.
            this.g.DrawBezier(oPen, pBL, new PointF(rc.Left, rc.Top), new PointF(rc.Left, rc.Top), pTR);
            break;
          case FieldTools.enButtonType.ToRebound:
            // A V from the top-left corner down to the bottom middle and up to the top-right
            // corner.
            this.g.DrawLines(oPen, new PointF[] { new PointF(rc.Left, rc.Top), new PointF(rc.Left + rc.Width / 2, rc.Bottom), pTR });
            break;
          case FieldTools.enButtonType.ArrowHeadStart:
            this.g.DrawLine(oPen, pLeft, pRight);
            DrawCap(colGlyph, 1.5f, pLeft, pRight, enLineCap.Arrow);
            break;
          case FieldTools.enButtonType.ArrowHeadEnd:
            this.g.DrawLine(oPen, pLeft, pRight);
            DrawCap(colGlyph, 1.5f, pRight, pLeft, enLineCap.Arrow);
            break;
          case FieldTools.enButtonType.RotationSpeed:
          case FieldTools.enButtonType.RotationSpeedChanged:
            // An open arc starting at 200 degrees and sweeping 280 degrees, with an arrow head
            // added near its left side.
            this.g.DrawArc(oPen, rc, 200, 280);
            DrawCap(colGlyph, 1.5f, new PointF(rc.Left + rc.Width * 0.1f, rc.Top + rc.Height * 0.3f), new PointF(rc.Left + rc.Width * 0.05f, rc.Top + rc.Height * 0.6f), enLineCap.Arrow);
            break;
          case FieldTools.enButtonType.Speed:
          case FieldTools.enButtonType.SpeedChanged:
          case FieldTools.enButtonType.DelayChanged:
            this.g.DrawEllipse(oPen, rc);
            this.g.DrawLine(oPen, rc.Left + rc.Width / 2, rc.Top + rc.Height / 2, rc.Right - rc.Width / 5, rc.Top + rc.Height / 5);
            break;
          case FieldTools.enButtonType.Properties:
            this.g.DrawRectangle(oPen, rc.X, rc.Y, rc.Width, rc.Height);
            // Three rules at a quarter, a half and three quarters of the height, inset 2 pixels
            // from the sides.
            for (int i = 1; i <= 3; i++)
              this.g.DrawLine(oPen, rc.Left + 2, rc.Top + rc.Height * i / 4, rc.Right - 2, rc.Top + rc.Height * i / 4);
            break;
        }
      }
    }

    public override void RenderSlider(FieldRectangle rect, int iAlpha, float fThumbPos, FieldSize sizeThumb, int iPadding, string sMinLabel, string sMaxLabel, string sCurrent)
    {
      RectangleF rc = R(rect);
      // The slider sits on the same rounded panel as the tool bar.
      RenderFieldTools(rect, iAlpha);
      using (Font oFont = GdiTools.CreateFont("Arial", 10, FontStyle.Regular))
      using (Brush oText = new SolidBrush(Color.FromArgb(iAlpha, Color.Black)))
      using (Pen oTrack = new Pen(Color.FromArgb(iAlpha, 134, 134, 134), 2f))
      {
        SizeF sizeMin = this.g.MeasureString(sMinLabel ?? "", oFont);
        SizeF sizeMax = this.g.MeasureString(sMaxLabel ?? "", oFont);
        // The track runs between the two measured labels, with iPadding kept clear at each end.
        float fLeft = rc.Left + iPadding + sizeMin.Width;
        float fRight = rc.Right - iPadding - sizeMax.Width;
        float fMid = rc.Top + rc.Height / 2;
        this.g.DrawString(sMinLabel ?? "", oFont, oText, rc.Left + iPadding, fMid - sizeMin.Height / 2);
        this.g.DrawString(sMaxLabel ?? "", oFont, oText, fRight + iPadding / 2, fMid - sizeMax.Height / 2);
        this.g.DrawLine(oTrack, fLeft + iPadding, fMid, fRight - iPadding, fMid);
        // The position is clamped to 0 to 1 and mapped onto the track; with fLeft 40, fRight 160,
        // padding 10 and position 0.5 the thumb centre is at 40 + 10 + 100 × 0.5 = 100.
        float fX = fLeft + iPadding + (fRight - fLeft - 2 * iPadding) * Math.Max(0f, Math.Min(1f, fThumbPos));
        RectangleF rcThumb = new RectangleF(fX - sizeThumb.Width / 2, fMid - sizeThumb.Height / 2, sizeThumb.Width, sizeThumb.Height);
        using (Brush oThumb = new SolidBrush(Color.FromArgb(iAlpha, 90, 130, 200)))
          this.g.FillRectangle(oThumb, rcThumb);
        if (!string.IsNullOrEmpty(sCurrent))
        {
          SizeF sizeCur = this.g.MeasureString(sCurrent, oFont);
          // The current value is centred above the thumb at the top of the panel.
          this.g.DrawString(sCurrent, oFont, oText, fX - sizeCur.Width / 2, rc.Top);
        }
      }
    }

    #endregion

    /// <summary>
    /// A small sample of a line type (a line with an arrow head) in the given colour, for menus.
    /// </summary>
    public static Image RenderLineIcon(Color colLine, int iWidth, int iHeight)
    {
      // The caller owns the returned bitmap and must dispose it.
      Bitmap oIcon = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
      // The colour's alpha is forced to 255 so the icon line is always opaque.
      colLine = Color.FromArgb(255, colLine);
      using (Graphics gIcon = Graphics.FromImage(oIcon))
      {
        RenderObjectsGDI oRender = new RenderObjectsGDI();
        oRender.SetContext(gIcon);
        gIcon.SmoothingMode = SmoothingMode.AntiAlias;
        // A 2-pixel diagonal from the bottom-left to the top-right corner, 1 pixel in from the
        // edges, with an arrow head only at the top-right end.
        oRender.DrawStyledLine(new PointF[] { new PointF(1, iHeight - 2), new PointF(iWidth - 2, 1) }, enBaseLineStyles.Solid, "", colLine, 2f, enLineCap.None, enLineCap.Arrow);
      }
      return oIcon;
    }
  }
}
