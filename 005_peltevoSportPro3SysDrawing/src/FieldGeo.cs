using System;
using System.Drawing;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Conversions between the System.Drawing geometry and the field geometry of the data library.
  /// </summary>
  public static class FieldGeo
  {
    public static FieldPoint PointToFieldPoint(Point p)
    {
      return new FieldPoint((float)p.X, (float)p.Y);
    }

    /// <summary>
    /// Rounds like FieldPoint.Xi/Yi; a new Point each call.
    /// </summary>
    public static Point FieldPointToPoint(FieldPoint p)
    {
      return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
    }

    public static Size FieldSizeToSize(FieldSize s)
    {
      return new Size((int)Math.Round(s.Width), (int)Math.Round(s.Height));
    }

    public static FieldSize SizeToFieldSize(Size s)
    {
      return new FieldSize((float)s.Width, (float)s.Height);
    }

    public static FieldSize SizeToFieldSize(SizeF s)
    {
      return new FieldSize(s.Width, s.Height);
    }

    public static RectangleF FieldRectToRectF(FieldRectangle r)
    {
      return new RectangleF(r.X, r.Y, r.Width, r.Height);
    }

    public static FieldRectangle RectToFieldRect(RectangleF r)
    {
      return new FieldRectangle(r.X, r.Y, r.Width, r.Height);
    }
  }
}
