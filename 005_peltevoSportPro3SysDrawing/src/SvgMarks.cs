using System;
using System.Drawing;
using System.IO;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// The watermark and created-with marks (SVG) drawn onto rendered pictures.
  /// </summary>
  internal static class SvgMarks
  {
    /// <summary>
    /// Reads an SVG stream (from its start when it can seek) as an SVG document; null when
    /// there is none.
    /// </summary>
    public static Svg.SvgDocument Open(Stream oStream)
    {
      if (oStream == null)
        return null;
      if (oStream.CanSeek)
        oStream.Position = 0;
      return Svg.SvgDocument.Open<Svg.SvgDocument>(oStream);
    }

    /// <summary>
    /// Rasterizes an SVG document to the given width, keeping its aspect ratio.
    /// </summary>
    public static Bitmap Rasterize(Svg.SvgDocument oDoc, float fWidth)
    {
      SizeF size = oDoc.GetDimensions();
      if (size.Width <= 0 || size.Height <= 0 || fWidth < 1)
        return null;
      int iWidth = Math.Max(1, (int)Math.Round(fWidth));
      int iHeight = Math.Max(1, (int)Math.Round(fWidth * size.Height / size.Width));
      return oDoc.Draw(iWidth, iHeight);
    }

    /// <summary>
    /// The watermark across the middle of rect (60% of its width) and the created-with mark in
    /// its bottom right corner (at most a quarter of its width).
    /// </summary>
    public static void Draw(Graphics g, RectangleF rect, Stream oWaterMark, Stream oCreatedWith)
    {
      using (Bitmap bmpMark = Rasterize(oWaterMark, rect.Width * 0.6f))
      {
        if (bmpMark != null)
          g.DrawImage(bmpMark, rect.X + (rect.Width - bmpMark.Width) / 2, rect.Y + (rect.Height - bmpMark.Height) / 2, bmpMark.Width, bmpMark.Height);
      }
      Svg.SvgDocument oDoc = Open(oCreatedWith);
      if (oDoc != null)
      {
        float fWidth = Math.Min(oDoc.GetDimensions().Width, rect.Width / 4);
        using (Bitmap bmpMark = Rasterize(oDoc, fWidth))
        {
          if (bmpMark != null)
            g.DrawImage(bmpMark, rect.Right - bmpMark.Width - 2, rect.Bottom - bmpMark.Height - 2, bmpMark.Width, bmpMark.Height);
        }
      }
    }

    private static Bitmap Rasterize(Stream oStream, float fWidth)
    {
      Svg.SvgDocument oDoc = Open(oStream);
      return oDoc == null ? null : Rasterize(oDoc, fWidth);
    }

    /// <summary>
    /// An SVG document as text without its XML declaration, to nest in another SVG.
    /// </summary>
    public static string ReadFragment(Stream oStream)
    {
      if (oStream == null)
        return "";
      if (oStream.CanSeek)
        oStream.Position = 0;
      string sText = new StreamReader(oStream).ReadToEnd();
      int iStart = sText.IndexOf("<svg", StringComparison.Ordinal);
      return iStart < 0 ? "" : sText.Substring(iStart);
    }
  }
}
