/*
 * Turns a drill's page and its animation frames into 32-bit ARGB bitmaps with System.Drawing,
 * working with the base class's page state (PageSize, FieldDisplay, FieldPos, FieldOffset,
 * fFieldScale, PageMargins). Both render paths size the bitmap by OutputSize, find the field
 * rectangle with FieldArea, and install the field transform before drawing field pixels. A still
 * page also gets the drill data, then its text block and marks in page coordinates; a play frame
 * draws only the background field and the animation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Renders a drill's page (field, drill, text block and marks) and its animation frames into
  /// bitmaps with System.Drawing.
  /// </summary>
  public class PrintDrillSD : PrintDrillBase
  {
    public PrintDrillSD()
      : base()
    {
    }

    public override object Render()
    {
      return RenderBitmap();
    }

    public override object RenderPlay(FieldLogicPlay oFieldLogicPlay, bool bShowBG, bool bShowPlay)
    {
      return RenderPlayBitmap(oFieldLogicPlay, bShowBG, bShowPlay);
    }

    #region Rendering

    /// <summary>
    /// The picture size: PageSize, else FieldDisplay, else the field's size.
    /// </summary>
    protected Size OutputSize()
    {
      // The size falls back in order: PageSize, then FieldDisplay, then the field's own size; a
      // width or height under 1 counts as unset.
      FieldSize size = this.PageSize;
      if (size == null || size.Width < 1 || size.Height < 1)
        size = this.FieldDisplay;
      if ((size == null || size.Width < 1 || size.Height < 1) && this.Field != null)
        size = this.Field.FieldSize;
      // Rounded and kept at least 1 pixel each way, since a Bitmap cannot be zero-sized.
      return new Size(Math.Max(1, (int)Math.Round(size.Width)), Math.Max(1, (int)Math.Round(size.Height)));
    }

    /// <summary>
    /// The field's place on the picture: FieldPos, FieldDisplay at the field scale.
    /// </summary>
    protected RectangleF FieldArea(Size sizeOutput)
    {
      float fWidth = this.FieldDisplay.Width;
      float fHeight = this.FieldDisplay.Height;
      // With no display size, the field fills the output picture: for example, an 800x600 output
      // at scale 2 gives 400x300 field units, which scale back to 800x600.
      if (fWidth < 1 || fHeight < 1)
      {
        fWidth = sizeOutput.Width / this.fFieldScale;
        fHeight = sizeOutput.Height / this.fFieldScale;
      }
      return new RectangleF(this.FieldPos.X, this.FieldPos.Y, fWidth * this.fFieldScale, fHeight * this.fFieldScale);
    }

    protected static Graphics CreateGraphics(Bitmap bmp)
    {
      Graphics g = Graphics.FromImage(bmp);
      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.InterpolationMode = InterpolationMode.HighQualityBicubic;
      g.TextRenderingHint = TextRenderingHint.AntiAlias;
      return g;
    }

    /// <summary>
    /// Clips to the field area and maps field pixels onto it (position, scale, offset).
    /// </summary>
    protected void SetFieldTransform(Graphics g, RectangleF rectField)
    {
      // The clip is set before the transforms, so it stays in page coordinates.
      g.SetClip(rectField);
      g.TranslateTransform(this.FieldPos.X, this.FieldPos.Y);
      g.ScaleTransform(this.fFieldScale, this.fFieldScale);
      // The offset is applied after the scale, so it is in field units and is multiplied by
      // fFieldScale on the page.
      g.TranslateTransform(this.FieldOffset.X, this.FieldOffset.Y);
    }

    protected RenderObjectsGDI CreateRenderer(Graphics g)
    {
      RenderObjectsGDI oRender = new RenderObjectsGDI();
      oRender.Config = this.Config;
      oRender.SetContext(g);
      return oRender;
    }

    protected Bitmap RenderBitmap()
    {
      Size sizeOutput = OutputSize();
      Bitmap bmp = new Bitmap(sizeOutput.Width, sizeOutput.Height, PixelFormat.Format32bppArgb);
      using (Graphics g = CreateGraphics(bmp))
      {
        // ColourBG is widened to alpha 255, so the page background is always opaque whatever its
        // top byte holds.
        g.Clear(Color.FromArgb(255, Color.FromArgb(this.ColourBG)));
        if (this.ShowMargins)
          using (Pen oPen = new Pen(Color.Silver))
          {
            oPen.DashStyle = DashStyle.Dot;
            g.DrawRectangle(oPen, this.PageMargins.X, this.PageMargins.Y, this.PageMargins.Width, this.PageMargins.Height);
          }
        // The field area is needed both for the clip inside the saved state and, after Restore,
        // for placing the marks.
        RectangleF rectField = FieldArea(sizeOutput);
        // Save and Restore keep the clip and field transform from reaching the text block and
        // marks, which are drawn in page units.
        GraphicsState oState = g.Save();
        SetFieldTransform(g, rectField);
        if (this.Field != null)
          GdiTools.DrawField(g, this.Field);
        if (this.Data != null)
        {
          // The renderer reads the printing flag from the shared Config, so the flag is set from
          // this page only for this call and then put back.
          bool bPrinting = this.Config.IsPrinting;
          this.Config.IsPrinting = this.IsPrinting;
          CreateRenderer(g).Render(this.Data);
          this.Config.IsPrinting = bPrinting;
        }
        g.Restore(oState);
        if (this.ShowText && this.Data != null)
          DrawTextBlock(g, sizeOutput);
        SvgMarks.Draw(g, rectField, this.WaterMark, this.CreatedWith);
      }
      return bmp;
    }

    protected Bitmap RenderPlayBitmap(FieldLogicPlay oFieldLogicPlay, bool bShowBG, bool bShowPlay)
    {
      Size sizeOutput = OutputSize();
      Bitmap bmp = new Bitmap(sizeOutput.Width, sizeOutput.Height, PixelFormat.Format32bppArgb);
      using (Graphics g = CreateGraphics(bmp))
      {
        RectangleF rectField = FieldArea(sizeOutput);
        // Without the background the bitmap is never cleared, so only the animation is drawn on
        // it.
        if (bShowBG)
          g.Clear(Color.FromArgb(255, Color.FromArgb(this.ColourBG)));
        SetFieldTransform(g, rectField);
        if (bShowBG && this.Field != null)
          GdiTools.DrawField(g, this.Field);
        if (bShowPlay && oFieldLogicPlay != null)
          oFieldLogicPlay.OnPaint(CreateRenderer(g));
      }
      return bmp;
    }

    /// <summary>
    /// Title, objective and comments in the text part of the page (TextPagePos by the drill's
    /// page layout).
    /// </summary>
    protected void DrawTextBlock(Graphics g, Size sizeOutput)
    {
      FieldPoint pointOrigin = new FieldPoint(0, 0);
      FieldSize sizeArea = new FieldSize(sizeOutput.Width, sizeOutput.Height);
      // The text is placed inside the margin rectangle when one is set, else over the whole
      // picture.
      if (this.PageMargins.Width > 0 && this.PageMargins.Height > 0)
      {
        pointOrigin = new FieldPoint(this.PageMargins.X, this.PageMargins.Y);
        sizeArea = new FieldSize(this.PageMargins.Width, this.PageMargins.Height);
      }
      FieldRectangle rectText = this.TextPagePos(this.Data.FieldHeader.VertPos, this.Data.FieldHeader.HorizPos, pointOrigin, sizeArea);
      if (rectText.Width <= 0 || rectText.Height <= 0)
        return;
      // Font sizes follow PageScale; a scale of 0 or less is taken as 1.
      float fScale = this.PageScale > 0 ? this.PageScale : 1f;
      RectangleF rect = new RectangleF(rectText.X, rectText.Y, rectText.Width, rectText.Height);
      using (Font oTitle = GdiTools.CreateFont("Arial", 24 * fScale, FontStyle.Bold))
      using (Font oText = GdiTools.CreateFont("Arial", 14 * fScale, FontStyle.Regular))
      {
        string[] asParts = { this.Data.FieldHeader.Title, this.Data.FieldHeader.Objective, this.Data.FieldHeader.Comments };
        // Parts are stacked top down; each drawn part moves the rectangle down by its measured
        // height plus half a body-font line, and drawing stops once no height is left. Empty parts
        // add no space.
        for (int i = 0; i < asParts.Length && rect.Height > 0; i++)
        {
          if (string.IsNullOrEmpty(asParts[i]))
            continue;
          Font oFont = i == 0 ? oTitle : oText;
          SizeF size = g.MeasureString(asParts[i], oFont, (int)Math.Max(1, rect.Width));
          g.DrawString(asParts[i], oFont, Brushes.Black, rect);
          rect.Y += size.Height + oText.Height / 2;
          rect.Height -= size.Height + oText.Height / 2;
        }
      }
    }

    #endregion
  }
}
