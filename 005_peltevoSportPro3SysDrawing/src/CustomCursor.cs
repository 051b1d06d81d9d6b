using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Builds a mouse cursor from a bitmap, with the hot spot where the caller wants it.
  /// </summary>
  public static class CustomCursor
  {
    /// <summary>
    /// The bitmap written as a cursor file (32 bits a pixel, mask from its transparency) and
    /// read back as a cursor.
    /// </summary>
    public static Cursor CreateCursor(Bitmap bmp, int xHotSpot, int yHotSpot)
    {
      int iWidth = Math.Min(bmp.Width, 255);
      int iHeight = Math.Min(bmp.Height, 255);
      int iMaskRow = ((iWidth + 31) / 32) * 4;
      MemoryStream ms = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(ms);
      // Header: reserved, type 2 (cursor), one image.
      bw.Write((short)0);
      bw.Write((short)2);
      bw.Write((short)1);
      // Directory entry: size, no palette, hot spot, image bytes and offset.
      bw.Write((byte)iWidth);
      bw.Write((byte)iHeight);
      bw.Write((byte)0);
      bw.Write((byte)0);
      bw.Write((short)xHotSpot);
      bw.Write((short)yHotSpot);
      bw.Write(40 + iWidth * iHeight * 4 + iMaskRow * iHeight);
      bw.Write(22);
      // Bitmap header: the height counts the colour and the mask rows.
      bw.Write(40);
      bw.Write(iWidth);
      bw.Write(iHeight * 2);
      bw.Write((short)1);
      bw.Write((short)32);
      for (int i = 0; i < 6; i++)
        bw.Write(0);
      for (int y = iHeight - 1; y >= 0; y--)
      {
        for (int x = 0; x < iWidth; x++)
        {
          Color c = bmp.GetPixel(x, y);
          bw.Write(new byte[] { c.B, c.G, c.R, c.A });
        }
      }
      for (int y = iHeight - 1; y >= 0; y--)
      {
        byte[] aRow = new byte[iMaskRow];
        for (int x = 0; x < iWidth; x++)
        {
          if (bmp.GetPixel(x, y).A < 128)
            aRow[x / 8] |= (byte)(0x80 >> (x % 8));
        }
        bw.Write(aRow);
      }
      ms.Position = 0;
      return new Cursor(ms);
    }
  }
}
