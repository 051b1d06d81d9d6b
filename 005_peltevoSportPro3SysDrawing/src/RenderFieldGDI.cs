using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Draws the field (its objects in their styles) into FieldBMP at the display size and the
  /// current scroll offset.
  /// </summary>
  public class RenderFieldGDI : RenderFieldBase
  {
    private Bitmap bmpField;

    /// <summary>
    /// The rendered field; a 1x1 bitmap until the first Render, never null.
    /// </summary>
    public Bitmap FieldBMP
    {
      get { return bmpField; }
    }

    public RenderFieldGDI()
    {
      bmpField = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
      m_pFieldOffset = new FieldPoint(0, 0);
      m_sizeDisplay = new FieldSize(1, 1);
    }

    public override bool Render()
    {
      if (oFieldInfo == null || m_sizeDisplay == null)
        return false;
      int iWidth = Math.Max(1, (int)Math.Ceiling(m_sizeDisplay.Width));
      int iHeight = Math.Max(1, (int)Math.Ceiling(m_sizeDisplay.Height));
      if (bmpField.Width != iWidth || bmpField.Height != iHeight)
      {
        Bitmap bmpOld = bmpField;
        bmpField = new Bitmap(iWidth, iHeight, PixelFormat.Format32bppArgb);
        bmpOld.Dispose();
      }
      using (Graphics g = Graphics.FromImage(bmpField))
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
        g.Clear(Color.White);
        if (m_pFieldOffset != null)
          g.TranslateTransform(m_pFieldOffset.X, m_pFieldOffset.Y);
        GdiTools.DrawField(g, oFieldInfo);
      }
      return true;
    }
  }
}
