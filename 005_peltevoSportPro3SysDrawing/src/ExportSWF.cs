using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Writes a drill's animation as a Flash movie (.swf, uncompressed): every frame is rendered
  /// to a bitmap and shown as a JPEG-filled rectangle. The intro holds the first frame and the
  /// outro the last one for the given seconds.
  /// </summary>
  public class ExportSWF : IExport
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

    private Stream streamWaterMark;
    private Stream streamCreatedWith;
    private string sSVGLabels;

    private FieldLogicPlay oPlay;
    private PrintDrill oPrint;
    private Bitmap bmpOverlay;
    private SwfWriter oWriter;
    private bool bFinished;

    #endregion

    #region Properties

    public FieldData Data
    {
      get { return oData; }
      set { oData = value; }
    }

    public FieldInfo Info
    {
      get { return oInfo; }
      set { oInfo = value; }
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

    public ExportSWF()
    {
    }

    /// <summary>
    /// iSpeed is the frame rate; pointOffset and sizeDisplay the shown part of the field.
    /// </summary>
    public ExportSWF(string sFile, FieldData oData, FieldInfo oInfo, int iSpeed, Point pointOffset, Size sizeDisplay, DrillConfig oConfig, float fIntroSeconds)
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
    /// Exports Data on Info (whole field, 10 frames a second, no intro) to "test.swf".
    /// </summary>
    public void TestSWF()
    {
      ExportSWF oTest = new ExportSWF("test.swf", oData, oInfo, 10, new Point(0, 0), FieldGeo.FieldSizeToSize(oInfo.FieldSize), new DrillConfig(), 0f);
      while (!oTest.NextScreen())
      {
      }
    }

    /// <summary>
    /// Writes the next frame (the first call also the header and the intro); true once the
    /// last frame and the outro are written and the file is closed.
    /// </summary>
    public bool NextScreen()
    {
      if (bFinished)
        return true;
      if (oWriter == null)
      {
        Start();
        return false;
      }
      if (!oPlay.NextScreen())
      {
        WriteFrame();
        return false;
      }
      for (int i = 0; i < iIntroFrames; i++)
        oWriter.ShowFrame();
      oWriter.Close();
      if (bmpOverlay != null)
        bmpOverlay.Dispose();
      bFinished = true;
      return true;
    }

    private void Start()
    {
      oPlay = new FieldLogicPlay(oData, oInfo, null);
      oPlay.ShowOwners = true;
      oPlay.UpdateData();

      oPrint = new PrintDrill();
      oPrint.Config = oConfig;
      oPrint.Data = oData;
      oPrint.Field = oInfo;
      oPrint.ShowText = false;
      oPrint.PageScale = 1f;
      oPrint.FieldPos = new FieldPoint(0, 0);
      oPrint.FieldOffset = FieldGeo.PointToFieldPoint(pointOffset);
      oPrint.FieldDisplay = FieldGeo.SizeToFieldSize(sizeDisplay);
      oPrint.PageSize = FieldGeo.SizeToFieldSize(sizeDisplay);

      bmpOverlay = CreateOverlay(sizeDisplay, sSVGLabels, streamWaterMark, streamCreatedWith);

      oWriter = new SwfWriter(sFile, sizeDisplay.Width, sizeDisplay.Height, iSpeed, Color.FromArgb(oPrint.ColourBG));
      WriteFrame();
      for (int i = 1; i < iIntroFrames; i++)
        oWriter.ShowFrame();
    }

    private void WriteFrame()
    {
      using (Bitmap bmpFrame = oPrint.RenderPlay(oPlay, true, true))
      {
        if (bmpOverlay != null)
          using (Graphics g = Graphics.FromImage(bmpFrame))
            g.DrawImageUnscaled(bmpOverlay, 0, 0);
        oWriter.WriteBitmapFrame(bmpFrame);
      }
    }

    /// <summary>
    /// The labels and the marks on a transparent picture, drawn over every frame.
    /// </summary>
    internal static Bitmap CreateOverlay(Size sizeDisplay, string sLabels, Stream oWaterMark, Stream oCreatedWith)
    {
      Bitmap bmp = new Bitmap(Math.Max(1, sizeDisplay.Width), Math.Max(1, sizeDisplay.Height), PixelFormat.Format32bppArgb);
      using (Graphics g = Graphics.FromImage(bmp))
      {
        if (!string.IsNullOrEmpty(sLabels))
        {
          Svg.SvgDocument oLabels = Svg.SvgDocument.FromSvg<Svg.SvgDocument>(sLabels);
          if (oLabels.Children.Count > 0)
            oLabels.Draw(g);
        }
        SvgMarks.Draw(g, new RectangleF(0, 0, bmp.Width, bmp.Height), oWaterMark, oCreatedWith);
      }
      return bmp;
    }
  }

  /// <summary>
  /// A plain SWF (version 8, uncompressed) writer: header, background colour, one
  /// DefineBitsJPEG2 + DefineShape + PlaceObject2 per picture frame, ShowFrame, End.
  /// </summary>
  internal class SwfWriter
  {
    private const int iDepth = 1;

    private FileStream oStream;
    private int iWidthTwips;
    private int iHeightTwips;
    private int iFrameCountPos;
    private int iFrames;
    private int iNextId = 1;
    private bool bPlaced;

    public SwfWriter(string sFile, int iWidth, int iHeight, int iFrameRate, Color colBackground)
    {
      iWidthTwips = iWidth * 20;
      iHeightTwips = iHeight * 20;
      oStream = new FileStream(sFile, FileMode.Create, FileAccess.Write);
      BitWriter oHeader = new BitWriter();
      oHeader.Bytes(new byte[] { (byte)'F', (byte)'W', (byte)'S', 8 });
      oHeader.UI32(0);
      oHeader.Rect(0, iWidthTwips, 0, iHeightTwips);
      oHeader.UI16(iFrameRate << 8);
      iFrameCountPos = oHeader.Length;
      oHeader.UI16(0);
      Write(oHeader);
      Tag(69, new byte[] { 0, 0, 0, 0 });
      Tag(9, new byte[] { colBackground.R, colBackground.G, colBackground.B });
    }

    public void WriteBitmapFrame(Bitmap bmp)
    {
      int iBitmapId = iNextId++;
      int iShapeId = iNextId++;

      BitWriter oBits = new BitWriter();
      oBits.UI16(iBitmapId);
      using (MemoryStream ms = new MemoryStream())
      {
        bmp.Save(ms, ImageFormat.Jpeg);
        oBits.Bytes(ms.ToArray());
      }
      Tag(21, oBits.ToArray());

      BitWriter oShape = new BitWriter();
      oShape.UI16(iShapeId);
      oShape.Rect(0, iWidthTwips, 0, iHeightTwips);
      oShape.UI8(1);
      oShape.UI8(0x41);
      oShape.UI16(iBitmapId);
      // Bitmap matrix: a bitmap pixel is one twip unless scaled by 20.
      oShape.UB(1, 1);
      oShape.UB(5, 23);
      oShape.SB(23, 20 << 16);
      oShape.SB(23, 20 << 16);
      oShape.UB(1, 0);
      oShape.UB(5, 0);
      oShape.Align();
      oShape.UI8(0);
      oShape.UB(4, 1);
      oShape.UB(4, 0);
      // Move to 0,0 with fill style 1 on the right of the edges.
      oShape.UB(6, 0x05);
      oShape.UB(5, 1);
      oShape.SB(1, 0);
      oShape.SB(1, 0);
      oShape.UB(1, 1);
      Edge(oShape, iWidthTwips, false);
      Edge(oShape, iHeightTwips, true);
      Edge(oShape, -iWidthTwips, false);
      Edge(oShape, -iHeightTwips, true);
      oShape.UB(6, 0);
      oShape.Align();
      Tag(2, oShape.ToArray());

      if (bPlaced)
        Tag(28, new byte[] { (byte)iDepth, 0 });
      BitWriter oPlace = new BitWriter();
      oPlace.UI8(0x02);
      oPlace.UI16(iDepth);
      oPlace.UI16(iShapeId);
      Tag(26, oPlace.ToArray());
      bPlaced = true;
      ShowFrame();
    }

    /// <summary>
    /// A straight horizontal or vertical edge record.
    /// </summary>
    private static void Edge(BitWriter oBits, int iDelta, bool bVertical)
    {
      int iBits = Math.Max(2, BitWriter.SignedBits(iDelta));
      oBits.UB(1, 1);
      oBits.UB(1, 1);
      oBits.UB(4, iBits - 2);
      oBits.UB(1, 0);
      oBits.UB(1, bVertical ? 1 : 0);
      oBits.SB(iBits, iDelta);
    }

    public void ShowFrame()
    {
      Tag(1, new byte[0]);
      iFrames++;
    }

    /// <summary>
    /// Ends the movie, puts the file length and the frame count in the header and closes it.
    /// </summary>
    public void Close()
    {
      Tag(0, new byte[0]);
      long lLength = oStream.Length;
      oStream.Position = 4;
      oStream.Write(BitConverter.GetBytes((uint)lLength), 0, 4);
      oStream.Position = iFrameCountPos;
      oStream.Write(new byte[] { (byte)(iFrames & 0xFF), (byte)(iFrames >> 8) }, 0, 2);
      oStream.Close();
    }

    private void Tag(int iCode, byte[] aData)
    {
      BitWriter oTag = new BitWriter();
      if (aData.Length < 63 && iCode != 21)
      {
        oTag.UI16((iCode << 6) | aData.Length);
      }
      else
      {
        oTag.UI16((iCode << 6) | 0x3F);
        oTag.UI32((uint)aData.Length);
      }
      oTag.Bytes(aData);
      Write(oTag);
    }

    private void Write(BitWriter oBits)
    {
      byte[] aData = oBits.ToArray();
      oStream.Write(aData, 0, aData.Length);
    }
  }

  /// <summary>
  /// Little-endian bytes and SWF bit fields (most significant bit first).
  /// </summary>
  internal class BitWriter
  {
    private MemoryStream ms = new MemoryStream();
    private int iBitBuffer;
    private int iBitCount;

    public int Length
    {
      get { return (int)ms.Length; }
    }

    public void UI8(int i)
    {
      Align();
      ms.WriteByte((byte)i);
    }

    public void UI16(int i)
    {
      UI8(i & 0xFF);
      UI8((i >> 8) & 0xFF);
    }

    public void UI32(uint i)
    {
      UI16((int)(i & 0xFFFF));
      UI16((int)(i >> 16));
    }

    public void Bytes(byte[] a)
    {
      Align();
      ms.Write(a, 0, a.Length);
    }

    public void UB(int iBits, int iValue)
    {
      for (int i = iBits - 1; i >= 0; i--)
      {
        iBitBuffer = (iBitBuffer << 1) | ((iValue >> i) & 1);
        iBitCount++;
        if (iBitCount == 8)
        {
          ms.WriteByte((byte)iBitBuffer);
          iBitBuffer = 0;
          iBitCount = 0;
        }
      }
    }

    public void SB(int iBits, int iValue)
    {
      UB(iBits, iValue);
    }

    public void Align()
    {
      if (iBitCount > 0)
        UB(8 - iBitCount, 0);
    }

    public void Rect(int iXMin, int iXMax, int iYMin, int iYMax)
    {
      int iBits = Math.Max(Math.Max(SignedBits(iXMin), SignedBits(iXMax)), Math.Max(SignedBits(iYMin), SignedBits(iYMax)));
      UB(5, iBits);
      SB(iBits, iXMin);
      SB(iBits, iXMax);
      SB(iBits, iYMin);
      SB(iBits, iYMax);
      Align();
    }

    /// <summary>
    /// Bits needed for a signed value (sign bit included).
    /// </summary>
    public static int SignedBits(int iValue)
    {
      int iBits = 1;
      while (iValue >= (1 << (iBits - 1)) || iValue < -(1 << (iBits - 1)))
        iBits++;
      return iBits;
    }

    public byte[] ToArray()
    {
      Align();
      return ms.ToArray();
    }
  }
}
