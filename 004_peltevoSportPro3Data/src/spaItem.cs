/*
 * Maps an item with an id, title, type, icon path and a list of frames to XML under an item root,
 * writing the frames as one space-separated string. Each spaFrames holds a position, angle, scale
 * and size, and renders itself as comma-separated values in invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace peltevo.SportPro3.Data
{
    [XmlRootAttribute("item")]
    public class spaItem
    {
        /// <summary>
        /// Private members
        /// </summary>
        private int _id;
        private string _Title;
        private string _Type;
        private string _Icon;
        private List<spaFrames> _Frames;
        


        /// <summary>
        /// XML Element overrides
        /// </summary>
        [XmlElement("id")]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlElement("title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [XmlElement("type")]
        public string Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// Path of the item's image, with forward slashes.
        /// </summary>
        [XmlElement("icon")]
        public string Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        /// Excluded from XML; the frames reach the output only through FramesStr.
        /// </summary>
        [XmlIgnore]
        public List<spaFrames> Frames
        {
            get { return _Frames; }
            set { _Frames = value; }
        }

        [XmlElement("frames")]
        public string FramesStr
        {
            // Joins the frames with single spaces. Frames (1.5, 2, angle 90, scale 1) and (3, 4,
            // angle 0, scale 0.5) give "1.5,2,90,1 3,4,0,0.5". An empty list gives an empty
            // string. Frames must be assigned first, since nothing in this class creates the list.
            get
            {
                string str = "";
                string spacer = "";
                foreach(spaFrames frame in Frames)
                {
                    str += spacer + frame.ToString();
                    spacer = " ";
                }
                return str;
            }
            set
            {
            }
        }

    }

    public class spaFrames
    {
        private float _X;
        private float _Y;
        private float _Angle;
        private float _Scale;
        private float _W;
        private float _H;

        public float X
        {
            get { return _X; }
            set { _X = value; }
        }

        public float Y
        {
            get { return _Y; }
            set { _Y = value; }
        }

        public float Angle
        {
            get { return _Angle; }
            set { _Angle = value; }
        }

        public float Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        public float W
        {
            get { return _W; }
            set { _W = value; }
        }

        public float H
        {
            get { return _H; }
            set { _H = value; }
        }

        public spaFrames()
        {
        }

        public spaFrames(float x, float y, float w, float h, float angle, float scale)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
            Angle = angle;
            Scale = scale;
        }

        public override string ToString()
        {
            // Emits only X, Y, Angle and Scale; W and H are not part of the string. Invariant
            // culture keeps a dot as the decimal separator whatever the machine's locale.
            return X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Angle.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Scale.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

    
    }
}
