/*
 * Lets the user choose which part of the field to print, held as a rectangle in fractions of the
 * field size, so 0,0,1,1 is the whole field. The caller sets Info, Data, FieldRotation and
 * optionally Selection before showing the dialog. Load builds a PrintDrill and hands it, with the
 * data, to the preview control, where the area can be moved and resized. Full Field and Auto Size
 * replace the selection, and OK reads it back from the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
	public class PrintAreaForm : System.Windows.Forms.Form
	{
        private peltevo.SportPro3.Data.FieldInfo oFieldInfo;
        private peltevo.SportPro3.Data.FieldData oFieldData;
        private peltevo.SportPro3.SysDrawing.PrintDrill oPrintDrill;
        /// <summary>
        /// Each value is a fraction of FieldSize in its own axis, not a length in field units.
        /// </summary>
        private System.Drawing.RectangleF rectSelectedPercentage;
        private enFieldRotation iFieldRotation;

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonFullField;
        private System.Windows.Forms.Button buttonAuto;

        private peltevo.SportPro3.Windows.Forms.Drills.FieldPreviewControl fieldPreviewControl1;
        private System.ComponentModel.IContainer components;

        // Properties
        public peltevo.SportPro3.Data.FieldInfo Info
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        public peltevo.SportPro3.Data.FieldData Data
        {
            get { return oFieldData; }
            set { oFieldData = value; }
        }

        public RectangleF Selection
        {
            get { return rectSelectedPercentage; }
            set { rectSelectedPercentage = value; }
        }

        /// <summary>
        /// Gets/sets the field rotation
        /// </summary>
        public enFieldRotation FieldRotation
        {
            get { return iFieldRotation; }
            set { iFieldRotation = value; }
        }

        /// <summary>
        /// Until the caller sets Selection or a button replaces it, the area has zero size.
        /// </summary>
        public PrintAreaForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // default values
            rectSelectedPercentage = new RectangleF(0, 0, 0, 0);
		}

		private void PrintAreaForm_Load(object sender, System.EventArgs e)
		{ 
            // set up the print drill control
            oPrintDrill = new PrintDrill();
            // Data and Info must already be set, because the header config is read from Data here.
            // The drill draws with no margins or text, at scale 1 from origin 0,0, on the system
            // control colour.
            oPrintDrill.Config = Data.FieldHeader.Config.Copy();
            oPrintDrill.ShowMargins = false;
            oPrintDrill.Data = oFieldData;
            oPrintDrill.Field = oFieldInfo;
            oPrintDrill.ShowText = false;
            oPrintDrill.ColourBG = SystemColors.Control.ToArgb();
            oPrintDrill.FieldPos = new FieldPoint(0, 0);
            oPrintDrill.FieldOffset = new FieldPoint(0, 0);
            oPrintDrill.PageScale = 1;

            // setup the preview control
            fieldPreviewControl1.Data = oFieldData;
            fieldPreviewControl1.FieldInfo = oFieldInfo;
            fieldPreviewControl1.FieldRotation = this.FieldRotation;
            fieldPreviewControl1.PrintDrill = oPrintDrill;
            fieldPreviewControl1.PageSize = fieldPreviewControl1.Size;
            // The selection is seeded before the first UpdateDisplay, and moving and resizing are
            // enabled only after it.
            fieldPreviewControl1.ScaleMode = -1;
            fieldPreviewControl1.FieldSelectionPercentage = rectSelectedPercentage;
            fieldPreviewControl1.UpdateDisplay();
            fieldPreviewControl1.AllowMove = true;
            fieldPreviewControl1.AllowResize = true;

		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
            // buttonCancel also carries DialogResult.Cancel and is the form's CancelButton, so
            // Escape ends here too.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
		}

		/// <summary>
		/// The selection is read from the control before closing, so Selection returns the adjusted
		/// area. On Cancel, Selection keeps the value last set by the caller, Auto Size or Full Field.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.OK;
            rectSelectedPercentage = fieldPreviewControl1.FieldSelectionPercentage;
            this.Close();
        }

		private void buttonFullField_Click(object sender, System.EventArgs e)
		{
            // The display selection spans the drill's scaled field from FieldPos, and the
            // fractional one becomes the whole field. Invalidate followed by Update repaints the
            // preview at once.
            fieldPreviewControl1.FieldSelection=new RectangleF(fieldPreviewControl1.PrintDrill.FieldPos.X,fieldPreviewControl1.PrintDrill.FieldPos.Y,fieldPreviewControl1.PrintDrill.FieldDisplayScaled.Width,fieldPreviewControl1.PrintDrill.FieldDisplayScaled.Height);
            rectSelectedPercentage = new RectangleF(0, 0, 1, 1);
            fieldPreviewControl1.FieldSelectionPercentage = rectSelectedPercentage;
            fieldPreviewControl1.Invalidate();
            fieldPreviewControl1.Update();
        }

        /// <summary>
        /// The points' used area grows by 20 times Scale on every side and is divided by the field
        /// size. With scale 1, a 1000x500 field and a used area at 100,50 sized 300x200, the grown
        /// area is 80,30 sized 340x240, giving 0.08, 0.06, 0.34, 0.48. Nothing clamps the result,
        /// so an area near an edge can give values below 0 or above 1.
        /// </summary>
        private void buttonAuto_Click(object sender, System.EventArgs e)
        {
            // get the used area of the field
            RectangleF
                rectField = FieldGeo.FieldRectToRectF(Data.Points.GetUsedFieldRect());

            // expand by a fixed margin scaled to the field
            rectField.Inflate(20f * oFieldInfo.Scale, 20f * oFieldInfo.Scale);

            // convert to a percentage rect
            rectSelectedPercentage = new RectangleF(rectField.Left / oFieldInfo.FieldSize.Width, rectField.Top / oFieldInfo.FieldSize.Height, rectField.Width / oFieldInfo.FieldSize.Width, rectField.Height / oFieldInfo.FieldSize.Height);

            // set the selection
            fieldPreviewControl1.FieldSelectionPercentage = rectSelectedPercentage;
            fieldPreviewControl1.UpdateDisplay(false);
        }









        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Designer generated

        /// <summary>
        /// OK and Cancel are the form's Accept and Cancel buttons, so Enter and Escape trigger
        /// them. The preview starts with null data and drill, which Load fills in.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintAreaForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonFullField = new System.Windows.Forms.Button();
            this.buttonAuto = new System.Windows.Forms.Button();
            this.fieldPreviewControl1 = new peltevo.SportPro3.Windows.Forms.Drills.FieldPreviewControl();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(256, 433);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "O&K";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(337, 433);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonFullField
            // 
            this.buttonFullField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFullField.Location = new System.Drawing.Point(175, 433);
            this.buttonFullField.Name = "buttonFullField";
            this.buttonFullField.Size = new System.Drawing.Size(75, 23);
            this.buttonFullField.TabIndex = 3;
            this.buttonFullField.Text = "&Full Field";
            this.buttonFullField.UseVisualStyleBackColor = true;
            this.buttonFullField.Click += new System.EventHandler(this.buttonFullField_Click);
            // 
            // buttonAuto
            // 
            this.buttonAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAuto.Location = new System.Drawing.Point(94, 433);
            this.buttonAuto.Name = "buttonAuto";
            this.buttonAuto.Size = new System.Drawing.Size(75, 23);
            this.buttonAuto.TabIndex = 4;
            this.buttonAuto.Text = "&Auto Size";
            this.buttonAuto.UseVisualStyleBackColor = true;
            this.buttonAuto.Click += new System.EventHandler(this.buttonAuto_Click);
            // 
            // fieldPreviewControl1
            // 
            this.fieldPreviewControl1.Data = null;
            this.fieldPreviewControl1.FieldHorizPos = 0;
            this.fieldPreviewControl1.FieldInfo = null;
            this.fieldPreviewControl1.FieldRotation = peltevo.SportPro3.Data.enFieldRotation.Horizontal;
            this.fieldPreviewControl1.FieldSelection = ((System.Drawing.RectangleF)(resources.GetObject("fieldPreviewControl1.FieldSelection")));
            this.fieldPreviewControl1.FieldVertPos = 0;
            this.fieldPreviewControl1.Location = new System.Drawing.Point(13, 13);
            this.fieldPreviewControl1.MarginsLT = new System.Drawing.Point(0, 0);
            this.fieldPreviewControl1.MarginsRB = new System.Drawing.Point(0, 0);
            this.fieldPreviewControl1.Name = "fieldPreviewControl1";
            this.fieldPreviewControl1.PageLandscape = false;
            this.fieldPreviewControl1.PageSize = new System.Drawing.Size(0, 0);
            this.fieldPreviewControl1.PrintDrill = null;
            this.fieldPreviewControl1.ScaleMode = 0;
            this.fieldPreviewControl1.Size = new System.Drawing.Size(399, 399);
            this.fieldPreviewControl1.TabIndex = 5;
            // 
            // PrintAreaForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(426, 468);
            this.Controls.Add(this.fieldPreviewControl1);
            this.Controls.Add(this.buttonAuto);
            this.Controls.Add(this.buttonFullField);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintAreaForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Field Print Area";
            this.Load += new System.EventHandler(this.PrintAreaForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
