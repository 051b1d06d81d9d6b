/*
 * Runs the application's main window, a Krypton form whose SandBar menus and toolbars drive tabbed
 * documents held in a SandDock manager, among them drills (SportDocDrill) and the start page. Menu
 * and toolbar handlers send commands to the active DockDocument's Document or to a drill's View,
 * and the view calls back through public methods such as SetToolbar, SetUndo, SetCopyPaste and
 * ChangeMode to keep button states in step. Options items are matched to toolbar buttons and to
 * ApplicationSettings keys through their string Tag. Load runs Init (data load, dockable tool
 * windows, saved geometry, start page, command-line file) and then arms timers that show the
 * splash, check the license, and repeat a secondary license check at random intervals. Closing
 * asks every document to close, then clears temporary files and writes the drill library and
 * configuration.
 */
namespace peltevo.SportPro3.Windows
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
    using TD.SandDock;
    using System.Net;
    using System.Text;
    using peltevo.SportPro3.Data;
    using peltevo.SportPro3.SysDrawing;
    using System.Collections.Generic;

    /// <summary>
    /// Names the encrypted license provider that the .NET component licensing model
    /// (LicenseManager) uses for this form class.
    /// </summary>
    [LicenseProvider(typeof(Infralution.Licensing.EncryptedLicenseProvider))]
	public class MainWindow : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        #region Private Variables
        /// <summary>
        /// Container the designer adds components to; Dispose releases it, which covers the three
        /// designer timers but not timerChecker, which Load creates outside it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TD.SandBar.SandBarManager sandBarManager1;
        private TD.SandBar.ToolBarContainer leftSandBarDock;
        private TD.SandBar.ToolBarContainer rightSandBarDock;
        private TD.SandBar.ToolBarContainer bottomSandBarDock;
        private TD.SandBar.ToolBarContainer topSandBarDock;
        private TD.SandBar.MenuBarItem menuBarItem1;
        private TD.SandBar.MenuBarItem menuBarItem2;
        private TD.SandBar.MenuBarItem menuBarItem3;
        private TD.SandBar.MenuBarItem menuBarItem4;
        private TD.SandBar.MenuBarItem menuBarItem5;
        private TD.SandBar.MenuBarItem menuItemFile;
        private TD.SandBar.MenuButtonItem menuItemNew;
        private TD.SandBar.MenuButtonItem menuItemOpen;
        private TD.SandBar.MenuButtonItem menuItemSave;
        private TD.SandBar.MenuButtonItem menuItemSaveAs;
        private TD.SandBar.MenuButtonItem menuItemExit;
        private TD.SandBar.MenuBarItem menuItemEdit;
        private TD.SandBar.ButtonItem toolBarButtonNew;
        private TD.SandBar.ButtonItem toolBarButtonOpen;
        private TD.SandBar.ButtonItem toolBarButtonSave;
        private TD.SandBar.MenuBar menuBar;
        private TD.SandBar.ToolBar toolBarMain;
        private TD.SandBar.ButtonItem toolBarButtonPrint;
        private TD.SandBar.ButtonItem toolBarButtonPrintPreview;
        private SandDockManager sandDockManager;
        private TD.SandBar.MenuButtonItem menuButtonItemPageSetup;
        private TD.SandBar.MenuButtonItem menuButtonItemPrint;
        private TD.SandBar.MenuBarItem menuBarItemOptions;
        private TD.SandBar.MenuBarItem menuBarItemHelp;
        private TD.SandBar.MenuButtonItem menuButtonItemAbout;
        private TD.SandBar.MenuButtonItem menuButtonItemRecentFiles;
        private TD.SandBar.MenuButtonItem menuButtonItemPrintPreview;
        private TD.SandBar.MenuButtonItem menuButtonItemHelp;
        private TD.SandBar.MenuButtonItem menuButtonItemLabelPlayer;
        private TD.SandBar.MenuButtonItem menuButtonItemLabelLines;
        private TD.SandBar.MenuButtonItem menuButtonItemLabelMarkers;
        private TD.SandBar.MenuButtonItem menuButtonItemUpdates;
        private TD.SandBar.MenuButtonItem menuButtonItemClose;
        private TD.SandBar.MenuBarItem menuBarItemWindow;
        private TD.SandBar.MenuButtonItem menuButtonItemImport;
        private TD.SandBar.MenuButtonItem menuButtonItem1;
        private TD.SandBar.MenuButtonItem menuButtonItemExportBatch;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager1;
        private TD.SandBar.ButtonItem buttonItemBuyNow;
        /// <summary>
        /// One-shot timer (2000 ms in the designer) that runs CheckLicense once after Load enables
        /// it.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// One-shot timer (25 ms) that shows the splash form shortly after Load.
        /// </summary>
        private System.Windows.Forms.Timer timerSplash;
        /// <summary>
        /// Created in MainWindow_Load rather than by the designer; each tick runs the secondary
        /// license check and re-arms itself with a new random interval.
        /// </summary>
        private System.Windows.Forms.Timer timerChecker;
        private TD.SandBar.MenuButtonItem menuButtonItemPreferences;
        private TD.SandBar.MenuButtonItem menuButtonItemShowStartPage;
        private TD.SandBar.ButtonItem buttonItem1;
        private TD.SandBar.MenuButtonItem menuButtonItemMacro;
        private ComponentFactory.Krypton.Toolkit.KryptonPalette kryptonPalette1;
        private TD.SandBar.ToolBar toolBarPlay;
        private TD.SandBar.ButtonItem buttonItemPlay;
        private TD.SandBar.ButtonItem buttonItemPause;
        private TD.SandBar.ButtonItem buttonItemStop;
        private TD.SandBar.ButtonItem buttonItemPlayerLoop;
        private TD.SandBar.ButtonItem buttonItemPlaySpeed;
        private TD.SandBar.ToolBar toolBarField;
        private TD.SandBar.ButtonItem buttonItemUpload;
        private TD.SandBar.ButtonItem buttonItemCopy;
        private TD.SandBar.ButtonItem buttonItemPaste;
        private TD.SandBar.ButtonItem buttonItemUndo;
        private TD.SandBar.ButtonItem buttonItemRedo;
        private TD.SandBar.ButtonItem buttonItemMove;
        private TD.SandBar.ButtonItem buttonItemZone;
        /// <summary>
        /// Zoom drop-down whose Tag holds the last chosen enControllerMode (ZoomIn or ZoomOut);
        /// clicking its button part repeats that mode.
        /// </summary>
        private TD.SandBar.DropDownMenuItem dropDownMenuItemZoom;
        private TD.SandBar.MenuButtonItem menuButtonItemZoomIn;
        private TD.SandBar.MenuButtonItem menuButtonItemZoomOut;
        /// <summary>
        /// Zoom combo; its inner ComboBox events are hooked in MainWindow_Load, and the 10 ms
        /// timerCombo rewrites its text from the drill's actual scale after a change.
        /// </summary>
        private TD.SandBar.ComboBoxItem comboBoxItemZoom;
        private TD.SandBar.ButtonItem buttonItemFieldHoz;
        private TD.SandBar.ButtonItem buttonItemFieldVert;
        private System.Windows.Forms.Timer timerCombo;
        private TD.SandBar.ToolBar toolBarShowHide;
        private TD.SandBar.ButtonItem buttonItemShowLines;
        private TD.SandBar.ButtonItem buttonItemShowFreeLines;
        private TD.SandBar.MenuButtonItem menuButtonItemShowFreeLines;
        private TD.SandBar.MenuButtonItem menuButtonItemShowZones;
        private TD.SandBar.MenuButtonItem menuButtonItemAnimation;
        private TD.SandBar.MenuButtonItem menuButtonItem3;
        private TD.SandBar.MenuButtonItem menuButtonItem4;
        private TD.SandBar.MenuButtonItem menuButtonItem5;
        private TD.SandBar.MenuButtonItem menuButtonItem6;
        private TD.SandBar.MenuButtonItem menuButtonItem7;
        private TD.SandBar.MenuButtonItem menuButtonItem8;
        private TD.SandBar.MenuButtonItem menuButtonItem9;
        private TD.SandBar.MenuButtonItem menuButtonItemShowImages;
        private TD.SandBar.MenuButtonItem menuButtonItemShowBallLabels;
        private TD.SandBar.MenuButtonItem menuButtonItem10;
        private TD.SandBar.MenuButtonItem menuButtonItem11;
        private TD.SandBar.MenuButtonItem menuButtonItemIconSize;
        private TD.SandBar.MenuButtonItem menuButtonItemLineMode;
        private TD.SandBar.MenuButtonItem menuButtonItemSimple;
        private TD.SandBar.MenuButtonItem menuButtonItemAdvanced;
        private TD.SandBar.MenuButtonItem menuButtonItemFieldToTest;
        /// <summary>
        /// Dockable tool windows built in Init with fixed Guids and PersistState set, exposed
        /// through the read-only properties below.
        /// </summary>
        private ToolBoxAllForm oToolBoxForm;
        private CommentsForm oComnmentsForm;
        private VideoLibraryForm oVideoLibrary;
        private LayerInfoForm oLayersInfo;
        /// <summary>
        /// Start page document; created in Init when the ShowStartPage setting is true, otherwise
        /// on first use of Window &gt; Show Start Page.
        /// </summary>
        private SportDocStart oStartPage;
        /// <summary>
        /// Layout last requested from LoadLayout; it starts as None so the first Field or Plan
        /// request always reads its saved layout.
        /// </summary>
        private enLayoutType iCurrentLayout;
        /// <summary>
        /// When true LoadLayout does nothing; the constructor sets it false.
        /// </summary>
        private bool bIsDocking;
        #endregion
        #region Public Variables
        /// <summary>
        /// The SandDock manager that holds every tabbed document and tool window; the document
        /// methods below all query its ActiveTabbedDocument.
        /// </summary>
        public SandDockManager DockingPanel
        {
            get
            {
                return sandDockManager;
            }
        }
        public ToolBoxAllForm ToolBox
        {
            get
            {
                return oToolBoxForm;
            }
        }
        /// <summary>
        /// Read through the MainCtrl singleton on every access, so MainCtrl.Instance must exist
        /// before the constructor runs, since the constructor reads AppInfo.Icon.
        /// </summary>
        public AppInfoBase AppInfo
        {
            get
            {
                return MainCtrl.Instance.AppInfo;
            }
        }
        /// <summary>
        /// Also resolved through MainCtrl on each call; its Info supplies the product name and the
        /// field file extension used in dialogs and file checks.
        /// </summary>
        public SportController SportCtrl
        {
            get
            {
                return MainCtrl.Instance.SportCtrl;
            }
        }
        public CommentsForm Comments
        {
            get
            {
                return oComnmentsForm;
            }
        }
        public VideoLibraryForm VideoLibrary
        {
            get
            {
                return oVideoLibrary;
            }
        }
        public LayerInfoForm LayersInfo
        {
            get
            {
                return oLayersInfo;
            }
        }
        public SportDocStart StarterPage
        {
            get
            {
                return oStartPage;
            }
        }
        public TD.SandBar.MenuBar MainMenuBar
        {
            get
            {
                return this.menuBar;
            }
        }
        public TD.SandBar.ToolBar MainToolBar
        {
            get
            {
                return this.toolBarMain;
            }
        }
        public TD.SandBar.SandBarManager BarManager
        {
            get
            {
                return this.sandBarManager1;
            }
        }
        public TD.SandBar.ToolBarContainer BarTop
        {
            get
            {
                return this.topSandBarDock;
            }
        }
        #endregion

		/// <summary>
		/// Order matters: InitializeComponent creates the controls RenderForm adjusts, and the icon
		/// the designer set is then replaced. Heavier setup is left to Init, which Load calls.
		/// </summary>
		public MainWindow()
        {
            bIsDocking = false;
            oLastDockContent = null;
            iCurrentLayout = enLayoutType.None;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            RenderForm();

            // GetManifestResourceStream returns null when no resource has the given name, so
            // AppInfo.Icon must match a resource embedded in the entry assembly exactly.
            this.Icon = new System.Drawing.Icon(System.Reflection.Assembly.GetEntryAssembly().GetManifestResourceStream(AppInfo.Icon));
        }

        #region Private Methods

        /// <summary>
        /// Runs Init first, then starts the splash and license timers; both disable themselves on
        /// their first tick, so each fires once.
        /// </summary>
        private void MainWindow_Load(object sender, System.EventArgs e)
        {
            this.Init();
            timerSplash.Enabled = true;
            timer1.Enabled = true;

            Random rndXX = new Random(234);
            // This timer is not added to the components container, so Dispose does not release it;
            // MainWindow_Closing turns it off.
            this.timerChecker = new System.Windows.Forms.Timer();
            this.timerChecker.Tick += new System.EventHandler(timerChecker_Tick);

            //among 4s-1200s
            this.timerChecker.Interval = rndXX.Next(4000, 1200000);
            timerChecker.Enabled = true;

            // The list holds 14 entries, so with 13 visible the drop-down scrolls by one.
            comboBoxItemZoom.ComboBox.MaxDropDownItems = 13;
            // The handlers go on the hosted ComboBox itself, since the key and selection events
            // are raised by that control.
            comboBoxItemZoom.ComboBox.KeyPress += this.comboBoxItemZoom_KeyPress;
            comboBoxItemZoom.ComboBox.SelectedIndexChanged += this.comboBoxItemZoom_OnSelectedIndexChanged;

        }

        /// <summary>
        /// Stops the timer while the check runs, exits if SecondaryLicenseCheck rejects the stored
        /// License-Key and ActivationInfo settings, and otherwise re-arms with a fresh interval.
        /// Application.Exit does not return here, so the interval is still reset before the message
        /// loop ends.
        /// </summary>
        private void timerChecker_Tick(object sender, System.EventArgs e)
        {
            Random rndXX = new Random(1548);
            this.timerChecker.Enabled = false;
            if (!AppInfo.SecondaryLicenseCheck(ApplicationSettings.GetValue("License-Key", ""), ApplicationSettings.GetValue("ActivationInfo", "")))
            {
                Application.Exit();
            }
            //among 4s-1200s
            this.timerChecker.Interval = rndXX.Next(4000, 1200000);
            timerChecker.Enabled = true;
        }

		/// <summary>
		/// Window geometry is stored first, then each tabbed document is asked to close; if any
		/// refuses, the close is cancelled and MainCtrl's IsClosing flag is cleared. Only when
		/// nothing cancelled are the checker timer stopped, temp files removed and the drill
		/// library and configuration written to disk.
		/// </summary>
		private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            if (!e.Cancel)
            {
                // Bounds are saved only in the Normal state, so a maximized or minimized size
                // never replaces the restore bounds; the state itself is saved as its integer
                // value, which Init parses back.
                if (this.WindowState == FormWindowState.Normal)
                {
                    ApplicationSettings.SetValue("MainForm.X", this.Location.X.ToString());
                    ApplicationSettings.SetValue("MainForm.Y", this.Location.Y.ToString());
                    ApplicationSettings.SetValue("MainForm.Height", this.Height.ToString());
                    ApplicationSettings.SetValue("MainForm.Width", this.Width.ToString());
                }
                ApplicationSettings.SetValue("MainForm.WindowState", ((int)this.WindowState).ToString());
            }

            // Every document is asked even after one refuses, so those that can close still do.
            // The geometry set above stays in ApplicationSettings memory and reaches disk on a
            // later successful close.
            foreach (DockControl oDockControl in this.DockingPanel.GetDockControls(TD.SandDock.DockSituation.Document))
            {
                if (!oDockControl.Close())
                {
                    e.Cancel = true;
                    MainCtrl.Instance.IsClosing = false;
                }
            }
		
			if(!e.Cancel)
			{
                this.timerChecker.Enabled = false;

                //Clear Temporary files
                string sTemp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "spro.tmp");
                // The folder is spro.tmp under the user's temp path; when it is absent the cleanup
                // is skipped.
                if (System.IO.Directory.Exists(sTemp))
                {
                    string[] aFile = System.IO.Directory.GetFiles(sTemp, "*.*");
                    foreach (string sFile in aFile)
                    {
                        // Only files are deleted; subfolders and the folder itself are left in
                        // place. A locked file is skipped so the remaining cleanup and saves run.
                        try
                        {
                            System.IO.File.Delete(sFile);
                        }
                        catch (System.IO.IOException)
                        {
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                        }
                    }
                }

                // Written to drill_lib.xml in the user data path; this is the library
                // ProcessFileOpen updates with each opened field's category.
                AppInfo.CategoryLib.ToFile(System.IO.Path.Combine(AppInfo.SportCtrl.UserDataPath, "drill_lib.xml"));
				// The configuration file is named after the executable's file name plus .xml, e.g.
				// App.exe becomes App.exe.xml; CheckLicense writes the same path.
				ApplicationSettings.SaveConfiguration(this.SportCtrl.UserDataPath + System.IO.Path.DirectorySeparatorChar + new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).Name + ".xml");
			}
        }

        /// <summary>
        /// Tab that was active at the previous ActiveTabbedDocumentChanged event; used to
        /// deactivate the right document and to ignore repeat events for the same tab.
        /// </summary>
        DockControl oLastDockContent;
        /// <summary>
        /// Hands activation from the old tab to the new one. The old document gets
        /// DeactivateDocument(bBase), where bBase is true when the new tab is of another class or
        /// no tab is active, but false when moving between a FieldView and a VideoView. The new
        /// document is activated and save and print commands follow its CanSave, CanPrint and
        /// CanPrintPreview answers; with no active tab they are disabled. Exceptions are logged,
        /// not rethrown.
        /// </summary>
        private void sandDockManager_ActiveTabbedDocumentChanged(object sender, EventArgs e)
        {
            try
            {
                if (DockingPanel.ActiveTabbedDocument != oLastDockContent)
                {
                    DockDocument oDockDoc;

                    // Only controls whose immediate base class is DockDocument count as documents
                    // here and throughout; a DockDocument instance itself or a deeper subclass is
                    // skipped.
                    if (oLastDockContent != null && oLastDockContent.GetType().BaseType == typeof(DockDocument))
                    {
                        oDockDoc = (DockDocument)oLastDockContent;

                        if (DockingPanel.ActiveTabbedDocument != null)
                        {
                            // Example: leaving a tab for one of another class gives true;
                            // switching between two tabs of the same class gives false.
                            bool bBase = (oLastDockContent.GetType() != DockingPanel.ActiveTabbedDocument.GetType());

                            //Ignore deactivate in these cases
                            if (oLastDockContent is FieldView || oLastDockContent is VideoView)
                            {
                                if (DockingPanel.ActiveTabbedDocument is FieldView || DockingPanel.ActiveTabbedDocument is VideoView)
                                {
                                    bBase = false;
                                }
                            }

                            if (oDockDoc.Document != null)
                            {
                                oDockDoc.Document.DeactivateDocument(bBase);
                            }

                        }
                        else
                        {
                            if (oDockDoc.Document != null)
                            {
                                oDockDoc.Document.DeactivateDocument(true);
                            }
                        }
                    }

                    if (DockingPanel.ActiveTabbedDocument != null)
                    {
                        if (DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
                        {
                            oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                            // This call runs before the per-document settings below and sets
                            // Enabled on save and print items to true; the settings below then
                            // apply what the document supports.
                            EnableMenuItems(true);
                            if (oDockDoc.Document != null)
                            {
                                oDockDoc.Document.ActivateDocument();

                                if (oDockDoc.Document.CanPrint())
                                {
                                    this.menuButtonItemPrint.Enabled = true;
                                    this.toolBarButtonPrint.Enabled = true;
                                    this.menuButtonItemPageSetup.Enabled = true;
                                }
                                else
                                {
                                    this.menuButtonItemPrint.Enabled = false;
                                    this.toolBarButtonPrint.Enabled = false;
                                    this.menuButtonItemPageSetup.Enabled = false;
                                }

                                // Print preview and save are switched by Visible, while Enabled
                                // keeps the true set by EnableMenuItems above.
                                if (oDockDoc.Document.CanPrintPreview())
                                {
                                    this.menuButtonItemPrintPreview.Visible = true;
                                    this.toolBarButtonPrintPreview.Visible = true;
                                }
                                else
                                {
                                    this.menuButtonItemPrintPreview.Visible = false;
                                    this.toolBarButtonPrintPreview.Visible = false;
                                }

                                if (oDockDoc.Document.CanSave())
                                {
                                    this.menuItemSave.Visible = true;
                                    this.menuItemSaveAs.Visible = true;
                                    this.toolBarButtonSave.Visible = true;
                                }
                                else
                                {
                                    this.menuItemSave.Visible = false;
                                    this.menuItemSaveAs.Visible = false;
                                    this.toolBarButtonSave.Visible = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        EnableMenuItems(false);
                    }
                    // Recorded even when the new tab is not a document, so the next change
                    // compares against it and skips deactivation for it.
                    oLastDockContent = DockingPanel.ActiveTabbedDocument;
                }
            }
            catch (Exception ex)
            {
                Logging.ProcessExpetion(ex);
            }
        }

        /// <summary>
        /// Drops the closing document from AppInfo.Documents, pairing with the Add in
        /// ProcessFileOpen; the unhandled-exception report lists that collection. Non-document tabs
        /// are ignored.
        /// </summary>
        private void sandDockManager_DockControlClosing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
            DockDocument oDockDoc = e.DockControl as DockDocument;
            if (oDockDoc != null)
            {
                AppInfo.Documents.Remove(oDockDoc.Document);
            }
        }

        /// <summary>
        /// Opens every dropped path that exists as a file; ProcessFileOpen then skips fields
        /// already open and names without the field extension.
        /// </summary>
        private void MainWindow_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                string[] sFiles = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                foreach (string sFile in sFiles)
                {
                    if (System.IO.File.Exists(sFile))
                    {
                        ProcessFileOpen(sFile);
                    }
                }
            }
        }

        /// <summary>
        /// Offers Copy only when every dragged name ends with a dot and the field extension; one
        /// other file turns the whole drop off. EndsWith here compares case as written, while
        /// ProcessFileOpen lower-cases the extension before comparing.
        /// </summary>
        private void MainWindow_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                string[] sFiles = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                foreach (string sFile in sFiles)
                {
                    if (!sFile.EndsWith("." + SportCtrl.Info.FieldExtension))
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Disabled before CheckLicense so that a dialog held open past the 2000 ms interval, which
        /// keeps pumping messages, cannot start a second check.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;
            CheckLicense();
        }

        /// <summary>
        /// Same pattern as timer1: disabled first so the splash is shown once.
        /// </summary>
        private void timerSplash_Tick(object sender, System.EventArgs e)
        {
            this.timerSplash.Enabled = false;
            ShowSplash();
        }

        #endregion

        #region Event Handler and Methods

		/// <summary>
		/// Shared Activate handler for the File and Help items; it picks the action by comparing
		/// the sender with each item, and any other sender does nothing.
		/// </summary>
		public void MenuItemHandler(object sender, System.EventArgs e)
		{
			if (sender == menuItemNew) { New(); return; }
			if (sender == menuItemOpen) { Open(); return; }
            if (sender == menuButtonItemClose) { CloseDoc(); return; }
			if (sender == this.menuItemSave) { Save(false); return; }
			if (sender == this.menuItemSaveAs) { Save(true); return; }
            if (sender == this.menuButtonItemHelp) { ShowHelp(); return; }
			if (sender == this.menuItemExit) { Exit(); return; }
		}

        /// <summary>
        /// Only New, Open and Save go through ButtonClick; the Print and Print Preview buttons use
        /// the same Activate handlers as their menu items.
        /// </summary>
        private void toolBar_ButtonClick(object sender, TD.SandBar.ToolBarItemEventArgs e)
        {
            if (e.Item == this.toolBarButtonNew) { New(); return; }
            if (e.Item == toolBarButtonOpen) { Open(); return; }
            if (e.Item == this.toolBarButtonSave) { Save(false); return; }
        }

        /// <summary>
        /// Page setup, preview and print act on the active document tab's Document and do nothing
        /// when no document tab is active; whether the items are enabled is set per document on
        /// activation.
        /// </summary>
        private void menuButtonItemPageSetup_Activate(object sender, EventArgs e)
        {
            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                DockDocument oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                oDockDoc.Document.PageSetup();
            }
        }

        private void menuButtonItemPrintPreview_Activate(object sender, EventArgs e)
        {
            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                DockDocument oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                oDockDoc.Document.PrintPreview();
            }
        }

        private void menuButtonItemPrint_Activate(object sender, EventArgs e)
        {
            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                DockDocument oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                oDockDoc.Document.Print();
            }
        }

        private void menuButtonItemAbout_Activate(object sender, EventArgs e)
        {
            ShowAbout();
        }

        /// <summary>
        /// Rebuilds the Recent Files submenu each time the File menu opens, from settings
        /// RecentFile.1 to RecentFile.6. Missing slots are skipped, so stored entries 1 and 3 give
        /// a two-item list; with none the submenu is disabled.
        /// </summary>
        private void menuItemFile_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            this.menuButtonItemRecentFiles.Items.Clear();
            for (int i = 1; i <= 6; i++)
            {
                TD.SandBar.MenuButtonItem oMenuItem = new TD.SandBar.MenuButtonItem();
                string sKey = ApplicationSettings.GetValue("RecentFile." + i);
                if (sKey != null)
                {
                    oMenuItem.Text = sKey;
                    this.menuButtonItemRecentFiles.Items.Add(oMenuItem);
                    oMenuItem.Activate += new EventHandler(this.menuItemFile_Activate);
                }
            }
            if (this.menuButtonItemRecentFiles.Items.Count == 0)
            {
                this.menuButtonItemRecentFiles.Enabled = false;
            }
            else
            {
                this.menuButtonItemRecentFiles.Enabled = true;
            }
        }

        /// <summary>
        /// The item's Text holds the full path; a file that no longer exists is ignored without a
        /// message.
        /// </summary>
        private void menuItemFile_Activate(object sender, EventArgs e)
        {
            if (sender is TD.SandBar.MenuButtonItem)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(((TD.SandBar.MenuButtonItem)sender).Text);
                if (fileInfo.Exists)
                {
                    ProcessFileOpen(fileInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Handles every tagged option item and the two show-lines toolbar buttons. The sender's
        /// Tag names the option: the active drill's config switches that value, the matching menu
        /// check, toolbar button and application setting flip with it, and the drill redraws. With
        /// the start page active only its view is refreshed and no setting changes; with no
        /// document nothing happens. The sender's Tag must be set, as ToString is called on it.
        /// </summary>
        private void menuButtonItemOptions_Activate(object sender, EventArgs e)
        {
            string strTag = "";

            if (sender is TD.SandBar.MenuButtonItem)
            {
                strTag = ((TD.SandBar.MenuButtonItem)sender).Tag.ToString();
            }
            else if (sender is TD.SandBar.ButtonItem)
            {
                strTag = ((TD.SandBar.ButtonItem)sender).Tag.ToString();
            }

            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                DockDocument oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                SportDocDrill oDrill = oDockDoc.Document as SportDocDrill;
                if (oDrill != null)
                {
                    oDrill.Data.FieldHeader.Config.SwitchValue(strTag);
                    SetAppSetting(strTag);
                    oDrill.UpdateView();
                }
                else if (oDockDoc.Document is SportDocStart)
                {
                    ((SportDocStart)oDockDoc.Document).UpdateView();
                }
            }
        }

        /// <summary>
        /// Flips the checkmark of the menu item with this tag, copies the result to the toolbar
        /// button with the same tag, if one exists, and stores it as the application setting of
        /// that name (read by playback and as the default of new drills).
        /// </summary>
        public void SetAppSetting(string sTag)
        {
            // GetMenuButtonByTag searches the Options menu and its submenus; the result is used
            // without a null check, so sTag must belong to an item there.
            TD.SandBar.MenuButtonItem oMenuButton = GetMenuButtonByTag(sTag, this.menuBarItemOptions.Items);
            TD.SandBar.ButtonItem oButton = GetButtonByTag(sTag);

            // The new state is the inverse of the menu item's current check mark.
            oMenuButton.Checked = !oMenuButton.Checked;
            if (oButton != null)
            {
                oButton.Checked = oMenuButton.Checked;
            }
            ApplicationSettings.SetValue(sTag, oMenuButton.Checked);
        }

        /// <summary>
        /// Sets rather than toggles the option: the menu check, any toolbar button with the same
        /// tag and the stored setting all take flag. As with the overload above, the tag must exist
        /// under the Options menu.
        /// </summary>
        public void SetAppSetting(string sTag, bool flag)
        {
            TD.SandBar.MenuButtonItem oMenuButton = GetMenuButtonByTag(sTag, this.menuBarItemOptions.Items);
            TD.SandBar.ButtonItem oButton = GetButtonByTag(sTag);

            oMenuButton.Checked = flag;
            if (oButton != null)
            {
                oButton.Checked = oMenuButton.Checked;
            }
            ApplicationSettings.SetValue(sTag, flag);
        }

        private void menuButtonItemUpdates_Activate(object sender, System.EventArgs e)
        {
            // The same check as the start page; a new version goes on to its download page.
            string sAnswer = AppInfo.CheckForUpdates();
            MessageBox.Show(this, sAnswer, AppInfo.SportCtrl.Info.Name);
            if (sAnswer.StartsWith("A new version"))
                ProcessURL.OpenURL(AppInfo.Download);
        }

        /// <summary>
        /// Import and Export Batch open modal dialogs given the sport controller; Init hides Import
        /// always and hides Export Batch unless the license key is a Pro key.
        /// </summary>
        private void menuButtonItemImport_Activate(object sender, System.EventArgs e)
        {
            FieldImportForm oImpForm = new FieldImportForm();
            oImpForm.SportCtrl = AppInfo.SportCtrl;
            oImpForm.ShowDialog(this);
        }

        private void menuButtonItemExportBatch_Activate(object sender, System.EventArgs e)
        {
            ExportBatchCD form = new ExportBatchCD();
            form.SportCtrl = SportCtrl;
            form.ShowDialog(this);
        }
        
        /// <summary>
        /// Opens the purchase address from AppInfo; Init shows this button only while no license
        /// key is stored.
        /// </summary>
        private void buttonItemBuyNow_Activate(object sender, System.EventArgs e)
        {
            ProcessURL.OpenURL(AppInfo.BuyNow);
        }

        /// <summary>
        /// After OK every document tab is told to redraw so new preferences take effect; Cancel
        /// changes nothing here.
        /// </summary>
        private void menuButtonItemPreferences_Activate(object sender, System.EventArgs e)
        {
            OptionsForm form = new OptionsForm();
            form.AppInfo = AppInfo;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                foreach (DockControl oDockControl in DockingPanel.GetDockControls())
                {
                    if (oDockControl.GetType().BaseType == typeof(DockDocument))
                    {
                        DockDocument oDockDoc = (DockDocument)oDockControl;
                        if (oDockDoc.Document != null)
                        {
                            oDockDoc.Document.UpdateView();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the start page on first use; afterwards it is reopened only when its form has
        /// been closed, so choosing the item with the page open does nothing.
        /// </summary>
        private void menuButtonItemShowStartPage_Activate(object sender, EventArgs e)
        {
            if (oStartPage == null)
            {
                oStartPage = new SportDocStart(this);
                oStartPage.New();
            }
            else
            {
                if (!oStartPage.StartForm.IsOpen)
                {
                    oStartPage.New();
                }
            }
        }

        /// <summary>
        /// Shows the macro form modelessly for the active document tab. The direct cast requires
        /// that document to be a SportDocDrill; with no document tab active the form is created but
        /// never shown.
        /// </summary>
        private void menuButtonItemMacro_Activate(object sender, EventArgs e)
        {
            GenerateMacroForm frm = new GenerateMacroForm();
            DockDocument oDockDoc = null;

            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                frm.Document = (SportDocDrill)oDockDoc.Document;
                frm.MainWindow = this;
                frm.Show(this);
            }
        }

        /// <summary>
        /// Edits the icon sizes stored in the drill's config through a modal dialog; on OK the
        /// drill is marked dirty and both the view and the field are redrawn.
        /// </summary>
        private void menuButtonItemIconSize_Activate(object sender, EventArgs e)
        {
            SportDocDrill oDrill = GetActiveDocumentSportDrill();
            if (oDrill != null)
            {
                IconSizeForm form = new IconSizeForm();
                form.Config = oDrill.Data.FieldHeader.Config;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    oDrill.IsDirty = true;
                    oDrill.UpdateView();
                    oDrill.View.View_UpdateField();
                }
            }
        }

        /// <summary>
        /// Simple and Advanced act as a radio pair: each sets the drill's BaseLineMode, checks
        /// itself, clears the other and marks the drill dirty. EnableMenuItems restores the pair
        /// from the drill when the active document changes.
        /// </summary>
        private void menuButtonItemSimple_Activate(object sender, EventArgs e)
        {
            SportDocDrill oDrill = GetActiveDocumentSportDrill();
            if (oDrill != null)
            {
                oDrill.Data.FieldHeader.Config.BaseLineMode = enBaseLineMode.Simple;
                menuButtonItemSimple.Checked = true;
                menuButtonItemAdvanced.Checked = false;
                oDrill.IsDirty = true;
                oDrill.UpdateView();
                oDrill.View.View_UpdateField();
            }
        }

        private void menuButtonItemAdvanced_Activate(object sender, EventArgs e)
        {
            SportDocDrill oDrill = GetActiveDocumentSportDrill();
            if (oDrill != null)
            {
                oDrill.Data.FieldHeader.Config.BaseLineMode = enBaseLineMode.Advanced;
                menuButtonItemSimple.Checked = false;
                menuButtonItemAdvanced.Checked = true;
                oDrill.IsDirty = true;
                oDrill.UpdateView();
                oDrill.View.View_UpdateField();
            }
        }

        /// <summary>
        /// Passes the active drill to Tools.CreateTestClass; Init hides this item.
        /// </summary>
        private void menuButtonItemFieldToTest_Activate(object sender, EventArgs e)
        {
            SportDocDrill oDrill = GetActiveDocumentSportDrill();
            if (oDrill != null)
            {
                Tools.CreateTestClass(oDrill);
            }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Shows a modal Open dialog filtered to the field extension, e.g. an extension abc gives
        /// the pattern *.abc, and hands the chosen path to ProcessFileOpen.
        /// </summary>
        public void Open()
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = AppInfo.SportCtrl.Info.Name + " Field (*." + AppInfo.SportCtrl.Info.FieldExtension + ")|*." + AppInfo.SportCtrl.Info.FieldExtension;
            dlg.FileName = "";
            dlg.DefaultExt = "." + AppInfo.SportCtrl.Info.FieldExtension;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;

            System.Windows.Forms.DialogResult result = dlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ProcessFileOpen(dlg.FileName);
            }
        }

        /// <summary>
        /// Closing the tab raises DockControlClosing, which removes the document from
        /// AppInfo.Documents.
        /// </summary>
        private void CloseDoc()
        {
            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                DockingPanel.ActiveTabbedDocument.Close();
            }
        }

        /// <summary>
        /// Returns true when a document tab already has this FilePath and activates that tab as a
        /// side effect. The comparison is exact string equality, so the same file given with other
        /// casing or as a relative path counts as not open.
        /// </summary>
        private bool IsFieldOpen(string fieldName)
        {
            bool bOpen = false;
            foreach (DockControl oDockControl in DockingPanel.GetDockControls())
            {
                if (!bOpen && oDockControl.GetType().BaseType == typeof(DockDocument))
                {
                    DockDocument oDockDoc = (DockDocument)oDockControl;
                    if (oDockDoc.Document != null && oDockDoc.Document.FilePath == fieldName)
                    {
                        oDockDoc.Activate();
                        bOpen = true;
                    }
                }
            }
            return bOpen;
        }

        /// <summary>
        /// Runs the secondary license check first and exits the application if it fails. Save As is
        /// forced for a new document, and only that path adds the file to the recent list. On
        /// failure the message shows the file path and LastException's message, or nothing after
        /// Details when there is none.
        /// </summary>
        private void Save(bool bSaveAs)
        {
            if (!AppInfo.SecondaryLicenseCheck(ApplicationSettings.GetValue("License-Key", ""), ApplicationSettings.GetValue("ActivationInfo", "")))
            {
                Application.Exit();
                return;
            }

            bool bResult = true;

            DockDocument oDockDoc = null;

            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                oDockDoc = (DockDocument)DockingPanel.ActiveTabbedDocument;
                if (bSaveAs || oDockDoc.Document.IsNew)
                {
                    bResult = oDockDoc.Document.Save(SportDoc.enSaveType.SaveAs);
                    if (bResult)
                    {
                        MainCtrl.Instance.SetMRU(oDockDoc.Document.FilePath);
                    }
                }
                else
                {
                    bResult = oDockDoc.Document.Save(SportDoc.enSaveType.Save);
                }

                if (!bResult)
                {
                    string sErrMessage = (oDockDoc.Document.LastException != null) ? oDockDoc.Document.LastException.Message : string.Empty;
                    MessageBox.Show(string.Format("Error writing to file {0}.\n\nDetails: {1}", oDockDoc.Document.FilePath, sErrMessage));
                }
            }
        }
        /// <summary>
        /// Opens the New dialog modally with this window as MainWnd; on OK the document commands
        /// are enabled.
        /// </summary>
        public void New()
        {
            NewForm form = new NewForm();
            form.Info = AppInfo.SportCtrl.Info;
            form.MainWnd = this;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                EnableMenuItems(true);
            }
        }

        /// <summary>
        /// IsClosing is set before Close; MainWindow_Closing clears it again if a document refuses
        /// to close.
        /// </summary>
        private void Exit()
        {
            MainCtrl.Instance.IsClosing = true;
            this.Close();
        }

        /// <summary>
        /// Sets Enabled on the save, print and Edit commands and on Icon Size, Line Mode and
        /// Animation. The Simple and Advanced checks are always cleared first and, when enabling,
        /// re-checked from the active drill's BaseLineMode; another mode or a non-drill document
        /// leaves both unchecked.
        /// </summary>
        public void EnableMenuItems(bool bEnabled)
        {
            this.menuItemSave.Enabled = bEnabled;
            this.menuItemSaveAs.Enabled = bEnabled;
            this.toolBarButtonSave.Enabled = bEnabled;

            this.menuButtonItemPageSetup.Enabled = bEnabled;
            this.menuButtonItemPrintPreview.Enabled = bEnabled;
            this.menuButtonItemPrint.Enabled = bEnabled;
            this.toolBarButtonPrint.Enabled = bEnabled;
            this.toolBarButtonPrintPreview.Enabled = bEnabled;

            this.menuItemEdit.Enabled = bEnabled;

            menuButtonItemSimple.Checked = false;
            menuButtonItemAdvanced.Checked = false;

            menuButtonItemIconSize.Enabled = bEnabled;
            menuButtonItemLineMode.Enabled = bEnabled;
            menuButtonItemAnimation.Enabled = bEnabled;

            // If there is a field open update Line Mode radio button
            if (bEnabled)
            {
                SportDocDrill oDrill = GetActiveDocumentSportDrill();
                if (oDrill != null)
                {
                    switch (oDrill.Data.FieldHeader.Config.BaseLineMode)
                    {
                        case enBaseLineMode.Simple:
                            menuButtonItemSimple.Checked = true;
                            break;
                        case enBaseLineMode.Advanced:
                            menuButtonItemAdvanced.Checked = true;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Depth-first search through menu items and their submenus; returns the first item whose
        /// Tag text equals sTag, or null. Example: PlayLoop is reached inside Animation only after
        /// every earlier top-level item and its submenu have been searched.
        /// </summary>
        private TD.SandBar.MenuButtonItem GetMenuButtonByTag(string sTag, TD.SandBar.MenuItemBase.MenuItemCollection oMenuCol)
        {
            int i = 0;
            bool bFound = false;
            TD.SandBar.MenuButtonItem oItem = null;

            while (!bFound && i < oMenuCol.Count)
            {
                oItem = oMenuCol[i];
                if (oItem.Tag != null && oItem.Tag.ToString() == sTag)
                {
                    bFound = true;
                }

                // A match in a submenu replaces oItem; a null result there leaves bFound false and
                // the loop moves on.
                if (!bFound && oItem.Items.Count > 0)
                {
                    oItem = GetMenuButtonByTag(sTag, oItem.Items);
                    if (oItem != null)
                    {
                        bFound = true;
                    }
                }
                i++;
            }

            // Without this reset the last item examined would be returned when nothing matched.
            if (!bFound)
            {
                oItem = null;
            }

            return oItem;
        }

        /// <summary>
        /// Looks only at top-level ButtonItems of every toolbar the bar manager holds, in toolbar
        /// order, and returns the first whose Tag text equals sTag, or null. ShowLines,
        /// ShowFreeLines and PlayLoop have such buttons.
        /// </summary>
        private TD.SandBar.ButtonItem GetButtonByTag(string sTag)
        {
            int i = 0;
            bool bFound = false;
            TD.SandBar.ButtonItem oItem = null;

            TD.SandBar.ToolBar[] aToolBar = this.sandBarManager1.GetToolBars();

            while (!bFound && i < aToolBar.Length)
            {
                for (int j = 0; j < aToolBar[i].Items.Count && !bFound; j++)
                {
                    if (aToolBar[i].Items[j] is TD.SandBar.ButtonItem)
                    {
                        oItem = (TD.SandBar.ButtonItem)aToolBar[i].Items[j];
                        if (oItem.Tag != null && oItem.Tag.ToString() == sTag)
                        {
                            bFound = true;
                        }
                    }
                }
                i++;
            }

            if (!bFound)
            {
                oItem = null;
            }

            return oItem;
        }

        /// <summary>
        /// Recursively syncs tagged option items from a drill config: with a config each is
        /// enabled, checked from config.GetValue(tag) and copied to a toolbar button with the same
        /// tag; with null they are all disabled. Items with no or empty Tag, such as Icon Size, are
        /// left alone, but their submenus are still visited.
        /// </summary>
        private void SetOptionMenuButton(TD.SandBar.MenuItemBase.MenuItemCollection oMenuCol, DrillConfig config)
        {
            int i = 0;
            TD.SandBar.MenuButtonItem oItem = null;

            for (i = 0; i < oMenuCol.Count; i++)
            {
                oItem = oMenuCol[i];
                if (oItem.Tag != null && oItem.Tag.ToString().Length > 0)
                {
                    if (config != null)
                    {
                        oItem.Enabled = true;
                        oItem.Checked = config.GetValue(oItem.Tag.ToString());

                        TD.SandBar.ButtonItem oButton = GetButtonByTag(oItem.Tag.ToString());
                        if (oButton != null)
                        {
                            oButton.Checked = oItem.Checked;
                        }
                    }
                    else
                    {
                        oItem.Enabled = false;
                    }
                }
                if (oItem.Items.Count > 0)
                {
                    SetOptionMenuButton(oItem.Items, config);
                }
            }
        }

        /// <summary>
        /// Opens a field file unless it is already open, in which case its tab is activated. Only
        /// names whose lower-cased extension equals a dot plus FieldExtension are loaded; others
        /// are ignored silently. After a successful load the path joins the recent list, document
        /// commands are enabled, the document is added to AppInfo.Documents and the drill library
        /// records its name, path and category. A failed load shows a message and skips all of
        /// these.
        /// </summary>
        public void ProcessFileOpen(string sFilename)
        {
            if (!IsFieldOpen(sFilename))
            {
                FileInfo fileInfo = new FileInfo(sFilename);
                if (fileInfo.Extension.ToLower() == "." + AppInfo.SportCtrl.Info.FieldExtension)
                {
                    SportDocDrill doc = new SportDocDrill(AppInfo, AppInfo.SportCtrl, new FieldViewControllerWin(this));
                    if (!doc.Open(sFilename))
                    {
                        MessageBox.Show(this, "Error Loading Field File.", AppInfo.SportCtrl.Info.Name);
                        return;
                    }

                    MainCtrl.Instance.SetMRU(sFilename);
                    EnableMenuItems(true);

                    AppInfo.Documents.Add(doc);
                    AppInfo.CategoryLib.UpdateLibrary(doc.FileName, doc.FilePath, doc.Data.FieldHeader.Category);
                }
            }
        }

        /// <summary>
        /// Opens AppInfo.HelpFile through ProcessURL, the helper also used for web addresses.
        /// </summary>
        private void ShowHelp()
        {
            ProcessURL.OpenURL(AppInfo.HelpFile);
        }

        private void ShowAbout()
        {
            AboutForm form = new AboutForm();
            form.Text = "About " + this.SportCtrl.Info.Name;
            form.MainWnd = this;
            form.ShowDialog(this);
        }

        /// <summary>
        /// Shown modelessly, so startup continues while the splash is displayed.
        /// </summary>
        private void ShowSplash()
        {
            SplashForm frm = new SplashForm();
            frm.MainWnd = this;
            frm.Show();
        }

        /// <summary>
        /// Two paths. With a valid License-Key, an unactivated copy gets the activation dialog; OK
        /// saves the configuration, and if activation still fails the application exits when
        /// CheckActivationTime returns false. Without a valid key the evaluation dialog is shown:
        /// Cancel exits, otherwise the configuration is saved, and if the key is still invalid the
        /// application exits when CheckEval returns false.
        /// </summary>
        private void CheckLicense()
        {
           if (AppInfo.CheckLicenseKey(ApplicationSettings.GetValue("License-Key", "")))
            {
                if (!AppInfo.CheckActivation(ApplicationSettings.GetValue("ActivationInfo", "")))
                {
                    ActivationForm form = new ActivationForm();
                    form.MainWnd = this;
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        ApplicationSettings.SaveConfiguration(this.SportCtrl.UserDataPath + System.IO.Path.DirectorySeparatorChar + new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).Name + ".xml");
                    }

                    if (!AppInfo.CheckActivation(ApplicationSettings.GetValue("ActivationInfo", ""))) // If not activated last try
                    {
                        if (!AppInfo.CheckActivationTime())
                        {
                            Application.Exit();         //  Exit
                        };
                    };
                }
            }
            else
            {
                EvaluationForm form = new EvaluationForm();
                form.MainWnd = this;
                if (form.ShowDialog(this) == DialogResult.Cancel)
                {
                    Application.Exit();
                }
                else
                {
                    ApplicationSettings.SaveConfiguration(this.SportCtrl.UserDataPath + System.IO.Path.DirectorySeparatorChar + new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath).Name + ".xml");
                }

                if (!AppInfo.CheckLicenseKey(ApplicationSettings.GetValue("License-Key", "")))  // If not activated last try
                {
                    if (!AppInfo.CheckEval())
                    {
                        Application.Exit();         //  Exit
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no document tab is active, when the tab's immediate base class is not
        /// DockDocument, or when its Document is not a SportDocDrill; most drill commands do
        /// nothing on null.
        /// </summary>
        public SportDocDrill GetActiveDocumentSportDrill()
        {
            DockDocument oDockDoc = GetActiveDocument();
            if (oDockDoc != null)
            {
                return oDockDoc.Document as SportDocDrill;
            }
            return null;
        }

        public DockDocument GetActiveDocument()
        {
            if (DockingPanel.ActiveTabbedDocument != null && DockingPanel.ActiveTabbedDocument.GetType().BaseType == typeof(DockDocument))
            {
                return (DockDocument)DockingPanel.ActiveTabbedDocument;
            }
            return null;
        }

        /// <summary>
        /// Stores the dock manager's current layout string under FieldLayout or PlanLayout; other
        /// layout types are ignored.
        /// </summary>
        public void SaveLayout(enLayoutType iLayout)
        {
            switch (iLayout)
            {
                case enLayoutType.Field:
                    ApplicationSettings.SetValue("FieldLayout", DockingPanel.GetLayout());
                    break;
                case enLayoutType.Plan:
                    ApplicationSettings.SetValue("PlanLayout", DockingPanel.GetLayout());
                    break; ;
            }
        }

        /// <summary>
        /// Applies the saved layout only when iLayout differs from the one last requested, so
        /// repeated calls for the same type keep the user's current arrangement. iCurrentLayout
        /// changes even when nothing was saved and the lookup gives null, in which case the layout
        /// is left as it is.
        /// </summary>
        public void LoadLayout(enLayoutType iLayout)
        {
            if (!bIsDocking)
            {
                String sLayout = null;

                if (iCurrentLayout != iLayout)
                {
                    switch (iLayout)
                    {
                        case enLayoutType.Field:
                            sLayout =  ApplicationSettings.GetValue("FieldLayout");
                            break;
                        case enLayoutType.Plan:
                            sLayout = ApplicationSettings.GetValue("PlanLayout");
                            break; ;
                    }
                    iCurrentLayout = iLayout;
                }

                if (sLayout != null)
                {
                    DockingPanel.SetLayout(sLayout);
                }
            }
        }

        /// <summary>
        /// With bEnable false the zoom, rotation, mode, undo, redo, copy and paste controls are
        /// disabled without touching oFieldData; with true they are restored from its undo list,
        /// selection and the clipboard snippet, so oFieldData must then be non-null.
        /// </summary>
        public void SetMenuWhenPlaying(bool bEnable, FieldData oFieldData)
        {
            dropDownMenuItemZoom.Enabled = bEnable;
            buttonItemFieldHoz.Enabled = bEnable;
            buttonItemFieldVert.Enabled = bEnable;
            buttonItemMove.Enabled = bEnable;
            buttonItemZone.Enabled = bEnable;

            if (bEnable)
            {
                if (oFieldData.UndoList.CanUndo)
                {
                    buttonItemUndo.Enabled = true;
                }
                else
                {
                    buttonItemUndo.Enabled = false;
                }
                if (oFieldData.UndoList.CanRedo)
                {
                    buttonItemRedo.Enabled = true;
                }
                else
                {
                    buttonItemRedo.Enabled = false;
                }
                SetCopyPaste(oFieldData);
            }
            else
            {
                buttonItemUndo.Enabled = false;
                buttonItemRedo.Enabled = false;
                buttonItemPaste.Enabled = false;
                buttonItemCopy.Enabled = false;
            }
            
            dropDownMenuItemZoom.Enabled = bEnable;
        }


        /// <summary>
        /// Copy needs selected points; Paste needs a stored snippet that reports it can paste into
        /// this field.
        /// </summary>
        public void SetCopyPaste(FieldData oData)
        {
            if (oData.Points.HasPointsSelected())
            {
                this.buttonItemCopy.Enabled = true;
            }
            else
            {
                this.buttonItemCopy.Enabled = false;
            }
            if (AppInfo.FieldSnippet!=null)
            {
                if (AppInfo.FieldSnippet.CanPaste(oData))
                {
                    this.buttonItemPaste.Enabled = true;
                }
                else
                {
                    this.buttonItemPaste.Enabled = false;
                }
            }
            else
            {
                this.buttonItemPaste.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors the undo list's CanUndo and CanRedo onto the two toolbar buttons.
        /// </summary>
        public void SetUndo(FieldData oFieldData)
        {
            if (oFieldData.UndoList.CanUndo)
            {
                this.buttonItemUndo.Enabled = true;
            }
            else
            {
                this.buttonItemUndo.Enabled = false;
            }
            if (oFieldData.UndoList.CanRedo)
            {
                this.buttonItemRedo.Enabled = true;
            }
            else
            {
                this.buttonItemRedo.Enabled = false;
            }
        }

        /// <summary>
        /// The Field, Play and show/hide toolbars start hidden.
        /// </summary>
        public void ShowDrillToolbars(bool flagShow)
        {
            this.toolBarField.Visible = flagShow;
            this.toolBarPlay.Visible = flagShow;
            this.toolBarShowHide.Visible = flagShow;
        }

        /// <summary>
        /// Clears every mode check, then checks the one for iMode. For the zoom modes the drop-down
        /// also takes a clone of that item's image and records the mode in Tag, which
        /// dropDownMenuItemZoom_Activate reads; the clone gives the drop-down its own Image object.
        /// </summary>
        public void ChangeMode(enControllerMode iMode)
        {
            menuButtonItemZoomIn.Checked = false;
            menuButtonItemZoomOut.Checked = false;
            buttonItemMove.Checked = false;
            buttonItemZone.Checked = false;
            dropDownMenuItemZoom.Checked = false;

            switch (iMode)
            {
                case enControllerMode.Move:
                    buttonItemMove.Checked = true;
                    break;
                case enControllerMode.Zone:
                    buttonItemZone.Checked = true;
                    break;
                case enControllerMode.ZoomIn:
                    menuButtonItemZoomIn.Checked = true;
                    dropDownMenuItemZoom.Checked = true;
                    dropDownMenuItemZoom.Image = (Image)this.menuButtonItemZoomIn.Image.Clone();
                    dropDownMenuItemZoom.Tag = enControllerMode.ZoomIn;
                    break;
                case enControllerMode.ZoomOut:
                    menuButtonItemZoomOut.Checked = true;
                    dropDownMenuItemZoom.Checked = true;
                    dropDownMenuItemZoom.Image = (Image)this.menuButtonItemZoomOut.Image.Clone();
                    dropDownMenuItemZoom.Tag = enControllerMode.ZoomOut;
                    break;
            }
        }

        public void SetRotationButtons(enFieldRotation fieldRotation)
        {
            buttonItemFieldHoz.Checked = (fieldRotation == enFieldRotation.Horizontal);
            buttonItemFieldVert.Checked = (fieldRotation == enFieldRotation.Vertical);
        }

        public void StartZoomComboTimer()
        {
            this.timerCombo.Enabled = true;
        }

        /// <summary>
        /// Brings every drill control in line with the active drill: mode, copy and paste, undo and
        /// redo, rotation, zoom text, play buttons and option checks. Nothing changes when no drill
        /// is active.
        /// </summary>
        public void SetToolbar()
        {
            //===================================================
            //Make sure that we're setting the appropriate states
            //===================================================
            if (this.dropDownMenuItemZoom.Tag == null)
            {
                dropDownMenuItemZoom.Tag = enControllerMode.ZoomIn;
            }

            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                // The mode comes from the view's FieldLogic, so the checks reflect the mode the
                // view is using.
                ChangeMode(oSportDrill.View.FieldLogic.Mode);

                SetCopyPaste(oSportDrill.Data);
                SetUndo(oSportDrill.Data);

                SetRotationButtons(oSportDrill.Data.FieldHeader.Rotation);

                // Formatted without a format string, e.g. a scale of 1.5 shows 150%, whereas
                // timerCombo_Tick rounds with f0.
                comboBoxItemZoom.ComboBox.Text = (oSportDrill.Data.FieldHeader.Scale * 100).ToString() + "%";

                switch (oSportDrill.View.AnimationState)
                {
                    case enViewAnimationState.Playing:
                        AnimationPlay();
                        break;
                    case enViewAnimationState.Stopped:
                        AnimationStop();
                        break;
                    case enViewAnimationState.Paused:
                        AnimationPause();
                        break;
                }
                // Option checks come from the drill's own config, not from the application
                // settings that SetAppSetting stores.
                SetOptionMenuButton(this.menuBarItemOptions.Items, oSportDrill.Data.FieldHeader.Config);
            }

        }

        /// <summary>
        /// Stop: play unchecked, pause disabled and unchecked, stop checked.
        /// </summary>
        public void AnimationStop()
        {
            buttonItemPlay.Checked = false;
            buttonItemPause.Enabled = false;
            buttonItemPause.Checked = false;
            buttonItemStop.Checked = true;
        }

        public void AnimationPlay()
        {
            buttonItemPlay.Checked = true;
            buttonItemPause.Enabled = true;
            buttonItemStop.Checked = false;
        }

        /// <summary>
        /// Sets the same states as AnimationPlay: play stays checked, pause enabled, stop cleared;
        /// the pause button's own check is not changed.
        /// </summary>
        public void AnimationPause()
        {
            buttonItemPlay.Checked = true;
            buttonItemPause.Enabled = true;
            buttonItemStop.Checked = false;
        }

        #endregion

        #region Drill Toolbox Methods

        /// <summary>
        /// Clears the toolbox selection, then asks the drill's view to show its upload view;
        /// nothing happens without an active drill.
        /// </summary>
        public void UploadToSportplan()
        {

            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.ShowUploadToSportplan();
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Hides the Import, Macro and Test items, loads MainCtrl data (exiting on failure),
        /// creates the four dockable tool windows, restores window geometry, defaults PlaySpeed,
        /// disables option items until a drill is active, opens the start page if configured,
        /// disables document commands and then opens a field or activation file given on the
        /// command line.
        /// </summary>
        protected void Init()
        {
            this.menuButtonItemImport.Visible = false;
            this.menuButtonItemMacro.Visible = false;
            this.menuButtonItemFieldToTest.Visible = false;

            string[] aArgs = System.Environment.GetCommandLineArgs();

            // MainCtrl.Load gets the executable's directory and file name; on failure the message
            // is shown and Init returns before any window setup.
            if (!MainCtrl.Instance.Load(new FileInfo(System.Windows.Forms.Application.ExecutablePath).DirectoryName, new FileInfo(System.Windows.Forms.Application.ExecutablePath).Name))
            {
                MessageBox.Show("Error opening data file.");
                Application.Exit();
                return;
            }

            this.Text = AppInfo.SportCtrl.Info.Name;

            oToolBoxForm = new ToolBoxAllForm();
            oToolBoxForm.SportCtrl = AppInfo.SportCtrl;
            oToolBoxForm.PersistState = true;
            // The fixed Guid identifies this tool window for PersistState across runs.
            oToolBoxForm.Guid = new Guid("fdd4cde4-b825-4bdb-be58-9a4d7eb7d11d");
            oToolBoxForm.Manager = DockingPanel;
            oToolBoxForm.Tag = false;
            oToolBoxForm.MainWindow = this;

            oComnmentsForm = new CommentsForm();
            oComnmentsForm.PersistState = true;
            oComnmentsForm.Guid = new Guid("85529800-719A-4a1e-8B74-939B48B0A478");
            oComnmentsForm.Manager = DockingPanel;
            oComnmentsForm.Tag = false;

            oLayersInfo = new LayerInfoForm();
            oLayersInfo.PersistState = true;
            oLayersInfo.Guid = new Guid("4EC5189C-FC5B-4fc5-BF7E-B9973E88BB8E");
            oLayersInfo.Manager = DockingPanel;
            oLayersInfo.Tag = false;

            oVideoLibrary = new VideoLibraryForm();
            oVideoLibrary.PersistState = true;
            oVideoLibrary.Guid = new Guid("C0A7F0F8-B695-4021-B24B-573FF9731666");
            oVideoLibrary.Manager = DockingPanel;
            oVideoLibrary.Tag = false;

            MainCtrl.Instance.ToolboxCtrl = oToolBoxForm;

            int iX = this.Location.X;
            int iY = this.Location.Y;
            // Each setting falls back to the current value when missing; a stored value that is
            // not an integer makes int.Parse throw.
            iX = int.Parse(ApplicationSettings.GetValue("MainForm.X", iX.ToString()));
            iY = int.Parse(ApplicationSettings.GetValue("MainForm.Y", iY.ToString()));
            this.Location = new Point(iX, iY);
            this.Height = int.Parse(ApplicationSettings.GetValue("MainForm.Height", this.Height.ToString()));
            this.Width = int.Parse(ApplicationSettings.GetValue("MainForm.Width", this.Width.ToString()));
            // The window state is stored as the integer of FormWindowState, written by
            // MainWindow_Closing.
            this.WindowState = (FormWindowState)int.Parse(ApplicationSettings.GetValue("MainForm.WindowState", ((int)this.WindowState).ToString()));

            // PlaySpeed defaults to 4 when absent; an existing value is kept.
            string sPlaySpeed = ApplicationSettings.GetValue("PlaySpeed");
            if (sPlaySpeed == null)
            {
                ApplicationSettings.SetValue("PlaySpeed", "4");
            }

            // With a null config every tagged option item is disabled until SetToolbar applies a
            // drill's config.
            SetOptionMenuButton(this.menuBarItemOptions.Items, null);

            if (!MainCtrl.Instance.AppInfo.IsLicenseKeyPro())
            {
                this.menuButtonItemExportBatch.Visible = false;
            }

            // bool.Parse accepts only true or false in any letter case; when the page is not
            // opened here, the Window menu item stays enabled to open it later.
            bool bShowStartPage = bool.Parse(ApplicationSettings.GetValue("ShowStartPage", "true"));
            if (bShowStartPage)
            {
                oStartPage = new SportDocStart(this);
                oStartPage.New();
                oStartPage.ActivateDocument();
            }
            else
            {
                this.menuButtonItemShowStartPage.Enabled = true;
            }

            this.buttonItemBuyNow.Visible = false;

            // Document commands start disabled; a file opened from the command line below enables
            // them.
            EnableMenuItems(false);

            // The first argument after the program path is either a field file or, when it ends
            // with .lic_ plus the first two characters of the field extension, an activation file.
            // Example: extension abcd gives the suffix .lic_ab. Substring(0, 2) needs an extension
            // of at least two characters.
            if (aArgs.Length > 1)
            {
                string sFile = aArgs[1];
                if (!sFile.EndsWith(".lic_" + SportCtrl.Info.FieldExtension.Substring(0, 2)))
                {
                    if (File.Exists(sFile))
                    {
                        ProcessFileOpen(sFile);
                    }
                }
                else
                {
                    AppInfo.CheckActivationViaFile(sFile);
                }
            }

            // Buy Now, hidden above, is shown at the end only when no License-Key is stored.
            this.buttonItemBuyNow.Visible = ApplicationSettings.GetValue("License-Key", "") == "";
            // Line Mode appears only for sports whose Info reports HasAdvanceMode.
            this.menuButtonItemLineMode.Visible = SportCtrl.Info.HasAdvanceMode;
        }

        #endregion

        /// <summary>
        /// Creates the unhandled-exception dialog and attaches two handlers. Show Error Report
        /// builds a text report and displays it in ShowErrorForm. Send optionally posts the same
        /// report, then marks the app as closing and exits. Both build identical text: executable
        /// name and version, an evaluation marker, culture, input language, OS version, the email
        /// or a placeholder, the formatted exception and each open document's ToString.
        /// </summary>
        public static void SetUnhandledExceptionDlg()
        {
            UnhandledExceptionDlg dlgUEH = new UnhandledExceptionDlg();
            // RestartApp false tells the dialog not to restart the application.
            dlgUEH.RestartApp = false;

            dlgUEH.OnShowErrorReport += new UnhandledExceptionDlg.SendExceptionClickHandler(
            (object sender, SendExceptionClickEventArgs ar) =>
            {
                ShowErrorForm form = new ShowErrorForm();
                String sException, sApplicationInformation;

                sException = Logging.ProcessExpetionStr(ar.UnhandledException);
                sApplicationInformation = "";
                string sNL = System.Environment.NewLine;

                sApplicationInformation += new FileInfo(System.Windows.Forms.Application.ExecutablePath).Name + " " + System.Windows.Forms.Application.ProductVersion.ToString() + sNL;

                if (MainCtrl.Instance.AppInfo.IsEval())
                {
                    sApplicationInformation += "Evaluation" + sNL + sNL;
                };

                sApplicationInformation += System.Windows.Forms.Application.CurrentCulture.Name + " " + System.Windows.Forms.Application.CurrentCulture.NativeName + sNL;
                sApplicationInformation += System.Windows.Forms.Application.CurrentInputLanguage.LayoutName + " " + System.Windows.Forms.Application.CurrentInputLanguage.Culture.DisplayName + sNL;
                sApplicationInformation += System.Environment.OSVersion.ToString() + sNL + sNL;
                // A null or empty email gives the Not Supplied line.
                if (ar.Email != null && ar.Email != string.Empty)
                {
                    sApplicationInformation += "Email: " + ar.Email + sNL + sNL;
                }
                else
                {
                    sApplicationInformation += "Email: Not Supplied " + sNL + sNL;
                }

                sApplicationInformation += sException + sNL + sNL;

                sApplicationInformation += "Documents" + sNL;

                foreach (SportDoc oDoc in MainCtrl.Instance.AppInfo.Documents)
                {
                    sApplicationInformation += oDoc.ToString() + sNL;
                }

                form.ErrorReport = sApplicationInformation;
                form.ShowDialog();
            });

            dlgUEH.OnSendExceptionClick += new UnhandledExceptionDlg.SendExceptionClickHandler(
            (object sender, SendExceptionClickEventArgs ar) =>
            {
                // Posting happens only when the user asked to send details; the exit below runs
                // either way.
                if (ar.SendExceptionDetails)
                {
                    String sException,sApplicationInformation;
     
                    sException = Logging.ProcessExpetionStr(ar.UnhandledException);
                    sApplicationInformation = "";
                    string sNL = System.Environment.NewLine;

                    sApplicationInformation += new FileInfo(System.Windows.Forms.Application.ExecutablePath).Name + " " + System.Windows.Forms.Application.ProductVersion.ToString() + sNL;

                    if (MainCtrl.Instance.AppInfo.IsEval())
                    {
                        sApplicationInformation += "Evaluation" + sNL + sNL;
                    };

                    sApplicationInformation += System.Windows.Forms.Application.CurrentCulture.Name + " " + System.Windows.Forms.Application.CurrentCulture.NativeName + sNL;
                    sApplicationInformation += System.Windows.Forms.Application.CurrentInputLanguage.LayoutName + " " + System.Windows.Forms.Application.CurrentInputLanguage.Culture.DisplayName + sNL;
                    sApplicationInformation += System.Environment.OSVersion.ToString() + sNL + sNL;
                    if (ar.Email != null && ar.Email != string.Empty)
                    {
                        sApplicationInformation += "Email: " + ar.Email + sNL + sNL;
                    }
                    else
                    {
                        sApplicationInformation += "Email: Not Supplied " + sNL + sNL;
                    }

                    sApplicationInformation += sException + sNL + sNL;
               
                    sApplicationInformation += "Documents" + sNL;

                    foreach (SportDoc oDoc in MainCtrl.Instance.AppInfo.Documents)
                    {
                        sApplicationInformation += oDoc.ToString() + sNL;
                    }

                    try
                    {
                        // UrlEncode output contains only ASCII characters, so ASCII encoding loses
                        // nothing, and ContentLength is set to the exact byte count written.
                        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                        string sErrorReqText;
                        
                        sErrorReqText = "ReportText=" + System.Web.HttpUtility.UrlEncode(sApplicationInformation);

                        byte[] data = encoding.GetBytes(sErrorReqText);

                        // Sent as a form POST with one field, ReportText; any failure while
                        // creating, connecting or writing shows the second message instead of the
                        // first.
                        HttpWebRequest request = (HttpWebRequest) WebRequest.Create(AppInfoBase.ServerURL("http://www.vendor.example/ErrorReport.aspx"));
                        request.Method = "POST";
                        request.ContentType = "application/x-www-form-urlencoded";
                        request.ContentLength = data.Length;
                        Stream stream = request.GetRequestStream();
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                        MessageBox.Show("The Error Report has now been send to Example Vendor.");
                    }
                    catch
                    {
                        MessageBox.Show("There has been a problem trying to send the report to Example Vendor.\n\nPlease try again later or go to www.vendor.example.");
                    }
                }
                // IsClosing is set before exiting, as Exit does for the menu path.
                MainCtrl.Instance.IsClosing = true;
                Application.Exit();
            });
        }

        #region Protected Methods

        /// <summary>
        /// A theme or color change can switch glass or visual styles on or off, so the chrome
        /// choice is recomputed.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            RenderForm();
        }

        /// <summary>
        /// Krypton custom chrome is used only when visual styles are active and glass is off; with
        /// glass or without visual styles the system frame is kept. AllowFormChrome is assigned
        /// only when the value changes.
        /// </summary>
        protected virtual void RenderForm()
        {
            bool bUseChrome = false;

            if (GlassDetect.GlassEnabled())
            {
                //Glass
                bUseChrome = false;
            }
            else if (Application.RenderWithVisualStyles)
            {
                //Vista without glass
                bUseChrome = true;
            }
            else//Normal
            {
                bUseChrome = false;
            }

            if (bUseChrome != this.AllowFormChrome)
            {
                this.AllowFormChrome = bUseChrome;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region GUI Events

        /// <summary>
        /// Picking a list entry clears the toolbox selection, sends the entry text (a percentage or
        /// Field Width or Whole Field) to the view and arms timerCombo to rewrite the text from the
        /// resulting scale.
        /// </summary>
        private void comboBoxItemZoom_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();

                if (this.comboBoxItemZoom.ComboBox.SelectedItem != null)
                {
                    oSportDrill.View.View_ScaleCombo(this.comboBoxItemZoom.ComboBox.SelectedItem.ToString());
                    this.timerCombo.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Enter applies the typed text to the active drill, arms timerCombo and is marked handled.
        /// Otherwise only digits and Backspace reach the box, so a user types 150 rather than 150%;
        /// the timer then shows the resulting scale with its percent sign.
        /// </summary>
        private void comboBoxItemZoom_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') // \r is Enter
            {
                SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
                if (oSportDrill != null)
                {
                    oSportDrill.View.View_ScaleCombo(this.comboBoxItemZoom.ComboBox.Text);
                }
                this.timerCombo.Enabled = true;
                e.Handled = true;
            }
            else
            {
                if ((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == 8) // 8 is Backspace
                {
                    // No chnage
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Play, pause, stop, loop and speed each clear the toolbox selection and forward to the
        /// drill's view; the button check states are set by AnimationPlay, AnimationPause and
        /// AnimationStop, not here.
        /// </summary>
        private void buttonItemPlay_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_AnimationPlay();
            }
        }

        private void buttonItemPause_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_AnimationPause();
            }
        }

        private void buttonItemStop_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_AnimationStop();
            }
        }

        private void buttonItemPlayerLoop_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_AnimationLoop();
            }
        }

        private void buttonItemPlaySpeed_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                // The play toolbar's location is converted with FieldGeo.PointToFieldPoint before
                // being passed to the view.
                oSportDrill.View.View_AnimationSpeed(peltevo.SportPro3.SysDrawing.FieldGeo.PointToFieldPoint(this.buttonItemPlaySpeed.ToolBar.Location));
            }
        }

        private void buttonItemUpload_Activate(object sender, EventArgs e)
        {
            this.UploadToSportplan();
        }

        /// <summary>
        /// Copy and Paste, unlike undo, redo and the play commands, leave the toolbox selection as
        /// it is.
        /// </summary>
        private void buttonItemCopy_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_Copy();
            }
        }

        private void buttonItemPaste_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_Paste();
            }
        }

        private void buttonItemUndo_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_Undo();
            }
        }

        private void buttonItemRedo_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_Redo();
            }
        }

        private void buttonItemMove_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                ToolBox.ClearSelected();
                oSportDrill.View.View_ChangeMode(enControllerMode.Move);
            }
        }

        /// <summary>
        /// Zone, zoom and rotation also leave the toolbox selection untouched, unlike Move.
        /// </summary>
        private void buttonItemZone_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_ChangeMode(enControllerMode.Zone);
            }
        }

        private void menuButtonItemZoomIn_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_ChangeMode(enControllerMode.ZoomIn);
            }
        }

        private void menuButtonItemZoomOut_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_ChangeMode(enControllerMode.ZoomOut);
            }
        }

        /// <summary>
        /// Repeats the zoom direction ChangeMode stored in Tag; the Tag must be set, which
        /// SetToolbar ensures, or the unboxing fails.
        /// </summary>
        private void dropDownMenuItemZoom_Activate(object sender, EventArgs e)
        {
            if ((enControllerMode)this.dropDownMenuItemZoom.Tag == enControllerMode.ZoomIn)
            {
                menuButtonItemZoomIn_Activate(sender, e);
            }
            else
            {
                menuButtonItemZoomOut_Activate(sender, e);
            }
        }

        private void buttonItemFieldHoz_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_RotateHorizontal();
            }
        }

        private void buttonItemFieldVert_Activate(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                oSportDrill.View.View_RotateVertical();
            }
        }

        /// <summary>
        /// Writes the drill's scale back as a whole percentage, e.g. 0.333 becomes 33%. The timer
        /// switches itself off only when a drill is active; otherwise it keeps ticking every 10 ms.
        /// </summary>
        private void timerCombo_Tick(object sender, EventArgs e)
        {
            SportDocDrill oSportDrill = GetActiveDocumentSportDrill();
            if (oSportDrill != null)
            {
                string sPercent = ((float)oSportDrill.View.Document.Data.FieldHeader.Scale * 100).ToString("f0");
                comboBoxItemZoom.ComboBox.Text = sPercent + "%";

                this.timerCombo.Enabled = false;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout: the top container holds the menu bar and four toolbars, the
        /// Field, Play and show/hide toolbars start hidden, save, print and Edit start disabled,
        /// and option items carry the string Tags shared by GetMenuButtonByTag, GetButtonByTag and
        /// the drill config. The form accepts drops, and its Closing, Load, DragDrop and DragOver
        /// events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.sandBarManager1 = new TD.SandBar.SandBarManager(this.components);
            this.leftSandBarDock = new TD.SandBar.ToolBarContainer();
            this.rightSandBarDock = new TD.SandBar.ToolBarContainer();
            this.bottomSandBarDock = new TD.SandBar.ToolBarContainer();
            this.topSandBarDock = new TD.SandBar.ToolBarContainer();
            this.toolBarField = new TD.SandBar.ToolBar();
            this.buttonItemUpload = new TD.SandBar.ButtonItem();
            this.buttonItemCopy = new TD.SandBar.ButtonItem();
            this.buttonItemPaste = new TD.SandBar.ButtonItem();
            this.buttonItemUndo = new TD.SandBar.ButtonItem();
            this.buttonItemRedo = new TD.SandBar.ButtonItem();
            this.dropDownMenuItemZoom = new TD.SandBar.DropDownMenuItem();
            this.menuButtonItemZoomIn = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemZoomOut = new TD.SandBar.MenuButtonItem();
            this.comboBoxItemZoom = new TD.SandBar.ComboBoxItem();
            this.buttonItemFieldHoz = new TD.SandBar.ButtonItem();
            this.buttonItemFieldVert = new TD.SandBar.ButtonItem();
            this.toolBarPlay = new TD.SandBar.ToolBar();
            this.buttonItemPlay = new TD.SandBar.ButtonItem();
            this.buttonItemPause = new TD.SandBar.ButtonItem();
            this.buttonItemStop = new TD.SandBar.ButtonItem();
            this.buttonItemPlayerLoop = new TD.SandBar.ButtonItem();
            this.buttonItemPlaySpeed = new TD.SandBar.ButtonItem();
            this.menuBar = new TD.SandBar.MenuBar();
            this.menuItemFile = new TD.SandBar.MenuBarItem();
            this.menuItemNew = new TD.SandBar.MenuButtonItem();
            this.menuItemOpen = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemClose = new TD.SandBar.MenuButtonItem();
            this.menuItemSave = new TD.SandBar.MenuButtonItem();
            this.menuItemSaveAs = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemImport = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemMacro = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemFieldToTest = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemExportBatch = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPageSetup = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPrintPreview = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPrint = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemRecentFiles = new TD.SandBar.MenuButtonItem();
            this.menuItemExit = new TD.SandBar.MenuButtonItem();
            this.menuItemEdit = new TD.SandBar.MenuBarItem();
            this.menuBarItemOptions = new TD.SandBar.MenuBarItem();
            this.menuButtonItem1 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemShowFreeLines = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemShowZones = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemShowImages = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLabelPlayer = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemShowBallLabels = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLabelLines = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLabelMarkers = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemIconSize = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemLineMode = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemSimple = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAdvanced = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAnimation = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem3 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem4 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem5 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem10 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem6 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem11 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem7 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem8 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItem9 = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPreferences = new TD.SandBar.MenuButtonItem();
            this.menuBarItemWindow = new TD.SandBar.MenuBarItem();
            this.menuButtonItemShowStartPage = new TD.SandBar.MenuButtonItem();
            this.menuBarItemHelp = new TD.SandBar.MenuBarItem();
            this.menuButtonItemHelp = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemUpdates = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemAbout = new TD.SandBar.MenuButtonItem();
            this.buttonItemBuyNow = new TD.SandBar.ButtonItem();
            this.toolBarMain = new TD.SandBar.ToolBar();
            this.toolBarButtonNew = new TD.SandBar.ButtonItem();
            this.toolBarButtonOpen = new TD.SandBar.ButtonItem();
            this.toolBarButtonSave = new TD.SandBar.ButtonItem();
            this.toolBarButtonPrint = new TD.SandBar.ButtonItem();
            this.toolBarButtonPrintPreview = new TD.SandBar.ButtonItem();
            this.toolBarShowHide = new TD.SandBar.ToolBar();
            this.buttonItemMove = new TD.SandBar.ButtonItem();
            this.buttonItemZone = new TD.SandBar.ButtonItem();
            this.buttonItemShowLines = new TD.SandBar.ButtonItem();
            this.buttonItemShowFreeLines = new TD.SandBar.ButtonItem();
            this.menuBarItem1 = new TD.SandBar.MenuBarItem();
            this.menuBarItem2 = new TD.SandBar.MenuBarItem();
            this.menuBarItem3 = new TD.SandBar.MenuBarItem();
            this.menuBarItem4 = new TD.SandBar.MenuBarItem();
            this.menuBarItem5 = new TD.SandBar.MenuBarItem();
            this.sandDockManager = new TD.SandDock.SandDockManager();
            this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.kryptonPalette1 = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerSplash = new System.Windows.Forms.Timer(this.components);
            this.timerCombo = new System.Windows.Forms.Timer(this.components);
            this.buttonItem1 = new TD.SandBar.ButtonItem();
            this.topSandBarDock.SuspendLayout();
            this.SuspendLayout();
            // 
            // sandBarManager1
            // 
            this.sandBarManager1.OwnerForm = this;
            this.sandBarManager1.Renderer = new TD.SandBar.Office2007Renderer();
            // 
            // leftSandBarDock
            // 
            this.leftSandBarDock.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftSandBarDock.Guid = new System.Guid("ea75eaba-b37c-4165-8b69-a726785713b6");
            this.leftSandBarDock.Location = new System.Drawing.Point(0, 49);
            this.leftSandBarDock.Manager = this.sandBarManager1;
            this.leftSandBarDock.Name = "leftSandBarDock";
            this.leftSandBarDock.Size = new System.Drawing.Size(0, 524);
            this.leftSandBarDock.TabIndex = 1;
            // 
            // rightSandBarDock
            // 
            this.rightSandBarDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSandBarDock.Guid = new System.Guid("184da41b-2f2f-4e5d-8743-ac5eaff0f6f7");
            this.rightSandBarDock.Location = new System.Drawing.Point(808, 49);
            this.rightSandBarDock.Manager = this.sandBarManager1;
            this.rightSandBarDock.Name = "rightSandBarDock";
            this.rightSandBarDock.Size = new System.Drawing.Size(0, 524);
            this.rightSandBarDock.TabIndex = 2;
            // 
            // bottomSandBarDock
            // 
            this.bottomSandBarDock.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomSandBarDock.Guid = new System.Guid("5fc1b123-ef4d-47c7-830d-a3104551693a");
            this.bottomSandBarDock.Location = new System.Drawing.Point(0, 573);
            this.bottomSandBarDock.Manager = this.sandBarManager1;
            this.bottomSandBarDock.Name = "bottomSandBarDock";
            this.bottomSandBarDock.Size = new System.Drawing.Size(808, 0);
            this.bottomSandBarDock.TabIndex = 3;
            // 
            // topSandBarDock
            // 
            this.topSandBarDock.Controls.Add(this.toolBarField);
            this.topSandBarDock.Controls.Add(this.toolBarPlay);
            this.topSandBarDock.Controls.Add(this.menuBar);
            this.topSandBarDock.Controls.Add(this.toolBarMain);
            this.topSandBarDock.Controls.Add(this.toolBarShowHide);
            this.topSandBarDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.topSandBarDock.Guid = new System.Guid("32e1a661-3e6b-4a14-b430-9747ce011719");
            this.topSandBarDock.Location = new System.Drawing.Point(0, 0);
            this.topSandBarDock.Manager = this.sandBarManager1;
            this.topSandBarDock.Name = "topSandBarDock";
            this.topSandBarDock.Size = new System.Drawing.Size(808, 49);
            this.topSandBarDock.TabIndex = 0;
            // 
            // toolBarField
            // 
            this.toolBarField.AddRemoveButtonsVisible = false;
            this.toolBarField.AllowMerge = true;
            this.toolBarField.Closable = false;
            this.toolBarField.DockLine = 1;
            this.toolBarField.Guid = new System.Guid("0878a455-09ee-4446-8a5b-c890b47c224a");
            this.toolBarField.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemUpload,
            this.buttonItemCopy,
            this.buttonItemPaste,
            this.buttonItemUndo,
            this.buttonItemRedo,
            this.dropDownMenuItemZoom,
            this.comboBoxItemZoom,
            this.buttonItemFieldHoz,
            this.buttonItemFieldVert});
            this.toolBarField.Location = new System.Drawing.Point(145, 23);
            this.toolBarField.Movable = false;
            this.toolBarField.Name = "toolBarField";
            this.toolBarField.Resizable = false;
            this.toolBarField.Size = new System.Drawing.Size(313, 26);
            this.toolBarField.TabIndex = 2;
            this.toolBarField.Text = "Field";
            this.toolBarField.TextAlign = TD.SandBar.ToolBarTextAlign.Right;
            this.toolBarField.Visible = false;
            // 
            // buttonItemUpload
            // 
            this.buttonItemUpload.Image = global::peltevo.SportPro3.Windows.Properties.Resources.sp_icon;
            this.buttonItemUpload.ToolTipText = "Upload to Sportplan";
            this.buttonItemUpload.Activate += new System.EventHandler(this.buttonItemUpload_Activate);
            // 
            // buttonItemCopy
            // 
            this.buttonItemCopy.BeginGroup = true;
            this.buttonItemCopy.Enabled = false;
            this.buttonItemCopy.Image = global::peltevo.SportPro3.Windows.Properties.Resources.copy_clipboard_16;
            this.buttonItemCopy.ToolTipText = "Copy";
            this.buttonItemCopy.Activate += new System.EventHandler(this.buttonItemCopy_Activate);
            // 
            // buttonItemPaste
            // 
            this.buttonItemPaste.Enabled = false;
            this.buttonItemPaste.Image = global::peltevo.SportPro3.Windows.Properties.Resources.paste_clipboard_16;
            this.buttonItemPaste.ToolTipText = "Paste";
            this.buttonItemPaste.Activate += new System.EventHandler(this.buttonItemPaste_Activate);
            // 
            // buttonItemUndo
            // 
            this.buttonItemUndo.BeginGroup = true;
            this.buttonItemUndo.Enabled = false;
            this.buttonItemUndo.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemUndo.Image")));
            this.buttonItemUndo.ToolTipText = "Undo";
            this.buttonItemUndo.Activate += new System.EventHandler(this.buttonItemUndo_Activate);
            // 
            // buttonItemRedo
            // 
            this.buttonItemRedo.Enabled = false;
            this.buttonItemRedo.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemRedo.Image")));
            this.buttonItemRedo.ToolTipText = "Redo";
            this.buttonItemRedo.Activate += new System.EventHandler(this.buttonItemRedo_Activate);
            // 
            // dropDownMenuItemZoom
            // 
            this.dropDownMenuItemZoom.Image = ((System.Drawing.Image)(resources.GetObject("dropDownMenuItemZoom.Image")));
            this.dropDownMenuItemZoom.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemZoomIn,
            this.menuButtonItemZoomOut});
            this.dropDownMenuItemZoom.ToolTipText = "Zoom";
            this.dropDownMenuItemZoom.Activate += new System.EventHandler(this.dropDownMenuItemZoom_Activate);
            // 
            // menuButtonItemZoomIn
            // 
            this.menuButtonItemZoomIn.Checked = true;
            this.menuButtonItemZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemZoomIn.Image")));
            this.menuButtonItemZoomIn.Text = "Zoom In";
            this.menuButtonItemZoomIn.Activate += new System.EventHandler(this.menuButtonItemZoomIn_Activate);
            // 
            // menuButtonItemZoomOut
            // 
            this.menuButtonItemZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemZoomOut.Image")));
            this.menuButtonItemZoomOut.Text = "Zoom Out";
            this.menuButtonItemZoomOut.Activate += new System.EventHandler(this.menuButtonItemZoomOut_Activate);
            // 
            // comboBoxItemZoom
            // 
            this.comboBoxItemZoom.ControlHeight = 21;
            this.comboBoxItemZoom.Items.AddRange(new object[] {
            "500%",
            "450%",
            "400%",
            "350%",
            "300%",
            "250%",
            "200%",
            "150%",
            "100%",
            "75%",
            "50%",
            "25%",
            "Field Width",
            "Whole Field"});
            this.comboBoxItemZoom.MinimumControlWidth = 75;
            // 
            // buttonItemFieldHoz
            // 
            this.buttonItemFieldHoz.BeginGroup = true;
            this.buttonItemFieldHoz.Checked = true;
            this.buttonItemFieldHoz.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemFieldHoz.Image")));
            this.buttonItemFieldHoz.MergeAction = TD.SandBar.ItemMergeAction.Replace;
            this.buttonItemFieldHoz.ToolTipText = "Horizontal";
            this.buttonItemFieldHoz.Activate += new System.EventHandler(this.buttonItemFieldHoz_Activate);
            // 
            // buttonItemFieldVert
            // 
            this.buttonItemFieldVert.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemFieldVert.Image")));
            this.buttonItemFieldVert.ToolTipText = "Vertical";
            this.buttonItemFieldVert.Activate += new System.EventHandler(this.buttonItemFieldVert_Activate);
            // 
            // toolBarPlay
            // 
            this.toolBarPlay.AddRemoveButtonsVisible = false;
            this.toolBarPlay.Closable = false;
            this.toolBarPlay.DockLine = 1;
            this.toolBarPlay.DockOffset = 4;
            this.toolBarPlay.Guid = new System.Guid("6b4c78a5-2bdd-40b5-bd5f-7ae5093d5fc4");
            this.toolBarPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemPlay,
            this.buttonItemPause,
            this.buttonItemStop,
            this.buttonItemPlayerLoop,
            this.buttonItemPlaySpeed});
            this.toolBarPlay.Location = new System.Drawing.Point(580, 23);
            this.toolBarPlay.Movable = false;
            this.toolBarPlay.Name = "toolBarPlay";
            this.toolBarPlay.Resizable = false;
            this.toolBarPlay.Size = new System.Drawing.Size(141, 26);
            this.toolBarPlay.TabIndex = 4;
            this.toolBarPlay.Text = "Play";
            this.toolBarPlay.Visible = false;
            // 
            // buttonItemPlay
            // 
            this.buttonItemPlay.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemPlay.Image")));
            this.buttonItemPlay.ToolTipText = "Play";
            this.buttonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
            // 
            // buttonItemPause
            // 
            this.buttonItemPause.Enabled = false;
            this.buttonItemPause.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemPause.Image")));
            this.buttonItemPause.ToolTipText = "Pause";
            this.buttonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
            // 
            // buttonItemStop
            // 
            this.buttonItemStop.Checked = true;
            this.buttonItemStop.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemStop.Image")));
            this.buttonItemStop.ToolTipText = "Stop";
            this.buttonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
            // 
            // buttonItemPlayerLoop
            // 
            this.buttonItemPlayerLoop.BeginGroup = true;
            this.buttonItemPlayerLoop.Image = global::peltevo.SportPro3.Windows.Properties.Resources.loop;
            this.buttonItemPlayerLoop.Tag = "PlayLoop";
            this.buttonItemPlayerLoop.ToolTipText = "Play Loop";
            this.buttonItemPlayerLoop.Activate += new System.EventHandler(this.buttonItemPlayerLoop_Activate);
            // 
            // buttonItemPlaySpeed
            // 
            this.buttonItemPlaySpeed.Image = global::peltevo.SportPro3.Windows.Properties.Resources.delay;
            this.buttonItemPlaySpeed.Activate += new System.EventHandler(this.buttonItemPlaySpeed_Activate);
            // 
            // menuBar
            // 
            this.menuBar.AllowMerge = true;
            this.menuBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.menuBar.Guid = new System.Guid("50b33efb-e18f-451b-9fc2-9dcd53b7cd22");
            this.menuBar.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuBarItemOptions,
            this.menuBarItemWindow,
            this.menuBarItemHelp,
            this.buttonItemBuyNow});
            this.menuBar.Location = new System.Drawing.Point(2, 0);
            this.menuBar.Movable = false;
            this.menuBar.Name = "menuBar";
            this.menuBar.OwnerForm = this;
            this.menuBar.Renderer = new TD.SandBar.Office2007Renderer();
            this.menuBar.Size = new System.Drawing.Size(806, 23);
            this.menuBar.TabIndex = 0;
            this.menuBar.Text = "Main Menu";
            // 
            // menuItemFile
            // 
            this.menuItemFile.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuItemNew,
            this.menuItemOpen,
            this.menuButtonItemClose,
            this.menuItemSave,
            this.menuItemSaveAs,
            this.menuButtonItemImport,
            this.menuButtonItemMacro,
            this.menuButtonItemFieldToTest,
            this.menuButtonItemExportBatch,
            this.menuButtonItemPageSetup,
            this.menuButtonItemPrintPreview,
            this.menuButtonItemPrint,
            this.menuButtonItemRecentFiles,
            this.menuItemExit});
            this.menuItemFile.Text = "&File";
            this.menuItemFile.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuItemFile_BeforePopup);
            // 
            // menuItemNew
            // 
            this.menuItemNew.Image = ((System.Drawing.Image)(resources.GetObject("menuItemNew.Image")));
            this.menuItemNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.menuItemNew.Text = "&New";
            this.menuItemNew.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Image = ((System.Drawing.Image)(resources.GetObject("menuItemOpen.Image")));
            this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuItemOpen.Text = "&Open";
            this.menuItemOpen.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuButtonItemClose
            // 
            this.menuButtonItemClose.Text = "&Close";
            this.menuButtonItemClose.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Enabled = false;
            this.menuItemSave.Image = ((System.Drawing.Image)(resources.GetObject("menuItemSave.Image")));
            this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuItemSave.Text = "&Save";
            this.menuItemSave.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuItemSaveAs
            // 
            this.menuItemSaveAs.Enabled = false;
            this.menuItemSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
            this.menuItemSaveAs.Text = "&Save As...";
            this.menuItemSaveAs.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuButtonItemImport
            // 
            this.menuButtonItemImport.Text = "Import...";
            this.menuButtonItemImport.Activate += new System.EventHandler(this.menuButtonItemImport_Activate);
            // 
            // menuButtonItemMacro
            // 
            this.menuButtonItemMacro.Text = "Macro...";
            this.menuButtonItemMacro.Activate += new System.EventHandler(this.menuButtonItemMacro_Activate);
            // 
            // menuButtonItemFieldToTest
            // 
            this.menuButtonItemFieldToTest.Text = "Test";
            this.menuButtonItemFieldToTest.Activate += new System.EventHandler(this.menuButtonItemFieldToTest_Activate);
            // 
            // menuButtonItemExportBatch
            // 
            this.menuButtonItemExportBatch.Text = "Export Batch";
            this.menuButtonItemExportBatch.Activate += new System.EventHandler(this.menuButtonItemExportBatch_Activate);
            // 
            // menuButtonItemPageSetup
            // 
            this.menuButtonItemPageSetup.BeginGroup = true;
            this.menuButtonItemPageSetup.Enabled = false;
            this.menuButtonItemPageSetup.Text = "Page Set&up";
            this.menuButtonItemPageSetup.Activate += new System.EventHandler(this.menuButtonItemPageSetup_Activate);
            // 
            // menuButtonItemPrintPreview
            // 
            this.menuButtonItemPrintPreview.Enabled = false;
            this.menuButtonItemPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPrintPreview.Image")));
            this.menuButtonItemPrintPreview.Text = "Print Preview";
            this.menuButtonItemPrintPreview.Activate += new System.EventHandler(this.menuButtonItemPrintPreview_Activate);
            // 
            // menuButtonItemPrint
            // 
            this.menuButtonItemPrint.Enabled = false;
            this.menuButtonItemPrint.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPrint.Image")));
            this.menuButtonItemPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.menuButtonItemPrint.Text = "&Print";
            this.menuButtonItemPrint.Activate += new System.EventHandler(this.menuButtonItemPrint_Activate);
            // 
            // menuButtonItemRecentFiles
            // 
            this.menuButtonItemRecentFiles.BeginGroup = true;
            this.menuButtonItemRecentFiles.Text = "Recent Files";
            // 
            // menuItemExit
            // 
            this.menuItemExit.BeginGroup = true;
            this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
            this.menuItemExit.Text = "&Exit";
            this.menuItemExit.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.Enabled = false;
            this.menuItemEdit.Text = "&Edit";
            // 
            // menuBarItemOptions
            // 
            this.menuBarItemOptions.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItem1,
            this.menuButtonItemShowFreeLines,
            this.menuButtonItemShowZones,
            this.menuButtonItemShowImages,
            this.menuButtonItemLabelPlayer,
            this.menuButtonItemShowBallLabels,
            this.menuButtonItemLabelLines,
            this.menuButtonItemLabelMarkers,
            this.menuButtonItemIconSize,
            this.menuButtonItemLineMode,
            this.menuButtonItemAnimation,
            this.menuButtonItemPreferences});
            this.menuBarItemOptions.Text = "&Options";
            // 
            // menuButtonItem1
            // 
            this.menuButtonItem1.Checked = true;
            this.menuButtonItem1.Tag = "ShowLines";
            this.menuButtonItem1.Text = "Show Lines";
            this.menuButtonItem1.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemShowFreeLines
            // 
            this.menuButtonItemShowFreeLines.Checked = true;
            this.menuButtonItemShowFreeLines.Tag = "ShowFreeLines";
            this.menuButtonItemShowFreeLines.Text = "Show Freehand Lines";
            this.menuButtonItemShowFreeLines.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemShowZones
            // 
            this.menuButtonItemShowZones.Checked = true;
            this.menuButtonItemShowZones.Tag = "ShowZones";
            this.menuButtonItemShowZones.Text = "Show Zones";
            this.menuButtonItemShowZones.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemShowImages
            // 
            this.menuButtonItemShowImages.Checked = true;
            this.menuButtonItemShowImages.Tag = "ShowImages";
            this.menuButtonItemShowImages.Text = "Show Images";
            this.menuButtonItemShowImages.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemLabelPlayer
            // 
            this.menuButtonItemLabelPlayer.BeginGroup = true;
            this.menuButtonItemLabelPlayer.Tag = "ShowLabelPlayers";
            this.menuButtonItemLabelPlayer.Text = "Player Labels";
            this.menuButtonItemLabelPlayer.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemShowBallLabels
            // 
            this.menuButtonItemShowBallLabels.Tag = "ShowLabelBalls";
            this.menuButtonItemShowBallLabels.Text = "Ball Labels";
            this.menuButtonItemShowBallLabels.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemLabelLines
            // 
            this.menuButtonItemLabelLines.Tag = "ShowLabelLines";
            this.menuButtonItemLabelLines.Text = "Line Labels";
            this.menuButtonItemLabelLines.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemLabelMarkers
            // 
            this.menuButtonItemLabelMarkers.Tag = "ShowLabelMakers";
            this.menuButtonItemLabelMarkers.Text = "Miscellaneous Labels";
            this.menuButtonItemLabelMarkers.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemIconSize
            // 
            this.menuButtonItemIconSize.BeginGroup = true;
            this.menuButtonItemIconSize.Tag = "";
            this.menuButtonItemIconSize.Text = "Icon Size...";
            this.menuButtonItemIconSize.Activate += new System.EventHandler(this.menuButtonItemIconSize_Activate);
            // 
            // menuButtonItemLineMode
            // 
            this.menuButtonItemLineMode.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemSimple,
            this.menuButtonItemAdvanced});
            this.menuButtonItemLineMode.Text = "Line Mode";
            // 
            // menuButtonItemSimple
            // 
            this.menuButtonItemSimple.Text = "Simple";
            this.menuButtonItemSimple.Activate += new System.EventHandler(this.menuButtonItemSimple_Activate);
            // 
            // menuButtonItemAdvanced
            // 
            this.menuButtonItemAdvanced.Text = "Advanced";
            this.menuButtonItemAdvanced.Activate += new System.EventHandler(this.menuButtonItemAdvanced_Activate);
            // 
            // menuButtonItemAnimation
            // 
            this.menuButtonItemAnimation.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItem3,
            this.menuButtonItem4,
            this.menuButtonItem5,
            this.menuButtonItem10,
            this.menuButtonItem6,
            this.menuButtonItem11,
            this.menuButtonItem7,
            this.menuButtonItem8,
            this.menuButtonItem9});
            this.menuButtonItemAnimation.Text = "Animation";
            // 
            // menuButtonItem3
            // 
            this.menuButtonItem3.Checked = true;
            this.menuButtonItem3.Tag = "ShowLinesPlay";
            this.menuButtonItem3.Text = "Show Lines";
            this.menuButtonItem3.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem4
            // 
            this.menuButtonItem4.Checked = true;
            this.menuButtonItem4.Tag = "ShowFreeLinesPlay";
            this.menuButtonItem4.Text = "Show Freehand Lines";
            this.menuButtonItem4.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem5
            // 
            this.menuButtonItem5.Checked = true;
            this.menuButtonItem5.Tag = "ShowZonesPlay";
            this.menuButtonItem5.Text = "Show Zones";
            this.menuButtonItem5.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem10
            // 
            this.menuButtonItem10.Checked = true;
            this.menuButtonItem10.Tag = "ShowImagesPlay";
            this.menuButtonItem10.Text = "Show Images";
            this.menuButtonItem10.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem6
            // 
            this.menuButtonItem6.BeginGroup = true;
            this.menuButtonItem6.Tag = "ShowLabelPlayersPlay";
            this.menuButtonItem6.Text = "Player Labels";
            this.menuButtonItem6.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem11
            // 
            this.menuButtonItem11.Tag = "ShowLabelBallsPlay";
            this.menuButtonItem11.Text = "Ball Labels";
            this.menuButtonItem11.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem7
            // 
            this.menuButtonItem7.Tag = "ShowLabelLinesPlay";
            this.menuButtonItem7.Text = "Line Labels";
            this.menuButtonItem7.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem8
            // 
            this.menuButtonItem8.Tag = "ShowLabelMakersPlay";
            this.menuButtonItem8.Text = "Miscellaneous Labels";
            this.menuButtonItem8.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItem9
            // 
            this.menuButtonItem9.BeginGroup = true;
            this.menuButtonItem9.Tag = "PlayLoop";
            this.menuButtonItem9.Text = "Loop Aninmation";
            this.menuButtonItem9.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuButtonItemPreferences
            // 
            this.menuButtonItemPreferences.BeginGroup = true;
            this.menuButtonItemPreferences.Text = "&Preferences...";
            this.menuButtonItemPreferences.Activate += new System.EventHandler(this.menuButtonItemPreferences_Activate);
            // 
            // menuBarItemWindow
            // 
            this.menuBarItemWindow.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemShowStartPage});
            this.menuBarItemWindow.Text = "&Window";
            // 
            // menuButtonItemShowStartPage
            // 
            this.menuButtonItemShowStartPage.Text = "Show Start Page";
            this.menuButtonItemShowStartPage.Activate += new System.EventHandler(this.menuButtonItemShowStartPage_Activate);
            // 
            // menuBarItemHelp
            // 
            this.menuBarItemHelp.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemHelp,
            this.menuButtonItemUpdates,
            this.menuButtonItemAbout});
            this.menuBarItemHelp.Text = "&Help";
            // 
            // menuButtonItemHelp
            // 
            this.menuButtonItemHelp.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemHelp.Image")));
            this.menuButtonItemHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.menuButtonItemHelp.Text = "&Contents";
            this.menuButtonItemHelp.Activate += new System.EventHandler(this.MenuItemHandler);
            // 
            // menuButtonItemUpdates
            // 
            this.menuButtonItemUpdates.Text = "Chec&k for Updates";
            this.menuButtonItemUpdates.Activate += new System.EventHandler(this.menuButtonItemUpdates_Activate);
            // 
            // menuButtonItemAbout
            // 
            this.menuButtonItemAbout.BeginGroup = true;
            this.menuButtonItemAbout.Text = "&About";
            this.menuButtonItemAbout.Activate += new System.EventHandler(this.menuButtonItemAbout_Activate);
            // 
            // buttonItemBuyNow
            // 
            this.buttonItemBuyNow.Text = "Buy Now";
            this.buttonItemBuyNow.Activate += new System.EventHandler(this.buttonItemBuyNow_Activate);
            // 
            // toolBarMain
            // 
            this.toolBarMain.AddRemoveButtonsVisible = false;
            this.toolBarMain.AllowMerge = true;
            this.toolBarMain.Closable = false;
            this.toolBarMain.DockLine = 1;
            this.toolBarMain.Guid = new System.Guid("0878a455-09ee-4446-8a5b-c890b47c224a");
            this.toolBarMain.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.toolBarButtonNew,
            this.toolBarButtonOpen,
            this.toolBarButtonSave,
            this.toolBarButtonPrint,
            this.toolBarButtonPrintPreview});
            this.toolBarMain.Location = new System.Drawing.Point(2, 23);
            this.toolBarMain.Movable = false;
            this.toolBarMain.Name = "toolBarMain";
            this.toolBarMain.Renderer = new TD.SandBar.Office2007Renderer();
            this.toolBarMain.Size = new System.Drawing.Size(141, 26);
            this.toolBarMain.TabIndex = 1;
            this.toolBarMain.Text = "Standard";
            this.toolBarMain.TextAlign = TD.SandBar.ToolBarTextAlign.Right;
            this.toolBarMain.ButtonClick += new TD.SandBar.ToolBar.ButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonNew.Image")));
            this.toolBarButtonNew.ToolTipText = "New";
            // 
            // toolBarButtonOpen
            // 
            this.toolBarButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonOpen.Image")));
            this.toolBarButtonOpen.ToolTipText = "Open";
            // 
            // toolBarButtonSave
            // 
            this.toolBarButtonSave.Enabled = false;
            this.toolBarButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonSave.Image")));
            this.toolBarButtonSave.ToolTipText = "Save";
            // 
            // toolBarButtonPrint
            // 
            this.toolBarButtonPrint.BeginGroup = true;
            this.toolBarButtonPrint.Enabled = false;
            this.toolBarButtonPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonPrint.Image")));
            this.toolBarButtonPrint.ToolTipText = "Print";
            this.toolBarButtonPrint.Activate += new System.EventHandler(this.menuButtonItemPrint_Activate);
            // 
            // toolBarButtonPrintPreview
            // 
            this.toolBarButtonPrintPreview.Enabled = false;
            this.toolBarButtonPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("toolBarButtonPrintPreview.Image")));
            this.toolBarButtonPrintPreview.ToolTipText = "Print Preview";
            this.toolBarButtonPrintPreview.Activate += new System.EventHandler(this.menuButtonItemPrintPreview_Activate);
            // 
            // toolBarShowHide
            // 
            this.toolBarShowHide.DockLine = 1;
            this.toolBarShowHide.DockOffset = 3;
            this.toolBarShowHide.Guid = new System.Guid("1378336f-8948-4e07-a86c-80da854bf690");
            this.toolBarShowHide.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemMove,
            this.buttonItemZone,
            this.buttonItemShowLines,
            this.buttonItemShowFreeLines});
            this.toolBarShowHide.Location = new System.Drawing.Point(460, 23);
            this.toolBarShowHide.Movable = false;
            this.toolBarShowHide.Name = "toolBarShowHide";
            this.toolBarShowHide.Resizable = false;
            this.toolBarShowHide.Size = new System.Drawing.Size(118, 26);
            this.toolBarShowHide.TabIndex = 3;
            this.toolBarShowHide.Text = "";
            this.toolBarShowHide.Visible = false;
            // 
            // buttonItemMove
            // 
            this.buttonItemMove.BeginGroup = true;
            this.buttonItemMove.Checked = true;
            this.buttonItemMove.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemMove.Image")));
            this.buttonItemMove.ToolTipText = "Move Mode";
            this.buttonItemMove.Activate += new System.EventHandler(this.buttonItemMove_Activate);
            // 
            // buttonItemZone
            // 
            this.buttonItemZone.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemZone.Image")));
            this.buttonItemZone.ToolTipText = "Free Drawing Mode";
            this.buttonItemZone.Activate += new System.EventHandler(this.buttonItemZone_Activate);
            // 
            // buttonItemShowLines
            // 
            this.buttonItemShowLines.BeginGroup = true;
            this.buttonItemShowLines.Image = global::peltevo.SportPro3.Windows.Properties.Resources.normal_lines;
            this.buttonItemShowLines.Tag = "ShowLines";
            this.buttonItemShowLines.ToolTipText = "Show Lines";
            this.buttonItemShowLines.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // buttonItemShowFreeLines
            // 
            this.buttonItemShowFreeLines.Image = global::peltevo.SportPro3.Windows.Properties.Resources._00243;
            this.buttonItemShowFreeLines.Tag = "ShowFreeLines";
            this.buttonItemShowFreeLines.ToolTipText = "Show Freehand Lines";
            this.buttonItemShowFreeLines.Activate += new System.EventHandler(this.menuButtonItemOptions_Activate);
            // 
            // menuBarItem1
            // 
            this.menuBarItem1.Text = "&File";
            // 
            // menuBarItem2
            // 
            this.menuBarItem2.Text = "&Edit";
            // 
            // menuBarItem3
            // 
            this.menuBarItem3.Text = "&View";
            // 
            // menuBarItem4
            // 
            this.menuBarItem4.MdiWindowList = true;
            this.menuBarItem4.Text = "&Window";
            // 
            // menuBarItem5
            // 
            this.menuBarItem5.Text = "&Help";
            // 
            // sandDockManager
            // 
            this.sandDockManager.DockSystemContainer = this;
            this.sandDockManager.IntegralClose = true;
            this.sandDockManager.OwnerForm = this;
            this.sandDockManager.Renderer = new TD.SandDock.Rendering.Office2007Renderer();
            this.sandDockManager.ActiveTabbedDocumentChanged += new System.EventHandler(this.sandDockManager_ActiveTabbedDocumentChanged);
            this.sandDockManager.DockControlClosing += new TD.SandDock.DockControlClosingEventHandler(this.sandDockManager_DockControlClosing);
            // 
            // kryptonManager1
            // 
            this.kryptonManager1.GlobalPalette = this.kryptonPalette1;
            this.kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Custom;
            // 
            // kryptonPalette1
            // 
            this.kryptonPalette1.BasePaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Office2007Blue;
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timerSplash
            // 
            this.timerSplash.Interval = 25;
            this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
            // 
            // timerCombo
            // 
            this.timerCombo.Interval = 10;
            this.timerCombo.Tick += new System.EventHandler(this.timerCombo_Tick);
            // 
            // buttonItem1
            // 
            this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
            this.buttonItem1.ToolTipText = "New";
            // 
            // MainWindow
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(98, 141, 199);
            this.ClientSize = new System.Drawing.Size(808, 573);
            this.Controls.Add(this.leftSandBarDock);
            this.Controls.Add(this.rightSandBarDock);
            this.Controls.Add(this.bottomSandBarDock);
            this.Controls.Add(this.topSandBarDock);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainWindow";
            this.Text = "Sport Pro";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainWindow_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.MainWindow_DragOver);
            this.topSandBarDock.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
