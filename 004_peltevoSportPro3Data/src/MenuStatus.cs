using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
	#region Klasse MenuStatus

    /// <summary>
    /// Beinhaltet den Status eines Menu-Eintrags
    /// </summary>
    public class MenuStatus
    {
        #region Variablen

        private Boolean bVisible;     // Ist der Menu-Eintrag momentan verfügbar
        private Boolean bChecked;     // Ist der Menu-Eintrag markiert (bei Radio Buttons nicht benutzt)
        /// <summary>
        /// Holds the child entries; each entry can have its own submenu, which makes a tree of any
        /// depth.
        /// </summary>
        private List<MenuStatus> alSubMenu; // Untermenü des Menu-Eintrages
        /// <summary>
        /// The id is not checked for uniqueness here; two entries can carry the same value.
        /// </summary>
        private Int32 iItemId;        // ID für ein leichteres identifizieren
        private string sSubText;

        #endregion

        #region Eigenschaften

        #region Visible

        /// <summary>
        /// Ist der Menu-Eintrag momentan verfügbar
        /// </summary>
        public Boolean Visible
        {
            get
            {
                return bVisible;
            }
            set
            {
                bVisible = value;
            }
        }

        #endregion

        #region Checked

        /// <summary>
        /// Ist der Menu-Eintrag markiert (bei Radio Buttons nicht benutzt)
        /// </summary>
        public Boolean Checked
        {
            get
            {
                return bChecked;
            }
            set
            {
                bChecked = value;
            }
        }

        #endregion

        #region ItemId

        /// <summary>
        /// ID für ein leichteres identifizieren
        /// </summary>
        public Int32 ItemId
        {
            get
            {
                return iItemId;
            }
            set
            {
                iItemId = value;
            }
        }

        #endregion

        #region SubText

        /// <summary>
        /// Klartext, der angezeigt werden sollte
        /// </summary>
        public String SubText
        {
            get
            {
                return sSubText;
            }
            set
            {
                sSubText = value;
            }
        }

        #endregion

        #region SubMenu

        /// <summary>
        /// Untermenü des Menu-Eintrages
        /// </summary>
        public List<MenuStatus> SubMenu
        {
            get
            {
                return alSubMenu;
            }
            set
            {
                alSubMenu = value;
            }
        }
        #endregion

        #endregion

		#region Konstruktoren (2)

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MenuStatus()
        {
            // A new entry starts hidden and unchecked with an empty submenu list.
            this.bVisible = false;
            this.bChecked = false;
            this.alSubMenu = new List<MenuStatus>();
            this.iItemId = 0;
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Konstruktor
        /// </summary>
        public MenuStatus( Boolean bIsVisible, Boolean bIsChecked, Int32 iId, String sText )
        {
            // This constructor sets only the four given values; the submenu list is not created
            // here.
            this.bVisible = bIsVisible;
            this.bChecked = bIsChecked;
            this.iItemId = iId;
            this.sSubText = sText;
        }

        #endregion
    }

	#endregion
} // Ende des Namespace "peltevo.SportPro3.Data".
