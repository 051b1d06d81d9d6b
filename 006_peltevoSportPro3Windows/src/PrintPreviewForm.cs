/*
 * A Windows Forms print preview that turns one or more drill documents into a report definition
 * through PrintDrillCtrl, shows it in an RdlViewer, and lets the user page through, zoom, print or
 * export it as PDF. Before the form loads, the caller must set the documents, the PrintDocument
 * and the main window. The Load handler fills the style and layout choices and then calls
 * UpdateReport, which rebuilds the whole report from the current control values. Print, Export,
 * page setup, the Update button and most option changes all rebuild through UpdateReport before
 * they act. flagLoading stops the style combo's change event from rebuilding while Load is still
 * filling that combo.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;

using fyiReporting.RDL;
using fyiReporting.RdlViewer;

using TD.SandBar;
using peltevo.SportPro3.Data;


namespace peltevo.SportPro3.Windows
{
	public class PrintPreviewForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the page size, margins and orientation that UpdateReport reads, so it must be set
		/// through DocumentPrint before Load runs.
		/// </summary>
		System.Drawing.Printing.PrintDocument				printDoc;
        /// <summary>
        /// The number of documents chooses between single-document mode (side panel hidden, layout
        /// from the field header) and multi-document mode.
        /// </summary>
        List<SportDocDrill>									listDocs;
		fyiReporting.RdlViewer.RdlViewer rdlViewer1;
		string												sTitle;
		/// <summary>
		/// Replaced by a new instance on every UpdateReport call; nothing carries over between
		/// rebuilds.
		/// </summary>
		peltevo.SportPro3.SysDrawing.PrintDrillCtrl		oPrintCtrl;
		/// <summary>
		/// Supplies AppInfo to UpdateReport, so it must be set before Load.
		/// </summary>
		MainWindow											oMainWindow;
		/// <summary>
		/// iRows, iCols and iLayout change only when the Update button copies the spin boxes and
		/// layout list into them.
		/// </summary>
		int													iRows;
		int													iCols;
		int													iLayout;
        /// <summary>
        /// Stays true until Load has selected the default print style.
        /// </summary>
        bool flagLoading = true;

		private System.ComponentModel.IContainer components = null;
		private TD.SandBar.ToolBar toolBar1;
		private TD.SandBar.LabelItem labelItemPages;
		private TD.SandBar.ButtonItem buttonItemNext;
		private TD.SandBar.ButtonItem buttonItemPrint;
		private TD.SandBar.ComboBoxItem comboBoxItemZoom;
		private TD.SandBar.ButtonItem buttonItemPrev;
		private TD.SandBar.ButtonItem buttonItemLast;
		private TD.SandBar.ButtonItem buttonItemFirstPage;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.NumericUpDown numericUpDownRows;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDownCols;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.RadioButton radioButtonPageSetup;
		private System.Windows.Forms.RadioButton radioButtonAuto;
		private System.Windows.Forms.CheckBox checkBoxColourLines;
		private System.Windows.Forms.ListView listViewLayout;
		private System.Windows.Forms.Button buttonUpdate;
		private System.Windows.Forms.Button buttonPageSetup;
		private TD.SandBar.ButtonItem buttonItemExportPDF;
		private System.Windows.Forms.ComboBox comboBoxPrintStyle;
		private System.Windows.Forms.CheckBox checkBoxShowLabels;
		private System.Windows.Forms.CheckBox checkBoxFreehand;
		private System.Windows.Forms.CheckBox checkBoxShowLines;
		private System.Windows.Forms.CheckBox checkBoxShowLineLabels;
		private System.Windows.Forms.CheckBox checkBoxShowMiscLabels;
		private System.Windows.Forms.Panel panel2;

		#region "properties"
		/// <summary>
		/// Treats the first list entry as the document; the setter replaces that entry, or appends
		/// when the list is empty.
		/// </summary>
		public SportDocDrill Document
        {
            get
            {
                if (listDocs.Count > 0)
                {
                    return listDocs[0];
                }
                return null;
            }
            set
            {
                if (listDocs.Count > 0)
                {
                    listDocs[0] = value;
                }
                else
                {
                    listDocs.Add(value);
                }
            }
		}

		public System.Drawing.Printing.PrintDocument DocumentPrint
		{
			get { return printDoc; }
			set { printDoc = value; }
		}
		
		public string FieldTitle
		{
			get { return sTitle; }
			set { sTitle = value; }
		}

		public MainWindow MainWindow
		{
			get { return oMainWindow; }
			set { oMainWindow = value; }
		}

        /// <summary>
        /// Exposes the live list, so adding to it switches the form to multi-document mode.
        /// </summary>
        public List<SportDocDrill> Docs
        {
            get { return listDocs; }
        }

		public int Rows
		{
			get { return iRows; }
			set { iRows = value; }
		}

		public int Cols
		{
			get { return iCols; }
			set { iCols = value; }
		}

		public int LayoutMode
		{
			get { return iLayout; }
			set { iLayout = value; }
		}

		#endregion
		/// <summary>
		/// Until Update is clicked, the report uses these defaults of 1 column and 2 rows, not the
		/// spin boxes' initial 1 and 1.
		/// </summary>
		public PrintPreviewForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            listDocs = new List<SportDocDrill>();

			Cols						= 1;
			Rows						= 2;		
		}

		private void PrintPerviewForm_Load(object sender, System.EventArgs e)
		{
            foreach (string key in MainCtrl.Instance.AppInfo.SportCtrl.StyleManager.Keys)
		    {
                comboBoxPrintStyle.Items.Add(key);
		    }
            // Selecting here raises SelectedIndexChanged while flagLoading is still true. If the
            // stored name is not a style key, nothing gets selected and UpdateReport falls back to
            // "Default".
            comboBoxPrintStyle.SelectedItem = ApplicationSettings.GetValue("DefaultPrintFieldStyle", "Default");

            if (listDocs.Count == 1)
            {
                this.panel1.Visible = false;
            }
            else
            {
            // The position of each image becomes the LayoutMode value in buttonUpdate_Click, so
            // the order of these Add calls decides which layout number each picture selects.
            ImageList Il = new ImageList();
            Il.ImageSize = new Size(64, 64);
            Il.ColorDepth = ColorDepth.Depth32Bit;
            Il.Images.Add(peltevo.SportPro3.Windows.Properties.Resources.layout5);
            Il.Images.Add(peltevo.SportPro3.Windows.Properties.Resources.layout1);
            Il.Images.Add(peltevo.SportPro3.Windows.Properties.Resources.layout2);
            Il.Images.Add(peltevo.SportPro3.Windows.Properties.Resources.layout3);
            Il.Images.Add(peltevo.SportPro3.Windows.Properties.Resources.layout4);

            listViewLayout.LargeImageList = Il;

            listViewLayout.Items.Add(new ListViewItem("", 0));
            listViewLayout.Items.Add(new ListViewItem("", 1));
            listViewLayout.Items.Add(new ListViewItem("", 2));
            listViewLayout.Items.Add(new ListViewItem("", 3));
            listViewLayout.Items.Add(new ListViewItem("", 4));

            listViewLayout.Items[0].Selected = true;
            }

            // Index 6 is "Whole Page" in the designer list. The handler is attached afterwards, so
            // this selection does not trigger a zoom refresh.
            comboBoxItemZoom.ComboBox.SelectedIndex = 6;
            comboBoxItemZoom.ComboBox.MaxDropDownItems = 13;
            comboBoxItemZoom.ComboBox.SelectedIndexChanged += new EventHandler(comboBoxItemZoom_OnSelectedIndexChanged);

            this.flagLoading = false;

            UpdateReport();
            this.Focus();
		}

		/// <summary>
		/// Builds a fresh PrintDrillCtrl from the PrintDocument's page settings and the panel's
		/// options, generates the report, loads it into the viewer, and resets the zoom and the
		/// page label.
		/// </summary>
		private void UpdateReport()
		{
			oPrintCtrl						= new peltevo.SportPro3.SysDrawing.PrintDrillCtrl();
			oPrintCtrl.AppInfo				= MainWindow.AppInfo;
            oPrintCtrl.Docs.Clear();
            oPrintCtrl.Docs.AddRange(listDocs);
            oPrintCtrl.Landscape			= printDoc.DefaultPageSettings.Landscape;

			// PageSettings reports Bounds and Margins in hundredths of an inch; they are passed to
			// the control unchanged.
			oPrintCtrl.PageSize				= new SizeF(printDoc.DefaultPageSettings.Bounds.Width, printDoc.DefaultPageSettings.Bounds.Height);
			oPrintCtrl.MarginsLT			= new PointF(printDoc.DefaultPageSettings.Margins.Left, printDoc.DefaultPageSettings.Margins.Top); 
			oPrintCtrl.MarginsRB			= new PointF(printDoc.DefaultPageSettings.Margins.Right, printDoc.DefaultPageSettings.Margins.Bottom); 
			oPrintCtrl.Rows					= Rows;
			oPrintCtrl.Cols					= Cols;
			oPrintCtrl.AutoSize				= radioButtonAuto.Checked;

			oPrintCtrl.Config.ColouredLines = checkBoxColourLines.Checked;
			oPrintCtrl.Config.ShowLabelPlayers = checkBoxShowLabels.Checked;
            oPrintCtrl.Config.ShowLabelLines = checkBoxShowLineLabels.Checked;
            oPrintCtrl.Config.ShowLabelMakers = checkBoxShowMiscLabels.Checked;
            oPrintCtrl.Config.ShowLines = checkBoxShowLines.Checked;
            oPrintCtrl.Config.ShowFreeLines = checkBoxFreehand.Checked;

            if (comboBoxPrintStyle.SelectedItem != null)
            {
                oPrintCtrl.FieldStyle = comboBoxPrintStyle.SelectedItem.ToString();
            }
            else
            {
                oPrintCtrl.FieldStyle = "Default";
            }

            // With one document, the layout comes from its field header, HorizPos for landscape
            // and VertPos for portrait. With several, it is the list index last applied by Update.
            if (listDocs.Count == 1)
            {
                oPrintCtrl.Layout = oPrintCtrl.Landscape ? listDocs[0].Data.FieldHeader.HorizPos : listDocs[0].Data.FieldHeader.VertPos;
            }
            else
            {
                oPrintCtrl.Layout = LayoutMode;
            }

			oPrintCtrl.CreateReport();
			
            // SourceRdl is assigned first so the viewer holds the new report whose data set is
            // then filled. The data set name must match the one inside ReportDef.
            rdlViewer1.SourceRdl = oPrintCtrl.ReportDef;
            rdlViewer1.Report.DataSets["peltevo_SportPro3_Data_DrillPrint"].SetData(oPrintCtrl.ReportData);

            rdlViewer1.Rebuild();
            // Every rebuild returns to a fitted page, whatever the zoom combo currently shows.
            rdlViewer1.ZoomMode = fyiReporting.RdlViewer.ZoomEnum.FitPage;
            // For example, "1 of 3".
            labelItemPages.Text = rdlViewer1.PageCurrent + " of " + rdlViewer1.PageCount;			

		}

        /// <summary>
        /// Rebuilds first so the saved file matches the current options; sType is passed straight
        /// to RdlViewer.SaveAs, as "pdf" from the export button.
        /// </summary>
        public void Export(string sFilename, string sType)
        {
           UpdateReport();
           rdlViewer1.SaveAs(sFilename, sType);
        }

		/// <summary>
		/// Rebuilds the report, offers pages 1 to PageCount, and derives the orientation from the
		/// rendered page size before showing the print dialog.
		/// </summary>
		public void Print()
		{
			UpdateReport();
			
            DocumentPrint.PrinterSettings.FromPage			= 1;
			DocumentPrint.PrinterSettings.ToPage			= rdlViewer1.PageCount;
			DocumentPrint.PrinterSettings.MaximumPage		= rdlViewer1.PageCount;
			DocumentPrint.PrinterSettings.MinimumPage		= 1;

			if (rdlViewer1.PageWidth > rdlViewer1.PageHeight)
			{
				DocumentPrint.DefaultPageSettings.Landscape = true;
			}
			else
			{
				DocumentPrint.DefaultPageSettings.Landscape = false;
			}

			using (PrintDialog PrintDlg = new PrintDialog())
			{
				PrintDlg.Document			= DocumentPrint;
			
				PrintDlg.AllowSelection		= true;
				PrintDlg.AllowSomePages		= true;

                if (PrintDlg.ShowDialog() == DialogResult.OK)	
                {
                    try
                    {
                        // The Selection choice prints from the current page onward. For example,
                        // with page 2 of 3 showing, FromPage becomes 2 and ToPage keeps the value
                        // the dialog returned.
                        if (DocumentPrint.PrinterSettings.PrintRange == PrintRange.Selection)
                        {
                            DocumentPrint.PrinterSettings.FromPage = rdlViewer1.PageCurrent;
                        }

                        rdlViewer1.Print(DocumentPrint);
                    }
                    catch (Exception ex)
                    {
                        // Print failures are logged and not rethrown, so the form stays open.
                        Logging.ProcessExpetion(ex);
                    }
				}
			}
		}

		/// <summary>
		/// The navigation handlers change only the viewer page; labelItemPages is not updated by
		/// them.
		/// </summary>
		private void buttonItemLast_Activate(object sender, System.EventArgs e)
		{
			rdlViewer1.PageCurrent = rdlViewer1.PageCount;

		}

		/// <summary>
		/// The guards keep PageCurrent within 1 to PageCount.
		/// </summary>
		private void buttonItemNext_Activate(object sender, System.EventArgs e)
		{			
			if (rdlViewer1.PageCurrent < rdlViewer1.PageCount)
			{
				rdlViewer1.PageCurrent++;
			}
		}

		private void buttonItemPrev_Activate(object sender, System.EventArgs e)
		{
			if (rdlViewer1.PageCurrent > 1)
			{
				rdlViewer1.PageCurrent--;
			}
		}

		private void buttonItemFirstPage_Activate(object sender, System.EventArgs e)
		{
			rdlViewer1.PageCurrent = 1;
		}

		private void buttonItemPrint_Activate(object sender, System.EventArgs e)
		{
			Print();
		}

		/// <summary>
		/// "Page Width" and "Whole Page" map to fit modes. Any other item has its "%" stripped and
		/// is divided by 100, so "150%" gives a zoom of 1.5.
		/// </summary>
		private void comboBoxItemZoom_OnSelectedIndexChanged(
			object sender, System.EventArgs e)
		{
			float nf = 1;
			if (comboBoxItemZoom.ComboBox.SelectedItem != null) 
			{
				if (comboBoxItemZoom.ComboBox.SelectedItem.ToString() == "Page Width")
				{
					rdlViewer1.ZoomMode = fyiReporting.RdlViewer.ZoomEnum.FitWidth;
				}
				else if (comboBoxItemZoom.ComboBox.SelectedItem.ToString() == "Whole Page")
				{
					rdlViewer1.ZoomMode = fyiReporting.RdlViewer.ZoomEnum.FitPage;
				}
				else
				{
					nf = ((float)(float.Parse(comboBoxItemZoom.ComboBox.SelectedItem.ToString().Replace("%",""))/100));
					rdlViewer1.ZoomMode = fyiReporting.RdlViewer.ZoomEnum.UseZoom;
					rdlViewer1.Zoom = nf;
				}
				rdlViewer1.Refresh();
			}
		}

		private void rdlViewer1_SubreportDataRetrieval(object sender, fyiReporting.RDL.SubreportDataRetrievalEventArgs e)
		{
		}

        /// <summary>
        /// The layout index is taken only when exactly one item is selected; otherwise the previous
        /// LayoutMode stays.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            Cols = (int)this.numericUpDownCols.Value;
            Rows = (int)this.numericUpDownRows.Value;

            if (listViewLayout.SelectedIndices.Count == 1)
            {
                LayoutMode = listViewLayout.SelectedIndices[0];
            }

            UpdateReport();
        }

        /// <summary>
        /// The dialog edits printDoc's DefaultPageSettings directly. In a metric region, the
        /// margins are multiplied by 2.54 before showing, so 100 becomes 254; on Cancel they are
        /// divided back, so 254 becomes 100.
        /// </summary>
        private void buttonPageSetup_Click(object sender, System.EventArgs e)
        {
            PageSetupDialog PageSetupDlg = new PageSetupDialog();

            PageSetupDlg.Document = printDoc;

            if (RegionInfo.CurrentRegion.IsMetric)
            {
                PageSetupDlg.PageSettings.Margins.Top = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Top * 2.54000000259);
                PageSetupDlg.PageSettings.Margins.Bottom = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Bottom * 2.54000000259);
                PageSetupDlg.PageSettings.Margins.Left = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Left * 2.54000000259);
                PageSetupDlg.PageSettings.Margins.Right = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Right * 2.54000000259);
            }

            if (PageSetupDlg.ShowDialog() == DialogResult.OK)
            {
                UpdateReport();
            }
            else
            {
                // After Cancel, a metric region gets only the margin restore, while other regions
                // rebuild the report anyway.
                if (RegionInfo.CurrentRegion.IsMetric)
                {
                    PageSetupDlg.PageSettings.Margins.Top = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Top / 2.54000000259);
                    PageSetupDlg.PageSettings.Margins.Bottom = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Bottom / 2.54000000259);
                    PageSetupDlg.PageSettings.Margins.Left = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Left / 2.54000000259);
                    PageSetupDlg.PageSettings.Margins.Right = (int)Math.Round(PageSetupDlg.PageSettings.Margins.Right / 2.54000000259);
                }
                else
                {
                    UpdateReport();
                }
            }
        }

        /// <summary>
        /// A single document suggests its FileName with "*" removed plus ".pdf"; several documents
        /// suggest "Fields.pdf".
        /// </summary>
        private void buttonItemExportPDF_Activate(object sender, EventArgs e)
        {
            SaveFileDialog Dlg = new SaveFileDialog();
            
            Dlg.Filter = "PDF (*.PDF)|*.PDF";
            Dlg.DefaultExt = ".pdf";

            if (listDocs.Count == 1)
            {
                Dlg.FileName = Document.FileName.Replace("*", "") + ".pdf";
            }
            else
            {
                Dlg.FileName = "Fields.pdf";
            }

            if (Dlg.ShowDialog(this) == DialogResult.OK)
            {
                Export(Dlg.FileName, "pdf");
            }

        }

        /// <summary>
        /// Shared by the five "Show" check boxes. Colour Lines and the two sizing radio buttons
        /// have no handler, so their changes take effect on the next rebuild.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateReport();
        }

        /// <summary>
        /// Skips rebuilding while Load is selecting the default style, because UpdateReport would
        /// otherwise run before the layout list and zoom are set up.
        /// </summary>
        private void comboBoxPrintStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!flagLoading) UpdateReport();
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Spin box ranges are rows 1 to 10 and columns 1 to 3. The zoom item order matters because
		/// Load selects index 6.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
			this.comboBoxItemZoom = new TD.SandBar.ComboBoxItem();
			this.rdlViewer1 = new fyiReporting.RdlViewer.RdlViewer();
			this.toolBar1 = new TD.SandBar.ToolBar();
			this.buttonItemPrint = new TD.SandBar.ButtonItem();
			this.buttonItemExportPDF = new TD.SandBar.ButtonItem();
			this.buttonItemFirstPage = new TD.SandBar.ButtonItem();
			this.buttonItemPrev = new TD.SandBar.ButtonItem();
			this.labelItemPages = new TD.SandBar.LabelItem();
			this.buttonItemNext = new TD.SandBar.ButtonItem();
			this.buttonItemLast = new TD.SandBar.ButtonItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.checkBoxShowLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxFreehand = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLines = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLineLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxShowMiscLabels = new System.Windows.Forms.CheckBox();
			this.comboBoxPrintStyle = new System.Windows.Forms.ComboBox();
			this.buttonPageSetup = new System.Windows.Forms.Button();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.listViewLayout = new System.Windows.Forms.ListView();
			this.checkBoxColourLines = new System.Windows.Forms.CheckBox();
			this.radioButtonAuto = new System.Windows.Forms.RadioButton();
			this.radioButtonPageSetup = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.numericUpDownCols = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownRows = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCols)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxItemZoom
			// 
			this.comboBoxItemZoom.BeginGroup = true;
			this.comboBoxItemZoom.ControlHeight = 21;
			this.comboBoxItemZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxItemZoom.Items.AddRange(new object[] {
				"50%",
				"75%",
				"100%",
				"150%",
				"200%",
				"Page Width",
				"Whole Page"});
			this.comboBoxItemZoom.MinimumControlWidth = 100;
			// 
			// rdlViewer1
			// 
			this.rdlViewer1.Cursor = System.Windows.Forms.Cursors.Default;
			this.rdlViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rdlViewer1.Folder = null;
			this.rdlViewer1.HighlightAll = false;
			this.rdlViewer1.HighlightAllColor = System.Drawing.Color.Fuchsia;
			this.rdlViewer1.HighlightCaseSensitive = false;
			this.rdlViewer1.HighlightItemColor = System.Drawing.Color.Aqua;
			this.rdlViewer1.HighlightPageItem = null;
			this.rdlViewer1.HighlightText = null;
			this.rdlViewer1.Location = new System.Drawing.Point(0, 0);
			this.rdlViewer1.Name = "rdlViewer1";
			this.rdlViewer1.PageCurrent = 1;
			this.rdlViewer1.Parameters = null;
			this.rdlViewer1.ReportName = null;
			this.rdlViewer1.ScrollMode = fyiReporting.RdlViewer.ScrollModeEnum.Continuous;
			this.rdlViewer1.SelectTool = false;
			this.rdlViewer1.ShowFindPanel = false;
			this.rdlViewer1.ShowParameterPanel = false;
			this.rdlViewer1.ShowWaitDialog = false;
			this.rdlViewer1.Size = new System.Drawing.Size(647, 541);
			this.rdlViewer1.SourceFile = null;
			this.rdlViewer1.SourceRdl = null;
			this.rdlViewer1.TabIndex = 1;
			this.rdlViewer1.Text = "rdlViewer1";
			this.rdlViewer1.UseTrueMargins = true;
			this.rdlViewer1.Zoom = 0.7477149F;
			this.rdlViewer1.ZoomMode = fyiReporting.RdlViewer.ZoomEnum.FitWidth;
			this.rdlViewer1.SubreportDataRetrieval += new System.EventHandler<fyiReporting.RDL.SubreportDataRetrievalEventArgs>(this.rdlViewer1_SubreportDataRetrieval);
			// 
			// toolBar1
			// 
			this.toolBar1.Guid = new System.Guid("39cc314a-f2ea-4441-8c13-a0526654d6af");
			this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
				this.buttonItemPrint,
				this.buttonItemExportPDF,
				this.buttonItemFirstPage,
				this.buttonItemPrev,
				this.labelItemPages,
				this.buttonItemNext,
				this.buttonItemLast,
				this.comboBoxItemZoom});
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Size = new System.Drawing.Size(800, 24);
			this.toolBar1.TabIndex = 2;
			this.toolBar1.Text = "toolBar1";
			// 
			// buttonItemPrint
			// 
			this.buttonItemPrint.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemPrint.Image")));
			this.buttonItemPrint.ToolTipText = "Print";
			this.buttonItemPrint.Activate += new System.EventHandler(this.buttonItemPrint_Activate);
			// 
			// buttonItemExportPDF
			// 
			this.buttonItemExportPDF.Image = peltevo.SportPro3.Windows.Properties.Resources.page_white_acrobat;
			this.buttonItemExportPDF.ToolTipText = "Export PDF";
			this.buttonItemExportPDF.Activate += new System.EventHandler(this.buttonItemExportPDF_Activate);
			// 
			// buttonItemFirstPage
			// 
			this.buttonItemFirstPage.BeginGroup = true;
			this.buttonItemFirstPage.Image = peltevo.SportPro3.Windows.Properties.Resources.resultset_first;
			this.buttonItemFirstPage.Activate += new System.EventHandler(this.buttonItemFirstPage_Activate);
			// 
			// buttonItemPrev
			// 
			this.buttonItemPrev.Image = peltevo.SportPro3.Windows.Properties.Resources.resultset_previous;
			this.buttonItemPrev.Activate += new System.EventHandler(this.buttonItemPrev_Activate);
			// 
			// labelItemPages
			// 
			this.labelItemPages.MinimumSize = 50;
			// 
			// buttonItemNext
			// 
			this.buttonItemNext.Image = peltevo.SportPro3.Windows.Properties.Resources.resultset_next;
			this.buttonItemNext.Activate += new System.EventHandler(this.buttonItemNext_Activate);
			// 
			// buttonItemLast
			// 
			this.buttonItemLast.Image = peltevo.SportPro3.Windows.Properties.Resources.resultset_last;
			this.buttonItemLast.Activate += new System.EventHandler(this.buttonItemLast_Activate);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.checkBoxShowLabels);
			this.panel1.Controls.Add(this.checkBoxFreehand);
			this.panel1.Controls.Add(this.checkBoxShowLines);
			this.panel1.Controls.Add(this.checkBoxShowLineLabels);
			this.panel1.Controls.Add(this.checkBoxShowMiscLabels);
			this.panel1.Controls.Add(this.comboBoxPrintStyle);
			this.panel1.Controls.Add(this.buttonPageSetup);
			this.panel1.Controls.Add(this.buttonUpdate);
			this.panel1.Controls.Add(this.listViewLayout);
			this.panel1.Controls.Add(this.checkBoxColourLines);
			this.panel1.Controls.Add(this.radioButtonAuto);
			this.panel1.Controls.Add(this.radioButtonPageSetup);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.numericUpDownCols);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.numericUpDownRows);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(153, 541);
			this.panel1.TabIndex = 0;
			// 
			// checkBoxShowLabels
			// 
			this.checkBoxShowLabels.AutoSize = true;
			this.checkBoxShowLabels.Location = new System.Drawing.Point(12, 259);
			this.checkBoxShowLabels.Name = "checkBoxShowLabels";
			this.checkBoxShowLabels.Size = new System.Drawing.Size(119, 17);
			this.checkBoxShowLabels.TabIndex = 9;
			this.checkBoxShowLabels.Text = "Show Player Labels";
			this.checkBoxShowLabels.UseVisualStyleBackColor = true;
			this.checkBoxShowLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxFreehand
			// 
			this.checkBoxFreehand.AutoSize = true;
			this.checkBoxFreehand.Checked = true;
			this.checkBoxFreehand.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFreehand.Location = new System.Drawing.Point(12, 213);
			this.checkBoxFreehand.Name = "checkBoxFreehand";
			this.checkBoxFreehand.Size = new System.Drawing.Size(129, 17);
			this.checkBoxFreehand.TabIndex = 7;
			this.checkBoxFreehand.Text = "Show Freehand Lines";
			this.checkBoxFreehand.UseVisualStyleBackColor = true;
			this.checkBoxFreehand.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxShowLines
			// 
			this.checkBoxShowLines.AutoSize = true;
			this.checkBoxShowLines.Checked = true;
			this.checkBoxShowLines.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowLines.Location = new System.Drawing.Point(12, 190);
			this.checkBoxShowLines.Name = "checkBoxShowLines";
			this.checkBoxShowLines.Size = new System.Drawing.Size(81, 17);
			this.checkBoxShowLines.TabIndex = 6;
			this.checkBoxShowLines.Text = "Show Lines";
			this.checkBoxShowLines.UseVisualStyleBackColor = true;
			this.checkBoxShowLines.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxShowLineLabels
			// 
			this.checkBoxShowLineLabels.AutoSize = true;
			this.checkBoxShowLineLabels.Location = new System.Drawing.Point(12, 236);
			this.checkBoxShowLineLabels.Name = "checkBoxShowLineLabels";
			this.checkBoxShowLineLabels.Size = new System.Drawing.Size(110, 17);
			this.checkBoxShowLineLabels.TabIndex = 8;
			this.checkBoxShowLineLabels.Text = "Show Line Labels";
			this.checkBoxShowLineLabels.UseVisualStyleBackColor = true;
			this.checkBoxShowLineLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxShowMiscLabels
			// 
			this.checkBoxShowMiscLabels.AutoSize = true;
			this.checkBoxShowMiscLabels.Location = new System.Drawing.Point(12, 282);
			this.checkBoxShowMiscLabels.Name = "checkBoxShowMiscLabels";
			this.checkBoxShowMiscLabels.Size = new System.Drawing.Size(115, 17);
			this.checkBoxShowMiscLabels.TabIndex = 10;
			this.checkBoxShowMiscLabels.Text = "Show Misc. Labels";
			this.checkBoxShowMiscLabels.UseVisualStyleBackColor = true;
			this.checkBoxShowMiscLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// comboBoxPrintStyle
			// 
			this.comboBoxPrintStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPrintStyle.FormattingEnabled = true;
			this.comboBoxPrintStyle.Location = new System.Drawing.Point(8, 133);
			this.comboBoxPrintStyle.Name = "comboBoxPrintStyle";
			this.comboBoxPrintStyle.Size = new System.Drawing.Size(142, 21);
			this.comboBoxPrintStyle.TabIndex = 4;
			this.comboBoxPrintStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrintStyle_SelectedIndexChanged);
			// 
			// buttonPageSetup
			// 
			this.buttonPageSetup.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonPageSetup.Location = new System.Drawing.Point(8, 502);
			this.buttonPageSetup.Name = "buttonPageSetup";
			this.buttonPageSetup.Size = new System.Drawing.Size(75, 27);
			this.buttonPageSetup.TabIndex = 12;
			this.buttonPageSetup.Text = "Page &Setup";
			this.buttonPageSetup.UseVisualStyleBackColor = true;
			this.buttonPageSetup.Click += new System.EventHandler(this.buttonPageSetup_Click);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonUpdate.Image = peltevo.SportPro3.Windows.Properties.Resources.refresh_doc_16;
			this.buttonUpdate.Location = new System.Drawing.Point(123, 502);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.Size = new System.Drawing.Size(27, 27);
			this.buttonUpdate.TabIndex = 13;
			this.buttonUpdate.UseVisualStyleBackColor = true;
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// listViewLayout
			// 
			this.listViewLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewLayout.BackColor = System.Drawing.SystemColors.Control;
			this.listViewLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewLayout.HideSelection = false;
			this.listViewLayout.Location = new System.Drawing.Point(8, 311);
			this.listViewLayout.Name = "listViewLayout";
			this.listViewLayout.Size = new System.Drawing.Size(142, 185);
			this.listViewLayout.TabIndex = 11;
			this.listViewLayout.UseCompatibleStateImageBehavior = false;
			// 
			// checkBoxColourLines
			// 
			this.checkBoxColourLines.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxColourLines.Checked = true;
			this.checkBoxColourLines.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxColourLines.Location = new System.Drawing.Point(8, 160);
			this.checkBoxColourLines.Name = "checkBoxColourLines";
			this.checkBoxColourLines.Size = new System.Drawing.Size(86, 24);
			this.checkBoxColourLines.TabIndex = 5;
			this.checkBoxColourLines.Text = "Colour Lines";
			// 
			// radioButtonAuto
			// 
			this.radioButtonAuto.AutoSize = true;
			this.radioButtonAuto.Location = new System.Drawing.Point(28, 110);
			this.radioButtonAuto.Name = "radioButtonAuto";
			this.radioButtonAuto.Size = new System.Drawing.Size(73, 17);
			this.radioButtonAuto.TabIndex = 3;
			this.radioButtonAuto.Text = "Auto Size ";
			this.radioButtonAuto.UseVisualStyleBackColor = true;
			// 
			// radioButtonPageSetup
			// 
			this.radioButtonPageSetup.AutoSize = true;
			this.radioButtonPageSetup.Checked = true;
			this.radioButtonPageSetup.Location = new System.Drawing.Point(28, 87);
			this.radioButtonPageSetup.Name = "radioButtonPageSetup";
			this.radioButtonPageSetup.Size = new System.Drawing.Size(103, 17);
			this.radioButtonPageSetup.TabIndex = 2;
			this.radioButtonPageSetup.TabStop = true;
			this.radioButtonPageSetup.Text = "Use Page Setup";
			this.radioButtonPageSetup.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(5, 71);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Field Area";
			// 
			// numericUpDownCols
			// 
			this.numericUpDownCols.Location = new System.Drawing.Point(65, 36);
			this.numericUpDownCols.Maximum = new decimal(new int[] {
				3,
				0,
				0,
				0});
			this.numericUpDownCols.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownCols.Name = "numericUpDownCols";
			this.numericUpDownCols.Size = new System.Drawing.Size(45, 20);
			this.numericUpDownCols.TabIndex = 1;
			this.numericUpDownCols.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(5, 38);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(47, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Columns";
			// 
			// numericUpDownRows
			// 
			this.numericUpDownRows.Location = new System.Drawing.Point(65, 10);
			this.numericUpDownRows.Maximum = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.numericUpDownRows.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.numericUpDownRows.Name = "numericUpDownRows";
			this.numericUpDownRows.Size = new System.Drawing.Size(46, 20);
			this.numericUpDownRows.TabIndex = 0;
			this.numericUpDownRows.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(5, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(34, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Rows";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rdlViewer1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(153, 24);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(647, 541);
			this.panel2.TabIndex = 3;
			// 
			// PrintPreviewForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 565);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolBar1);
			this.Name = "PrintPreviewForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Print Preview";
			this.Load += new System.EventHandler(this.PrintPerviewForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCols)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
        
    }
}
