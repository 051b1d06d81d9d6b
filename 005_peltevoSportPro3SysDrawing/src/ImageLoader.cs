using System;
using System.Drawing;
using System.IO;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Loads the pictures of the sport data, toolboxes and drills as System.Drawing images.
  /// </summary>
  public class ImageLoader : ImageLoaderBase
  {
    public ImageLoader()
    {
    }

    /// <summary>
    /// Returns an ImageInfoImageFile with all of oImgInfo's data and its main and toolbox
    /// pictures loaded from sPath. A missing or empty file leaves that picture out (vector
    /// zones, lines and labels have none).
    /// </summary>
    public override ImageInfo LoadImage(string sPath, ImageInfo oImgInfo)
    {
      ImageInfoImageFile oImage = new ImageInfoImageFile();
      oImage.CopyInfo(oImgInfo);
      oImage.MainImage = LoadFile(sPath, oImgInfo.MainFile);
      oImage.ToolboxImage = LoadFile(sPath, oImgInfo.ToolboxFile);
      return oImage;
    }

    /// <summary>
    /// A user picture stored in a drill (zone with ImageId -1); the bytes are kept for saving.
    /// </summary>
    public override ImageInfo LoadImageBytes(byte[] aData)
    {
      ImageInfoImageFile oImage = new ImageInfoImageFile();
      oImage.Id = -1;
      oImage.Title = "Image";
      oImage.ItemType = enItemType.Zone;
      oImage.ImageType = enImageType.ImageFile;
      oImage.MainImage = LoadImageFromStream(new MemoryStream(aData));
      oImage.ImageData = aData;
      return oImage;
    }

    /// <summary>
    /// Reads a picture file into memory, so the file is not kept locked.
    /// </summary>
    public static Image LoadImageFromFile(string sFile)
    {
      return LoadImageFromStream(new MemoryStream(File.ReadAllBytes(sFile)));
    }

    private static Image LoadImageFromStream(Stream oStream)
    {
      using (Image oImage = Image.FromStream(oStream))
      {
        return new Bitmap(oImage);
      }
    }

    private static Image LoadFile(string sPath, string sFile)
    {
      if (string.IsNullOrEmpty(sFile))
        return null;
      string sFull = Path.Combine(sPath, sFile);
      if (!File.Exists(sFull))
        return null;
      try
      {
        return LoadImageFromFile(sFull);
      }
      catch (Exception ex)
      {
        Logging.ProcessExpetion(ex);
        return null;
      }
    }
  }
}
