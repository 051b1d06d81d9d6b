using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Text;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Writes a drill's animation as an animated SVG page (from the SVG template): the field as
  /// vectors, then one group per animation frame with the moving items placed by reference to
  /// their pictures and the frame's lines, each group shown in turn (SMIL, looping), then the
  /// labels and the marks. The intro holds the first frame and the outro the last one.
  /// </summary>
  public class ExportSVG : IExport
  {
    #region Variables

    private string sFile;
    private FieldData oData;
    private FieldInfo oInfo;
    private int iSpeed;
    private int iIntroFrames;
    private DrillConfig oConfig;
    private Point pointOffset;
    private Size sizeDisplay;

    private Stream streamTemplate;
    private Stream streamWaterMark;
    private Stream streamCreatedWith;
    private string sSVGLabels;

    private FieldLogicPlay oPlay;
    private StreamWriter oWriter;
    private string sTemplateEnd;
    private Dictionary<string, string> dictDefs = new Dictionary<string, string>();
    private StringBuilder sbDefs = new StringBuilder();
    private bool bFinished;

    #endregion

    #region Properties

    public Stream SVGTemplate
    {
      get { return streamTemplate; }
      set { streamTemplate = value; }
    }

    public Stream WaterMark
    {
      get { return streamWaterMark; }
      set { streamWaterMark = value; }
    }

    public Stream CreatedWithMark
    {
      get { return streamCreatedWith; }
      set { streamCreatedWith = value; }
    }

    public string SVGLabels
    {
      get { return sSVGLabels; }
      set { sSVGLabels = value; }
    }

    #endregion

    /// <summary>
    /// iSpeed is frames a second; pointOffset and sizeDisplay the shown part of the field.
    /// </summary>
    public ExportSVG(string sFile, FieldData oData, FieldInfo oInfo, int iSpeed, Point pointOffset, Size sizeDisplay, DrillConfig oConfig, float fIntroSeconds)
    {
      this.sFile = sFile;
      this.oData = oData;
      this.oInfo = oInfo;
      this.iSpeed = Math.Max(1, iSpeed);
      this.pointOffset = pointOffset;
      this.sizeDisplay = sizeDisplay;
      this.oConfig = oConfig;
      this.iIntroFrames = (int)Math.Round(this.iSpeed * fIntroSeconds);
    }

    /// <summary>
    /// Writes the next frame (the first call also the page head and the field); true once the
    /// last frame, the labels and the marks are written and the file is closed.
    /// </summary>
    public bool NextScreen()
    {
      if (bFinished)
        return true;
      if (oWriter == null)
      {
        Start();
        WriteFrame();
        return false;
      }
      if (!oPlay.NextScreen())
      {
        WriteFrame();
        return false;
      }
      Finish();
      return true;
    }

    #region Writing

    private static string F(float f)
    {
      return GdiTools.ToInvariant(f);
    }

    private int FirstFrames
    {
      get { return Math.Max(1, iIntroFrames); }
    }

    private int TotalFrames
    {
      get { return FirstFrames + oPlay.MaxFrame + iIntroFrames; }
    }

    private void Start()
    {
      oPlay = new FieldLogicPlay(oData, oInfo, null);
      oPlay.ShowOwners = true;
      oPlay.UpdateData();

      string sTemplate = streamTemplate == null ? null : new StreamReader(streamTemplate).ReadToEnd();
      if (string.IsNullOrEmpty(sTemplate) || sTemplate.IndexOf("%CONTENT%", StringComparison.Ordinal) < 0)
        sTemplate = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\" width=\"%WIDTH%\" height=\"%HEIGHT%\" viewBox=\"0 0 %WIDTH% %HEIGHT%\">\n<title>%TITLE%</title>\n%CONTENT%\n</svg>\n";
      // The place holders are filled from the svg element on (a comment before it may name them).
      int iSvg = Math.Max(0, sTemplate.IndexOf("<svg", StringComparison.Ordinal));
      sTemplate = sTemplate.Substring(0, iSvg) + sTemplate.Substring(iSvg).Replace("%WIDTH%", sizeDisplay.Width.ToString()).Replace("%HEIGHT%", sizeDisplay.Height.ToString())
        .Replace("%TITLE%", SecurityElement.Escape(oData.FieldHeader.Title ?? ""));
      int iContent = sTemplate.LastIndexOf("%CONTENT%", StringComparison.Ordinal);
      sTemplateEnd = sTemplate.Substring(iContent + "%CONTENT%".Length);

      oWriter = new StreamWriter(sFile, false, new UTF8Encoding(false));
      oWriter.Write(sTemplate.Substring(0, iContent));

      RenderFieldSVG oField = new RenderFieldSVG();
      oField.Init(oInfo, FieldGeo.PointToFieldPoint(pointOffset));
      oField.DisplaySize = FieldGeo.SizeToFieldSize(sizeDisplay);
      oField.Render();
      oWriter.WriteLine("<g id=\"field\">");
      oWriter.WriteLine(oField.FieldDC.WriteContent(false));
      oWriter.WriteLine("</g>");
    }

    /// <summary>
    /// The current frame: its lines (a picture shared by frames that look alike) and each
    /// moving item at its place and angle, shown for its share of the loop.
    /// </summary>
    private void WriteFrame()
    {
      int iFrame = oPlay.Frame;
      int iStart = iFrame == 0 ? 0 : FirstFrames + iFrame - 1;
      int iEnd = iFrame == 0 ? FirstFrames : FirstFrames + iFrame;
      if (iFrame >= oPlay.MaxFrame)
        iEnd = TotalFrames;
      bool bAlways = iStart == 0 && iEnd == TotalFrames;

      oWriter.Write("<g class=\"frame\" id=\"frame{0}\"{1}>", iFrame, bAlways ? "" : " visibility=\"hidden\"");
      if (!bAlways)
        oWriter.Write(Visibility(iStart, iEnd));
      oWriter.Write("<use xlink:href=\"#{0}\"/>", LinesDef());

      bool bPlaying = oConfig.IsPlaying;
      oConfig.IsPlaying = true;
      FieldData.ItemList oOwners = oPlay.Owners;
      for (int i = 0; i < oOwners.Count; i++)
      {
        FieldData.Item oItem = oOwners[i];
        if (!oData.Layers.IsVisible(oItem.ItemPoint.LayerId))
          continue;
        WriteOwner(oItem);
      }
      oConfig.IsPlaying = bPlaying;
      oWriter.WriteLine("</g>");
    }

    /// <summary>
    /// A looping discrete animation showing the group from frame iStart to iEnd.
    /// </summary>
    private string Visibility(int iStart, int iEnd)
    {
      float fTotal = TotalFrames;
      string sValues, sTimes;
      if (iStart == 0)
      {
        sValues = "visible;hidden";
        sTimes = "0;" + F(iEnd / fTotal);
      }
      else if (iEnd >= TotalFrames)
      {
        sValues = "hidden;visible";
        sTimes = "0;" + F(iStart / fTotal);
      }
      else
      {
        sValues = "hidden;visible;hidden";
        sTimes = "0;" + F(iStart / fTotal) + ";" + F(iEnd / fTotal);
      }
      return string.Format("<animate attributeName=\"visibility\" calcMode=\"discrete\" values=\"{0}\" keyTimes=\"{1}\" dur=\"{2}s\" repeatCount=\"indefinite\"/>",
        sValues, sTimes, F(fTotal / iSpeed));
    }

    private void WriteOwner(FieldData.Item oItem)
    {
      ImageInfo oImage = oData.Images.GetById(oItem.ImageId);
      FieldData.ItemBall oBall = oItem as FieldData.ItemBall;
      Image oPicture = null;
      string sKey = "img" + oItem.ImageId;
      bool bPass = oBall != null && oBall.PlayPassMode != enLinePassMode.Normal;
      if (oImage != null)
      {
        if (bPass)
        {
          oPicture = (Image)oImage.GetImageByIndex(oBall.PlayImageIndex, oBall.PlayPassMode);
          sKey += "_" + oBall.PlayPassMode + "_" + Math.Max(0, oBall.PlayImageIndex);
        }
        else
        {
          oPicture = (Image)oImage.GetImage();
        }
      }
      float x = oItem.X + pointOffset.X;
      float y = oItem.Y + pointOffset.Y;
      float fWidth = oItem.ItemPoint.PointW;
      float fHeight = oItem.ItemPoint.PointH;
      if (oPicture != null)
      {
        fWidth = oPicture.Width;
        fHeight = oPicture.Height;
      }
      if (oPicture == null)
      {
        oWriter.Write("<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\" fill=\"gray\"/>", F(x), F(y), F(Math.Max(fWidth, 8f) / 2));
      }
      else
      {
        sKey += "_" + F(fWidth) + "x" + F(fHeight);
        if (!dictDefs.ContainsKey(sKey))
        {
          string sId = "o" + dictDefs.Count;
          dictDefs[sKey] = sId;
          sbDefs.AppendFormat("<image id=\"{0}\" x=\"{1}\" y=\"{2}\" width=\"{3}\" height=\"{4}\" preserveAspectRatio=\"none\" xlink:href=\"data:image/png;base64,{5}\"/>\n",
            sId, F(-fWidth / 2), F(-fHeight / 2), F(fWidth), F(fHeight), Convert.ToBase64String(Png(oPicture)));
        }
        oWriter.Write("<use xlink:href=\"#{0}\" transform=\"translate({1} {2}) rotate({3})\"/>", dictDefs[sKey], F(x), F(y), F(oItem.Angle));
      }
      bool bLabel = (oItem.ItemType == enItemType.Player && oConfig.CanShowLabelPlayers) || (oItem.ItemType == enItemType.Ball && oConfig.CanShowLabelBalls);
      if (bLabel && !string.IsNullOrEmpty(oItem.Name))
        oWriter.Write("<text x=\"{0}\" y=\"{1}\" font-family=\"{2}\" font-size=\"{3}\" text-anchor=\"middle\" dominant-baseline=\"hanging\" fill=\"{4}\">{5}</text>",
          F(x), F(y + fHeight / 2 + 1), SecurityElement.Escape(oConfig.FontFace), F(oConfig.FontSize * oData.FieldHeader.Scale * 96f / 72f),
          PrintDrill.SvgColour(oConfig.FontColour), SecurityElement.Escape(oItem.Name));
    }

    /// <summary>
    /// The lines (and zones) of the current frame as a transparent picture, kept once per look.
    /// </summary>
    private string LinesDef()
    {
      byte[] aPng;
      using (Bitmap bmp = new Bitmap(Math.Max(1, sizeDisplay.Width), Math.Max(1, sizeDisplay.Height), PixelFormat.Format32bppArgb))
      {
        using (Graphics g = Graphics.FromImage(bmp))
        {
          g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
          g.TranslateTransform(pointOffset.X, pointOffset.Y);
          RenderObjectsGDI oRender = new RenderObjectsGDI();
          oRender.Config = oConfig;
          oRender.SetContext(g);
          bool bPlaying = oConfig.IsPlaying;
          int iAlpha = oConfig.Alpha;
          oConfig.IsPlaying = true;
          oConfig.Alpha = 50;
          oRender.RenderLines(oData, oPlay.Frame);
          oConfig.Alpha = 255;
          if (oConfig.CanShowZones)
            oRender.RenderZones();
          oConfig.IsPlaying = bPlaying;
          oConfig.Alpha = iAlpha;
        }
        aPng = Png(bmp);
      }
      string sPng = Convert.ToBase64String(aPng);
      string sId;
      if (!dictDefs.TryGetValue(sPng, out sId))
      {
        sId = "lines" + dictDefs.Count;
        dictDefs[sPng] = sId;
        sbDefs.AppendFormat("<image id=\"{0}\" x=\"0\" y=\"0\" width=\"{1}\" height=\"{2}\" xlink:href=\"data:image/png;base64,{3}\"/>\n",
          sId, sizeDisplay.Width, sizeDisplay.Height, sPng);
      }
      return sId;
    }

    private static byte[] Png(Image oImage)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        oImage.Save(ms, ImageFormat.Png);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// The pictures, the labels, the marks and the rest of the template; closes the file.
    /// </summary>
    private void Finish()
    {
      oWriter.Write("<defs>\n");
      oWriter.Write(sbDefs.ToString());
      oWriter.WriteLine("</defs>");
      if (!string.IsNullOrEmpty(sSVGLabels))
        oWriter.WriteLine(sSVGLabels);
      WriteMark(streamWaterMark, sizeDisplay.Width * 0.6f, true);
      WriteMark(streamCreatedWith, 0f, false);
      oWriter.Write(sTemplateEnd);
      oWriter.Close();
      bFinished = true;
    }

    /// <summary>
    /// A mark nested in the page: the watermark centred at fWidth, the created-with mark in
    /// the bottom right corner (at most a quarter of the width).
    /// </summary>
    private void WriteMark(Stream oMark, float fWidth, bool bCentre)
    {
      Svg.SvgDocument oDoc = SvgMarks.Open(oMark);
      if (oDoc == null)
        return;
      SizeF size = oDoc.GetDimensions();
      if (size.Width <= 0 || size.Height <= 0)
        return;
      if (!bCentre)
        fWidth = Math.Min(size.Width, sizeDisplay.Width / 4f);
      float fScale = fWidth / size.Width;
      float x = bCentre ? (sizeDisplay.Width - fWidth) / 2 : sizeDisplay.Width - fWidth - 2;
      float y = bCentre ? (sizeDisplay.Height - size.Height * fScale) / 2 : sizeDisplay.Height - size.Height * fScale - 2;
      oWriter.WriteLine("<g transform=\"translate({0} {1}) scale({2})\">{3}</g>", F(x), F(y), F(fScale), SvgMarks.ReadFragment(oMark));
    }

    #endregion
  }
}
