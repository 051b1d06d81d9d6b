/*
 * Writes a field as SVG: each field object becomes one element string, collected in order in an
 * SvgDC that can write the whole document. Render starts a new SvgDC at the display size and, when
 * the scroll offset is not zero, wraps the elements in a translating group. ObjectElement turns an
 * object's style into fill and stroke attributes and its box into a shape. Arcs, chords and
 * creases are built as GraphicsPath objects and then flattened into path data. An object whose
 * type has no case, or an arc-type object with an empty box, returns null and is skipped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security;
using System.Text;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Draws the field (its objects in their styles) as SVG elements into FieldDC.
  /// </summary>
  public class RenderFieldSVG : RenderFieldBase
  {
    private SvgDC oDC;

    /// <summary>
    /// The SVG drawing of the last Render.
    /// </summary>
    public SvgDC FieldDC
    {
      get { return oDC; }
    }

    public RenderFieldSVG()
    {
      m_sizeDisplay = new FieldSize(0, 0);
    }

    public override bool Render()
    {
      if (oFieldInfo == null || m_sizeDisplay == null)
        return false;
      // Each call replaces the previous drawing, so FieldDC holds only the last render.
      oDC = new SvgDC(m_sizeDisplay.Width, m_sizeDisplay.Height);
      FieldPoint pointOffset = m_pFieldOffset ?? new FieldPoint(0, 0);
      if (pointOffset.X != 0 || pointOffset.Y != 0)
        oDC.Add(string.Format("<g transform=\"translate({0} {1})\">", GdiTools.ToInvariant(pointOffset.X), GdiTools.ToInvariant(pointOffset.Y)));
      foreach (ObjectInfo oObj in oFieldInfo.Objects)
      {
        string sElement = ObjectElement(oFieldInfo, oObj);
        if (sElement != null)
          oDC.Add(sElement);
      }
      if (pointOffset.X != 0 || pointOffset.Y != 0)
        oDC.Add("</g>");
      return true;
    }

    #region Elements

    private static string Colour(int iColour)
    {
      // Only the low 24 bits are kept, so any alpha byte is dropped: 0x12FF8000 gives "#FF8000".
      // Opacity is written separately.
      return "#" + (iColour & 0xFFFFFF).ToString("X6");
    }

    private static string F(float f)
    {
      return GdiTools.ToInvariant(f);
    }

    /// <summary>
    /// Dashes and gaps are multiples of the stroke width: at width 2, Dash gives "6,2" and Dot
    /// gives "2,2". Any other style returns null, which leaves the line solid.
    /// </summary>
    private static string DashArray(enLineStyle iStyle, float fWidth)
    {
      switch (iStyle)
      {
        case enLineStyle.Dash: return F(3 * fWidth) + "," + F(fWidth);
        case enLineStyle.Dot: return F(fWidth) + "," + F(fWidth);
        case enLineStyle.DashDot: return F(3 * fWidth) + "," + F(fWidth) + "," + F(fWidth) + "," + F(fWidth);
        case enLineStyle.DashDotDot: return F(3 * fWidth) + "," + F(fWidth) + "," + F(fWidth) + "," + F(fWidth) + "," + F(fWidth) + "," + F(fWidth);
      }
      return null;
    }

    /// <summary>
    /// One field object as an SVG element (same shapes and style rules as the GDI field).
    /// </summary>
    internal static string ObjectElement(FieldInfo oInfo, ObjectInfo oObj)
    {
      StyleItem oStyle = GdiTools.GetStyle(oInfo, oObj);
      // The scaled width is kept at least 1, so thin lines stay visible.
      float fWidth = Math.Max(1f, oObj.LineWidth * oInfo.Scale);
      // The style's Alpha, clamped to 0..255, gives one opacity that is shared by the fill and the
      // stroke.
      string sOpacity = F(Math.Max(0, Math.Min(255, oStyle.Alpha)) / 255f);
      string sFill = string.Format("fill=\"{0}\" fill-opacity=\"{1}\"", Colour(oStyle.FillColour), sOpacity);
      string sStroke = "stroke=\"none\"";
      if (oObj.LineStyle != enLineStyle.None && oObj.LineWidth > 0)
      {
        sStroke = string.Format("stroke=\"{0}\" stroke-opacity=\"{1}\" stroke-width=\"{2}\"", Colour(oStyle.LineColour), sOpacity, F(fWidth));
        string sDash = DashArray(oObj.LineStyle, fWidth);
        if (sDash != null)
          sStroke += " stroke-dasharray=\"" + sDash + "\"";
      }
      // sLine is used for open shapes (Line, Arc): they get a stroke and no fill, whatever the
      // line style.
      string sLine = string.Format("fill=\"none\" stroke=\"{0}\" stroke-opacity=\"{1}\" stroke-width=\"{2}\"", Colour(oStyle.LineColour), sOpacity, F(fWidth));
      RectangleF rect = GdiTools.Box(oObj.BoxLeft, oObj.BoxTop, oObj.BoxRight, oObj.BoxBottom);
      switch (oObj.Type)
      {
        case enObjectType.Rectangle:
          return string.Format("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" {4} {5}/>", F(rect.X), F(rect.Y), F(rect.Width), F(rect.Height), sFill, sStroke);
        case enObjectType.RoundRectangle:
          // StartAngle is used as the corner radius for both rx and ry.
          return string.Format("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" rx=\"{4}\" ry=\"{4}\" {5} {6}/>", F(rect.X), F(rect.Y), F(rect.Width), F(rect.Height), F(oObj.StartAngle), sFill, sStroke);
        case enObjectType.Ellipse:
          return string.Format("<ellipse cx=\"{0}\" cy=\"{1}\" rx=\"{2}\" ry=\"{3}\" {4} {5}/>", F(rect.X + rect.Width / 2), F(rect.Y + rect.Height / 2), F(rect.Width / 2), F(rect.Height / 2), sFill, sStroke);
        case enObjectType.Arc:
        case enObjectType.Chord:
        case enObjectType.NHLCrease:
          if (rect.Width <= 0 || rect.Height <= 0)
            return null;
          using (GraphicsPath oPath = new GraphicsPath())
          {
            if (oObj.Type == enObjectType.NHLCrease)
            {
              oPath.AddPath(GdiTools.Crease(rect), false);
            }
            else
            {
              // The arc rect must be non-empty (checked above) before AddArc is called on it.
              oPath.AddArc(rect, oObj.StartAngle, oObj.EndAngle);
              if (oObj.Type == enObjectType.Chord)
                oPath.CloseFigure();
            }
            // Arc is stroked only; Chord is closed and filled; the crease uses the filled form
            // too.
            return string.Format("<path d=\"{0}\" {1}/>", PathData(oPath), oObj.Type == enObjectType.Arc ? sLine : sFill + " " + sStroke);
          }
        case enObjectType.Line:
          // BoxRight and BoxBottom are added to BoxLeft and BoxTop to get the end point.
          return string.Format("<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" {4}/>", F(oObj.BoxLeft), F(oObj.BoxTop), F(oObj.BoxLeft + oObj.BoxRight), F(oObj.BoxTop + oObj.BoxBottom), sLine);
        case enObjectType.Text:
          // The font comes from the object when it has no style name, else from its style, as
          // "name|size|style"; null falls back to "Arial|16|0".
          string[] aFont = ((oObj.Style == "" ? oObj.FontName : oStyle.FontName) ?? "Arial|16|0").Split('|');
          float fSize = 16;
          int iStyle = 0;
          // TryParse sets the value to 0 when that part does not parse.
          if (aFont.Length > 1) float.TryParse(aFont[1], out fSize);
          if (aFont.Length > 2) int.TryParse(aFont[2], out iStyle);
          // The size is in points and is turned into pixels at 96/72 (12 becomes 16). Style bit 1
          // means bold and bit 2 means italic. The text is rotated by StartAngle around its
          // anchor, and its name and text are XML-escaped.
          return string.Format("<text x=\"{0}\" y=\"{1}\" transform=\"rotate({2} {0} {1})\" font-family=\"{3}\" font-size=\"{4}\"{5}{6} dominant-baseline=\"hanging\" fill=\"{7}\" fill-opacity=\"{8}\">{9}</text>",
            F(oObj.BoxLeft), F(oObj.BoxTop), F(oObj.StartAngle), SecurityElement.Escape(aFont[0]), F(fSize * 96f / 72f),
            (iStyle & 1) != 0 ? " font-weight=\"bold\"" : "", (iStyle & 2) != 0 ? " font-style=\"italic\"" : "",
            Colour(oStyle.LineColour), sOpacity, SecurityElement.Escape(oObj.Text ?? ""));
      }
      return null;
    }

    /// <summary>
    /// A path as SVG path data (flattened to straight segments).
    /// </summary>
    private static string PathData(GraphicsPath oPath)
    {
      // Flattening turns curves into short straight segments within a 0.25 tolerance, so only M, L
      // and Z commands are needed.
      oPath.Flatten(null, 0.25f);
      PointF[] aPoints = oPath.PathPoints;
      byte[] aTypes = oPath.PathTypes;
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < aPoints.Length; i++)
      {
        // A point type of 0 in the low three bits starts a figure (M); any other type continues it
        // (L). The 0x80 flag closes the figure.
        sb.Append((aTypes[i] & 0x07) == 0 ? "M" : "L").Append(F(aPoints[i].X)).Append(' ').Append(F(aPoints[i].Y));
        if ((aTypes[i] & 0x80) != 0)
          sb.Append('Z');
      }
      return sb.ToString();
    }

    #endregion
  }

  /// <summary>
  /// An SVG "device context": collects elements and writes them as an SVG document.
  /// </summary>
  public class SvgDC
  {
    private float fWidth;
    private float fHeight;
    private List<string> alElements = new List<string>();

    public SvgDC(float fWidth, float fHeight)
    {
      this.fWidth = fWidth;
      this.fHeight = fHeight;
    }

    public void Add(string sElement)
    {
      alElements.Add(sElement);
    }

    /// <summary>
    /// The elements alone, one a line unless bCompact.
    /// </summary>
    public string WriteContent(bool bCompact)
    {
      return string.Join(bCompact ? "" : "\n", alElements.ToArray());
    }

    /// <summary>
    /// The whole document; bCompact writes no line breaks, bXmlHeader starts with the XML
    /// declaration.
    /// </summary>
    public string WriteSVGString(bool bCompact, bool bXmlHeader)
    {
      string sBreak = bCompact ? "" : "\n";
      StringBuilder sb = new StringBuilder();
      if (bXmlHeader)
        sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>").Append(sBreak);
      // The width, height and viewBox use the same numbers, so one SVG unit is one pixel of the
      // display size.
      sb.AppendFormat("<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\" width=\"{0}\" height=\"{1}\" viewBox=\"0 0 {0} {1}\">",
        GdiTools.ToInvariant(fWidth), GdiTools.ToInvariant(fHeight)).Append(sBreak);
      sb.Append(WriteContent(bCompact)).Append(sBreak);
      sb.Append("</svg>").Append(sBreak);
      return sb.ToString();
    }
  }
}
