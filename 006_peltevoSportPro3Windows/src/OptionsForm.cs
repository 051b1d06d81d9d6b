/*
 * Builds one row per stored setting in code. InitializeComponent creates the controls and AddRow
 * stacks them, leaving iTop below the last row, so the buttons and the client height follow from
 * it. Load reads each value from ApplicationSettings into its control. It fills the style,
 * rotation, line-mode and font lists first, so that the stored value can be selected. OK writes
 * each value back under the same key. AppInfo must be set before Load, because it supplies the
 * style names and the sport's default style.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Options › Preferences: edits the stored settings the program reads at start, for new drills
    /// (field style, zoom, rotation, line mode, labels, icon size), for printing and for playing.
    /// The settings are written on OK only; the caller then redraws the open documents.
    /// </summary>
    public class OptionsForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.CheckBox checkBoxShowStartPage;
        private System.Windows.Forms.CheckBox checkBoxUploadReminder;
        private System.Windows.Forms.CheckBox checkBoxPlayLoop;
        private System.Windows.Forms.NumericUpDown numericUpDownRotationSpeed;
        private System.Windows.Forms.ComboBox comboBoxFieldStyle;
        private System.Windows.Forms.ComboBox comboBoxPrintStyle;
        private System.Windows.Forms.ComboBox comboBoxZoom;
        private System.Windows.Forms.ComboBox comboBoxRotation;
        private System.Windows.Forms.ComboBox comboBoxLineMode;
        private System.Windows.Forms.ComboBox comboBoxFontFace;
        private System.Windows.Forms.NumericUpDown numericUpDownFontSize;
        private System.Windows.Forms.NumericUpDown numericUpDownLineWidth;
        private System.Windows.Forms.NumericUpDown numericUpDownIconSize;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Only its SportCtrl is used, and only in Load.
        /// </summary>
        private AppInfoBase oAppInfo;
        // Top of the next row while InitializeComponent lays the controls out.
        private int iTop = 12;

        public AppInfoBase AppInfo
        {
            get { return oAppInfo; }
            set { oAppInfo = value; }
        }

        public OptionsForm()
        {
            InitializeComponent();
        }

        private void OptionsForm_Load(object sender, EventArgs e)
        {
            // Each setting is read with the same default as the code that uses it.
            checkBoxShowStartPage.Checked = bool.Parse(ApplicationSettings.GetValue("ShowStartPage", "true"));
            checkBoxUploadReminder.Checked = ApplicationSettings.GetValue("ShowUploadToSportplanMessage", true);
            checkBoxPlayLoop.Checked = bool.Parse(ApplicationSettings.GetValue("PlayLoop", "false"));
            // A stored speed outside 0.1–10 makes this throw, because NumericUpDown.Value rejects
            // values outside Minimum to Maximum.
            numericUpDownRotationSpeed.Value = (decimal)ApplicationSettings.GetValue("PlayerRotationSpeed", 1.0f);

            foreach (string sStyle in oAppInfo.SportCtrl.StyleManager.Keys)
            {
                comboBoxFieldStyle.Items.Add(sStyle);
                comboBoxPrintStyle.Items.Add(sStyle);
            }
            // A stored name that is not in the list leaves the drop-down list with nothing
            // selected, and OK then keeps the stored value.
            comboBoxFieldStyle.SelectedItem = ApplicationSettings.GetValue("DefaultFieldStyle", oAppInfo.SportCtrl.Info.DefaultFieldStyle);
            comboBoxPrintStyle.SelectedItem = ApplicationSettings.GetValue("DefaultPrintFieldStyle", "Default");

            // The zoom box is editable, so any stored text is shown as it is and is checked only
            // on OK.
            comboBoxZoom.Text = ApplicationSettings.GetValue("FieldZoom", "100%");
            comboBoxRotation.Items.AddRange(Enum.GetNames(typeof(enFieldRotation)));
            // The value is an index into the names from Enum.GetNames. A stored value that is not
            // a number, or is outside the list, throws.
            comboBoxRotation.SelectedIndex = int.Parse(ApplicationSettings.GetValue("FieldRotation", "0"));
            comboBoxLineMode.Items.AddRange(Enum.GetNames(typeof(enBaseLineMode)));
            comboBoxLineMode.SelectedIndex = ApplicationSettings.GetValue("SportProMode", 1);

            // Every installed family is listed, but the box is editable, so a typed face name is
            // saved as it is.
            foreach (FontFamily oFamily in FontFamily.Families)
                comboBoxFontFace.Items.Add(oFamily.Name);
            comboBoxFontFace.Text = ApplicationSettings.GetValue("FontFace", "Arial");
            numericUpDownFontSize.Value = (decimal)ApplicationSettings.GetValue("FontSize", 8f);
            numericUpDownLineWidth.Value = (decimal)ApplicationSettings.GetValue("LineWidth", 1f);
            // Stored as a factor and shown as a percentage: 1.25 becomes 125. A factor outside
            // 0.25–2 makes the assignment throw.
            numericUpDownIconSize.Value = (decimal)Math.Round(ApplicationSettings.GetValue("ImageScale", 1.0f) * 100);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            ApplicationSettings.SetValue("ShowStartPage", checkBoxShowStartPage.Checked);
            ApplicationSettings.SetValue("ShowUploadToSportplanMessage", checkBoxUploadReminder.Checked);
            ApplicationSettings.SetValue("PlayLoop", checkBoxPlayLoop.Checked);
            ApplicationSettings.SetValue("PlayerRotationSpeed", (float)numericUpDownRotationSpeed.Value);

            if (comboBoxFieldStyle.SelectedItem != null)
                ApplicationSettings.SetValue("DefaultFieldStyle", comboBoxFieldStyle.SelectedItem.ToString());
            if (comboBoxPrintStyle.SelectedItem != null)
                ApplicationSettings.SetValue("DefaultPrintFieldStyle", comboBoxPrintStyle.SelectedItem.ToString());

            // The zoom is read back as a number followed by "%", e.g. "125%".
            float fZoom;
            // Text such as " 125 % " becomes 125 and is stored as "125%". Text like "abc", "0" or
            // "1,5" (the invariant culture rejects the comma) leaves the stored zoom unchanged.
            if (float.TryParse(comboBoxZoom.Text.Replace("%", "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out fZoom) && fZoom > 0)
                ApplicationSettings.SetValue("FieldZoom", fZoom.ToString(CultureInfo.InvariantCulture) + "%");
            ApplicationSettings.SetValue("FieldRotation", comboBoxRotation.SelectedIndex);
            ApplicationSettings.SetValue("SportProMode", comboBoxLineMode.SelectedIndex);

            ApplicationSettings.SetValue("FontFace", comboBoxFontFace.Text);
            ApplicationSettings.SetValue("FontSize", (float)numericUpDownFontSize.Value);
            ApplicationSettings.SetValue("LineWidth", (float)numericUpDownLineWidth.Value);
            // 125 % becomes 1.25, the inverse of the conversion in Load.
            ApplicationSettings.SetValue("ImageScale", (float)numericUpDownIconSize.Value / 100f);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region InitializeComponent
        /// <summary>
        /// Puts a control on the next row, after its label when one is given.
        /// </summary>
        private void AddRow(string sLabel, Control oControl)
        {
            // A labelled row splits the width: the label sits at x 12–162 and the control at
            // 168–368. A row without a label spans 12–368.
            if (sLabel != null)
            {
                Label oLabel = new Label();
                oLabel.Location = new Point(12, iTop);
                oLabel.Size = new Size(150, 21);
                oLabel.Text = sLabel;
                oLabel.TextAlign = ContentAlignment.MiddleLeft;
                this.Controls.Add(oLabel);
                oControl.Location = new Point(168, iTop);
                oControl.Size = new Size(200, 21);
            }
            else
            {
                oControl.Location = new Point(12, iTop);
                oControl.Size = new Size(356, 21);
            }
            // The tab order follows the order of the AddRow calls. Labels take indexes too, so
            // after three checkboxes at 0–2, the first labelled control gets 4.
            oControl.TabIndex = this.Controls.Count;
            this.Controls.Add(oControl);
            // Each row is 21 pixels high with a 6-pixel gap.
            iTop += 27;
        }

        private static NumericUpDown NewNumeric(decimal dMin, decimal dMax, decimal dIncrement, int iDecimals)
        {
            NumericUpDown oNumeric = new NumericUpDown();
            oNumeric.Minimum = dMin;
            oNumeric.Maximum = dMax;
            oNumeric.Increment = dIncrement;
            oNumeric.DecimalPlaces = iDecimals;
            return oNumeric;
        }

        /// <summary>
        /// These numeric ranges also bound the stored values that Load can show without throwing.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxShowStartPage = new System.Windows.Forms.CheckBox();
            this.checkBoxUploadReminder = new System.Windows.Forms.CheckBox();
            this.checkBoxPlayLoop = new System.Windows.Forms.CheckBox();
            this.numericUpDownRotationSpeed = NewNumeric(0.1m, 10m, 0.1m, 1);
            this.comboBoxFieldStyle = new System.Windows.Forms.ComboBox();
            this.comboBoxPrintStyle = new System.Windows.Forms.ComboBox();
            this.comboBoxZoom = new System.Windows.Forms.ComboBox();
            this.comboBoxRotation = new System.Windows.Forms.ComboBox();
            this.comboBoxLineMode = new System.Windows.Forms.ComboBox();
            this.comboBoxFontFace = new System.Windows.Forms.ComboBox();
            this.numericUpDownFontSize = NewNumeric(4m, 72m, 1m, 1);
            this.numericUpDownLineWidth = NewNumeric(0.5m, 10m, 0.5m, 1);
            this.numericUpDownIconSize = NewNumeric(25m, 200m, 5m, 0);
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.checkBoxShowStartPage.Text = "Show the start page when the program starts";
            this.checkBoxUploadReminder.Text = "Remind me to upload drills to Sportplan after saving";
            this.checkBoxPlayLoop.Text = "Play animations in a loop";
            this.comboBoxFieldStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrintStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZoom.Items.AddRange(new object[] { "50%", "75%", "100%", "125%", "150%", "200%" });
            this.comboBoxRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLineMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

            AddRow(null, this.checkBoxShowStartPage);
            AddRow(null, this.checkBoxUploadReminder);
            AddRow(null, this.checkBoxPlayLoop);
            AddRow("Player rotation speed", this.numericUpDownRotationSpeed);
            AddRow("Field style", this.comboBoxFieldStyle);
            AddRow("Print field style", this.comboBoxPrintStyle);
            AddRow("Field zoom", this.comboBoxZoom);
            AddRow("Field rotation", this.comboBoxRotation);
            AddRow("Line mode", this.comboBoxLineMode);
            AddRow("Label font", this.comboBoxFontFace);
            AddRow("Label font size", this.numericUpDownFontSize);
            AddRow("Line width", this.numericUpDownLineWidth);
            AddRow("Icon size (%)", this.numericUpDownIconSize);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(212, iTop + 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 100;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(293, iTop + 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 101;
            this.buttonCancel.Text = "Cancel";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(380, iTop + 43);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
