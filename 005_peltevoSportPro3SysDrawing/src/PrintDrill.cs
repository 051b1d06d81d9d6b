using System;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// A drill's page or frame as a bitmap, its labels as SVG, and a drill as an image file.
  /// </summary>
  public class PrintDrill : PrintDrillSD
  {
    public PrintDrill()
      : base()
    {
    }

    /// <summary>
    /// The page picture (PageSize) with the field, the drill, the text block and the marks.
    /// </summary>
    public new Bitmap Render()
    {
      return RenderBitmap();
    }

    /// <summary>
    /// One animation frame: the field when bShowBG (else transparent), the moving items and
    /// the lines of the play's current frame when bShowPlay.
    /// </summary>
    public new Bitmap RenderPlay(FieldLogicPlay oFieldLogicPlay, bool bShowBG, bool bShowPlay)
    {
      return RenderPlayBitmap(oFieldLogicPlay, bShowBG, bShowPlay);
    }

    /// <summary>
    /// The drill's text labels as an SVG document the size of the shown area (FieldDisplay at
    /// the field scale), for the animation exports.
    /// </summary>
    public string RenderLabelsSVG()
    {
      Size sizeOutput = OutputSize();
      RectangleF rectField = FieldArea(sizeOutput);
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\" width=\"{0}\" height=\"{1}\">",
        GdiTools.ToInvariant(rectField.Width), GdiTools.ToInvariant(rectField.Height));
      if (this.Data != null && this.Config.CanShowLabelItems)
      {
        using (Bitmap bmp = new Bitmap(1, 1))
        using (Graphics g = Graphics.FromImage(bmp))
        {
          float fDrillScale = this.Data.FieldHeader.Scale > 0 ? this.Data.FieldHeader.Scale : 1f;
          FieldData.ItemList oLabels = this.Data.Items.GetItemsByType(enItemType.Label);
          for (int i = 0; i < oLabels.Count; i++)
          {
            FieldData.ItemLabel oLabel = oLabels[i] as FieldData.ItemLabel;
            if (oLabel == null || string.IsNullOrEmpty(oLabel.Name) || !this.Data.Layers.IsVisible(oLabel.ItemPoint.LayerId))
              continue;
            float fSize = oLabel.FontSize * fDrillScale * this.fFieldScale;
            string sFont = string.IsNullOrEmpty(oLabel.FontFace) ? "Arial" : oLabel.FontFace;
            float x = (oLabel.ItemPoint.PointX + this.FieldOffset.X) * this.fFieldScale;
            float y = (oLabel.ItemPoint.PointY + this.FieldOffset.Y) * this.fFieldScale;
            SizeF size;
            using (Font oFont = GdiTools.CreateFont(sFont, fSize, FontStyle.Regular))
              size = g.MeasureString(oLabel.Name, oFont);
            if (oLabel.ShowBackColour)
              sb.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" fill=\"{4}\" fill-opacity=\"{5}\"/>",
                GdiTools.ToInvariant(x - size.Width / 2), GdiTools.ToInvariant(y - size.Height / 2), GdiTools.ToInvariant(size.Width), GdiTools.ToInvariant(size.Height),
                SvgColour(oLabel.BackColour), GdiTools.ToInvariant(oLabel.Alpha / 255f));
            sb.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-family=\"{2}\" font-size=\"{3}\" text-anchor=\"middle\" dominant-baseline=\"central\" fill=\"{4}\" fill-opacity=\"{5}\">{6}</text>",
              GdiTools.ToInvariant(x), GdiTools.ToInvariant(y), SecurityElement.Escape(sFont), GdiTools.ToInvariant(fSize * 96f / 72f),
              SvgColour(oLabel.ForeColour), GdiTools.ToInvariant(oLabel.Alpha / 255f), SecurityElement.Escape(oLabel.Name));
          }
        }
      }
      sb.Append("</svg>");
      return sb.ToString();
    }

    internal static string SvgColour(int iColour)
    {
      return "#" + (iColour & 0xFFFFFF).ToString("X6");
    }

    /// <summary>
    /// The drill scaled by fScale as a picture of its saved section (or of its used area when it
    /// has none), with the given marks. bShowText adds the title, objective and comments.
    /// Null when the drill cannot be drawn.
    /// </summary>
    public static Image GetImage(SportDocDrill oDoc, bool bShowText, float fScale, Stream oWaterMark, Stream oCreatedWith)
    {
      try
      {
        PrintDrill oPrint = new PrintDrill();
        oPrint.Config = oDoc.Data.FieldHeader.Config.Copy();
        oPrint.Config.IsPlaying = false;
        oPrint.ShowText = bShowText;
        oPrint.ShowMargins = false;
        oPrint.PageScale = 1f;
        oPrint.Data = oDoc.Data.Copy();
        oPrint.Field = oDoc.FieldInfo.Copy();
        oPrint.Data.Scale(fScale, oDoc.FieldInfo.PixelScale * oPrint.Config.ImageScale);
        oPrint.Field.ScaleField(fScale);
        FieldData.Header oHeader = oDoc.Data.FieldHeader;
        if (oHeader.SectionWidth > 0 && oHeader.SectionHeight > 0)
          oPrint.SetFieldSelection(new FieldRectangle(oHeader.SectionLeft, oHeader.SectionTop, oHeader.SectionWidth, oHeader.SectionHeight));
        else
          oPrint.AutoPrintArea();
        oPrint.PageSize = oPrint.FieldDisplay;
        oPrint.FieldPos = new FieldPoint(0, 0);
        oPrint.WaterMark = oWaterMark;
        oPrint.CreatedWith = oCreatedWith;
        return oPrint.Render();
      }
      catch (Exception ex)
      {
        Logging.ProcessExpetion(ex);
        return null;
      }
    }
  }
}
