using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Builds a mouse cursor from a bitmap, with the hot spot where the caller wants it.
  /// </summary>
  public static class CustomCursor
  {
    [StructLayout(LayoutKind.Sequential)]
    private struct IconInfo
    {
      public bool fIcon;
      public int xHotspot;
      public int yHotspot;
      public IntPtr hbmMask;
      public IntPtr hbmColor;
    }

    [DllImport("user32.dll")]
    private static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

    [DllImport("user32.dll")]
    private static extern IntPtr CreateIconIndirect(ref IconInfo icon);

    public static Cursor CreateCursor(Bitmap bmp, int xHotSpot, int yHotSpot)
    {
      IntPtr hIcon = bmp.GetHicon();
      try
      {
        IconInfo oInfo = new IconInfo();
        GetIconInfo(hIcon, ref oInfo);
        oInfo.xHotspot = xHotSpot;
        oInfo.yHotspot = yHotSpot;
        oInfo.fIcon = false;
        return new Cursor(CreateIconIndirect(ref oInfo));
      }
      catch (Exception)
      {
        // No user32 (Mono on Linux): the cursor keeps the bitmap, and the hot spot is its
        // top-left corner.
        return new Cursor(hIcon);
      }
    }
  }
}
