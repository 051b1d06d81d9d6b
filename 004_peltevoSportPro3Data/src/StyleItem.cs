/*
 * Defines a named set of colours, alpha and font for drawing, plus StyleList, a list of these with
 * deep copying and case-insensitive lookup by name. An item can start blank, from a name, from
 * another StyleItem or from an ObjectInfo's own appearance.
 */
using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    public class StyleItem
    {
        #region Private Members
        private string sItemName;
        private int iFillColour;
        private int iLineColour;
        private int iAlpha;
        private string sFontName;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Object name
        /// </summary>
        public string ItemName
        {
            get { return sItemName; }
            set { sItemName = value; }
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
        /// Font Name
        /// </summary>
        public string FontName
        {
            get { return sFontName; }
            set { sFontName = value; }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public StyleItem()
        {
            // The default font uses the same three-part pipe form as ObjectInfo, and alpha 255 is
            // fully opaque. Colours stay 0.
            ItemName = "";
            FontName = "Arial|16|0";
            Alpha = 255;
        }
        public StyleItem(string name)
        {
            ItemName = name;
            FontName = "Arial|16|0";
            Alpha = 255;
        }
        public StyleItem(StyleItem oInfo)
        {
            ItemName = oInfo.ItemName;
            FontName = oInfo.FontName;
            Alpha = oInfo.Alpha;
            FillColour = oInfo.FillColour;
            LineColour = oInfo.LineColour;
        }

        /// <summary>
        /// Takes the object's Name as the item name, so a drawn object can act as its own style
        /// when no named one applies.
        /// </summary>
        public StyleItem(ObjectInfo oInfo)
        {
            ItemName = oInfo.Name;
            FontName = oInfo.FontName;
            Alpha = oInfo.Alpha;
            FillColour = oInfo.FillColour;
            LineColour = oInfo.LineColour;
        }

        public StyleItem Copy()
        {
            return new StyleItem(this);
        }
    }


	public class StyleList : List<StyleItem>
	{
		/// <summary>
		/// Copy!
		/// </summary>
		/// <returns></returns>
		public StyleList Copy()
		{
			// Each item is copied through its copy constructor, so edits to the new list never
			// reach this one.
			StyleList list = new StyleList();
			foreach (StyleItem item in this)
			{
				list.Add(item.Copy());
			}
			return list;
		}

		/// <summary>
		/// Get Item by name
		/// </summary>
		/// <param name="name"></param>
		public StyleItem GetItemByName(string name)
		{
			// Compares both names lower-cased, so "Goal" finds "goal". List.Find returns the first
			// match, or null when none matches. An item with a null ItemName throws during the
			// comparison.
			StyleItem item = Find(delegate(StyleItem styleItem)
			{
				return styleItem.ItemName.ToLower() == name.ToLower();
			});
			return item;
		}
	}

}
