/*
 * Describes one drawable item on a field: its name, shape type, bounding box, angles, colours,
 * line settings, font and optional style name, plus a selection flag. The field's scale and rotate
 * operations edit the box values in place. They treat BoxLeft and BoxTop as the origin and
 * BoxRight and BoxBottom as extents rather than edges. Copy produces an independent object with
 * every property duplicated.
 */
using System;

namespace peltevo.SportPro3.Data
{
    public class ObjectInfo
    {
        //private class members
        private string sName;
        private enObjectType iType;
        private float fBoxLeft;
        private float fBoxTop;
        /// <summary>
        /// Despite the names, the rotation code treats BoxRight and BoxBottom as width and height,
        /// swapping them on each quarter turn. For lines and text they are a signed offset from the
        /// start point and may be negative.
        /// </summary>
        private float fBoxRight;
        private float fBoxBottom;
        /// <summary>
        /// Stored as a float. For arcs, chords and text, rotation treats it as degrees and shifts
        /// it by 90. For round rectangles, the field's zoom scales it along with the shape's size.
        /// </summary>
        private float iStartAngle;
        private float iEndAngle;
        private int iFillColour;
        private int iLineColour;
        private int iAlpha;
        private int iLineWidth;
        private enLineStyle iLineStyle;
        /// <summary>
        /// Pipe-separated text whose middle part is a number that the field's zoom rescales; the
        /// constructor default follows that form.
        /// </summary>
        private string sFontName;
        private string sText;
        /// <summary>
        /// An empty value means no named style, so the field builds a StyleItem from this object's
        /// own values instead.
        /// </summary>
        private string sStyle;

        private bool bIsSelected;

        /// <summary>
        /// Object name
        /// </summary>
        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }

        /// <summary>
        /// Object Type
        /// </summary>
        public enObjectType Type
        {
            get { return iType; }
            set { iType = value; }
        }

        /// <summary>
        /// Box Left
        /// </summary>
        public float BoxLeft
        {
            get { return fBoxLeft; }
            set { fBoxLeft = value; }
        }

        /// <summary>
        /// Box Top
        /// </summary>
        public float BoxTop
        {
            get { return fBoxTop; }
            set { fBoxTop = value; }
        }

        /// <summary>
        /// Box Right
        /// </summary>
        public float BoxRight
        {
            get { return fBoxRight; }
            set { fBoxRight = value; }
        }

        /// <summary>
        /// Box Bottom
        /// </summary>
        public float BoxBottom
        {
            get { return fBoxBottom; }
            set { fBoxBottom = value; }
        }

        /// <summary>
        /// Start Angle
        /// </summary>
        public float StartAngle
        {
            get { return iStartAngle; }
            set { iStartAngle = value; }
        }

        /// <summary>
        /// End Angle
        /// </summary>
        public float EndAngle
        {
            get { return iEndAngle; }
            set { iEndAngle = value; }
        }

        /// <summary>
        /// Fill Cilour
        /// </summary>
        public int FillColour
        {
            get { return iFillColour; }
            set { iFillColour = value; }
        }

        /// <summary>
        /// Line Colour
        /// </summary>
        public int LineColour
        {
            get { return iLineColour; }
            set { iLineColour = value; }
        }

        /// <summary>
        /// Alpha
        /// </summary>
        public int Alpha
        {
            get { return iAlpha; }
            set { iAlpha = value; }
        }

        /// <summary>
        /// Line Width
        /// </summary>
        public int LineWidth
        {
            get { return iLineWidth; }
            set { iLineWidth = value; }
        }

        /// <summary>
        /// LineStyles
        /// </summary>
        public enLineStyle LineStyle
        {
            get { return iLineStyle; }
            set { iLineStyle = value; }
        }

        /// <summary>
        /// Is Selected
        /// </summary>
        public bool IsSelected
        {
            get { return bIsSelected; }
            set { bIsSelected = value; }
        }

        /// <summary>
        /// Font Name
        /// </summary>
        public string FontName
        {
            get { return sFontName; }
            set { sFontName = value; }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get { return sText; }
            set { sText = value; }
        }

        /// <summary>
        /// Style Name
        /// </summary>
        public string Style
        {
            get { return sStyle; }
            set { sStyle = value; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ObjectInfo()
        {
            // Defaults are: not selected, a font string in the three-part form ScaleField expects,
            // a fully opaque alpha of 255, and an empty style name so that style lookup falls back
            // to this object's values.
            bIsSelected = false;
            FontName = "Arial|16|0";
            Alpha = 255;
            Style = "";
        }

        /// <summary>
        /// Copy!
        /// </summary>
        public ObjectInfo Copy()
        {
            // Every property is copied, IsSelected included. All are value types or strings, so
            // the clone shares no mutable state with the original.
            ObjectInfo copyInfo = new ObjectInfo()
            {
                Name = this.Name,
                Type = this.Type,
                BoxLeft = this.BoxLeft,
                BoxTop = this.BoxTop,
                BoxRight = this.BoxRight,
                BoxBottom = this.BoxBottom,
                StartAngle = this.StartAngle,
                EndAngle = this.EndAngle,
                FillColour = this.FillColour,
                LineColour = this.LineColour,
                LineWidth = this.LineWidth,
                LineStyle = this.LineStyle,
                FontName = this.FontName,
                Text = this.Text,
                Alpha = this.Alpha,
                IsSelected = this.IsSelected,
                Style = this.Style
            };
            return copyInfo;
        }
    }
    
}
