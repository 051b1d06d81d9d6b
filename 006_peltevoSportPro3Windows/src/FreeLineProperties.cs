/*
 * Fills the style and arrow combo boxes with every value of enBaseLineStyles and enLineCap at
 * construction, then copies the item's current settings into the controls on Load. The settings
 * are written back to the item only on OK, after which the view controller redraws. Until then,
 * the chosen colour lives only in the picture box's BackColor. Cancel and the colour picker leave
 * the item untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Dialog that edits a freehand or label line: colour, line style, width and the arrow heads
	/// at both ends. Item and ViewCtrl must be set before it is shown; the view is redrawn on OK.
	/// </summary>
	public class FreeLineProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBoxColour;
		private System.Windows.Forms.Button buttonColour;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxStyle;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDownWidth;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxArrowStart;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboBoxArrowEnd;
		private System.Windows.Forms.ColorDialog colorDialog1;

		/// <summary>
		/// The item is edited in place, and both Load and OK dereference it, so it must be set
		/// before the dialog is shown.
		/// </summary>
		FieldData.ItemLine oItem;
		FieldViewControllerWin oViewCtrl;

		public FieldData.ItemLine Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public FieldViewControllerWin ViewCtrl
		{
			get { return oViewCtrl; }
			set { oViewCtrl = value; }
		}

		public FreeLineProperties()
		{
			InitializeComponent();
			foreach (enBaseLineStyles iStyle in Enum.GetValues(typeof(enBaseLineStyles)))
			{
				comboBoxStyle.Items.Add(iStyle);
			}
			foreach (enLineCap iCap in Enum.GetValues(typeof(enLineCap)))
			{
				comboBoxArrowStart.Items.Add(iCap);
				comboBoxArrowEnd.Items.Add(iCap);
			}
		}

		private void FreeLineProperties_Load(object sender, System.EventArgs e)
		{
			// The stored alpha is replaced by 255 for display, and OK writes this opaque colour
			// back through ToArgb.
			pictureBoxColour.BackColor = Color.FromArgb(255, Color.FromArgb(oItem.LineColour));
			// Selection by value works because Items holds the boxed enum values and they compare
			// with Equals. A value not in the list leaves nothing selected.
			comboBoxStyle.SelectedItem = oItem.FreeLineType;
			// Setting Value outside the designer range of 1 to 10 throws
			// ArgumentOutOfRangeException, so the width is clamped first. For example, a stored
			// width of 15 shows as 10 and is saved as 10 on OK.
			numericUpDownWidth.Value = Math.Max(numericUpDownWidth.Minimum, Math.Min(numericUpDownWidth.Maximum, oItem.LineWidth));
			comboBoxArrowStart.SelectedItem = oItem.ArrowHeadStart;
			comboBoxArrowEnd.SelectedItem = oItem.ArrowHeadEnd;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			oItem.LineColour = pictureBoxColour.BackColor.ToArgb();
			oItem.FreeLineType = (enBaseLineStyles) comboBoxStyle.SelectedItem;
			oItem.LineWidth = (int) numericUpDownWidth.Value;
			oItem.ArrowHeadStart = (enLineCap) comboBoxArrowStart.SelectedItem;
			oItem.ArrowHeadEnd = (enLineCap) comboBoxArrowEnd.SelectedItem;
			// The redraw comes after every field is written, so the view sees the complete new
			// settings.
			oViewCtrl.View_Update();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// The button also carries DialogResult.Cancel and is the form's CancelButton, so
			// Escape ends up here as well.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void buttonColour_Click(object sender, System.EventArgs e)
		{
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				pictureBoxColour.BackColor = colorDialog1.Color;
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBoxColour = new System.Windows.Forms.PictureBox();
			this.buttonColour = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxStyle = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownWidth = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxArrowStart = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxArrowEnd = new System.Windows.Forms.ComboBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxColour)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(117, 16);
			this.label1.Text = "Colour";
			// 
			// pictureBoxColour
			// 
			this.pictureBoxColour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxColour.Location = new System.Drawing.Point(148, 9);
			this.pictureBoxColour.Name = "pictureBoxColour";
			this.pictureBoxColour.Size = new System.Drawing.Size(40, 24);
			this.pictureBoxColour.TabStop = false;
			// 
			// buttonColour
			// 
			this.buttonColour.Location = new System.Drawing.Point(196, 9);
			this.buttonColour.Name = "buttonColour";
			this.buttonColour.Size = new System.Drawing.Size(75, 23);
			this.buttonColour.TabIndex = 0;
			this.buttonColour.Text = "Select";
			this.buttonColour.Click += new System.EventHandler(this.buttonColour_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(117, 16);
			this.label2.Text = "Line Style";
			// 
			// comboBoxStyle
			// 
			this.comboBoxStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxStyle.Location = new System.Drawing.Point(148, 42);
			this.comboBoxStyle.Name = "comboBoxStyle";
			this.comboBoxStyle.Size = new System.Drawing.Size(123, 21);
			this.comboBoxStyle.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(9, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(117, 16);
			this.label3.Text = "Width";
			// 
			// numericUpDownWidth
			// 
			this.numericUpDownWidth.Location = new System.Drawing.Point(148, 72);
			this.numericUpDownWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownWidth.Name = "numericUpDownWidth";
			this.numericUpDownWidth.Size = new System.Drawing.Size(123, 20);
			this.numericUpDownWidth.TabIndex = 2;
			this.numericUpDownWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(9, 105);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(117, 16);
			this.label4.Text = "Arrow Head Start";
			// 
			// comboBoxArrowStart
			// 
			this.comboBoxArrowStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxArrowStart.Location = new System.Drawing.Point(148, 102);
			this.comboBoxArrowStart.Name = "comboBoxArrowStart";
			this.comboBoxArrowStart.Size = new System.Drawing.Size(123, 21);
			this.comboBoxArrowStart.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(9, 135);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(117, 16);
			this.label5.Text = "Arrow Head End";
			// 
			// comboBoxArrowEnd
			// 
			this.comboBoxArrowEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxArrowEnd.Location = new System.Drawing.Point(148, 132);
			this.comboBoxArrowEnd.Name = "comboBoxArrowEnd";
			this.comboBoxArrowEnd.Size = new System.Drawing.Size(123, 21);
			this.comboBoxArrowEnd.TabIndex = 4;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonOK.Location = new System.Drawing.Point(110, 170);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(196, 170);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// FreeLineProperties
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			// Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
			this.Text = "Line Properties";
			this.ClientSize = new System.Drawing.Size(280, 202);
			this.ControlBox = false;
			this.Controls.Add(this.comboBoxArrowEnd);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.comboBoxArrowStart);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.numericUpDownWidth);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBoxStyle);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonColour);
			this.Controls.Add(this.pictureBoxColour);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FreeLineProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.FreeLineProperties_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxColour)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWidth)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
