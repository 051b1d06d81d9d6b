/*
 * Document type for a drill: it owns the drill's FieldData and a private copy of the field's
 * FieldInfo, and forwards display, printing and activation to an optional FieldViewController. New
 * builds an empty drill from a field id and user settings, Open loads a file and verifies it, and
 * Save writes the drill back and updates the category library. With no view attached, data is
 * still created and loaded, but view creation, verification and saving are skipped, and Save
 * reports failure. Scale and rotation are applied to FieldInfo and FieldData together so that both
 * describe the same field geometry.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows;

#endregion

namespace peltevo.SportPro3.Data
{
    public class SportDocDrill : SportDoc
    {
        #region Variables

        /// <summary>
        /// Drawing data of the drill, replaced by New and Open; FieldVerifier and the view read and
        /// change it through Data.
        /// </summary>
        private FieldData oFieldData;
        /// <summary>
        /// Copy of the sport's field definition, so that scaling and rotating it leaves the shared
        /// definition unchanged.
        /// </summary>
        private FieldInfo oFieldInfo;
        private FieldViewController oView;

        /// <summary>
        /// Video documents attached to this drill; the list is created empty and has no setter,
        /// though its contents can still be changed.
        /// </summary>
        private List<SportDocVideo> alVideoDocs;

        #endregion
                
        #region Propeties

        public FieldData Data
        {
            get { return this.oFieldData; }
            set { this.oFieldData = value; }
        }

        public FieldInfo FieldInfo
        {
            get { return this.oFieldInfo; }
            set { this.oFieldInfo = value; }
        }

        public List<SportDocVideo> VideoDocs
        {
            get { return this.alVideoDocs; }
        }

        public FieldViewController View
        {
            get { return this.oView; }
            set { this.oView = value;}
        }

        #endregion

        #region Constructors
        
        /// <summary>
        /// The view gets a back link to this document only when one is supplied; later methods call
        /// the view without checking for null.
        /// </summary>
        public SportDocDrill(AppInfoBase oApp, SportController oCtrl, FieldViewController oViewCtrl)
     		: base()
        {
            this.alVideoDocs = new List<SportDocVideo>();

            this.AppInfo = oApp;
            this.SportCtrl = oCtrl;

            this.View = oViewCtrl;
            if (this.oView != null)
                this.View.Document = this;
        }
	
        #endregion

        #region Document overrides

        /// <summary>
        /// Creates an empty drill on the given field. The result comes from base.New, but the setup
        /// below runs whether or not that call succeeded.
        /// </summary>
        public bool New(int fieldId)
        {
            bool bRet = true;
            this.FilePath = "Untitled";
            bRet = base.New();

            // Copied so that the scale and rotate calls below change only this drill's field.
            this.oFieldInfo = this.SportCtrl.Info.GetFieldByFieldId(fieldId).Copy() as FieldInfo;
            this.oFieldInfo.Styles = this.SportCtrl.StyleManager[ApplicationSettings.GetValue("DefaultFieldStyle", "Fenbetro")];

			this.oFieldData = new FieldData();
			this.oFieldData.FieldHeader.FieldId = fieldId;
			this.oFieldData.FieldHeader.Config.FromSettings();
            
            // Every new drill starts with a single visible layer with id 0.
            FieldData.LayerItem oLayer = new FieldData.LayerItem();
            oLayer.LayerId = 0;
            oLayer.Name = "Base Layer";
            oLayer.IsVisible = true;
			this.oFieldData.Layers.Add(oLayer, false);
			this.IsDirty = true;

            this.oFieldData.Images = this.oSportCtrl.Info.Images.Copy() as ImageInfoList;
            this.oFieldData.LineTypes = this.oFieldInfo.LineTypes;

            float fImageScale = this.oFieldData.FieldHeader.Config.ImageScale;

            // The zoom setting is stored as a percentage string: "150%" becomes 150, then 1.5. The
            // default "100%" gives 1.0 and skips scaling.
            float fFieldScale = float.Parse(ApplicationSettings.GetValue("FieldZoom", "100%").Replace("%", ""), ApplicationSettings.NumInfo) / 100;
            if (fFieldScale != 1.0f)
            {
                this.oFieldInfo.ScaleField(fFieldScale);
                this.oFieldData.Scale(fFieldScale);
            }

            // The stored rotation is an integer cast to the enum. FieldInfo is rotated first
            // because the data rotation is given the field size after rotation.
            enFieldRotation rotation = (enFieldRotation) int.Parse(ApplicationSettings.GetValue("FieldRotation", ((int)0).ToString()));
            if (rotation != this.oFieldData.FieldHeader.Rotation)
            {
                this.oFieldInfo.Rotate();
                this.oFieldData.Rotate(this.oFieldInfo.FieldSize);
            }
            // Toolbox images are scaled after any zoom and rotation, using the header scale and
            // the field pixel scale multiplied by the configured image scale.
            this.oFieldData.Images.Scale(this.Data.FieldHeader.Scale, this.oFieldInfo.PixelScale * fImageScale);

            Logging.WriteToLog("PixelScale: " + this.oFieldInfo.PixelScale.ToString(ApplicationSettings.NumInfo));
            Logging.WriteToLog("fImageScale: " + fImageScale.ToString(ApplicationSettings.NumInfo));

            this.oFieldData.BallPosition = this.oSportCtrl.Info.BallPosition;

			// The "All" category with id -1 is added only when a view will show the drill.
			if (this.oView != null)
			{
                this.oFieldData.Categories.Add(new Category(-1, "All"));
                
                this.View.CreateView();
				this.View.ActivateDocument();
            }

            return bRet;
        }

        /// <summary>
        /// Returns false when the file is missing or FieldData.Open fails; verification failures do
        /// not change the result.
        /// </summary>
        public override bool Open(string sFilename)
        {
            bool bRet = true;
            // Backslashes are turned into the platform separator so that paths written with them
            // still resolve.
            sFilename = sFilename.Replace(@"\", Path.DirectorySeparatorChar.ToString());
            if (!File.Exists(sFilename))
                return false;

            Logging.WriteToLog("Opening: " + sFilename);
            
            base.Open(sFilename);

            // Images and ball position are set before Data.Open, so loading starts from a copy of
            // the sport's current toolbox.
            this.oFieldData = new FieldData();
            this.oFieldData.Images = this.oSportCtrl.Info.Images.Copy() as ImageInfoList;
            this.oFieldData.BallPosition = this.oSportCtrl.Info.BallPosition;
            
            if (this.Data.Open(sFilename, this.oSportCtrl))
            {
                // A field that has been replaced by another is remapped to the replacement id
                // before its info is copied.
                if (this.SportCtrl.Info.GetFieldByFieldId(this.Data.FieldHeader.FieldId).ReplacedId != -1)
                    this.Data.FieldHeader.FieldId = this.SportCtrl.Info.GetFieldByFieldId(this.Data.FieldHeader.FieldId).ReplacedId;

                this.oFieldInfo = this.SportCtrl.Info.GetFieldByFieldId(this.Data.FieldHeader.FieldId).Copy() as FieldInfo;
                this.oFieldInfo.Styles = this.SportCtrl.StyleManager[ApplicationSettings.GetValue("DefaultFieldStyle", "Fenbetro")];

                if (this.oView != null)
                {
                    FieldVerifier oVerify = new FieldVerifier(this, this.oSportCtrl);
                    // A failed check only shows its message; the view is still created and opened
                    // with the data as far as the verifier got.
                    try
                    {
                        oVerify.Verify();
                    }
                    catch (Exception ex)
                    {
                        oView.ShowVerifyError(ex.Message);
                    }

                    this.View.CreateView();
                    this.View.OpenView();
                    this.View.ActivateDocument();
                }
            }
            else
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Returns false without saving when no view is attached. Save writes to the current path.
        /// SaveAs asks the view for a name, and an empty or null name counts as cancelled.
        /// </summary>
        public bool Save(enSaveType iType, bool showUpload)
        {
            bool bRet = false;

            if (oView != null)
            {
                switch (iType)
                {
                    case enSaveType.Save:
                        bRet = this.Data.Save(this.FilePath);
                        if (bRet)
                            this.IsDirty = false;
                        break;
                    case enSaveType.SaveAs:
                        string sFilename = this.View.ShowSaveAs();
                        if (!String.IsNullOrEmpty(sFilename))
                        {
                            bRet = this.Data.Save(sFilename);
                            if (bRet)
                            {
                                this.FilePath = sFilename;
                                this.IsDirty = false;
                            }
                        }
                        else
                        {
                            bRet = false;
                        }
                        break;
                }

                // After any successful save, the document is no longer new, and the drill library
                // records its file name, path and category.
                if (bRet)
                {
                    this.IsNew = false;

                    AppInfo.CategoryLib.UpdateLibrary(this.FileName, this.FilePath, this.oFieldData.FieldHeader.Category);

                    if (showUpload)
                    {
                        this.View.ShowUploadToSportplanReminder();
                    }
                }
                else
                {
                    // Failure details are copied from FieldData so callers can read them from the
                    // document.
                    LastException = this.Data.LastException;
                }
            }
            return bRet;
        }

        /// <summary>
        /// The standard save path always shows the upload reminder after a successful save.
        /// </summary>
        public override bool Save(enSaveType iType)
        {
            return this.Save(iType, true);
        }

        /// <summary>
        /// Always reports success; nothing is released here.
        /// </summary>
        public override bool Close()
        {
            bool bRet = true;
            return bRet;
        }

        public override bool Print()
        {
            return this.View.Print();
        }

        public override bool PrintPreview()
        {
            return this.View.PrintPreview();
        }

        public override bool PageSetup()
        {
            return this.View.PageSetup();
        }

        /// <summary>
        /// Undo and redo are not offered through the document; both always report false.
        /// </summary>
        public override bool Undo()
        {
            return false;
        }

        public override bool Redo()
        {
            return false;
        }

        public override void ActivateDocument()
        {
            this.IsActive = true;
            this.oView.ActivateDocument();
        }

        public override void DeactivateDocument(bool bClose)
        {
            this.IsActive = false;
            this.oView.DeactivateDocument(bClose);
        }

        /// <summary>
        /// Recomputes the static default rotation speed shared by all FieldData and rescales the
        /// data. It then refreshes the maximum play frame count before redrawing the field.
        /// </summary>
        public override void UpdateView()
        {
            FieldData.DefaultRotationSpeed = this.oAppInfo.SportCtrl.Info.PlayerRotationSpeed * ApplicationSettings.GetValue("PlayerRotationSpeed", 1.0f);
            float fImageScale = this.oFieldData.FieldHeader.Config.ImageScale;
            this.Data.Scale(this.Data.FieldHeader.Scale, this.FieldInfo.PixelScale * fImageScale);
            
            this.oView.View_UpdatePlayMaxFrames();
            this.oView.View_UpdateField();
        }

        public void LayerChanged(int iLayerId)
        {
            this.View.View_LayerChanged(iLayerId);
        }

        public override void SetTabbedViewMenu(bool bActive)
        { }

        public override bool CanPrint()
        {
            return true;
        }

        public override bool CanPrintPreview()
        {
            return true;
        }

        public override bool CanSave()
        {
            return true;
        }

        public void UndoReset()
        {
            this.Data.UndoReset();
        }

        /// <summary>
        /// The new size is not read; icon sizes follow from the rescale done in UpdateView.
        /// </summary>
        public override void UpdateIconSize(float fSize)
        {
            this.UpdateView();
        }

        /// <summary>
        /// The text lists the document type, active state, file name and one line per audit entry.
        /// </summary>
        public override string ToString()
        {
            string sRet = "";

            sRet += "Document: Drill" + Environment.NewLine;
            sRet += "Is Active: " + this.IsActive.ToString() + Environment.NewLine;
            sRet += this.FileName + Environment.NewLine;

            sRet += "Audit Information" + Environment.NewLine;
            foreach (FieldData.Audit a in this.Data.AuditList)
            {
                sRet += a.EventInfo + Environment.NewLine;
            }

            return sRet;
        }

        #endregion
    }
}
