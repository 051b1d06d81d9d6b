/*
 * Describes the line types that can be drawn on the field and keeps them in a searchable list.
 * Each LineTypeInfo carries its base type, style, shape, speed, colour, curve flags, end caps and
 * pass mode. LineTypeList finds entries by id, filters them by base type and by mode, and copies
 * itself entry by entry. The filters leave out any entry whose ReplacedId is not -1. A newly built
 * entry is included only because its constructor sets ReplacedId to -1.
 */
using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    public class LineTypeInfo : IComparable<LineTypeInfo>
    {
        #region Properties
        private int iId;
        private string sName;
        private string sLabel;
        private enBaseLineType iBaseType;
        private int iSpeed;
        private int iLineColor;
        private bool bCanCurve;
        private bool bCanCurve2nd;
        private float fPlayerAngle;
        private enBaseLineStyles iLineStyleId;
        /// <summary>
        /// A value of -1 keeps the entry offered; any other value drops it from GetByBaseType and
        /// GetByMode results.
        /// </summary>
        private int iReplacedId;
        private int iFieldId;

        // Common properties from imageinfo
        private string sTitle;
        private enItemType iItemType;
        private enLinePassMode linePassMode;

        public enLinePassMode LinePassMode
        {
            get { return linePassMode; }
            set { linePassMode = value; }
        }

        private enBaseLineMode _Mode;
        public enBaseLineMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        private enLineCap _startLineCap;
        public enLineCap StartLineCap
        {
            get { return _startLineCap; }
            set { _startLineCap = value; }
        }

        private enLineCap _endLineCap;
        public enLineCap EndLineCap
        {
            get { return _endLineCap; }
            set { _endLineCap = value; }
        }

        private string _Shape;
        public string Shape
        {
            get { return _Shape; }
            set { _Shape = value; }
        }

        public int Id
        {
            get { return iId; }
            set { iId = value; }
        }

        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }

        public string Label
        {
            get { return sLabel; }
            set { sLabel = value; }
        }

        public enBaseLineType BaseType
        {
            get { return iBaseType; }
            set { iBaseType = value; }
        }

        public int Speed
        {
            get { return iSpeed; }
            set { iSpeed = value; }
        }

        public int LineColour
        {
            get { return iLineColor; }
            set { iLineColor = value; }
        }

        public enBaseLineStyles LineStyleId
        {
            get { return iLineStyleId; }
            set { iLineStyleId = value; }
        }

        public bool CanCurve
        {
            get { return bCanCurve; }
            set { bCanCurve = value; }
        }

        public bool CanCurve2nd
        {
            get { return bCanCurve2nd; }
            set { bCanCurve2nd = value; }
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

        public float PlayerAngle
        {
            get { return fPlayerAngle; }
            set { fPlayerAngle = value; }
        }

        public int ReplacedId
        {
            get { return iReplacedId; }
            set { iReplacedId = value; }
        }

        public int FieldId
        {
            get { return iFieldId; }
            set { iFieldId = value; }
        }
        #endregion

        public LineTypeInfo()
        {
            // These defaults give an Advanced-mode entry with no curving, no start cap and an
            // arrow end cap. Shape starts empty rather than null.
            iReplacedId = -1;
            Mode = enBaseLineMode.Advanced;
            Shape = "";
            CanCurve2nd = false;
            CanCurve = false;
            StartLineCap = enLineCap.None;
            EndLineCap = enLineCap.Arrow;
        }

        public LineTypeInfo Copy()
        {
            // Copies every property one by one, so a property added to this class must also be
            // added here. Otherwise single copies and LineTypeList.Copy will lose it.
            LineTypeInfo item = new LineTypeInfo();
            item.Id = this.Id;
            item.ItemType = this.ItemType;
            item.Title = this.Title;
            item.Name = this.Name;
            item.Label = this.Label;
            item.BaseType = this.BaseType;
            item.Speed = this.Speed;
            item.LineColour = this.LineColour;
            item.PlayerAngle = this.PlayerAngle;
            item.CanCurve = this.CanCurve;
            item.CanCurve2nd = this.CanCurve2nd;
            item.LineStyleId = this.LineStyleId;
            item.ReplacedId = this.ReplacedId;
            item.FieldId = this.FieldId;
            item.Mode = this.Mode;
            item.Shape = this.Shape;
            item.LinePassMode = this.LinePassMode;
            item.StartLineCap = this.StartLineCap;
            item.EndLineCap = this.EndLineCap;
            return item;
        }

        // Scale's the given item size
        public FieldSize GetSize(float fScale)
        {
            // Starts from a 12 by 12 base, divides by the scale, takes 30 percent and never goes
            // below 12. At scale 0.1 each side is 12 / 0.1 * 0.3 = 36. At scale 1 it is 3.6, which
            // rounds to 4 and is raised to 12. Only scales below 0.3 make it larger than 12.
            FieldSize fsA = new FieldSize(12, 12);
            fsA.Width = System.Math.Max(12, (int)System.Math.Round(((float)fsA.Width / fScale) * 0.3f));
            fsA.Height = System.Math.Max(12, (int)System.Math.Round(((float)fsA.Height / fScale) * 0.3f));

            return fsA;
        }

        // Handle the internal list searchings
        public int CompareTo(LineTypeInfo obj)
        {
            // Orders by Name using the current culture's string comparison, which List.Sort relies
            // on. Name must not be null on this object, and obj must not be null.
            return this.Name.CompareTo(obj.Name);
        }

        // Creates a shell line type information object
        public static LineTypeInfo CreateLabelLine()
        {
            // Builds a stand-alone label-line entry with id -1, both curve flags set, an empty
            // Name and Label and zero speed. Every other setting keeps the constructor defaults.
            LineTypeInfo obj = new LineTypeInfo();
            obj.Id = -1;
            obj.BaseType = enBaseLineType.LabelLine;
            obj.CanCurve = true;
            obj.CanCurve2nd = true;
            obj.ItemType = enItemType.Line;
            obj.Name = "";
            obj.Label = "";
            obj.Speed = 0;
            return obj;
        }
    }

    /// <summary>
    /// The filter methods put the same LineTypeInfo objects into a new list, so a change made
    /// through a filtered result also shows here. Only Copy produces independent entries.
    /// </summary>
    public class LineTypeList : System.Collections.Generic.List<LineTypeInfo>
    {
        public LineTypeList()
        {
        }

        // Find the internal collection index
        public int IndexOf(int iItemId)
        {
            // A linear scan that stops at the first matching id. With duplicate ids, later entries
            // are never found. It returns -1 when the id is absent or the list is empty.
            int index = 0;
            bool flagFound = false;

            while ((!flagFound) && (index < this.Count))
            {
                LineTypeInfo obj = this[index];
                if (obj.Id == iItemId)
                    flagFound = true;
                else
                    index++;
            }
            if (!flagFound) index = -1;

            // Return the table position
            return index;
        }

        // Gets the base object by the id
        public LineTypeInfo GetById(int iItemId)
        {
            int index = IndexOf(iItemId);

            // Returns null when the id is absent, so callers must check before use.
            if (index > -1)
                return this[index];
            else
                return null;
        }

        // Gets the objects by the base type
        public LineTypeList GetByBaseType(enBaseLineType iBase)
        {
            LineTypeList newlist = new LineTypeList();
            foreach (LineTypeInfo oInfo in this)
            {
                // Unlike the two-argument overload, this one ignores Mode entirely.
                if (oInfo.BaseType == iBase && oInfo.ReplacedId == -1)
                    newlist.Add(oInfo);
            }
            return newlist;
        }

        // Gets the objects by the mode and base type
        public LineTypeList GetByBaseType(enBaseLineMode mode, enBaseLineType iBase)
        {
            LineTypeList newlist = new LineTypeList();
            foreach (LineTypeInfo oInfo in this)
            {
                // An entry marked Both passes for any requested mode. Asking for Advanced, for
                // example, returns the Advanced and Both entries but not entries of any other
                // mode.
                if (oInfo.Mode == mode || oInfo.Mode == enBaseLineMode.Both)
                {
                    if (oInfo.ReplacedId == -1 && oInfo.BaseType == iBase && oInfo.ReplacedId == -1)
                        newlist.Add(oInfo);
                }
            }
            return newlist;
        }

        public LineTypeList GetByMode(enBaseLineMode mode)
        {
            LineTypeList newlist = new LineTypeList();
            foreach (LineTypeInfo oInfo in this)
            {
                if (oInfo.Mode == mode || oInfo.Mode == enBaseLineMode.Both)
                {
                    // Uses the same mode rule as the overload above but without the base type
                    // test, and still skips replaced entries.
                    if (oInfo.ReplacedId == -1) newlist.Add(oInfo);
                }
            }
            return newlist;
        }

        // Returns a copy of this list
        public LineTypeList Copy()
        {
            LineTypeList newlist = new LineTypeList();
            foreach (LineTypeInfo i in this)
            {
                // Each entry is cloned through LineTypeInfo.Copy, so edits made to the returned
                // list do not reach this one.
                newlist.Add(i.Copy());
            }
            return newlist;
        }
    }
}
