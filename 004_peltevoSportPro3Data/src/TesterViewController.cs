/*
 * A view controller with no screen, used by the field tests: display and animation calls do
 * nothing, dialogs and menus return preset answers taken from properties a test sets, and
 * verification errors go to the log. Tests steer the logic controller's choices by setting
 * SelectedBaseLine, SelectedMenuItem and SelectedMenuItemPassToFrom before triggering an action.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class TesterViewController : FieldViewController
    {
        private FieldInfo oFieldInfo;
		private enBaseLineType iSelectedBaseLine;
		private enFieldItemMenu iSelectedMenuItem;
		private enFieldItemMenu iSelectedMenuItemPassToFrom;

		
		/// <summary>
		/// Info is assigned by tests that open a file, pointing the view at the loaded document's
		/// field info.
		/// </summary>
		public FieldInfo Info { get { return this.oFieldInfo; } set { this.oFieldInfo = value; } }
		public enBaseLineType SelectedBaseLine { get { return this.iSelectedBaseLine; } set { this.iSelectedBaseLine = value; } }
		public enFieldItemMenu SelectedMenuItem { get { return this.iSelectedMenuItem; } set { this.iSelectedMenuItem = value; } }
		public enFieldItemMenu SelectedMenuItemPassToFrom { get { return this.iSelectedMenuItemPassToFrom; } set { this.iSelectedMenuItemPassToFrom = value; } }


		/// <summary>
		/// Both menu answers start as None, so menu prompts return no choice until a test sets
		/// them.
		/// </summary>
		public TesterViewController()
		{
			this.SelectedMenuItem = enFieldItemMenu.None;
			this.SelectedMenuItemPassToFrom = enFieldItemMenu.None;
		}

        /// <summary>
        /// Shows messages of the validate()-functions
        /// </summary>
        public override void ShowVerifyError(string sError)
        {
            Logging.WriteToLog(sError);
        }

        public override void CreateView() { }
        public override void OpenView() { }
        public override void View_UpdatePlayMaxFrames() { }

        public override FieldSize View_GetDisplaySize()
        {
            return new FieldSize(0, 0);
        }

        /// <summary>
        /// Returns the rectangle's own location unchanged.
        /// </summary>
        public override FieldPoint View_CheckRectVisible(FieldRectangle rect)
        {
            return rect.Location;
        }

		/// <summary>
		/// Any type other than Hit is answered with the first line type of that base type for the
		/// document's line mode. A Hit request is answered with the first line type of
		/// SelectedBaseLine instead, which lets a test turn a hit into another kind of line.
		/// </summary>
		public override LineTypeInfo ShowLineTypeSelectionForm(FieldPoint pointScreen, enBaseLineType iType)
		{
			if (iType != enBaseLineType.Hit)
				return this.oDoc.FieldInfo.LineTypes.GetByBaseType((this.Document.Data.FieldHeader.Config.BaseLineMode), iType)[0];
			else
				return this.oDoc.FieldInfo.LineTypes.GetByBaseType((this.Document.Data.FieldHeader.Config.BaseLineMode), this.iSelectedBaseLine)[0];
		}

        /// <summary>
        /// The multi-choice prompt ignores the offered types and bShow, and always answers with the
        /// first line type of SelectedBaseLine.
        /// </summary>
        public override LineTypeInfo ShowLineTypeSelectionForm(FieldPoint pointScreen, List<enBaseLineType> alTypes, bool bShow)
        {
			return this.oDoc.FieldInfo.LineTypes.GetByBaseType((this.Document.Data.FieldHeader.Config.BaseLineMode), this.iSelectedBaseLine)[0];
        }

		/// <summary>
		/// Returns the chosen menu item as its integer value in text, for example "5" for the enum
		/// member with value 5, or an empty string while SelectedMenuItem is None.
		/// </summary>
		public override string Menu_ShowFieldItem(FieldPoint pointScreen, Dictionary<enFieldItemMenu, MenuStatus> htMenuList)
		{
			if (this.iSelectedMenuItem != enFieldItemMenu.None)
				return ((int)this.iSelectedMenuItem).ToString();
			else
				return "";
		}

		/// <summary>
		/// Picks the first candidate line's id, or -1 when the list is empty.
		/// </summary>
		public override int Menu_SelectLine(FieldPoint pointScreen, ItemList listItems, enLineMode iMode)
		{
			if (listItems.Count > 0)
				return listItems[0].ItemId;
			else
				return -1;
		}

		public override enFieldItemMenu Menu_SelectPassReceiveMode(FieldPoint pointScreen, FieldData.ItemLine oLineItem)
		{
			return this.iSelectedMenuItem;
		}

		public override enFieldItemMenu Menu_SelectPassToFrom(FieldPoint pointScreen, enFieldItemMenu iMenuItem, FieldData.ItemLine oLineItem)
		{
			return this.iSelectedMenuItemPassToFrom;
		}

		#region show Property-Forms

		/// <summary>
		/// Each property form opens nothing and returns false.
		/// </summary>
		public override bool ShowPropertyForm(Item oItem)
		{
			bool bSetNewStates = false;

			return bSetNewStates;
		}

		public override bool ShowZonePropertiesForm(Item oItem)
		{
            bool bSetNewStates = false;

			return bSetNewStates;
		}

        public override bool ShowLabelPropertiesForm(Item oItem)
        {
            bool bSetNewStates = false;

			return bSetNewStates;
        }
		public override bool ShowFreeLinePropertyForm(Item oItem)
		{
			bool bSetNewStates = false;

			return bSetNewStates;
		}
        #endregion

        public override void View_SetZoneCursor(enZoneGrabHandle iHandle)
        {
        }

        public override FieldPoint View_GetScrollBarValues()
        {
            return new FieldPoint(0, 0);
        }

        public override void View_Update()
        {
        }


        public override void View_UpdateScrollBar(int iX, int iY)
        {
        }

        public override void View_ScaleField(float fZoom)
        {
        }

        /// <summary>
        /// Screen and field coordinates are treated as identical, in line with
        /// View_GetScrollBarValues returning (0, 0).
        /// </summary>
        public override FieldPoint View_PointToScreen(FieldPoint p)
        {
            return p;
        }

        public override void View_PlayStop()
        {
        }

        public override void View_AnimationStop()
        {
        }

        public override void View_AnimationPlay()
        {
        }

        public override void View_AnimationPause()
        {
        }

        public override void View_AnimationLoop()
        {
        }

        public override void View_AnimationSpeed(FieldPoint p)
        {
        }

        public override void View_Copy()
        {
        }

        public override void View_Paste()
        {
        }

        public override void View_SetUndoRedo()
        {
        }

        public override void View_ScaleCombo(string scale)
        {
        }

        public override void View_SetToolbarPlaying(bool flagEnable)
        {
        }

        /// <summary>
        /// The silent view never offers the upload.
        /// </summary>
        public override bool ShowUploadToSportplan()
        {
            return false;
        }

        public override void DocumentDirty()
        {
        }

		/// <summary>
		/// Direction prompts always answer Always, whatever the current mode.
		/// </summary>
		public override enDirectionMode Menu_SelectDirectionLine(FieldPoint pointScreen, enDirectionMode iCurrent)
		{
			return enDirectionMode.Always;
		}

		/// <summary>
		/// Prefers the first selected association, then the first in the list, and returns null
		/// only for an empty list.
		/// </summary>
		public override FieldData.ItemAssociation Menu_SelectAssociation(FieldPoint pointScreen, FieldData.ItemAssociationList listItems, enAssociationMode iMode)
		{
			foreach (ItemAssociation oItem in listItems)
			{
				if (oItem.IsSelected)
					return oItem;
			}

			if (listItems.Count > 0)
				return listItems[0];
			else
				return null;
		}
    }
}
