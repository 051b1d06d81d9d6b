/*
 * Base document type that holds per-document state (dirty and new flags, file path, application
 * info and a SportController) and offers virtual command hooks for derived documents to override.
 * The base New and Open only update the flags and path and never call the controller. The other
 * commands return true, and the CanPrint, CanPrintPreview and CanSave queries return false.
 * Setting IsDirty raises OnIsDirtyChanged, and FileName appends a star while changes are unsaved.
 */
using System;
using System.IO;

namespace peltevo.SportPro3.Data
{
    public class SportDoc
    {
        protected bool bIsDirty;
        protected bool bIsNew;
        protected string sFilePath;
        protected AppInfoBase oAppInfo;
        protected SportController oSportCtrl;

        //Local
        //--------
        private bool bIsActive;

        //Properties
        //--------
        protected bool IsActive
        {
            get { return bIsActive; }
            set { bIsActive = value; }
        }

        //Structors
        //--------
        public SportDoc()
        {
            // A new document starts clean, new, inactive and with an empty FilePath. With that
            // empty path, FileName, FilePathNoExt and ToString throw, because FileInfo rejects an
            // empty path.
            bIsDirty = false;
            sFilePath = "";
            bIsNew = true;
            IsActive = false;
        }

        //Methods
        //--------

        public virtual bool New()
        {
            IsNew = true;
            return true;
        }

        public virtual bool Open(string sFilename)
        {
            // Only records the path and clears IsNew. Reading the file is left to overrides.
            IsNew = false;
            FilePath = sFilename;
            return true;
        }

        public enum enSaveType { Save, SaveAs };

        public virtual bool Save(enSaveType iType)
        {
            return true;
        }

        public virtual bool Close()
        {
            return true;
        }

        public virtual bool Print()
        {
            return true;
        }

        public virtual bool PrintPreview()
        {
            return true;
        }

        public virtual bool PageSetup()
        {
            return true;
        }

        public virtual bool Undo()
        {
            return true;
        }

        public virtual bool Redo()
        {
            return true;
        }

        public virtual void ActivateDocument()
        {
        }

        public virtual void DeactivateDocument(bool bClose)
        {
        }

        public virtual void UpdateView()
        {
        }

        public virtual bool CanPrint()
        {
            return false;
        }

        public virtual bool CanPrintPreview()
        {
            return false;
        }

        public virtual bool CanSave()
        {
            return false;
        }

        public virtual void SetTabbedViewMenu(bool bActive)
        {
        }

        public virtual void UpdateIconSize(float fSize)
        {
        }

        //Events
        //--------

        public event EventHandler OnIsDirtyChanged;

        //Base Properties
        //--------------------
        public bool IsDirty
        {
            get { return bIsDirty; }
            // The event fires on every assignment, even when the value does not change.
            set
            {
                bIsDirty = value;
                if (OnIsDirtyChanged != null)
                {
                    OnIsDirtyChanged(this, new EventArgs());
                }
            }
        }

        public bool IsNew
        {
            get { return bIsNew; }
            set { bIsNew = value; }
        }

        public AppInfoBase AppInfo
        {
            get { return oAppInfo; }
            set { oAppInfo = value; }
        }

        public SportController SportCtrl
        {
            get { return oSportCtrl; }
            set { oSportCtrl = value; }
        }

        public string FilePath
        {
            get { return sFilePath; }
            set { sFilePath = value; }
        }

        public string FileName
        {
            get
            {
                FileInfo objFile = new FileInfo(sFilePath);
                string sName;

                // The extension is stripped by length. For example, plans/drill.xml gives drill,
                // or drill* while the document is dirty.
                sName = objFile.Name.Substring(0, objFile.Name.Length - objFile.Extension.Length);

                if (bIsDirty)
                {
                    sName = sName + "*";
                }

                return sName;
            }
        }

        public string FilePathNoExt
        {
            get
            {
                FileInfo objFile = new FileInfo(sFilePath);
                string sPathNoExt;

                // FileInfo resolves a relative path against the current directory, so the result
                // is absolute. For example, /data/plans/drill.xml gives /data/plans/drill on Unix.
                sPathNoExt = objFile.DirectoryName + Path.DirectorySeparatorChar + objFile.Name.Substring(0, objFile.Name.Length - objFile.Extension.Length);

                return sPathNoExt;
            }
        }

        public Exception LastException
        {
            get;
            set;
        }

        public override string ToString()
        {
            string strDebug = "";

            // Returns the display name plus a newline, so the dirty star shows here too.
            strDebug = strDebug + FileName + System.Environment.NewLine;
            return strDebug;
        }
    }
}
