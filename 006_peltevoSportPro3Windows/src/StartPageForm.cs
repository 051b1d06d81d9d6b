/*
 * Implements the start page shown as a docked document, where the user begins work in three ways:
 * creating a drill from a blank field or template, opening a drill from a library category or the
 * recent-files list, and ticking library drills into a print list. Load takes the sport controller
 * from the hosting document and binds the category list, whose selection handler starts the
 * library load. It then starts background workers for the blank fields and for the update check.
 * The workers render thumbnails off the UI thread and pass each item to AddBlank or AddLibrary.
 * Those methods re-post themselves to the UI thread before changing image lists or list views.
 * Each list view's items store ImageIndex positions into their own ImageList, so a list and its
 * images are always cleared together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows.Properties;
using MRG.Controls.UI;
using System.Drawing;
using peltevo.SportPro3.SysDrawing;
using TD.SandDock;
using TD.SandBar;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Summary description for StartPageForm.
    /// </summary>
    public class StartPageForm : DockDocument
    {
        /// <summary>
        /// Signatures matching AddBlank and AddLibrary, so those methods can pass themselves to
        /// BeginInvoke and be re-run on the UI thread.
        /// </summary>
        public delegate void AddBlankDelegate(ListViewItem lvi, Image img);
        public delegate void AddLibraryDelegate(ListViewItem lvi, Image img);

        /// <summary>
        /// Thumbnails for listViewNew; item ImageIndex values point into this list, so SetupBlank
        /// clears both at once.
        /// </summary>
        private ImageList imgListBlankField = new ImageList();
        /// <summary>
        /// Thumbnails for listViewOpen; listViewOpen_ItemChecked also reads from here to copy an
        /// image into the print list.
        /// </summary>
        private ImageList imgListLibField = new ImageList();
        /// <summary>
        /// Grows by one image per checked item; removing a print entry leaves its image in place,
        /// so the ImageIndex values of the remaining entries still point at the right images.
        /// </summary>
        private ImageList imgListPrint = new ImageList();
        /// <summary>
        /// Set in Load from the hosting document and read by the worker threads, so it must be
        /// assigned before any worker starts.
        /// </summary>
        private SportController oSportCtrl;
        /// <summary>
        /// The category chosen in the combo; the library worker reads it on its own thread to pick
        /// recent files or library items.
        /// </summary>
        private Category oSelectedCat;
        /// <summary>
        /// Thumbnail size for the new and library lists; it is converted with
        /// FieldGeo.SizeToFieldSize before rendering.
        /// </summary>
        private Size pageSize = new Size(80, 80);
        /// <summary>
        /// The print list uses smaller icons; 80x80 images cloned from the library list are scaled
        /// down by the ImageList to this size.
        /// </summary>
        private Size pagePrintSize = new Size(40, 40);
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Runs the update check off the UI thread; its string result becomes the text of
        /// labelUpdate.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerVerison;
        private LoadingCircle loadingCircleUpdate;
        private System.Windows.Forms.Label labelUpdate;
        private RSSView rssView1;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
        private ListViewNF listViewNew;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup2;
        private ComponentFactory.Krypton.Toolkit.KryptonPalette kryptonPalette1;
        private System.ComponentModel.BackgroundWorker backgroundWorkerBlank;
        private System.ComponentModel.BackgroundWorker backgroundWorkerLibrary;
        private System.Windows.Forms.Label label1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButtonPrint;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButtonOpen;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox comboBoxCategories;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroupPrint;
        private ListView listViewPrint;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroupUpdate;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup3;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
        private ListView listViewOpen;
        private MenuBar menuBarToolbox;
        private MenuBarItem menuBarItem1;
        private MenuButtonItem menuButtonItemRemove;

        public StartPageForm()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            // Set after InitializeComponent, because the designer code assigns an empty URL that
            // would otherwise overwrite this one.
            rssView1.URL = MainCtrl.Instance.AppInfo.RssFeed;
        }

        private void StartPageForm_Load(object sender, System.EventArgs e)
        {
            // With no hosting document (for example, in the designer), nothing is loaded and no
            // worker starts.
            if (this.Document != null)
            {
                oSportCtrl = ((SportDocStart)this.Document).SportCtrl;

                // Seeds the setting from the sport info only when it is absent, so an existing
                // value is kept.
                if (ApplicationSettings.GetValue("DefaultFieldStyle") == null)
                {
                    ApplicationSettings.SetValue("DefaultFieldStyle", oSportCtrl.Info.DefaultFieldStyle);
                }
                // oSportCtrl is assigned above before this binding, because a selection change
                // runs SetupLibrary and its worker uses the controller.
                comboBoxCategories.DataSource = ((SportDocStart)this.Document).MainWindow.AppInfo.CategoryLib;
                comboBoxCategories.DisplayMember = "Name";
                comboBoxCategories.SelectedIndex = 0;
                this.backgroundWorkerBlank.WorkerSupportsCancellation = true;
                this.backgroundWorkerLibrary.WorkerSupportsCancellation = true;
                this.SetupBlank();
                this.SetupPrint();
                // The update check starts last; labelUpdate stays hidden until the completed
                // handler fills it.
                this.backgroundWorkerVerison.RunWorkerAsync();
            }
        }

        private void StartPageForm_Resize(object sender, EventArgs e)
        {
        }

        private void labelUpdate_MouseEnter(object sender, EventArgs e)
        {
            // The label is only visible once the update check has finished, so the hand cursor
            // appears only when there is something to click.
            if (labelUpdate.Visible)
                this.Cursor = Cursors.Hand;
        }

        private void labelUpdate_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void labelUpdate_Click(object sender, EventArgs e)
        {
            if (labelUpdate.Visible)
            {
                // Opens the application's download address; the click is ignored while the label
                // is still hidden.
                ProcessURL.OpenURL(MainCtrl.Instance.AppInfo.Download);
            }
        }

        private void kryptonButtonPrint_Click(object sender, EventArgs e)
        {
            // An empty print list opens no preview.
            if (listViewPrint.Items.Count > 0)
            {
                PrintPreviewForm pForm = new PrintPreviewForm();

                for (int i = 0; i < listViewPrint.Items.Count; i++)
                {
                    ListViewItem lvi = listViewPrint.Items[i];
                    // Print-list Tags hold full file paths copied from the library items; entries
                    // whose file no longer exists are skipped, so the preview can hold fewer
                    // documents than the list shows.
                    string path = (string)lvi.Tag;
                    if (File.Exists(path))
                    {
                        // Built with a null view controller, unlike NewDrill, since the document
                        // is only printed here.
                        SportDocDrill oDoc = new SportDocDrill(((SportDocStart)this.Document).MainWindow.AppInfo, oSportCtrl, null);
                        oDoc.Open(path);
                        pForm.Docs.Add(oDoc);
                    }
                }

                pForm.MainWindow = ((SportDocStart)this.Document).MainWindow;
                pForm.DocumentPrint = new System.Drawing.Printing.PrintDocument();
                // A 1x1 grid with layout mode 0, so one drill per page.
                pForm.Cols = 1;
                pForm.Rows = 1;
                pForm.LayoutMode = 0;
                pForm.ShowDialog(this);
            }
        }

        private void kryptonButtonOpen_Click(object sender, EventArgs e)
        {
            ((SportDocStart)this.Document).MainWindow.Open();
        }

        private void listViewNew_DoubleClick(object sender, EventArgs e)
        {
            // Acts only on a single selection.
            if (listViewNew.SelectedItems.Count == 1)
            {
                NewDrill(((SportDocStart)this.Document).MainWindow, oSportCtrl, listViewNew.SelectedItems[0]);
            }
        }

        /// <summary>
        /// Creates a drill from a blank field (numeric Tag) or a template (file path Tag); also
        /// used by NewForm.
        /// </summary>
        public static void NewDrill(MainWindow oMainWnd, SportController oSportCtrl, ListViewItem lvi)
        {
                // The Tag picks the path: LoadFieldBlank stores an int FieldId, and templates
                // store a full path. A Tag of 3 parses and calls New(3); a path fails TryParse and
                // is opened instead.
                int iFieldId = 0;
                SportDocDrill oDoc = new SportDocDrill(oMainWnd.AppInfo, oSportCtrl, new FieldViewControllerWin(oMainWnd));

                if (int.TryParse(lvi.Tag.ToString(), out iFieldId))
                {
                    oDoc.New(iFieldId);
                }
                else
                {
                    oDoc.Open(lvi.Tag.ToString());
                    // The template is opened, then renamed and flagged as new and dirty, so it is
                    // treated as unsaved new work rather than as the template file itself.
                    oDoc.FilePath = "Untitled";
                    oDoc.IsNew = true;
                    oDoc.IsDirty = true;
                }
                MainCtrl.Instance.AppInfo.Documents.Add(oDoc);
                oMainWnd.EnableMenuItems(true);
        }

        private void listViewOpen_DoubleClick(object sender, EventArgs e)
        {
            if (listViewOpen.SelectedItems.Count == 1)
            {
                // The Tag is the file's full path, set by LoadMRU or LoadLib.
                ListViewItem lvi = listViewOpen.SelectedItems[0];
                ((SportDocStart)this.Document).MainWindow.ProcessFileOpen(lvi.Tag.ToString());
                // If unchecking already raised ItemChecked, the explicit call below finds no print
                // entry (-1) and only refreshes the Print button; either way, the opened drill
                // leaves the print list.
                lvi.Checked = false;
                listViewOpen_ItemChecked(null, new ItemCheckedEventArgs(lvi));
            }
        }

        private void comboBoxCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the bound category list is empty, and then no library load
            // starts.
            if (comboBoxCategories.SelectedItem != null)
            {
                oSelectedCat = (Category)comboBoxCategories.SelectedItem;
                SetupLibrary();
            }
        }

        private void StartPageForm_Closing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
        }

        private void listViewOpen_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                // Cloned so the print entry keeps its own image even after SetupLibrary clears
                // imgListLibField on a reload.
                Image oImg = (Image)imgListLibField.Images[e.Item.ImageIndex].Clone();
                ListViewItem lvi = new ListViewItem();
                lvi.Text = e.Item.Text;
                lvi.Tag = e.Item.Tag;
                imgListPrint.Images.Add(oImg);
                // The image was just appended, so its index is Count - 1; for example, the third
                // image added gets index 2.
                lvi.ImageIndex = imgListPrint.Images.Count - 1;
                listViewPrint.Items.Add(lvi);
            }
            else
            {
                // Removals are ignored while the library worker is running, so unchecks raised
                // during a reload leave the print list unchanged.
                if ((listViewPrint.Items.Count > 0) && (backgroundWorkerLibrary.IsBusy == false))
                {
                    // Matches on the Tag path and removes only the first matching entry.
                    int index = FindPrintItem(e.Item.Tag.ToString());
                    if (index != -1)
                    {
                        listViewPrint.Items.RemoveAt(index);
                    }
                }
            }
            // The Print button is enabled exactly when the print list has entries.
            this.kryptonButtonPrint.Enabled = (listViewPrint.Items.Count > 0);
        }

        private void listViewOpen_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewOpen.SelectedItems.Count == 1)
            {
                ListViewItem lvi = listViewOpen.SelectedItems[0];
            }
        }

        public override void UpdateWindow()
        {
            // Reloads both the library and the blank lists; each Setup method skips its reload if
            // its worker is still busy, so a refresh during a running load is dropped.
            base.UpdateWindow();
            if (comboBoxCategories.SelectedItem != null)
            {
                oSelectedCat = (Category)comboBoxCategories.SelectedItem;
                SetupLibrary();
            }
            SetupBlank();
        }

        private void menuButtonItemAssign_Activate(object sender, EventArgs e)
        {
            if (listViewOpen.SelectedItems.Count == 1)
            {
                ListViewItem lvi = listViewOpen.SelectedItems[0];
                SportDocDrill oDoc = new SportDocDrill(((SportDocStart)this.Document).MainWindow.AppInfo, oSportCtrl, new FieldViewControllerWin(((SportDocStart)this.Document).MainWindow));

                oDoc.Open(lvi.Tag.ToString());
            }
        }

        private void menuButtonItemRemove_Activate(object sender, EventArgs e)
        {
            if (listViewOpen.SelectedItems.Count == 1)
            {
                ListViewItem lvi = listViewOpen.SelectedItems[0];
                SportDocDrill oDoc = new SportDocDrill(((SportDocStart)this.Document).MainWindow.AppInfo, oSportCtrl, new FieldViewControllerWin(((SportDocStart)this.Document).MainWindow));

                oDoc.Open(lvi.Tag.ToString());
            }
        }

        private void SetupBlank()
        {
            // The IsBusy check prevents a second run, which would throw; no new work starts while
            // the application is closing.
            if ((backgroundWorkerBlank.IsBusy == false) && (MainCtrl.Instance.IsClosing == false))
            {
                imgListBlankField.ImageSize = pageSize;
                imgListBlankField.ColorDepth = ColorDepth.Depth32Bit;
                // The images and items are cleared together, so a stale ImageIndex cannot point
                // past the new image list.
                imgListBlankField.Images.Clear();
                listViewNew.Clear();
                listViewNew.LargeImageList = imgListBlankField;
                // Timed until backgroundWorkerBlank_RunWorkerCompleted logs the elapsed time.
                Logging.StartTimer();
                backgroundWorkerBlank.RunWorkerAsync();
            }
        }

        private void SetupLibrary()
        {
            // The same guards as SetupBlank; a category change while the worker is busy does not
            // reload the list.
            if ((backgroundWorkerLibrary.IsBusy == false) && (MainCtrl.Instance.IsClosing == false))
            {
                imgListLibField.ImageSize = pageSize;
                imgListLibField.ColorDepth = ColorDepth.Depth32Bit;
                imgListLibField.Images.Clear();
                listViewOpen.Clear();
                listViewOpen.LargeImageList = imgListLibField;
                Logging.StartTimer();
                backgroundWorkerLibrary.RunWorkerAsync();
            }
        }

        private void SetupPrint()
        {
            // Called once from Load; the print list has no worker and is filled only by checking
            // library items.
            imgListPrint.ImageSize = this.pagePrintSize;
            imgListPrint.ColorDepth = ColorDepth.Depth32Bit;
            imgListPrint.Images.Clear();
            listViewPrint.Clear();
            listViewPrint.LargeImageList = imgListPrint;
        }

        private void LoadFieldBlank()
        {
            ListViewItem lvi;
            int i = 0;

            // Runs on the worker thread; only fields whose ReplacedId is -1 are listed, each
            // tagged with its int FieldId.
            for (i = 0; (i < oSportCtrl.Info.Fields.Count); i++)
            {
                if (oSportCtrl.Info.Fields[i].ReplacedId == -1)
                {
                    lvi = new ListViewItem();
                    lvi.Tag = oSportCtrl.Info.Fields[i].FieldId;
                    lvi.Text = oSportCtrl.Info.Fields[i].Name;
                    // The thumbnail is rendered here on the worker; AddBlank drops null images, so
                    // a field with no image is not listed.
                    AddBlank(lvi, (Image)PrintDrillBase.GetFileThumbnail(oSportCtrl, oSportCtrl.Info.Fields[i].FieldId.ToString(), FieldGeo.SizeToFieldSize(pageSize), new PrintDrill()));
                }
            }

            // Templates are files in the user's Templates special folder with the sport's field
            // extension, each tagged with its full path.
            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates);
            if (Directory.Exists(strPath))
            {
                DirectoryInfo di = new DirectoryInfo(strPath);

                foreach (FileInfo fi in di.GetFiles("*." + oSportCtrl.Info.FieldExtension))
                {
                    ListViewItem lvi2 = new ListViewItem();
                    // Strips the extension text wherever it occurs: "drill.abc" becomes "drill".
                    lvi2.Text = fi.Name.Replace(fi.Extension, "");
                    lvi2.Tag= fi.FullName;
                    AddBlank(lvi2, (Image)PrintDrillBase.GetFileThumbnail(oSportCtrl, fi.FullName, FieldGeo.SizeToFieldSize(pageSize), new PrintDrill()));
                }
            }
        }

        public void LoadMRU()
        {
            ListViewItem lvi;

            Logging.WriteToLog("LoadMRU: Started");
            // Reads the keys "RecentFile.1" to "RecentFile.N", where N is MRUMax; with MRUMax 4,
            // four keys are read, and missing keys or missing files are skipped.
            for (int i = 1; i <= ((SportDocStart)this.Document).MainWindow.AppInfo.MRUMax; i++)
            {
                string recentFilePath = ApplicationSettings.GetValue("RecentFile." + i);
                if (recentFilePath != null)
                {
                    if (File.Exists(recentFilePath))
                    {
                        lvi = new ListViewItem();
                        FileInfo fi = new FileInfo(recentFilePath);
                        lvi.Text = fi.Name.Replace(fi.Extension, "");
                        lvi.Tag = fi.FullName;
                        Logging.WriteToLog("AddLibrary: (" + i.ToString() + " of " + ((SportDocStart)this.Document).MainWindow.AppInfo.MRUMax.ToString() + ") " + fi.FullName);
                        AddLibrary(lvi, (Image)PrintDrillBase.GetFileThumbnail(oSportCtrl, fi.FullName, FieldGeo.SizeToFieldSize(pageSize), new PrintDrill()));
                    }
                }
            }
            Logging.WriteToLog("LoadMRU: Completed");
        }

        public void LoadLib()
        {
            ListViewItem lvi;

            // Runs on the library worker thread; library items whose file is missing are skipped.
            foreach (LibraryItem li in oSelectedCat.LibItems)
            {
                if (File.Exists(li.Path))
                {
                    lvi = new ListViewItem();
                    FileInfo fi = new FileInfo(li.Path);
                    lvi.Text = fi.Name.Replace(fi.Extension, "");
                    lvi.Tag = fi.FullName;
                    AddLibrary(lvi, (Image)PrintDrillBase.GetFileThumbnail(oSportCtrl, fi.FullName, FieldGeo.SizeToFieldSize(pageSize), new PrintDrill()));
                }
            }
        }

        private int FindPrintItem(string sTag)
        {
            // A linear search that returns the index of the first entry whose Tag string equals
            // sTag, or -1. For Tags [a, b], searching b returns 1.
            int i = 0;
            bool found = false;

            while ((found == false) && (i < listViewPrint.Items.Count))
            {
                if (listViewPrint.Items[i].Tag.ToString() == sTag)
                {
                    found = true;
                }
                else
                {
                    i++;
                }
            }

            if (found == true)
            {
                return i;
            }
            return -1;
        }

        private void backgroundWorkerVerison_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread; the completed handler expects the result to be a string.
            e.Result = MainCtrl.Instance.AppInfo.CheckForUpdates();
        }

        private void backgroundWorkerVerison_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // "as" yields null if the result is not a string, which leaves the label empty.
            string s1 = e.Result as string;
            this.labelUpdate.Text = s1;
            this.loadingCircleUpdate.Active = false;
            this.loadingCircleUpdate.Visible = false;
            this.labelUpdate.Visible = true;
        }

        private void backgroundWorkerBlank_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            LoadFieldBlank();
        }

        private void backgroundWorkerBlank_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Logging.LogTime("StartPageForm_Load Time:");
            this.ScrollControlIntoView(kryptonHeaderGroup1);
        }

        private void backgroundWorkerLibrary_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Picks the recent-files list by comparing the category name with a fixed label; every
            // other category loads its own library items.
            if (oSelectedCat.Name == "Most Recently Used")
            {
                LoadMRU();
            }
            else
            {
                LoadLib();
            }
        }

        private void backgroundWorkerLibrary_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Logging.LogTime("StartPageForm_Load Time:");
        }

        /// <summary>
        /// Called from the blank worker thread. BeginInvoke posts the call back to the UI thread
        /// without making the worker wait.
        /// </summary>
        public void AddBlank(ListViewItem lvi, Image img)
        {

            try
            {
                if (listViewNew.InvokeRequired)
                {
                    object[] args = new object[] { lvi, img };

                    listViewNew.BeginInvoke(new AddBlankDelegate(this.AddBlank), args);
                }
                else
                {
                    // A null thumbnail means the item is not added at all; any exception is logged
                    // and not rethrown, so one bad item does not stop the loop.
                    if (img != null)
                    {
                        imgListBlankField.Images.Add(img);
                        lvi.ImageIndex = imgListBlankField.Images.Count - 1;
                        listViewNew.Items.Add(lvi);
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.WriteToLog(ex.ToString());
            }
        }

        /// <summary>
        /// Called from the library worker; it mirrors AddBlank but fills listViewOpen and
        /// imgListLibField.
        /// </summary>
        public void AddLibrary(ListViewItem lvi, Image img)
        {

            try
            {
                if (listViewNew.InvokeRequired)
                {
                    object[] args = new object[] { lvi, img };

                    listViewOpen.BeginInvoke(new AddLibraryDelegate(this.AddLibrary), args);
                }
                else
                {
                    if (img != null)
                    {
                        imgListLibField.Images.Add(img);
                        lvi.ImageIndex = imgListLibField.Images.Count - 1;
                        // Items already in the print list appear ticked again after a category
                        // reload.
                        lvi.Checked = (FindPrintItem(lvi.Tag.ToString()) != -1);
                        listViewOpen.Items.Add(lvi);
                    }
                }

            }
            catch (Exception ex)
            {
                Logging.WriteToLog(ex.ToString());
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components container, which holds the palette, is disposed only on an
            // explicit Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer-generated code that builds and places the controls and wires the event handlers
        /// used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.backgroundWorkerVerison = new System.ComponentModel.BackgroundWorker();
            this.loadingCircleUpdate = new MRG.Controls.UI.LoadingCircle();
            this.labelUpdate = new System.Windows.Forms.Label();
            this.rssView1 = new peltevo.SportPro3.Windows.RSSView();
            this.listViewNew = new peltevo.SportPro3.Windows.ListViewNF();
            this.kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.kryptonHeaderGroup2 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.kryptonButtonOpen = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.comboBoxCategories = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.listViewOpen = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.kryptonButtonPrint = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonPalette1 = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
            this.backgroundWorkerBlank = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerLibrary = new System.ComponentModel.BackgroundWorker();
            this.kryptonHeaderGroupPrint = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.listViewPrint = new System.Windows.Forms.ListView();
            this.kryptonHeaderGroupUpdate = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.kryptonHeaderGroup3 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.menuBarToolbox = new TD.SandBar.MenuBar();
            this.menuBarItem1 = new TD.SandBar.MenuBarItem();
            this.menuButtonItemRemove = new TD.SandBar.MenuButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
            this.kryptonHeaderGroup1.Panel.SuspendLayout();
            this.kryptonHeaderGroup1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2)).BeginInit();
            this.kryptonHeaderGroup2.Panel.SuspendLayout();
            this.kryptonHeaderGroup2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCategories)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroupPrint)).BeginInit();
            this.kryptonHeaderGroupPrint.Panel.SuspendLayout();
            this.kryptonHeaderGroupPrint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroupUpdate)).BeginInit();
            this.kryptonHeaderGroupUpdate.Panel.SuspendLayout();
            this.kryptonHeaderGroupUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup3)).BeginInit();
            this.kryptonHeaderGroup3.Panel.SuspendLayout();
            this.kryptonHeaderGroup3.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorkerVerison
            // 
            this.backgroundWorkerVerison.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerVerison_DoWork);
            this.backgroundWorkerVerison.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerVerison_RunWorkerCompleted);
            // 
            // loadingCircleUpdate
            // 
            this.loadingCircleUpdate.Active = false;
            this.loadingCircleUpdate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.loadingCircleUpdate.BackColor = System.Drawing.Color.White;
            this.loadingCircleUpdate.Color = System.Drawing.Color.CornflowerBlue;
            this.loadingCircleUpdate.InnerCircleRadius = 8;
            this.loadingCircleUpdate.Location = new System.Drawing.Point(59, 26);
            this.loadingCircleUpdate.Name = "loadingCircleUpdate";
            this.loadingCircleUpdate.NumberSpoke = 24;
            this.loadingCircleUpdate.OuterCircleRadius = 9;
            this.loadingCircleUpdate.RotationSpeed = 30;
            this.loadingCircleUpdate.Size = new System.Drawing.Size(75, 23);
            this.loadingCircleUpdate.SpokeThickness = 4;
            this.loadingCircleUpdate.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.IE7;
            this.loadingCircleUpdate.TabIndex = 1;
            this.loadingCircleUpdate.Text = "loadingCircle1";
            this.labelUpdate.Click += new System.EventHandler(this.labelUpdate_Click);
            this.labelUpdate.MouseEnter += new System.EventHandler(this.labelUpdate_MouseEnter);
            this.labelUpdate.MouseLeave += new System.EventHandler(this.labelUpdate_MouseLeave);
            // 
            // labelUpdate
            // 
            this.labelUpdate.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdate.Location = new System.Drawing.Point(14, 22);
            this.labelUpdate.Name = "labelUpdate";
            this.labelUpdate.Size = new System.Drawing.Size(167, 27);
            this.labelUpdate.TabIndex = 0;
            this.labelUpdate.Text = "label1";
            this.labelUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelUpdate.Visible = false;
            // 
            // rssView1
            // 
            this.rssView1.BackColor = System.Drawing.Color.White;
            this.rssView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rssView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rssView1.Location = new System.Drawing.Point(0, 0);
            this.rssView1.Name = "rssView1";
            this.rssView1.Size = new System.Drawing.Size(191, 127);
            this.rssView1.TabIndex = 14;
            this.rssView1.URL = "";
            // 
            // listViewNew
            // 
            this.listViewNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewNew.Location = new System.Drawing.Point(0, 0);
            this.listViewNew.Name = "listViewNew";
            this.listViewNew.Size = new System.Drawing.Size(503, 127);
            this.listViewNew.TabIndex = 18;
            this.listViewNew.UseCompatibleStateImageBehavior = false;
            this.listViewNew.DoubleClick += new System.EventHandler(this.listViewNew_DoubleClick);
            // 
            // kryptonHeaderGroup1
            // 
            this.kryptonHeaderGroup1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonHeaderGroup1.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kryptonHeaderGroup1.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroup1.Location = new System.Drawing.Point(3, 4);
            this.kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.listViewNew);
            this.kryptonHeaderGroup1.Size = new System.Drawing.Size(505, 150);
            this.kryptonHeaderGroup1.StateNormal.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonHeaderGroup1.TabIndex = 19;
            this.kryptonHeaderGroup1.ValuesPrimary.Heading = "Blank and Templates";
            this.kryptonHeaderGroup1.ValuesPrimary.Image = null;
            // 
            // kryptonHeaderGroup2
            // 
            this.kryptonHeaderGroup2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonHeaderGroup2.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kryptonHeaderGroup2.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroup2.Location = new System.Drawing.Point(4, 160);
            this.kryptonHeaderGroup2.Name = "kryptonHeaderGroup2";
            this.kryptonHeaderGroup2.Panel.Controls.Add(this.menuBarToolbox);
            this.kryptonHeaderGroup2.Panel.Controls.Add(this.kryptonButtonOpen);
            this.kryptonHeaderGroup2.Panel.Controls.Add(this.comboBoxCategories);
            this.kryptonHeaderGroup2.Panel.Controls.Add(this.listViewOpen);
            this.kryptonHeaderGroup2.Panel.Controls.Add(this.label1);
            this.kryptonHeaderGroup2.Size = new System.Drawing.Size(505, 427);
            this.kryptonHeaderGroup2.StateNormal.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(208)))), ((int)(((byte)(248)))));
            this.kryptonHeaderGroup2.StateNormal.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonHeaderGroup2.TabIndex = 19;
            this.kryptonHeaderGroup2.ValuesPrimary.Heading = "Library";
            this.kryptonHeaderGroup2.ValuesPrimary.Image = null;
            // 
            // kryptonButtonOpen
            // 
            this.kryptonButtonOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonButtonOpen.Location = new System.Drawing.Point(410, 5);
            this.kryptonButtonOpen.Name = "kryptonButtonOpen";
            this.kryptonButtonOpen.Size = new System.Drawing.Size(90, 25);
            this.kryptonButtonOpen.TabIndex = 22;
            this.kryptonButtonOpen.Values.Image = peltevo.SportPro3.Windows.Properties.Resources.open_document_16;
            this.kryptonButtonOpen.Values.Text = "&Open";
            this.kryptonButtonOpen.Click += new System.EventHandler(this.kryptonButtonOpen_Click);
            // 
            // comboBoxCategories
            // 
            this.comboBoxCategories.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategories.DropDownWidth = 243;
            this.comboBoxCategories.Location = new System.Drawing.Point(66, 7);
            this.comboBoxCategories.Name = "comboBoxCategories";
            this.comboBoxCategories.Size = new System.Drawing.Size(307, 21);
            this.comboBoxCategories.TabIndex = 23;
            this.comboBoxCategories.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategories_SelectedIndexChanged);
            // 
            // listViewOpen
            // 
            this.listViewOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewOpen.CheckBoxes = true;
            this.listViewOpen.HideSelection = false;
            this.listViewOpen.Location = new System.Drawing.Point(3, 36);
            this.listViewOpen.Name = "listViewOpen";
            this.menuBarToolbox.SetSandBarMenu(this.listViewOpen, this.menuBarItem1);
            this.listViewOpen.Size = new System.Drawing.Size(497, 365);
            this.listViewOpen.TabIndex = 18;
            this.listViewOpen.UseCompatibleStateImageBehavior = false;
            this.listViewOpen.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewOpen_ItemChecked);
            this.listViewOpen.SelectedIndexChanged += new System.EventHandler(this.listViewOpen_SelectedIndexChanged);
            this.listViewOpen.DoubleClick += new System.EventHandler(this.listViewOpen_DoubleClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Categories";
            // 
            // kryptonButtonPrint
            // 
            this.kryptonButtonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonButtonPrint.Location = new System.Drawing.Point(98, 277);
            this.kryptonButtonPrint.Name = "kryptonButtonPrint";
            this.kryptonButtonPrint.Size = new System.Drawing.Size(90, 25);
            this.kryptonButtonPrint.TabIndex = 21;
            this.kryptonButtonPrint.Values.Image = peltevo.SportPro3.Windows.Properties.Resources.print_16;
            this.kryptonButtonPrint.Values.Text = "&Print";
            this.kryptonButtonPrint.Click += new System.EventHandler(this.kryptonButtonPrint_Click);
            // 
            // backgroundWorkerBlank
            // 
            this.backgroundWorkerBlank.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerBlank_DoWork);
            this.backgroundWorkerBlank.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerBlank_RunWorkerCompleted);
            // 
            // backgroundWorkerLibrary
            // 
            this.backgroundWorkerLibrary.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLibrary_DoWork);
            this.backgroundWorkerLibrary.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerLibrary_RunWorkerCompleted);
            // 
            // kryptonHeaderGroupPrint
            // 
            this.kryptonHeaderGroupPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonHeaderGroupPrint.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kryptonHeaderGroupPrint.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroupPrint.Location = new System.Drawing.Point(513, 259);
            this.kryptonHeaderGroupPrint.Name = "kryptonHeaderGroupPrint";
            this.kryptonHeaderGroupPrint.Panel.Controls.Add(this.kryptonButtonPrint);
            this.kryptonHeaderGroupPrint.Panel.Controls.Add(this.listViewPrint);
            this.kryptonHeaderGroupPrint.Size = new System.Drawing.Size(193, 328);
            this.kryptonHeaderGroupPrint.StateNormal.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(208)))), ((int)(((byte)(248)))));
            this.kryptonHeaderGroupPrint.StateNormal.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonHeaderGroupPrint.TabIndex = 19;
            this.kryptonHeaderGroupPrint.ValuesPrimary.Heading = "Print List";
            this.kryptonHeaderGroupPrint.ValuesPrimary.Image = null;
            // 
            // listViewPrint
            // 
            this.listViewPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewPrint.Location = new System.Drawing.Point(2, 3);
            this.listViewPrint.Name = "listViewPrint";
            this.listViewPrint.Size = new System.Drawing.Size(188, 268);
            this.listViewPrint.TabIndex = 18;
            this.listViewPrint.UseCompatibleStateImageBehavior = false;
            this.listViewPrint.DoubleClick += new System.EventHandler(this.listViewNew_DoubleClick);
            // 
            // kryptonHeaderGroupUpdate
            // 
            this.kryptonHeaderGroupUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonHeaderGroupUpdate.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kryptonHeaderGroupUpdate.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroupUpdate.Location = new System.Drawing.Point(513, 160);
            this.kryptonHeaderGroupUpdate.Name = "kryptonHeaderGroupUpdate";
            this.kryptonHeaderGroupUpdate.Panel.Controls.Add(this.loadingCircleUpdate);
            this.kryptonHeaderGroupUpdate.Panel.Controls.Add(this.labelUpdate);
            this.kryptonHeaderGroupUpdate.Size = new System.Drawing.Size(193, 93);
            this.kryptonHeaderGroupUpdate.StateNormal.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonHeaderGroupUpdate.TabIndex = 19;
            this.kryptonHeaderGroupUpdate.ValuesPrimary.Heading = "Update";
            this.kryptonHeaderGroupUpdate.ValuesPrimary.Image = null;
            // 
            // kryptonHeaderGroup3
            // 
            this.kryptonHeaderGroup3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonHeaderGroup3.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kryptonHeaderGroup3.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroup3.Location = new System.Drawing.Point(513, 4);
            this.kryptonHeaderGroup3.Name = "kryptonHeaderGroup3";
            this.kryptonHeaderGroup3.Panel.Controls.Add(this.rssView1);
            this.kryptonHeaderGroup3.Size = new System.Drawing.Size(193, 150);
            this.kryptonHeaderGroup3.StateNormal.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kryptonHeaderGroup3.TabIndex = 19;
            this.kryptonHeaderGroup3.ValuesPrimary.Heading = "News";
            this.kryptonHeaderGroup3.ValuesPrimary.Image = null;
            // 
            // menuBarToolbox
            // 
            this.menuBarToolbox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.menuBarToolbox.Guid = new System.Guid("d234674a-8031-4e40-a88f-c5dec63ced70");
            this.menuBarToolbox.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItem1});
            this.menuBarToolbox.Location = new System.Drawing.Point(0, 383);
            this.menuBarToolbox.Name = "menuBarToolbox";
            this.menuBarToolbox.OwnerForm = null;
            this.menuBarToolbox.Size = new System.Drawing.Size(503, 21);
            this.menuBarToolbox.TabIndex = 24;
            this.menuBarToolbox.Text = "";
            this.menuBarToolbox.Visible = false;
            // 
            // menuBarItem1
            // 
            this.menuBarItem1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemRemove});
            this.menuBarItem1.Text = "&File";
            // 
            // menuButtonItemRemove
            // 
            this.menuButtonItemRemove.Text = "Remove";
            this.menuButtonItemRemove.Activate += new System.EventHandler(this.menuButtonItemRemove_Activate);
            // 
            // StartPageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(650, 580);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(208)))), ((int)(((byte)(248)))));
            this.Controls.Add(this.kryptonHeaderGroup2);
            this.Controls.Add(this.kryptonHeaderGroup3);
            this.Controls.Add(this.kryptonHeaderGroupUpdate);
            this.Controls.Add(this.kryptonHeaderGroupPrint);
            this.Controls.Add(this.kryptonHeaderGroup1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "StartPageForm";
            this.Size = new System.Drawing.Size(711, 590);
            this.Text = "Start Page";
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.StartPageForm_Closing);
            this.Load += new System.EventHandler(this.StartPageForm_Load);
            this.Resize += new System.EventHandler(this.StartPageForm_Resize);
            this.kryptonHeaderGroup1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
            this.kryptonHeaderGroup1.ResumeLayout(false);
            this.kryptonHeaderGroup2.Panel.ResumeLayout(false);
            this.kryptonHeaderGroup2.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup2)).EndInit();
            this.kryptonHeaderGroup2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCategories)).EndInit();
            this.kryptonHeaderGroupPrint.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroupPrint)).EndInit();
            this.kryptonHeaderGroupPrint.ResumeLayout(false);
            this.kryptonHeaderGroupUpdate.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroupUpdate)).EndInit();
            this.kryptonHeaderGroupUpdate.ResumeLayout(false);
            this.kryptonHeaderGroup3.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup3)).EndInit();
            this.kryptonHeaderGroup3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
