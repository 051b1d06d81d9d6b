/*
 * A fixed-size dialog where the user sets how a field drawing goes onto the printed page: page
 * setup, field orientation, print style, which section of the field is printed, and where on the
 * page it sits. The caller sets Data, Info and Document before showing it. Load reads them and
 * builds a PrintDrill that the preview control draws. Each later change writes into
 * Data.FieldHeader or rectSelection and then calls UpdateFieldImage, which pushes the page
 * geometry and position into the preview. OK also stores the preview's scale mode; Cancel only
 * closes and does not restore header values already written.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using ComponentFactory.Krypton.Toolkit;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows.Properties;
using peltevo.SportPro3.Windows.Forms.Drills;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
    public class PrintWithPreview : Form
    {
        private Button buttonCancel;
        private Button buttonDone;
        private Button buttonPageSetup;
        private PageSetupDialog pageSetupDialog1;
        private FieldPreviewControl fieldPreviewControl1;
        private KryptonCheckSet kryptonCheckSet1;
        private KryptonCheckButton navigationButtonLayout1;
        private KryptonCheckButton navigationButtonLayout2;
        private KryptonCheckButton navigationButtonLayout3;
        private System.ComponentModel.IContainer components = null;
        private Label label15;
        private ComboBox comboBoxPrintStyle;
        private PrintDocument printDoc;
        /// <summary>
        /// Field data whose FieldHeader holds every print setting this form reads and edits in
        /// place.
        /// </summary>
        private FieldData oData;
        private FieldInfo oFieldInfo;
        private Label label5;
        private ComboBox comboBoxOrientation;
        private Button buttonPrintArea;
        /// <summary>
        /// Printed section of the field as fractions of 1.0, kept in step with the header's Section
        /// values.
        /// </summary>
        private RectangleF rectSelection;
        /// <summary>
        /// Stays null until the end of Load, because Load sets both combo boxes (and so raises
        /// their change handlers) before this object exists; both handlers return early while it is
        /// null.
        /// </summary>
        private PrintDrill oPrintDrill;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintWithPreview));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDone = new System.Windows.Forms.Button();
            this.buttonPageSetup = new System.Windows.Forms.Button();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
            this.buttonPrintArea = new System.Windows.Forms.Button();
            this.fieldPreviewControl1 = new peltevo.SportPro3.Windows.Forms.Drills.FieldPreviewControl();
            this.kryptonCheckSet1 = new ComponentFactory.Krypton.Toolkit.KryptonCheckSet(this.components);
            this.navigationButtonLayout1 = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.navigationButtonLayout2 = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.navigationButtonLayout3 = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.label15 = new System.Windows.Forms.Label();
            this.comboBoxPrintStyle = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonCheckSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(350, 356);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDone
            // 
            this.buttonDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonDone.Location = new System.Drawing.Point(269, 356);
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Size = new System.Drawing.Size(75, 23);
            this.buttonDone.TabIndex = 7;
            this.buttonDone.Text = "O&K";
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // buttonPageSetup
            // 
            this.buttonPageSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPageSetup.Location = new System.Drawing.Point(188, 356);
            this.buttonPageSetup.Name = "buttonPageSetup";
            this.buttonPageSetup.Size = new System.Drawing.Size(75, 23);
            this.buttonPageSetup.TabIndex = 6;
            this.buttonPageSetup.Text = "Page Setup";
            this.buttonPageSetup.Click += new System.EventHandler(this.buttonPageSetup_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(119, 296);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Field Orientation";
            // 
            // comboBoxOrientation
            // 
            this.comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrientation.ItemHeight = 13;
            this.comboBoxOrientation.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical"});
            this.comboBoxOrientation.Location = new System.Drawing.Point(208, 293);
            this.comboBoxOrientation.Name = "comboBoxOrientation";
            this.comboBoxOrientation.Size = new System.Drawing.Size(217, 21);
            this.comboBoxOrientation.TabIndex = 3;
            this.comboBoxOrientation.SelectedIndexChanged += new System.EventHandler(this.comboBoxOrientation_SelectedIndexChanged);
            // 
            // buttonPrintArea
            // 
            this.buttonPrintArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrintArea.Location = new System.Drawing.Point(107, 356);
            this.buttonPrintArea.Name = "buttonPrintArea";
            this.buttonPrintArea.Size = new System.Drawing.Size(75, 23);
            this.buttonPrintArea.TabIndex = 5;
            this.buttonPrintArea.Text = "&Field Area";
            this.buttonPrintArea.Click += new System.EventHandler(this.buttonPrintArea_Click);
            // 
            // fieldPreviewControl1
            // 
            this.fieldPreviewControl1.AllowMove = false;
            this.fieldPreviewControl1.AllowResize = false;
            this.fieldPreviewControl1.Data = null;
            this.fieldPreviewControl1.FieldHorizPos = 0;
            this.fieldPreviewControl1.FieldInfo = null;
            this.fieldPreviewControl1.FieldRotation = peltevo.SportPro3.Data.enFieldRotation.Horizontal;
            this.fieldPreviewControl1.FieldSelection = ((System.Drawing.RectangleF)(resources.GetObject("fieldPreviewControl1.FieldSelection")));
            this.fieldPreviewControl1.FieldSelectionPercentage = ((System.Drawing.RectangleF)(resources.GetObject("fieldPreviewControl1.FieldSelectionPercentage")));
            this.fieldPreviewControl1.FieldVertPos = 0;
            this.fieldPreviewControl1.Location = new System.Drawing.Point(122, 12);
            this.fieldPreviewControl1.MarginsLT = new System.Drawing.Point(0, 0);
            this.fieldPreviewControl1.MarginsRB = new System.Drawing.Point(0, 0);
            this.fieldPreviewControl1.Name = "fieldPreviewControl1";
            this.fieldPreviewControl1.PageLandscape = false;
            this.fieldPreviewControl1.PageSize = new System.Drawing.Size(0, 0);
            this.fieldPreviewControl1.PrintDrill = null;
            this.fieldPreviewControl1.ScaleMode = 0;
            this.fieldPreviewControl1.Size = new System.Drawing.Size(303, 270);
            this.fieldPreviewControl1.TabIndex = 7;
            // 
            // kryptonCheckSet1
            // 
            this.kryptonCheckSet1.CheckButtons.Add(this.navigationButtonLayout1);
            this.kryptonCheckSet1.CheckButtons.Add(this.navigationButtonLayout2);
            this.kryptonCheckSet1.CheckButtons.Add(this.navigationButtonLayout3);
            // 
            // navigationButtonLayout1
            // 
            this.navigationButtonLayout1.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.navigationButtonLayout1.Location = new System.Drawing.Point(26, 12);
            this.navigationButtonLayout1.Name = "navigationButtonLayout1";
            this.navigationButtonLayout1.Size = new System.Drawing.Size(77, 76);
            this.navigationButtonLayout1.TabIndex = 0;
            this.navigationButtonLayout1.Tag = "0";
            this.navigationButtonLayout1.Values.Image = peltevo.SportPro3.Windows.Properties.Resources.layout1;
            this.navigationButtonLayout1.Values.Text = "";
            this.navigationButtonLayout1.Click += new System.EventHandler(this.navigationButtonLayout_Activate);
            // 
            // navigationButtonLayout2
            // 
            this.navigationButtonLayout2.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.navigationButtonLayout2.Location = new System.Drawing.Point(26, 103);
            this.navigationButtonLayout2.Name = "navigationButtonLayout2";
            this.navigationButtonLayout2.Size = new System.Drawing.Size(77, 76);
            this.navigationButtonLayout2.TabIndex = 1;
            this.navigationButtonLayout2.Tag = "2";
            this.navigationButtonLayout2.Values.Image = peltevo.SportPro3.Windows.Properties.Resources.layout2;
            this.navigationButtonLayout2.Values.Text = "";
            this.navigationButtonLayout2.Click += new System.EventHandler(this.navigationButtonLayout_Activate);
            // 
            // navigationButtonLayout3
            // 
            this.navigationButtonLayout3.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.navigationButtonLayout3.Location = new System.Drawing.Point(26, 194);
            this.navigationButtonLayout3.Name = "navigationButtonLayout3";
            this.navigationButtonLayout3.Size = new System.Drawing.Size(77, 76);
            this.navigationButtonLayout3.TabIndex = 2;
            this.navigationButtonLayout3.Tag = "1";
            this.navigationButtonLayout3.Values.Image = peltevo.SportPro3.Windows.Properties.Resources.layout5;
            this.navigationButtonLayout3.Values.Text = "";
            this.navigationButtonLayout3.Click += new System.EventHandler(this.navigationButtonLayout_Activate);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(119, 323);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(54, 13);
            this.label15.TabIndex = 10;
            this.label15.Text = "Print Style";
            // 
            // comboBoxPrintStyle
            // 
            this.comboBoxPrintStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrintStyle.FormattingEnabled = true;
            this.comboBoxPrintStyle.Location = new System.Drawing.Point(208, 320);
            this.comboBoxPrintStyle.Name = "comboBoxPrintStyle";
            this.comboBoxPrintStyle.Size = new System.Drawing.Size(217, 21);
            this.comboBoxPrintStyle.TabIndex = 4;
            this.comboBoxPrintStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrintStyle_SelectedIndexChanged);
            // 
            // PrintWithPreview
            // 
            this.AcceptButton = this.buttonDone;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(437, 391);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.comboBoxPrintStyle);
            this.Controls.Add(this.navigationButtonLayout3);
            this.Controls.Add(this.navigationButtonLayout2);
            this.Controls.Add(this.navigationButtonLayout1);
            this.Controls.Add(this.fieldPreviewControl1);
            this.Controls.Add(this.buttonPrintArea);
            this.Controls.Add(this.buttonPageSetup);
            this.Controls.Add(this.comboBoxOrientation);
            this.Controls.Add(this.buttonDone);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintWithPreview";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Page Setup";
            this.Load += new System.EventHandler(this.PrintWithPreview_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonCheckSet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Must be set before the form loads, since Load dereferences Data.FieldHeader at once.
        /// </summary>
        public FieldData Data
        {
            get
            {
                return oData;
            }
            set
            {
                oData = value;
            }
        }

        public FieldInfo Info
        {
            get
            {
                return oFieldInfo;
            }
            set
            {
                oFieldInfo = value;
            }
        }

        /// <summary>
        /// Load hands this to pageSetupDialog1, so every PageSettings read in this form comes from
        /// this document.
        /// </summary>
        public PrintDocument Document
        {
            get
            {
                return printDoc;
            }
            set
            {
                printDoc = value;
            }
        }

        public PrintWithPreview() : base()
        {
            InitializeComponent();
        }

        private void PrintWithPreview_Load(object sender, EventArgs e)
        {
            pageSetupDialog1.Document = printDoc;
            rectSelection = new RectangleF(Data.FieldHeader.SectionLeft, Data.FieldHeader.SectionTop, Data.FieldHeader.SectionWidth, Data.FieldHeader.SectionHeight);

            foreach (string sStyle in MainCtrl.Instance.AppInfo.SportCtrl.StyleManager.Keys)
                comboBoxPrintStyle.Items.Add(sStyle);
            // Restores the last saved style name, falling back to "Default" when no setting
            // exists.
            comboBoxPrintStyle.SelectedItem = ApplicationSettings.GetValue("DefaultPrintFieldStyle", "Default");

            // preview Control
            fieldPreviewControl1.Data = oData;
            fieldPreviewControl1.FieldInfo = oFieldInfo;
            fieldPreviewControl1.FieldRotation = Data.FieldHeader.PrintRotation;
            // The cast assumes the combo's item order, Horizontal then Vertical, matches the
            // enum's values.
            comboBoxOrientation.SelectedIndex = (int)Data.FieldHeader.PrintRotation;

            // Initialize the Layout images with the position
            PrintLayoutImages();
            oPrintDrill = new PrintDrill();
            // The preview draws with a copy of the config, so drawing settings changed on the
            // PrintDrill do not touch the header's config.
            oPrintDrill.Config = Data.FieldHeader.Config.Copy();
            oPrintDrill.ShowMargins = true;
            oPrintDrill.Data = oData;
            oPrintDrill.Field = oFieldInfo;
            // The style is looked up by the selected combo text, so the combo must hold a
            // selection by this point.
            oPrintDrill.Field.Styles = MainCtrl.Instance.AppInfo.SportCtrl.StyleManager[comboBoxPrintStyle.SelectedItem.ToString()];
            fieldPreviewControl1.PrintDrill = oPrintDrill;
            UpdateFieldImage(true);
        }

        /// <summary>
        /// Copies the page size, margins, selection, position and scale into the preview and
        /// redraws it; bFullUpdate is passed straight to UpdateDisplay, and only a style change
        /// asks for a partial redraw.
        /// </summary>
        private void UpdateFieldImage(bool bFullUpdate)
        {
            fieldPreviewControl1.FieldSelectionPercentage = rectSelection;
            fieldPreviewControl1.PageSize = pageSetupDialog1.PageSettings.Bounds.Size;
            fieldPreviewControl1.MarginsLT = new Point(pageSetupDialog1.PageSettings.Margins.Left, pageSetupDialog1.PageSettings.Margins.Top);
            fieldPreviewControl1.MarginsRB = new Point(pageSetupDialog1.PageSettings.Margins.Right, pageSetupDialog1.PageSettings.Margins.Bottom);
            fieldPreviewControl1.PageLandscape = pageSetupDialog1.PageSettings.Landscape;
            fieldPreviewControl1.FieldVertPos = Data.FieldHeader.VertPos;
            fieldPreviewControl1.FieldHorizPos = Data.FieldHeader.HorizPos;
            fieldPreviewControl1.ScaleMode = Data.FieldHeader.PrintScale;

            //if the page is landscape and the horizontal position is 1 or
            //the page is portrait and the vertical position is 1 then hide the text.
            if (pageSetupDialog1.PageSettings.Landscape)
            {
                if (Data.FieldHeader.HorizPos == 1)
                    fieldPreviewControl1.PrintDrill.ShowText = false;
                else
                    fieldPreviewControl1.PrintDrill.ShowText = true;
            }
            else
            {
                if (Data.FieldHeader.VertPos == 1)
                    fieldPreviewControl1.PrintDrill.ShowText = false;
                else
                    fieldPreviewControl1.PrintDrill.ShowText = true;
            }

            fieldPreviewControl1.UpdateDisplay(bFullUpdate);
        }

        /// <summary>
        /// Scale factor from page units to display pixels: by width for landscape, by height less
        /// one pixel for portrait, e.g. height 271 over page height 1100 gives 270/1100, about
        /// 0.245.
        /// </summary>
        private float PagePercent(Size displaySize, Size pageSize, bool bLandscape)
        {
            float fPercent = 0;
            if (bLandscape)
                fPercent = (float)displaySize.Width / (float)pageSize.Width;
            else
                fPercent = (float)(displaySize.Height - 1) / (float)pageSize.Height;
            return fPercent;
        }

        /// <summary>
        /// Scales the page to the display, e.g. 850 x 1100 at 0.2 gives a 170 x 220 rectangle at
        /// the origin.
        /// </summary>
        private Rectangle PageSize(float fPercent, Size pageSize)
        {
            Rectangle rect = new Rectangle(0, 0, (int)Math.Round(pageSize.Width * fPercent), (int)Math.Round(pageSize.Height * fPercent));
            return rect;
        }

        /// <summary>
        /// Scales each margin and subtracts the left-plus-right and top-plus-bottom totals from the
        /// given size. With margins of 100 at 0.2 on a 170 x 220 size, this gives (20, 20, 130,
        /// 180).
        /// </summary>
        private Rectangle PageArea(float fPercent, Size pageSize, Margins pageMargins)
        {
            int nLeft = (int)Math.Round(pageMargins.Left * fPercent);
            int nTop = (int)Math.Round(pageMargins.Top * fPercent);
            int nRight = (int)Math.Round(pageMargins.Right * fPercent) + nLeft;
            int nBottom = (int)Math.Round(pageMargins.Bottom * fPercent) + nTop;

            Rectangle rect = new Rectangle(nLeft, nTop, pageSize.Width - nRight, pageSize.Height - nBottom);
            return rect;
        }

        private void buttonPageSetup_Click(object sender, EventArgs e)
        {
            //the pagesetup dialog works in 100ths of inches
            //so if we are using metric I need to convert the
            //margins to be inches when the dialog is displayed
            if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
            {
                const double conversionfactor = 2.54000000259;

                pageSetupDialog1.PageSettings.Margins.Top = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Top * conversionfactor));
                pageSetupDialog1.PageSettings.Margins.Bottom = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Bottom * conversionfactor));
                pageSetupDialog1.PageSettings.Margins.Left = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Left * conversionfactor));
                pageSetupDialog1.PageSettings.Margins.Right = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Right * conversionfactor));
            }

            // A cancel in a metric region returns without a redraw; a cancel elsewhere still falls
            // through and refreshes.
            if (pageSetupDialog1.ShowDialog() != DialogResult.OK && System.Globalization.RegionInfo.CurrentRegion.IsMetric)
            {
                //convert the margins back if the dialog was cancelled out of
                const double conversionfactor = 2.54000000259;

                pageSetupDialog1.PageSettings.Margins.Top = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Top / conversionfactor));
                pageSetupDialog1.PageSettings.Margins.Bottom = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Bottom / conversionfactor));
                pageSetupDialog1.PageSettings.Margins.Left = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Left / conversionfactor));
                pageSetupDialog1.PageSettings.Margins.Right = (int)(Math.Round(pageSetupDialog1.PageSettings.Margins.Right / conversionfactor));
                return;
            }

            // The new page settings may switch landscape and portrait, which changes the button
            // images and the position each button stands for, so the buttons are rebuilt before
            // the redraw.
            PrintLayoutImages();
            UpdateFieldImage(true);
        }

        private void comboBoxOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (oPrintDrill == null) return;

            Data.FieldHeader.PrintRotation = (enFieldRotation)comboBoxOrientation.SelectedIndex;

            // Nothing is rotated when the chosen rotation already matches; the field info rotates
            // first so that oData.Rotate receives the already rotated FieldSize.
            if (oFieldInfo.Rotation != Data.FieldHeader.PrintRotation)
            {
                oFieldInfo.Rotate();
                oData.Rotate(oFieldInfo.FieldSize);

                // Turns the fractional selection a quarter turn to follow the field. Into
                // Horizontal, (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.6, 0.4, 0.3); into Vertical,
                // the same rectangle becomes (0.4, 0.1, 0.4, 0.3). Width and height swap in both
                // cases.
                if (Data.FieldHeader.PrintRotation == enFieldRotation.Horizontal)
                {
                    float dBottom = 1.0F - (rectSelection.Left + rectSelection.Width);
                    rectSelection = new RectangleF(rectSelection.Top, dBottom, rectSelection.Height, rectSelection.Width);
                }
                else
                {
                    float dRight = 1.0F - (rectSelection.Top + rectSelection.Height);
                    rectSelection = new RectangleF(dRight, rectSelection.Left, rectSelection.Height, rectSelection.Width);
                }

                // Writes the rotated selection back so the header and rectSelection stay equal.
                Data.FieldHeader.SectionLeft = rectSelection.Left;
                Data.FieldHeader.SectionTop = rectSelection.Top;
                Data.FieldHeader.SectionWidth = rectSelection.Width;
                Data.FieldHeader.SectionHeight = rectSelection.Height;

                fieldPreviewControl1.FieldRotation = Data.FieldHeader.PrintRotation;
                UpdateFieldImage(true);
            }
        }

        private void buttonPrintArea_Click(object sender, EventArgs e)
        {
            PrintAreaForm dialog = new PrintAreaForm();

            // The area dialog works on copies, so nothing here changes unless it returns OK.
            dialog.Data = Data.Copy();
            dialog.Info = Info.Copy();
            dialog.Selection = rectSelection;
            dialog.FieldRotation = Data.FieldHeader.PrintRotation;

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                rectSelection = dialog.Selection;
                Data.FieldHeader.SectionLeft = rectSelection.Left;
                Data.FieldHeader.SectionTop = rectSelection.Top;
                Data.FieldHeader.SectionWidth = rectSelection.Width;
                Data.FieldHeader.SectionHeight = rectSelection.Height;
                UpdateFieldImage(true);
            }
        }

        /// <summary>
        /// Shared click handler for the three layout buttons: it checks only the clicked button and
        /// parses its Tag as the position. The tags are 0, 2 and 1 in button order, so the third
        /// button means position 1. The other axis is fixed at 1.
        /// </summary>
        private void navigationButtonLayout_Activate(object sender, EventArgs e)
        {
            navigationButtonLayout1.Checked = false;
            navigationButtonLayout2.Checked = false;
            navigationButtonLayout3.Checked = false;

            ((KryptonCheckButton)sender).Checked = true;

            if (pageSetupDialog1.PageSettings.Landscape)
            {
                Data.FieldHeader.HorizPos = int.Parse(((KryptonCheckButton)sender).Tag.ToString());
                Data.FieldHeader.VertPos = 1;
            }
            else
            {
                Data.FieldHeader.HorizPos = 1;
                Data.FieldHeader.VertPos = int.Parse(((KryptonCheckButton)sender).Tag.ToString());
            }

            UpdateFieldImage(true);
        }

        /// <summary>
        /// Sets the button images for the page orientation and checks the button matching the
        /// stored position: 0 checks the first, 1 the third and 2 the second, mirroring the tags.
        /// Any other value leaves none checked.
        /// </summary>
        private void PrintLayoutImages()
        {
            navigationButtonLayout1.Checked = false;
            navigationButtonLayout2.Checked = false;
            navigationButtonLayout3.Checked = false;

            int pos;
            if (pageSetupDialog1.PageSettings.Landscape)
            {
                navigationButtonLayout1.Values.Image = Resources.layout3;
                navigationButtonLayout2.Values.Image = Resources.layout4;
                navigationButtonLayout3.Values.Image = Resources.layout6;
                pos = Data.FieldHeader.HorizPos;
            }
            else
            {
                navigationButtonLayout1.Values.Image = Resources.layout1;
                navigationButtonLayout2.Values.Image = Resources.layout2;
                navigationButtonLayout3.Values.Image = Resources.layout5;
                pos = Data.FieldHeader.VertPos;
            }

            switch (pos)
            {
                case 0:
                    navigationButtonLayout1.Checked = true;
                    break;
                case 1:
                    navigationButtonLayout3.Checked = true;
                    break;
                case 2:
                    navigationButtonLayout2.Checked = true;
                    break;
            }
        }

        private void buttonDone_Click(object sender, EventArgs e)
        {
            // The only place the preview's scale choice is copied back to the header.
            Data.FieldHeader.PrintScale = fieldPreviewControl1.ScaleMode;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void comboBoxPrintStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (oPrintDrill == null) return;

            // Only the style changes, so a partial redraw is requested.
            oPrintDrill.Field.Styles = MainCtrl.Instance.AppInfo.SportCtrl.StyleManager[comboBoxPrintStyle.SelectedItem.ToString()];
            UpdateFieldImage(false);
        }
    }
}
