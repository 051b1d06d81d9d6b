/*
 * Holds the description of one field image: its id, title, item type, source files, ball points,
 * z-order and the pixel scale used when it is drawn. Its rendering hooks return empty defaults
 * until a derived class overrides them. ImageInfoList stores these objects, clones them through
 * Copy for the toolbox and scales them through Scale. The field view recomputes PixelScale from
 * the field and render settings before each drag and drop. Dispose follows the standard pattern,
 * so subclasses put their clean-up in Dispose(bool).
 */
namespace peltevo.SportPro3.Data
{
    public class ImageInfo : System.IDisposable
    {
        #region Properties
        private int iId;
        private string sTitle;
        private enItemType iItemType;
        private enImageType iImageType;
        private string sMainFile;
        private string sToolboxFile;
        private float fPixelScale;
        private int iZOrder;
        private FieldPoint pointBallLeft;
        private FieldPoint pointBallMiddle;
        private FieldPoint pointBallRight;
        private bool bDrawStick;
        private enZoneType iZoneType;
        private int iReplacedId;

        public enZoneType ZoneType
        {
            get { return iZoneType; }
            set { iZoneType = value; }
        }
        public int ReplacedId
        {
            get { return iReplacedId; }
            set { iReplacedId = value; }
        }

        #endregion

        public ImageInfo()
        {
            // Start at -1 so ImageInfoList.Scale leaves this image unscaled until it is given a
            // pixel size or a real scale is assigned.
            PixelScale = -1;
            DrawStick = false;
            ReplacedId = -1;
            // Ball points start at (0,0) so Copy and other callers can read X and Y without a null
            // check.
            BallLeft = new FieldPoint(0,0);
            BallMiddle = new FieldPoint(0,0);
            BallRight = new FieldPoint(0,0);
        }

        /// <summary>
        /// Copies each field into a new object, and rebuilds the ball points from X and Y.
        /// CurrentScale is not carried over, so the copy starts at 0 until it is set.
        /// </summary>
        public virtual ImageInfo Copy()
        {
            ImageInfo item = new ImageInfo();
            item.Id = this.Id;
            item.Title = this.Title;
            item.ItemType = this.ItemType;
            item.ImageType = this.ImageType;
            item.MainFile = this.MainFile;
            item.ToolboxFile = this.ToolboxFile;
            item.PixelScale = this.PixelScale;
            item.ZOrder = this.ZOrder;
            item.BallLeft = new FieldPoint(this.BallLeft.X, this.BallLeft.Y);
            item.BallMiddle = new FieldPoint(this.BallMiddle.X, this.BallMiddle.Y);
            item.BallRight = new FieldPoint(this.BallRight.X, this.BallRight.Y);
            item.DrawStick = this.DrawStick;
            item.ZoneType = this.ZoneType;
            item.ReplacedId = this.ReplacedId;
            item.Defaults = this.Defaults;
            item.ToolboxSection = this.ToolboxSection;
            return item;
        }

        // Scales the image array
        public virtual void Scale(float fScale) { }
        /// <summary>
        /// Both Scale overloads do nothing here; ImageInfoList.Scale calls the single-value one for
        /// every image whose PixelScale is not -1.
        /// </summary>
        public virtual void Scale(float fScaleW, float fScaleH) { }

        // Return the main image size
        public virtual FieldSize GetMainSize()
        {
            // An empty size. ImageInfoList.GetImageSize returns it for any id it finds, and falls
            // back to 12 by 12 only when the id is missing.
            FieldSize fsz = new FieldSize(0f, 0f);
            return fsz;
        }

        public virtual object GetImage()
        {
            // The base image getters return null, so callers get no image unless a subclass
            // supplies one.
            return null;
        }

        public virtual object GetImageByIndex(int index, enLinePassMode passMode)
        {
            return null;
        }

        public virtual float GetImageScaleByIndex(int index, enLinePassMode passMode)
        {
            // The base class ignores both the index and the pass mode and returns the current
            // scale, in line with GetTotalImages reporting a single image.
            return fCurrentScale;
        }

        public virtual int GetTotalImages(enLinePassMode passMode)
        {
            return 1;
        }

        public virtual object GetToolboxImage()
        {
            return null;
        }

        public virtual object GetToolboxImage32()
        {
            return null;
        }

        public virtual object GetToolboxImage16()
        {
            return null;
        }

        public virtual object GetCursorImage()
        {
            return null;
        }

        public virtual byte[] GetImageData()
        {
            return null;
        }


        /// <summary>
        /// ImageInfoList.GetByLineStyle keeps a line image only when Defaults begins with the style
        /// number, a comma, the shape and a comma. For example, style 3 with shape "x" needs the
        /// prefix "3,x,". Line items therefore need a non-null Defaults there.
        /// </summary>
        private string _Defaults;
        public string Defaults
        {
            get { return _Defaults; }
            set { _Defaults = value; }
        }

        /// <summary>
        /// After a successful drop, the field view switches to zone mode when this contains
        /// "[FREE]", just as it does for zone items.
        /// </summary>
        private string _ToolboxSection;
        public string ToolboxSection
        {
            get { return _ToolboxSection; }
            set { _ToolboxSection = value; }
        }

        protected float fCurrentScale;
        public float CurrentScale
        {
            get { return fCurrentScale; }
            set { fCurrentScale = value; }
        }

        public int Id
        {
            get { return iId; }
            set { iId = value; }
        }

        public string Title
        {
            get { return sTitle; }
            set { sTitle = value; }
        }

        public enItemType ItemType
        {
            get { return iItemType; }
            set { iItemType = value; }
        }

        public enImageType ImageType
        {
            get { return iImageType; }
            set { iImageType = value; }
        }

        public string MainFile
        {
            get { return sMainFile; }
            set { sMainFile = value; }
        }

        public string ToolboxFile
        {
            get { return sToolboxFile; }
            set { sToolboxFile = value; }
        }

        public float PixelScale
        {
            get { return fPixelScale; }
            set { fPixelScale = value; }
        }

        public int ZOrder
        {
            get { return iZOrder; }
            set { iZOrder = value; }
        }

        public FieldPoint BallLeft
        {
            get { return pointBallLeft; }
            set { pointBallLeft = value; }
        }

        public FieldPoint BallMiddle
        {
            get { return pointBallMiddle; }
            set { pointBallMiddle = value; }
        }

        public FieldPoint BallRight
        {
            get { return pointBallRight; }
            set { pointBallRight = value; }
        }

        public bool DrawStick
        {
            get { return bDrawStick; }
            set { bDrawStick = value; }
        }

        #region IDisposable

        public void Dispose()
        {
            // Runs the overridable clean-up, then suppresses finalization so the object is not
            // queued for a finalizer.
            Dispose(true);
            System.GC.SuppressFinalize(this);

        }

        protected virtual void Dispose(bool disposing)
        {

        }

        #endregion
    }
}
