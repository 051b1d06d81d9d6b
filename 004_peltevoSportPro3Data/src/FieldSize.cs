using System;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Width and height on the field, in field units. The data library's own size type, so it
    /// needs no System.Drawing; a class, so a size held in a property can be changed in place.
    /// </summary>
    public class FieldSize
    {
        #region Variables

        private float fWidth;
        private float fHeight;

        #endregion

        #region Properties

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

        #endregion

        #region Constructors

        public FieldSize()
        {
        }

        public FieldSize(float fWidth, float fHeight)
        {
            this.fWidth = fWidth;
            this.fHeight = fHeight;
        }

        #endregion
    }
}
