/*
 * Holds one playing-field drawing: its identifying data, its pass and receive settings, and a list
 * of ObjectInfo shapes whose boxes are edited in place. The first object in Objects doubles as the
 * field's extent, so FieldSize, Width and Height, and through them both rotations, read its right
 * and bottom values. ScaleField rescales every box from the stored Scale to a new zoom and then
 * records that zoom, so Scale must always describe the coordinates currently held. Rotate switches
 * between horizontal and vertical by turning each box a quarter and swapping its extents, and Copy
 * clones objects and line types while sharing the style list.
 */
using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    public class FieldInfo
    {
        //private class members
        private int iSportId;
        private int iFieldId;
        private string sName;
        private bool bCanExtendHitLine;
        private float iPixelScale;
        private int iReplacedId;
        private string sportplanId;
        private string sPassFromLeft;
        private string sPassFromMiddle;
        private string sPassFromRight;
        private string sReceiveLeft;
        private string sReceiveMiddle;
        private string sReceiveRight;
        private string _base;

        private enFieldRotation iRotation;
        /// <summary>
        /// Zoom factor the object coordinates are currently expressed in. ScaleField divides by it
        /// before multiplying by the new zoom, and the constructor starts it at 1.
        /// </summary>
        private float fScale;
        private List<ObjectInfo> alObjects;
        private LineTypeList alLineTypes;
        /// <summary>
        /// The constructor leaves this null, unlike the objects and line types. GetObjByNameStyle
        /// checks for null before using it, and Copy hands the same instance to the clone.
        /// </summary>
        private StyleList listStyles;

        /// <summary>
        /// Getter/Setters
        /// </summary>
        public string Base
        {
            get { return _base; }
            set { _base = value; }
        }
        public string SportplanId
        {
            get { return sportplanId; }
            set { sportplanId = value; }
        }

        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }

        public int SportId
        {
            get { return iSportId; }
            set { iSportId = value; }
        }

        public int FieldId
        {
            get { return iFieldId; }
            set { iFieldId = value; }
        }

        public bool CanExtendHitLine
        {
            get { return bCanExtendHitLine; }
            set { bCanExtendHitLine = value; }
        }
       
        public float PixelScale
        {
            get { return iPixelScale; }
            set { iPixelScale = value; }
        }

        public int ReplacedId
        {
            get { return iReplacedId; }
            set { iReplacedId = value; }
        }

        public string PassFromLeft
        {
            get { return sPassFromLeft; }
            set { sPassFromLeft = value; }
        }

        public string PassFromMiddle
        {
            get { return sPassFromMiddle; }
            set { sPassFromMiddle = value; }
        }

        public string PassFromRight
        {
            get { return sPassFromRight; }
            set { sPassFromRight = value; }
        }

        public string ReceiveLeft
        {
            get { return sReceiveLeft; }
            set { sReceiveLeft = value; }
        }

        public string ReceiveMiddle
        {
            get { return sReceiveMiddle; }
            set { sReceiveMiddle = value; }
        }

        public string ReceiveRight
        {
            get { return sReceiveRight; }
            set { sReceiveRight = value; }
        }

        public enFieldRotation Rotation
        {
            get { return iRotation; }
            set { iRotation = value; }
        }

        public float Scale
        {
            get { return fScale; }
            set { fScale = value; }
        }

        public List<ObjectInfo> Objects
        {
            get { return alObjects; }
            set { alObjects = value; }
        }

        public StyleList Styles
        {
            get { return listStyles; }
            set { listStyles = value; }
        }

        public LineTypeList LineTypes
        {
            get { return alLineTypes; }
            set { alLineTypes = value; }
        }
        
        /// <summary>
        /// Get Field Size
        /// </summary>
        public FieldSize FieldSize
        {
            // Rounds the first object's right and bottom values to whole numbers, so 100.6 and
            // 59.4 give 101 and 59. Math.Round rounds halves to the even neighbour, so 100.5 gives
            // 100. An empty Objects list yields 0 by 0.
            get
            {
                FieldSize fsData = new FieldSize(0, 0);
                if (Objects.Count > 0)
                {
                    ObjectInfo roundRect = Objects[0];
                    fsData = new FieldSize((float)(int)Math.Round(roundRect.BoxRight), (float)(int)Math.Round(roundRect.BoxBottom));
                }
                return fsData;
            }
        }

        /// <summary>
        /// Get Width
        /// </summary>
        public float Width
        {
            // Returns the first object's BoxRight unrounded, or 0 when there are no objects.
            // RotateDataVert reads it on every pass while it is modifying that same object.
            get
            {
                float _width = 0;
                if (Objects.Count > 0)
                {
                    ObjectInfo roundRect = Objects[0];
                    _width = roundRect.BoxRight;
                }
                return _width;
            }
        }

        /// <summary>
        /// Get Field Height
        /// </summary>
        public float Height
        {
            // Mirror of Width using BoxBottom. RotateDataHoriz reads it on every pass of its loop.
            get
            {
                float _height = 0;
                if (Objects.Count > 0)
                {
                    ObjectInfo roundRect = Objects[0];
                    _height = roundRect.BoxBottom;
                }
                return _height;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public FieldInfo()
        {
            // Objects and line types start empty and Scale starts at 1, meaning the coordinates
            // are unscaled. Styles is not created here.
            alObjects = new List<ObjectInfo>();
            alLineTypes = new LineTypeList();
            fScale = 1;
        }

        /// <summary>
        /// Add an object to the field
        /// </summary>
        public bool AddObject(ObjectInfo oInfo)
        {
            bool bRet = true;
            // Any exception raised by the add is logged and turned into a false result instead of
            // propagating.
            try
            {
                Objects.Add(oInfo);
            }
            catch (Exception ex)
            {
                bRet = false;
                Logging.ProcessExpetion(ex);
            }
            return bRet;
        }

        /// <summary>
        /// Scale a field
        /// </summary>
        /// <param name="fNewZoom"></param>
        public void ScaleField(float fNewZoom)
        {
            // Each coordinate is first brought back to zoom 1 by dividing by the current Scale,
            // then multiplied by the new zoom. For example, BoxLeft 50 at Scale 2 with fNewZoom 3
            // becomes 50 / 2 * 3 = 75. Zero coordinates are skipped and stay 0. Scale is only
            // replaced after the loop, so every object is divided by the same old value.
            foreach (ObjectInfo curObj in alObjects)
            {
                float fLeft = 0.0f;
                float fTop = 0.0f;
                float fRight = 0.0f;
                float fBottom = 0.0f;

                if (curObj.BoxLeft != 0) { fLeft = (curObj.BoxLeft / Scale) * fNewZoom; }
                if (curObj.BoxTop != 0) { fTop = (curObj.BoxTop / Scale) * fNewZoom; }
                if (curObj.BoxRight != 0) { fRight = (curObj.BoxRight / Scale) * fNewZoom; }
                if (curObj.BoxBottom != 0) { fBottom = (curObj.BoxBottom / Scale) * fNewZoom; }

                curObj.BoxLeft = fLeft;
                curObj.BoxTop = fTop;
                curObj.BoxRight = fRight;
                curObj.BoxBottom = fBottom;

                // Format it?
                if (curObj.Type == enObjectType.Text)
                {
                    // FontName is split into three pipe-separated parts with the size in the
                    // middle. At Scale 1 and zoom 2, "Arial|16|0" becomes "Arial|32|0". Fewer than
                    // three parts throws IndexOutOfRangeException, and a non-numeric size throws
                    // FormatException. The size is parsed and written with the current culture.
                    string[] items = curObj.FontName.Split('|');
                    float f = float.Parse(items[1]);
                    f = (f / Scale) * fNewZoom;
                    curObj.FontName = items[0] + "|" + f.ToString() + "|" + items[2];
                }

                if (curObj.Type == enObjectType.RoundRectangle)
                {
                    // For round rectangles StartAngle is scaled like a length, whereas arcs and
                    // chords keep their angles unchanged here.
                    curObj.StartAngle = (curObj.StartAngle / Scale) * fNewZoom;
                }
            }

            // Set Scale
            Scale = fNewZoom;
        }

        /// <summary>
        /// Rotate a field
        /// </summary>
        public void Rotate()
        {
            // A horizontal field becomes vertical and a vertical one horizontal; any other
            // Rotation value leaves the objects untouched. Each helper sets Rotation before moving
            // the objects.
            if (Rotation == enFieldRotation.Horizontal)
            {
                RotateDataVert();
            }
            else if (Rotation == enFieldRotation.Vertical)
            {
                RotateDataHoriz();
            }
        }

        /// <summary>
        /// Does the rotation stuff
        /// </summary>
        private void RotateDataVert()
        {
           
            // Turns each object a quarter clockwise, mapping a point (x, y) to (Width - y, x) and
            // swapping every box's width and height. Width is re-read on each pass from the first
            // object. Once that object has been swapped as a shape or as "Out Field", Width
            // returns the old height, which is the turned field's width.
            Rotation = enFieldRotation.Vertical;
            foreach (ObjectInfo curObj in alObjects)
            {
                float fLeft = 0.0f;
                float fTop = 0.0f;
                float fRight = 0.0f;
                float fBottom = 0.0f;
                int iAngle = 0;

                fRight = curObj.BoxRight;
                fBottom = curObj.BoxBottom;

                if (curObj.Name != "Out Field")
                {
                    if (curObj.Type != enObjectType.Line && curObj.Type != enObjectType.Text)
                    {
                        // Take a shape with top 20 and height 10 in a field 100 wide: the new left
                        // is 100 - 20 - 10 = 70, the new top is the old left, and then the extents
                        // swap.
                        fLeft = Width - curObj.BoxTop;
                        fTop = curObj.BoxLeft;

                        curObj.BoxLeft = fLeft - fBottom;
                        curObj.BoxTop = fTop;
                        curObj.BoxRight = fBottom;
                        curObj.BoxBottom = fRight;
                    }
                    else
                    {
                        // Work out the new x,y for a line
                        float x1 = 0.0f;
                        float y1 = 0.0f;
                        float x2 = 0.0f;
                        float y2 = 0.0f;

                        // Lines and text keep a start point and a signed offset. Start (10, 20)
                        // with offset (30, 5) at Width 100 gives start (80, 10) and end (75, 40),
                        // stored as offset (-5, 30).
                        x1 = Width - curObj.BoxTop;
                        y1 = curObj.BoxLeft;
                        x2 = Width - (curObj.BoxTop + curObj.BoxBottom);
                        y2 = curObj.BoxLeft + curObj.BoxRight;

                        curObj.BoxLeft = x1;
                        curObj.BoxTop = y1;
                        curObj.BoxRight = x2 - x1;
                        curObj.BoxBottom = y2 - y1;
                    }
                }
                else
                {
                    // The object named "Out Field" stays anchored at the origin and only has its
                    // width and height swapped. The name match is exact and case-sensitive.
                    curObj.BoxLeft = 0;
                    curObj.BoxTop = 0;
                    curObj.BoxRight = fBottom;
                    curObj.BoxBottom = fRight;
                }

                if (curObj.Type == enObjectType.Arc || curObj.Type == enObjectType.Chord || curObj.Type == enObjectType.Text)
                {
                    // Arcs, chords and text are truncated to a whole angle and then turned by +90
                    // degrees. Results above 360 wrap, so 300 gives 30, while 270 gives 360 and
                    // stays there.
                    iAngle = (int)curObj.StartAngle + 90;
                    if (iAngle > 360) { iAngle = iAngle - 360; }
                    curObj.StartAngle = iAngle;
                }
            }
        }

        /// <summary>
        /// Do the rotation stuff
        /// </summary>
        private void RotateDataHoriz()
        {
            // Inverse of RotateDataVert: turns each object a quarter counter-clockwise, mapping
            // (x, y) to (y, Height - x) and swapping extents. Height is read from the first object
            // on each pass, just as Width is in the vertical turn.
            Rotation = enFieldRotation.Horizontal;
            
            foreach (ObjectInfo curObj in alObjects)
            {
                float fLeft = 0.0f;
                float fTop = 0.0f;
                float fRight = 0.0f;
                float fBottom = 0.0f;
                int iAngle = 0;

                fRight = curObj.BoxRight;
                fBottom = curObj.BoxBottom;

                if (curObj.Name != "Out Field")
                {
                    if (curObj.Type != enObjectType.Line && curObj.Type != enObjectType.Text)
                    {
                        // Take a shape with left 30 and width 40 in a field 100 high: the new top
                        // is 100 - 30 - 40 = 30, and the new left is the old top.
                        fLeft = curObj.BoxTop;
                        fTop = Height - curObj.BoxLeft;

                        curObj.BoxLeft = fLeft;
                        curObj.BoxTop = fTop - fRight;
                        curObj.BoxRight = fBottom;
                        curObj.BoxBottom = fRight;
                    }
                    else
                    {
                        // Work out the new x,y for a line
                        float x1 = 0.0f;
                        float y1 = 0.0f;
                        float x2 = 0.0f;
                        float y2 = 0.0f;

                        // Start (80, 10) with offset (-5, 30) at Height 100 gives start (10, 20)
                        // and end (40, 25), stored as offset (30, 5), which undoes the vertical
                        // example.
                        x1 = curObj.BoxTop;
                        y1 = Height - curObj.BoxLeft;
                        x2 = curObj.BoxTop + curObj.BoxBottom;
                        y2 = Height - (curObj.BoxLeft + curObj.BoxRight);

                        curObj.BoxLeft = x1;
                        curObj.BoxTop = y1;
                        curObj.BoxRight = x2 - x1;
                        curObj.BoxBottom = y2 - y1;

                    }
                }
                else
                {
                    curObj.BoxLeft = 0;
                    curObj.BoxTop = 0;
                    curObj.BoxRight = fBottom;
                    curObj.BoxBottom = fRight;
                }

                if (curObj.Type == enObjectType.Arc || curObj.Type == enObjectType.Chord || curObj.Type == enObjectType.Text)
                {
                    // The angle is truncated to a whole number and turned by -90. Negative results
                    // wrap, so 30 gives 300, and 90 gives 0.
                    iAngle = (int)curObj.StartAngle - 90;
                    if (iAngle < 0) { iAngle = iAngle + 360; }
                    curObj.StartAngle = iAngle;
                }
            }
        }

        /// <summary>
        /// Get Object By Name
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public ObjectInfo GetObjByName(string sName)
        {
            // Linear scan that stops at the first object whose Name equals sName exactly
            // (case-sensitive). Returns null when none matches.
            bool bFound = false;
            ObjectInfo oInfo = null;

            for (int i = 0; ! bFound && i < alObjects.Count; i++)
            {
                if (alObjects[i].Name == sName)
                {
                    oInfo = alObjects[i];
                    bFound = true;
                }
            }

            if (! bFound) { oInfo = null; }
            return oInfo;
        }

        /// <summary>
        /// Get Object By Name
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public StyleItem GetObjByNameStyle(string sName)
        {
            // A name not present in Objects leaves oInfo null, and the next access throws
            // NullReferenceException.
            ObjectInfo oInfo = null;
            oInfo = GetObjByName(sName);

            // Got it?
            StyleItem Style = null;
            // A named style is looked up, case-insensitively, only when the object names one and
            // the field has a style list. If either is missing or the name is not found, a
            // StyleItem is built from the object's own name, font, alpha and colours.
            if(oInfo.Style != string.Empty && Styles != null)
            {
                Style = Styles.GetItemByName(oInfo.Style);
            }
            if (Style == null)
            {
                Style = new StyleItem(oInfo);
            }
            return Style;
        }

        /// <summary>
        /// Copy Ourselves!
        /// </summary>
        /// <returns></returns>
        public FieldInfo Copy()
        {
            // Objects and line types are cloned item by item through their own Copy methods, so
            // scaling or rotating the clone leaves this field's geometry untouched. Styles is
            // assigned by reference, so both fields share one StyleList.
            FieldInfo copyInfo = new FieldInfo();
            copyInfo.SportplanId = SportplanId;
            copyInfo.FieldId = FieldId;
            copyInfo.SportId = SportId;
            copyInfo.Name = Name;
            copyInfo.CanExtendHitLine = CanExtendHitLine;
            copyInfo.PixelScale = PixelScale;
            copyInfo.Rotation = Rotation;
            copyInfo.Scale = Scale;
            copyInfo.PassFromLeft = PassFromLeft;
            copyInfo.PassFromMiddle = PassFromMiddle;
            copyInfo.PassFromRight = PassFromRight;
            copyInfo.ReceiveLeft = ReceiveLeft;
            copyInfo.ReceiveMiddle = ReceiveMiddle;
            copyInfo.ReceiveRight = ReceiveRight;

            foreach (ObjectInfo objInfo in Objects)
            {
                copyInfo.Objects.Add(objInfo.Copy());
            }

            foreach (LineTypeInfo lineType in LineTypes)
            {
                copyInfo.LineTypes.Add(lineType.Copy());
            }

            copyInfo.Styles = Styles;

            return copyInfo;
        }
    }
}
