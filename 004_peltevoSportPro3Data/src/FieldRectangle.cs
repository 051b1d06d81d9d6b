using System;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Rectangle on the field, in field units: X and Y are the top-left corner. A value type like
    /// RectangleF, so an unset field is an empty rectangle, never null.
    /// </summary>
    public struct FieldRectangle
    {
        #region Variables

        private float fX;
        private float fY;
        private float fWidth;
        private float fHeight;

        #endregion

        #region Properties

        public float X
        {
            get { return fX; }
            set { fX = value; }
        }

        public float Y
        {
            get { return fY; }
            set { fY = value; }
        }

        public float Width
        {
            get { return fWidth; }
            set { fWidth = value; }
        }

        public float Height
        {
            get { return fHeight; }
            set { fHeight = value; }
        }

        public float Left
        {
            get { return fX; }
        }

        public float Top
        {
            get { return fY; }
        }

        public float Right
        {
            get { return fX + fWidth; }
        }

        public float Bottom
        {
            get { return fY + fHeight; }
        }

        /// <summary>
        /// The top-left corner, as a new point each time; setting it moves the rectangle and
        /// keeps its size.
        /// </summary>
        public FieldPoint Location
        {
            get { return new FieldPoint(fX, fY); }
            set
            {
                fX = value.X;
                fY = value.Y;
            }
        }

        public FieldSize Size
        {
            get { return new FieldSize(fWidth, fHeight); }
            set
            {
                fWidth = value.Width;
                fHeight = value.Height;
            }
        }

        #endregion

        #region Constructors

        public FieldRectangle(float fX, float fY, float fWidth, float fHeight)
        {
            this.fX = fX;
            this.fY = fY;
            this.fWidth = fWidth;
            this.fHeight = fHeight;
        }

        public FieldRectangle(FieldPoint pointLocation, FieldSize size)
            : this(pointLocation.X, pointLocation.Y, size.Width, size.Height)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when the two rectangles overlap; rectangles that only touch at an edge do not.
        /// </summary>
        public bool IntersectsWith(FieldRectangle rect)
        {
            return (rect.X < this.Right) && (this.X < rect.Right)
                && (rect.Y < this.Bottom) && (this.Y < rect.Bottom);
        }

        /// <summary>
        /// Grows the rectangle by fX on the left and on the right and by fY at the top and at the
        /// bottom.
        /// </summary>
        public void Inflate(float fX, float fY)
        {
            this.fX -= fX;
            this.fY -= fY;
            this.fWidth += 2 * fX;
            this.fHeight += 2 * fY;
        }

        #endregion
    }
}
