/*
 * Edits a label through a working copy made of the dialog's controls and two font fields. Load
 * copies the label's values into them, the font and colour buttons change only that copy, and OK
 * writes all of it back to the label in one go. Closing any other way leaves the label unchanged.
 * The font is kept as a face name and a size rather than as a Font, so an empty face is written
 * back as empty unless the user picks a font.
 */
using System.Drawing;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using static peltevo.SportPro3.Data.FieldData;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Dialog that edits one label: its text, font, text colour, background and transparency.
	/// Item must be an ItemLabel, because the handlers cast it without checking.
	/// </summary>
	public class LabelProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxText;
		private System.Windows.Forms.Button buttonFont;
		private System.Windows.Forms.Label labelFont;
		private System.Windows.Forms.Button buttonForeColour;
		private System.Windows.Forms.PictureBox pictureBoxFore;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxBG;
		private System.Windows.Forms.Button buttonBGColour;
		private System.Windows.Forms.PictureBox pictureBoxBG;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDownAlpha;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.FontDialog fontDialog1;

		SportController oSportCtrl;
		FieldData.Item oItem;
		/// <summary>
		/// Empty for a label with no font of its own; shown and used as the default font's name,
		/// but stored as it is.
		/// </summary>
		string sFontFace;
		float fFontSize;

		public SportController SportCtrl
		{
			get { return oSportCtrl; }
			set { oSportCtrl = value; }
		}

		public FieldData.Item Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public LabelProperties()
		{
			InitializeComponent();
		}

		private void LabelProperties_Load(object sender, System.EventArgs e)
		{
			ItemLabel oLabel = (ItemLabel)oItem;
			textBoxText.Text = oLabel.Name;
			sFontFace = oLabel.FontFace;
			fFontSize = oLabel.FontSize;
			ShowFont();
			// The opacity is kept in Alpha, so the colours are shown opaque.
			pictureBoxFore.BackColor = Color.FromArgb(255, Color.FromArgb(oLabel.ForeColour));
			pictureBoxBG.BackColor = Color.FromArgb(255, Color.FromArgb(oLabel.BackColour));
			checkBoxBG.Checked = oLabel.ShowBackColour;
			// Needed because CheckedChanged fires only when the value changes, so a label with no
			// background would otherwise leave the button enabled.
			buttonBGColour.Enabled = checkBoxBG.Checked;
			// A stored Alpha outside 0–255 makes this throw, since the control's Maximum is 255
			// and its Minimum is 0.
			numericUpDownAlpha.Value = oLabel.Alpha;
		}

		/// <summary>
		/// An empty face (a new label) is drawn in the default font.
		/// </summary>
		private void ShowFont()
		{
			// For example, an empty face at size 12 shows the default font's name followed by ",
			// 12 pt"; the size is formatted in the current culture.
			labelFont.Text = (string.IsNullOrEmpty(sFontFace) ? Control.DefaultFont.Name : sFontFace) + ", " + fFontSize.ToString() + " pt";
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			ItemLabel oLabel = (ItemLabel)oItem;
			oLabel.Name = textBoxText.Text;
			oLabel.FontFace = sFontFace;
			oLabel.FontSize = fFontSize;
			oLabel.ForeColour = pictureBoxFore.BackColor.ToArgb();
			// The background colour is saved even when it is switched off, so it comes back if the
			// box is ticked again.
			oLabel.BackColour = pictureBoxBG.BackColor.ToArgb();
			oLabel.ShowBackColour = checkBoxBG.Checked;
			oLabel.Alpha = (int) numericUpDownAlpha.Value;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void buttonFont_Click(object sender, System.EventArgs e)
		{
			// The dialog opens on the current face and size. fFontSize must be above zero here, or
			// the Font constructor throws.
			fontDialog1.Font = new Font(string.IsNullOrEmpty(sFontFace) ? Control.DefaultFont.Name : sFontFace, fFontSize);
			if (fontDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// Only the name and size are kept; any style chosen in the dialog, such as bold,
				// is dropped.
				sFontFace = fontDialog1.Font.Name;
				fFontSize = fontDialog1.Font.Size;
				ShowFont();
			}
		}

		private void buttonForeColour_Click(object sender, System.EventArgs e)
		{
			// Both colour buttons share this dialog, and its colour is never set from the swatch,
			// so it opens on the last colour picked.
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				pictureBoxFore.BackColor = colorDialog1.Color;
			}
		}

		private void buttonBGColour_Click(object sender, System.EventArgs e)
		{
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				pictureBoxBG.BackColor = colorDialog1.Color;
			}
		}

		private void checkBoxBG_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the picker is disabled; the swatch keeps its colour, and OK still saves it.
			buttonBGColour.Enabled = checkBoxBG.Checked;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxText = new System.Windows.Forms.TextBox();
			this.buttonFont = new System.Windows.Forms.Button();
			this.labelFont = new System.Windows.Forms.Label();
			this.buttonForeColour = new System.Windows.Forms.Button();
			this.pictureBoxFore = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxBG = new System.Windows.Forms.CheckBox();
			this.buttonBGColour = new System.Windows.Forms.Button();
			this.pictureBoxBG = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownAlpha = new System.Windows.Forms.NumericUpDown();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlpha)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Text";
			// 
			// textBoxText
			// 
			this.textBoxText.Location = new System.Drawing.Point(79, 9);
			this.textBoxText.Name = "textBoxText";
			this.textBoxText.Size = new System.Drawing.Size(242, 20);
			this.textBoxText.TabIndex = 0;
			// 
			// labelFont
			// 
			this.labelFont.Location = new System.Drawing.Point(9, 45);
			this.labelFont.Name = "labelFont";
			this.labelFont.Size = new System.Drawing.Size(229, 16);
			// 
			// buttonFont
			// 
			this.buttonFont.Location = new System.Drawing.Point(246, 41);
			this.buttonFont.Name = "buttonFont";
			this.buttonFont.Size = new System.Drawing.Size(75, 23);
			this.buttonFont.TabIndex = 1;
			this.buttonFont.Text = "Font...";
			this.buttonFont.Click += new System.EventHandler(this.buttonFont_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 78);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(117, 16);
			this.label2.Text = "Text Colour";
			// 
			// pictureBoxFore
			// 
			this.pictureBoxFore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxFore.Location = new System.Drawing.Point(198, 74);
			this.pictureBoxFore.Name = "pictureBoxFore";
			this.pictureBoxFore.Size = new System.Drawing.Size(40, 24);
			this.pictureBoxFore.TabStop = false;
			// 
			// buttonForeColour
			// 
			this.buttonForeColour.Location = new System.Drawing.Point(246, 74);
			this.buttonForeColour.Name = "buttonForeColour";
			this.buttonForeColour.Size = new System.Drawing.Size(75, 23);
			this.buttonForeColour.TabIndex = 2;
			this.buttonForeColour.Text = "Select";
			this.buttonForeColour.Click += new System.EventHandler(this.buttonForeColour_Click);
			// 
			// checkBoxBG
			// 
			this.checkBoxBG.AutoSize = true;
			this.checkBoxBG.Location = new System.Drawing.Point(9, 109);
			this.checkBoxBG.Name = "checkBoxBG";
			this.checkBoxBG.Size = new System.Drawing.Size(117, 17);
			this.checkBoxBG.TabIndex = 3;
			this.checkBoxBG.Text = "Background Colour";
			this.checkBoxBG.UseVisualStyleBackColor = true;
			this.checkBoxBG.CheckedChanged += new System.EventHandler(this.checkBoxBG_CheckedChanged);
			// 
			// pictureBoxBG
			// 
			this.pictureBoxBG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxBG.Location = new System.Drawing.Point(198, 105);
			this.pictureBoxBG.Name = "pictureBoxBG";
			this.pictureBoxBG.Size = new System.Drawing.Size(40, 24);
			this.pictureBoxBG.TabStop = false;
			// 
			// buttonBGColour
			// 
			this.buttonBGColour.Location = new System.Drawing.Point(246, 105);
			this.buttonBGColour.Name = "buttonBGColour";
			this.buttonBGColour.Size = new System.Drawing.Size(75, 23);
			this.buttonBGColour.TabIndex = 4;
			this.buttonBGColour.Text = "Select";
			this.buttonBGColour.Click += new System.EventHandler(this.buttonBGColour_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(9, 141);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(183, 16);
			this.label3.Text = "Opacity (0 - 255)";
			// 
			// numericUpDownAlpha
			// 
			this.numericUpDownAlpha.Location = new System.Drawing.Point(246, 138);
			this.numericUpDownAlpha.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.numericUpDownAlpha.Name = "numericUpDownAlpha";
			this.numericUpDownAlpha.Size = new System.Drawing.Size(75, 20);
			this.numericUpDownAlpha.TabIndex = 5;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonOK.Location = new System.Drawing.Point(160, 175);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(246, 175);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// LabelProperties
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			// Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
			this.Text = "Label Properties";
			this.ClientSize = new System.Drawing.Size(330, 207);
			this.ControlBox = false;
			this.Controls.Add(this.numericUpDownAlpha);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.buttonBGColour);
			this.Controls.Add(this.pictureBoxBG);
			this.Controls.Add(this.checkBoxBG);
			this.Controls.Add(this.buttonForeColour);
			this.Controls.Add(this.pictureBoxFore);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonFont);
			this.Controls.Add(this.labelFont);
			this.Controls.Add(this.textBoxText);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LabelProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.LabelProperties_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlpha)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
