/*
 * Base start-up controller: Init stores the application info, then Load fills its SportController
 * with paths, styles, sport data, toolbox images, user settings and the drill library. Load
 * depends on its order. The sport data supplies the sport name used for the user folder, and the
 * settings file is opened before the steps that read settings. Image sources are added from common
 * to user custom to icon packs. SetMRU keeps the recent-files list in the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3
{
    public class MainCtrlBase
    {
        #region Variables

        /// <summary>
        /// Flag for callers; nothing in this class reads it.
        /// </summary>
        private bool isClosing;

        private AppInfoBase oAppInfo;

        #endregion

        #region Properties

        public bool IsClosing
        {
            get { return isClosing; }
            set { isClosing = value; }
        }

        /// <summary>
        /// Reads through AppInfo, so it can be used only after Init has set it.
        /// </summary>
        public SportController SportCtrl
        {
            get { return oAppInfo.SportCtrl; }
        }

        public AppInfoBase AppInfo
        {
            get { return oAppInfo; }
            set { oAppInfo = value; }
        }

        #endregion

        #region Constructor

        public MainCtrlBase()
        {
            IsClosing = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This MUST be performed prior to performing ANYTHING else in Load().
        /// Keep it light hearted in case you want to check something like
        /// the command line code.
        /// </summary>
        /// <param name="oInfo"></param>
        public virtual void Init(AppInfoBase oInfo, string[] args)
        {
            this.AppInfo = oInfo;
        }
        /// <summary>
        /// Loads the application data
        /// </summary>
        public virtual bool Load(string sExeDataPath, string sExeName, ImageLoaderBase oImgLoader)
        {
            Environment.GetCommandLineArgs();
            string Slash = Path.DirectorySeparatorChar.ToString();

            this.oAppInfo.SportCtrl.ExeDataPath = sExeDataPath;

            this.SportCtrl.ImageLoader = oImgLoader;

            this.oAppInfo.SportCtrl.StyleManager = StyleManager.FromStream(this.oAppInfo.GetFieldStyleStream());

            // Without the sport data nothing else can load, so Load stops and reports false; the
            // steps already done stay in place.
            if (!this.oAppInfo.SportCtrl.OpenFormStream(this.oAppInfo.GetSportDataStream()))
            {
                return false;
            }

            this.oAppInfo.SportCtrl.CreateBlankField();

            //load the shared toolbox first, application specfic toolbox will
            //override the shared entries in AddRange
            Stream oImgStream = this.oAppInfo.GetResource("Data.Common.spdb");
            ImageInfoList alCommon = this.oAppInfo.SportCtrl.LoadCustomToolbox(
                                                      oImgStream,
                                                      this.oAppInfo.SportCtrl.Info.ShortName,
                                                      this.oAppInfo.SportCtrl.ExeDataPath);
            this.oAppInfo.SportCtrl.Info.Images.AddRange(alCommon);

            // User data lives in the application data folder under "PelteVo Software" and the
            // sport name. The folder is created here because the settings file is opened in it
            // next.
            this.oAppInfo.SportCtrl.UserDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Slash + "PelteVo Software" + Slash + this.oAppInfo.SportCtrl.Info.Name;
            if (!Directory.Exists(this.oAppInfo.SportCtrl.UserDataPath))
                Directory.CreateDirectory(this.oAppInfo.SportCtrl.UserDataPath);

            ApplicationSettings.OpenDocument(this.oAppInfo.SportCtrl.UserDataPath + Slash + sExeName + ".xml");

            // The optional custom toolbox is kept in its own list and also merged into the full
            // image list.
            string sCustomFilename = this.oAppInfo.SportCtrl.UserDataPath + Slash + @"custom_toolbox.spdb";
            if (File.Exists(sCustomFilename))
            {
                this.oAppInfo.SportCtrl.CustomToolbox.AddRange(
                    this.oAppInfo.SportCtrl.LoadCustomToolbox(sCustomFilename,
                                                              this.oAppInfo.SportCtrl.Info.ShortName,
                                                              this.oAppInfo.SportCtrl.UserDataPath));
                this.oAppInfo.SportCtrl.Info.Images.AddRange(this.oAppInfo.SportCtrl.CustomToolbox);
            }

            //now the icon packs
            DirectoryInfo oDir = new DirectoryInfo(this.oAppInfo.SportCtrl.ExeDataPath);
            // Every file in the executable data folder matching "icon pack*.spdb" is added as an
            // extra toolbox.
            FileInfo[] oArrayInfo = oDir.GetFiles("icon pack*.spdb");
            foreach (FileInfo oInfoCustom in oArrayInfo)
            {
                this.oAppInfo.SportCtrl.Info.Images.AddRange(
                  this.oAppInfo.SportCtrl.LoadCustomToolbox(oInfoCustom.FullName,
                                                            this.oAppInfo.SportCtrl.Info.ShortName,
                                                            this.oAppInfo.SportCtrl.ExeDataPath));
            }

            //open the drill lib file
            string sPathFilename;
            sPathFilename = this.oAppInfo.SportCtrl.UserDataPath + Slash + "drill_lib.xml";
            // The user's drill library is loaded first, and the library embedded in the entry
            // assembly is merged into it.
            this.AppInfo.CategoryLib = CategoryList.FromFile(sPathFilename);
            this.AppInfo.CategoryLib.MergeCategoryList(CategoryList.FromStream(this.AppInfo.GetResourceFromGetEntryAssembly("drill_lib.xml")));

            this.AppInfo.LicenseKey = ApplicationSettings.GetValue("License-Key","");
            this.AppInfo.LicenseKeyTrial = ApplicationSettings.GetValue("License-Key-Trial","");
            this.AppInfo.AuthenticateKey = ApplicationSettings.GetValue("ActivationInfo","");

            // Same formula as UpdateView on the drill document: the sport's base rotation speed
            // times the user setting, which defaults to 1.0.
            FieldData.DefaultRotationSpeed = this.oAppInfo.SportCtrl.Info.PlayerRotationSpeed * ApplicationSettings.GetValue("PlayerRotationSpeed", 1.0f);

            return true;
        }

        /// <summary>
        /// Puts a file at the top of the recent-files list stored as settings RecentFile.1 to
        /// RecentFile.N, where N is MRUMax. Entries equal to the new file are dropped and unset
        /// slots skipped. Example with MRUMax 4 and stored A, B, C, D: adding C gives C, A, B, D,
        /// and adding E gives E, A, B, C, dropping D.
        /// </summary>
        public void SetMRU(string sNewFile)
        {
            List<String> FileList      = new List<String>(); 
            for ( int i = 1; i <= AppInfo.MRUMax; i++ )
            {
                string sFilePath;
                sFilePath = ApplicationSettings.GetValue("RecentFile." + i);
                if (sFilePath != null)
                {
                    if (sNewFile != sFilePath)
                        FileList.Add(sFilePath);
                }
            }
            FileList.Insert(0, sNewFile);

            int size;
            size = FileList.Count;
            // At most MRUMax entries are written back, starting from slot 1.
            if (size > AppInfo.MRUMax)
                size = AppInfo.MRUMax;
            
            for (int i = 1; i <= size; i++)
                ApplicationSettings.SetValue("RecentFile." + i, FileList[i-1]);
        }

        #endregion
    }
}
