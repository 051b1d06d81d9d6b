namespace peltevo.SportPro3.Data
{
    public abstract class ImageLoaderBase
    {
        // Loads an image from the file system
        public abstract ImageInfo LoadImage(string sPath, ImageInfo oImgInfo);

        // Load an image from a byte array
        public abstract ImageInfo LoadImageBytes(byte[] aData);
    }
}
