/*
 * Document for a video linked to a drill item: it stores the owning drill and the video item,
 * tracks only its active flag, and declines printing, preview and saving.
 */
#region Using directives

using System;
using System.Windows;

#endregion

namespace peltevo.SportPro3.Data
{
	public class SportDocVideo : SportDoc
	{
		#region Variables

        /// <summary>
        /// Drill the video belongs to; set through the property, not by the constructor.
        /// </summary>
        private SportDocDrill oDrillDoc;
        private FieldData.VideoItem oVideoItem;

		#endregion

		#region Propeties

        public SportDocDrill DrillDoc
        {
            get { return this.oDrillDoc; }
            set { this.oDrillDoc = value; }
        }

        public FieldData.VideoItem VideoItem
        {
            get { return this.oVideoItem; }
            set { this.oVideoItem = value; }
        }

        #endregion

		#region Constructors

		public SportDocVideo()
			: base()
		{ }
	
		#endregion
	
		#region Document overrides

		public override void ActivateDocument()
		{
			this.IsActive = true;
		}
	
		public override void DeactivateDocument(bool bClose)
		{
            this.IsActive = false;
        }
	
		/// <summary>
		/// Always returns false; no close work is done here.
		/// </summary>
		public override bool Close()
		{
			bool bRet = false;
			return bRet;
		}

        public override bool CanPrint()
        {
            return false;
        }

        public override bool CanPrintPreview()
        {
            return false;
        }

        public override bool CanSave()
        {
            return false;
        }

        /// <summary>
        /// Same layout as the drill document's text, without the audit list.
        /// </summary>
        public override string ToString()
        {
            string sRet = "";

            sRet += "Document: Video" + Environment.NewLine;
            sRet += "Is Active: " + this.IsActive.ToString() + Environment.NewLine;
            sRet += this.FileName + Environment.NewLine;

            return sRet;
        }

		#endregion
	}
}
