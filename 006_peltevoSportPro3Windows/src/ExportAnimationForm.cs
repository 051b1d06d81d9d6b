/*
 * Builds an export dialog that turns a field drill into an animation file (AVI, WMV, SWF or SVG),
 * with a preview control for choosing the exported area. Callers must set Data, Info, ExportType
 * and Filename before the form loads, because the Load handler reads all of them. The preview's
 * FieldSelectionPercentage (the selected area as fractions of the field) and fScale (the zoom
 * factor) are shared state that the zoom, rotation, size and auto-size handlers keep in step. The
 * loading flag mutes some handlers while Load fills the controls. DoExport scales copies of the
 * data and passes them, with a pixel size and offset, to ExportProgressForm, which performs the
 * export.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using peltevo.SportPro3.Windows;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
	public class ExportAnimationForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Native OLE call that DisplayPropertyPage uses to open one property sheet holding every
		/// page the chosen compressor and its output pin offer.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("oleaut32.dll")]
		public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string lpszCaption, int cObjects, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ref object ppUnk, int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);

		#region Private

        /// <summary>
        /// Export zoom factor parsed from comboBoxZoom ("70%" gives 0.7). It converts field units
        /// to output pixels in the selection, label and DoExport calculations.
        /// </summary>
        private float fScale;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxOutput;
		private System.Windows.Forms.Button buttonFileSelectOutput;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TrackBar trackBarSpeed;
		private System.Windows.Forms.Label labelSpeed;
		private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox comboBoxZoom;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox comboBoxRotation;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelVideoSize;
		private System.Windows.Forms.ComboBox comboBoxVideoSize;
		private System.Windows.Forms.CheckBox checkBoxShowMiscLabels;
		private System.Windows.Forms.CheckBox checkBoxShowLineLabels;
		private System.Windows.Forms.CheckBox checkBoxShowLabels;
		private System.Windows.Forms.CheckBox checkBoxShowLines;
		private System.Windows.Forms.Button buttonPrintArea;
		private System.Windows.Forms.Label labelSWFSize;
		private System.Windows.Forms.Button buttonExportToEmail;
		private peltevo.SportPro3.Windows.Forms.Drills.FieldPreviewControl fieldPreviewControl1;
		private System.Windows.Forms.Button buttonEncoder;
		private System.Windows.Forms.ComboBox comboBoxCodec;
		private System.Windows.Forms.Label labelEncoder;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numericUpDownIntroSeconds;
		private System.Windows.Forms.CheckBox checkBoxFreehand;
		private System.Windows.Forms.CheckBox checkBoxIntro;

        private peltevo.SportPro3.Data.FieldData oData = null;
        private peltevo.SportPro3.Data.FieldInfo oFieldInfo = null;

		/// <summary>
		/// Renderer shared with the preview control. Its Config is what DoExport hands to the
		/// export form, so checkbox changes reach the output through it.
		/// </summary>
		private peltevo.SportPro3.SysDrawing.PrintDrill oPrintDrill = null;

		private enExport iExportType;
		private string sFilename;
		/// <summary>
		/// True only while the Load handler runs. The rotation and video-size handlers return at
		/// once while it is set, so setting their initial indexes does not rotate data or resize
		/// the selection.
		/// </summary>
		private Boolean loading;

		/// <summary>
		/// Passed unchanged to ExportProgressForm by DoExport.
		/// </summary>
		private Color colourSelect;

		#endregion Private

		#region Public

		public Color SelectColour
		{
			get { return colourSelect; }
			set { colourSelect = value; }
		}
		public peltevo.SportPro3.Data.FieldData Data
		{
			get { return oData; }
			set { oData = value; }
		}
		public peltevo.SportPro3.Data.FieldInfo Info
		{
			get { return oFieldInfo; }
			set { oFieldInfo = value; }
		}
		public enExport ExportType
		{
			get { return iExportType; }
			set { iExportType = value; }
		}
		public String Filename
		{
			get { return sFilename; }
			set { sFilename = value;}
		}

		#endregion Public

		#region Constructor
		public ExportAnimationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion Constructor

		#region Methods
		/// <summary>
		/// Initialises the preview and controls from Data and Info. Data must be set before the
		/// form loads, because the first statement calls a method on it.
		/// </summary>
		private void ExportAnimationForm_Load(object sender, System.EventArgs e)
		{
			loading = true;

            // Data and field are put at scale 1, so later selection fractions are based on the
            // unscaled field size. The export scale is applied only to copies in DoExport.
            oData.Scale(1);
            oFieldInfo.ScaleField(1);

			// Suggests an output path by adding the extension for the export type to Filename. For
			// any other type the text box stays empty, and DoExport will then refuse to export.
			if (ExportType == enExport.AVI)
			{
				textBoxOutput.Text = sFilename + ".avi";
			}
			else if (ExportType == enExport.WMV)
			{
				textBoxOutput.Text = sFilename + ".wmv";
			}
			else if (ExportType == enExport.Flash)
			{	
				textBoxOutput.Text = sFilename + ".swf";
			}
			else if (ExportType == enExport.SVG)
			{	
				textBoxOutput.Text = sFilename + ".svg";
			}

			oPrintDrill = new peltevo.SportPro3.SysDrawing.PrintDrill();
			// Playback settings are changed on a copy, so the drill's own header config is left
			// alone. The lines below fix the label and line flags for the preview.
			oPrintDrill.Config = oData.FieldHeader.Config.Copy();
			oPrintDrill.Config.IsPlaying = true;
			oPrintDrill.ShowMargins = false;
			oPrintDrill.Data = oData;
			oPrintDrill.Field = oFieldInfo;
			oPrintDrill.ShowText = false;

			oPrintDrill.ColourBG = System.Drawing.SystemColors.Control.ToArgb();
			
			oPrintDrill.FieldPos = new peltevo.SportPro3.Data.FieldPoint(0, 0);
			oPrintDrill.FieldOffset = new peltevo.SportPro3.Data.FieldPoint(0, 0);
			oPrintDrill.PageScale = 1;
			oPrintDrill.Config.ShowLinesPlay = false;
			oPrintDrill.Config.ShowLabelLinesPlay = true;
			oPrintDrill.Config.ShowLabelPlayers = false;
			oPrintDrill.Config.ShowLabelPlayersPlay = false;
			oPrintDrill.Config.ShowZonesPlay = true;
			oPrintDrill.Config.ShowLabelBalls = false;
			oPrintDrill.Config.ShowLabelBallsPlay = false;


			fieldPreviewControl1.Data = oData;
			fieldPreviewControl1.FieldInfo = oFieldInfo;
			fieldPreviewControl1.FieldRotation = oData.FieldHeader.Rotation;
			fieldPreviewControl1.PrintDrill = oPrintDrill;
			fieldPreviewControl1.PageSize = fieldPreviewControl1.Size;
			fieldPreviewControl1.ScaleMode = -1;
			// Starts with the whole field selected (0,0 to 1,1). The AVI branch below then narrows
			// it to the video frame.
			fieldPreviewControl1.FieldSelectionPercentage = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
			fieldPreviewControl1.AllowMove = true;
			fieldPreviewControl1.AllowResize = true;
			fieldPreviewControl1.UpdateDisplay();


			// AVI output has a fixed frame size, so the auto-size button and pixel-size label are
			// hidden. Other types hide the size, codec and encoder controls and show the computed
			// pixel size instead.
			if (iExportType == enExport.AVI)
			{
				fieldPreviewControl1.FieldSelectionPercentage = new RectangleF(0, 0, 640 / oFieldInfo.FieldSize.Width, 480 / oFieldInfo.FieldSize.Height);
				buttonPrintArea.Visible = false;
				labelSWFSize.Visible = false;
			}
			else
			{
				labelSWFSize.Visible = true;
				comboBoxVideoSize.Visible = false;
				comboBoxCodec.Visible = false;
				buttonEncoder.Visible = false;
				labelEncoder.Visible = false;
			
				labelSWFSize.Text = oPrintDrill.FieldDisplay.Width + "x" + oPrintDrill.FieldDisplay.Height;
			}
				
			fScale = 1.0f;

			// Combo index 0 is Horizontal and 1 is Vertical. The rotation handler relies on the
			// same mapping when it casts the index to enFieldRotation.
			if (oData.FieldHeader.Rotation == peltevo.SportPro3.Data.enFieldRotation.Horizontal)
			{
				comboBoxRotation.SelectedIndex = 0;
			}
			else if (oData.FieldHeader.Rotation == peltevo.SportPro3.Data.enFieldRotation.Vertical)
			{
				comboBoxRotation.SelectedIndex = 1;
			}

			if (iExportType == enExport.AVI)
			{
				// Picks 640x480 and locks resizing, since the selection size follows the video
				// frame. The size handler is muted by loading here, so the zoom step below does
				// the resize.
				comboBoxVideoSize.SelectedIndex = 1;
				fieldPreviewControl1.AllowResize = false;
			}
			// Index 3 is "70%". The zoom handler does not check loading, so it runs now: it sets
			// fScale to 0.7 and resizes the selection.
			comboBoxZoom.SelectedIndex = 3;

			// Replaces the designer's placeholder items with the video compressors installed on
			// the system, shown by their Name.
			comboBoxCodec.DataSource = DirectShowLib.DsDevice.GetDevicesOfCat(DirectShowLib.FilterCategory.VideoCompressorCategory);

			comboBoxCodec.DisplayMember = "Name";

			loading = false;
		}

		private void buttonOK_Click(System.Object sender, System.EventArgs e)
		{
			DoExport();
		}

		private void buttonCancel_Click(System.Object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Lets the user pick the output path, with a filter matching the export type. The chosen
		/// path replaces the text box only when the dialog returns OK.
		/// </summary>
		private void buttonFileSelectOutput_Click(System.Object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();

			dialog.FileName = "";

			if (iExportType == enExport.AVI)
			{
				dialog.Filter = "AVI Video (*.avi)|*.avi";
				dialog.DefaultExt = ".avi";
			}

			if (iExportType == enExport.WMV)
			{
				dialog.Filter = "WMV Video (*.wmv)|*.wmv";
				dialog.DefaultExt = ".wmv";
			}
				
			else if (iExportType == enExport.Flash)
			{
				dialog.Filter = "Flash (SWF)|*.swf";
				dialog.DefaultExt = ".swf";
			}
			else if (iExportType == enExport.SVG)
			{
				dialog.Filter = "SVG|*.svg";
				dialog.DefaultExt = ".svg";
			}
				
			dialog.CheckPathExists = true;
			DialogResult result = dialog.ShowDialog();
			if (result == DialogResult.OK)
			{
                textBoxOutput.Text = dialog.FileName;
			}
		}

		/// <summary>
		/// Recomputes the selection so that it covers the output frame at the new zoom. The
		/// fraction is frame size divided by (field size × fScale). Example: a 640-wide frame on a
		/// 1000-wide field at 70% gives 640 / 700 ≈ 0.914.
		/// </summary>
		private void comboBoxZoom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Strips the percent sign and divides by 100, so "125%" becomes 1.25.
            fScale = float.Parse(comboBoxZoom.SelectedItem.ToString().Replace("%", "")) / 100.0f;
			peltevo.SportPro3.Data.FieldSize size;
			RectangleF iRect = fieldPreviewControl1.FieldSelectionPercentage;

            if (iExportType == enExport.AVI)
			{
				size = GetVideoSize(comboBoxVideoSize.SelectedIndex);
			}
			else
			{
				// Non-AVI exports have no fixed frame, so the preview's current selection,
				// converted to field units, is used as the size to fit.
				RectangleF iSelection = fieldPreviewControl1.FieldSelection;
				size = peltevo.SportPro3.SysDrawing.FieldGeo.SizeToFieldSize(iSelection.Size);
			}

			iRect.Width = (size.Width / (oPrintDrill.Field.FieldSize.Width * fScale));
			iRect.Height = (size.Height / (oPrintDrill.Field.FieldSize.Height * fScale));
			fieldPreviewControl1.FieldSelectionPercentage = iRect;
			fieldPreviewControl1.UpdateDisplay(true);

			if (iExportType != enExport.AVI)
			{
				// Output pixel size = field size × fScale × selection fraction. Example: 1000 ×
				// 0.7 × 0.24 gives 168.
				labelSWFSize.Text = ((int)(oFieldInfo.FieldSize.Width * fScale * fieldPreviewControl1.FieldSelectionPercentage.Width)) + "x" + ((int)(oFieldInfo.FieldSize.Height * fScale * fieldPreviewControl1.FieldSelectionPercentage.Height));
			}
		}

		/// <summary>
		/// Rotates field and data when the chosen orientation differs from the field's current one.
		/// It then maps the selection onto the rotated field so that it still covers the same area.
		/// </summary>
		private void comboBoxRotation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (loading)
				return;

			if (comboBoxRotation.SelectedIndex != (int)oFieldInfo.Rotation)
			{
				// Field first, because the data rotation takes the field's size after the
				// rotation.
				oFieldInfo.Rotate();
				oData.Rotate(oFieldInfo.FieldSize);

                if (ExportType != enExport.AVI)
                {
					RectangleF iSelection = fieldPreviewControl1.FieldSelectionPercentage;
                    if (comboBoxRotation.SelectedIndex == 0)
                    {
						// Turning to horizontal: the new left is the old top, the new top is the
						// space right of the old selection, and width and height swap. Example:
						// (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.6, 0.4, 0.3).
						float fResult = 1.0f - (iSelection.Left + iSelection.Width);
						iSelection = new RectangleF(iSelection.Top, fResult, iSelection.Height, iSelection.Width);
                    }
                    else
                    {
						// Turning to vertical: the new top is the old left, and the new left is
						// the space below the old selection. Example: (0.1, 0.2, 0.3, 0.4) becomes
						// (0.4, 0.1, 0.4, 0.3).
						float fResult = 1.0f - (iSelection.Top + iSelection.Height);
						iSelection = new RectangleF(fResult, iSelection.Left, iSelection.Height, iSelection.Width);
                    }
					fieldPreviewControl1.FieldSelectionPercentage = iSelection;
                }
                else
                {
					// AVI keeps the top-left corner and refits the width and height to the video
					// frame on the rotated field.
					RectangleF iSelection = fieldPreviewControl1.FieldSelectionPercentage;

					peltevo.SportPro3.Data.FieldSize size = GetVideoSize(comboBoxVideoSize.SelectedIndex);
					iSelection.Width = (size.Width / (oPrintDrill.Field.FieldSize.Width * fScale));
					iSelection.Height = (size.Height / (oPrintDrill.Field.FieldSize.Height * fScale));

					fieldPreviewControl1.FieldSelectionPercentage = iSelection;
                }

				fieldPreviewControl1.FieldRotation = (peltevo.SportPro3.Data.enFieldRotation)comboBoxRotation.SelectedIndex;
				fieldPreviewControl1.UpdateDisplay(true);

				if (ExportType != enExport.AVI)
				{
					labelSWFSize.Text = ((int)(oFieldInfo.FieldSize.Width * fScale * fieldPreviewControl1.FieldSelectionPercentage.Width)) + "x" + ((int)(oFieldInfo.FieldSize.Height * fScale * fieldPreviewControl1.FieldSelectionPercentage.Height));
				}
			}
		}

		/// <summary>
		/// Resizes the selection to the chosen video frame at the current zoom, keeping its
		/// top-left corner. The codec combo is also wired to this handler, so a codec change refits
		/// the selection too.
		/// </summary>
		private void comboBoxVideoSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (loading)
				return;

			RectangleF iSelection = fieldPreviewControl1.FieldSelectionPercentage;

			peltevo.SportPro3.Data.FieldSize size = GetVideoSize(comboBoxVideoSize.SelectedIndex);
			iSelection.Width = (size.Width / (oPrintDrill.Field.FieldSize.Width * fScale));
			iSelection.Height = (size.Height / (oPrintDrill.Field.FieldSize.Height * fScale));

			fieldPreviewControl1.FieldSelectionPercentage = iSelection;
			fieldPreviewControl1.UpdateDisplay(true);
		}

		/// <summary>
		/// Maps a combo index to a frame size in the same order as comboBoxVideoSize's items. Any
		/// other index, including -1 when nothing is selected, gives 640x480.
		/// </summary>
		private peltevo.SportPro3.Data.FieldSize GetVideoSize(int iIndex )
		{
			peltevo.SportPro3.Data.FieldSize sizeResult = new peltevo.SportPro3.Data.FieldSize(640, 480);
			switch(iIndex)
			{
				case 0: //	320x240
					sizeResult = new peltevo.SportPro3.Data.FieldSize(320, 240);
					break;
				case 1: //	640x480
					sizeResult = new peltevo.SportPro3.Data.FieldSize(640, 480);
					break;
				case 2: //	720x480
					sizeResult = new peltevo.SportPro3.Data.FieldSize(720, 480);
					break;
				case 3: //	720x486
					sizeResult = new peltevo.SportPro3.Data.FieldSize(720, 486);
					break;
				case 4: //	720x540
					sizeResult = new peltevo.SportPro3.Data.FieldSize(720, 540);
					break;
				case 5: //	720x576
					sizeResult = new peltevo.SportPro3.Data.FieldSize(720, 576);
					break;
				case 6: //	1280x720
					sizeResult = new peltevo.SportPro3.Data.FieldSize(1280, 720);
					break;
				case 7: //	1920x1080
					sizeResult = new peltevo.SportPro3.Data.FieldSize(1920, 1080);
					break;
			}
			return sizeResult;
		}

		/// <summary>
		/// Shared by five checkboxes. Each change copies all of their states into the play config
		/// and redraws the preview without a full rescale.
		/// </summary>
		private void checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			oPrintDrill.Config.ShowLabelPlayersPlay = checkBoxShowLabels.Checked;
			oPrintDrill.Config.ShowLabelLinesPlay = checkBoxShowLineLabels.Checked;
			oPrintDrill.Config.ShowLabelMakersPlay = checkBoxShowMiscLabels.Checked;
			oPrintDrill.Config.ShowLinesPlay = checkBoxShowLines.Checked;
            oPrintDrill.Config.ShowFreeLinesPlay = checkBoxFreehand.Checked;
			fieldPreviewControl1.UpdateDisplay(false);
		}

		/// <summary>
		/// Auto-sizes the selection to the used part of the field plus a margin of 20 × field Scale
		/// on every side, stored as fractions. Example: used rect (100, 50, 200, 100) at Scale 1 on
		/// a 1000x500 field gives (0.08, 0.06, 0.24, 0.28).
		/// </summary>
		private void buttonPrintArea_Click(object sender, System.EventArgs e)
		{
			RectangleF iRect = peltevo.SportPro3.SysDrawing.FieldGeo.FieldRectToRectF(this.Data.Points.GetUsedFieldRect());
			iRect.Inflate(20.0f * this.oFieldInfo.Scale, 20.0f * this.oFieldInfo.Scale);
			fieldPreviewControl1.FieldSelectionPercentage = new RectangleF(iRect.Left / this.oFieldInfo.FieldSize.Width, iRect.Top / this.oFieldInfo.FieldSize.Height, iRect.Width / this.oFieldInfo.FieldSize.Width, iRect.Height / this.oFieldInfo.FieldSize.Height);
			fieldPreviewControl1.UpdateDisplay(false);

            // Re-reads the zoom so the label matches the combo, even though only the selection
            // changed.
            fScale = float.Parse(comboBoxZoom.SelectedItem.ToString().Replace("%", "")) / 100.0f;

			labelSWFSize.Text = ((int)(oFieldInfo.FieldSize.Width * fScale * fieldPreviewControl1.FieldSelectionPercentage.Width)) + "x" + ((int)(oFieldInfo.FieldSize.Height * fScale * fieldPreviewControl1.FieldSelectionPercentage.Height));
		}

		/// <summary>
		/// Exports first. Only if that succeeds and the file exists does it open a mail window with
		/// the file attached. The subject is the file name without extension, and the body is that
		/// name, a line break and the drill's comments.
		/// </summary>
		private void buttonExportToEmail_Click(object sender, System.EventArgs e)
		{
			if (DoExport())
			{
				if (System.IO.File.Exists(textBoxOutput.Text.Trim()))
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(textBoxOutput.Text.Trim());
					MAPI mapi = new MAPI();
					mapi.AddAttachment(fi.FullName);
					string sBody = "";
					sBody += fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);
					sBody += "\r\n";
					sBody += this.Data.FieldHeader.Comments;
					mapi.SendMailPopup(fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length), sBody);
				}
			}
		}

		/// <summary>
		/// Returns false when the path is empty or the user declines to overwrite an existing file.
		/// Otherwise it runs the export dialog modally, then closes this form with OK and returns
		/// true.
		/// </summary>
		private bool DoExport()
		{
			bool bDoExport = true;
			if (textBoxOutput.Text.Trim().Length > 0)
			{
				if (System.IO.File.Exists(textBoxOutput.Text.Trim()))
				{
					bDoExport = (MessageBox.Show(this, "File already exists. Do you want to overwrite?", "Export", MessageBoxButtons.YesNo) == DialogResult.Yes);
				}
				if (bDoExport)
				{
					ExportProgressForm oExport = new ExportProgressForm();
					oExport.ExportType = this.ExportType;
					oExport.Filename = textBoxOutput.Text.Trim();
					oExport.Speed = trackBarSpeed.Value;
					// Works on copies, so scaling for output does not change the data and field
					// shown in this form's preview.
					oExport.Data = this.oData.Copy();
					oExport.Info = this.oFieldInfo.Copy();
					// Data is scaled by the zoom and by a pixel factor (field PixelScale × config
					// ImageScale). The field copy is scaled by the zoom only.
					oExport.Data.Scale(fScale, this.oFieldInfo.PixelScale * this.oPrintDrill.Config.ImageScale);
					oExport.Info.ScaleField(fScale);
					oExport.PrintDrill.Config = this.oPrintDrill.Config;
					oExport.IntroSeconds = (float)this.numericUpDownIntroSeconds.Value;

					if (this.iExportType == enExport.AVI)
					{
						// For AVI, both page and display are the video frame. The pixel size of
						// the selection is therefore set by the zoom and frame size, not read from
						// the selection.
						oExport.PrintDrill.PageSize = GetVideoSize(comboBoxVideoSize.SelectedIndex);
						oExport.PrintDrill.FieldDisplay = GetVideoSize(comboBoxVideoSize.SelectedIndex);
						oExport.VidCompressor = GetCompressor(comboBoxCodec.SelectedItem as DirectShowLib.DsDevice);
						DirectShowLib.DsDevice item = comboBoxCodec.SelectedItem as DirectShowLib.DsDevice;
						oExport.Comprressor = item.Name;

						// A negative offset shifts the scaled field so that the selection's
						// top-left lands at the frame origin. Example: Left 0.1 on a scaled width
						// of 700 gives an offset of -70.
						oExport.PrintDrill.FieldOffset = new peltevo.SportPro3.Data.FieldPoint(-(int)Math.Round(fieldPreviewControl1.FieldSelectionPercentage.Left * oExport.Info.FieldSize.Width), -(int)Math.Round(fieldPreviewControl1.FieldSelectionPercentage.Top * oExport.Info.FieldSize.Height));
					}
					else
					{
						// Other types render exactly the selected area. The display size is the
						// fraction × the scaled field size, rounded, and the page is the same
						// size.
						oExport.PrintDrill.FieldDisplay = new peltevo.SportPro3.Data.FieldSize((int)Math.Round(fieldPreviewControl1.FieldSelectionPercentage.Width * oExport.Info.FieldSize.Width), (int)Math.Round(fieldPreviewControl1.FieldSelectionPercentage.Height * oExport.Info.FieldSize.Height));
						oExport.PrintDrill.FieldOffset = new peltevo.SportPro3.Data.FieldPoint(-(int)Math.Round(fieldPreviewControl1.FieldSelectionPercentage.Left * oExport.Info.FieldSize.Width), -(int)Math.Round(fieldPreviewControl1.FieldSelectionPercentage.Top * oExport.Info.FieldSize.Height));
						oExport.PrintDrill.PageSize = oExport.PrintDrill.FieldDisplay;
					}
					oExport.SelectColour = SelectColour;
					oExport.ShowDialog(this);

					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			else
			{
				MessageBox.Show(this, "Please select a outfile for the export.", "Export", MessageBoxButtons.OK);
				bDoExport = false;
			}
			return bDoExport;
		}
		

		/// <summary>
		/// Shows the configuration UI for a compressor filter. Filters without
		/// ISpecifyPropertyPages fall back to the VfW compressor dialog, if they have one, and then
		/// return.
		/// </summary>
		private void DisplayPropertyPage(DirectShowLib.IBaseFilter dev)
		{
			// Get the ISpecifyPropertyPages for the filter
			DirectShowLib.ISpecifyPropertyPages pPropPages = dev as DirectShowLib.ISpecifyPropertyPages;
			int hr = 0;

			if (pPropPages == null)
			{
				// If the filter doesn't implement ISpecifyPropertyPages, try displaying IAMVfwCompressDialogs instead!
				DirectShowLib.IAMVfwCompressDialogs compressDialog = dev as DirectShowLib.IAMVfwCompressDialogs;
				if (compressDialog != null)
				{
					hr = compressDialog.ShowDialog(DirectShowLib.VfwCompressDialogs.Config, IntPtr.Zero);
					DirectShowLib.DsError.ThrowExceptionForHR(hr);
				}
				return;
			}

			// Get the filter's info
			DirectShowLib.FilterInfo filterInfo;
			hr = dev.QueryFilterInfo(out filterInfo);
			DirectShowLib.DsError.ThrowExceptionForHR(hr);

			// Get the property pages of the filter
			DirectShowLib.DsCAUUID caGUID;
			hr = pPropPages.GetPages(out caGUID);
			DirectShowLib.DsError.ThrowExceptionForHR(hr);

			// Add the property pages of the output pin
			DirectShowLib.IPin pPin = DirectShowLib.DsFindPin.ByDirection(dev, DirectShowLib.PinDirection.Output, 0);
			DirectShowLib.ISpecifyPropertyPages pPropPagesOutput = pPin as DirectShowLib.ISpecifyPropertyPages;
			if (pPropPagesOutput != null)
			{
				DirectShowLib.DsCAUUID caGUIDOutput;
				hr = pPropPagesOutput.GetPages(out caGUIDOutput);
				DirectShowLib.DsError.ThrowExceptionForHR(hr);

				if (caGUIDOutput.cElems > 0)
				{
					// Builds one CoTaskMem buffer, filter GUIDs first, then pin GUIDs, copied byte
					// by byte. Example: 2 filter pages and 1 pin page make 48 bytes, and the pin's
					// bytes start at offset 32. Both old buffers are freed and caGUID now owns the
					// merged one.
					int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Guid));
					IntPtr p = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((caGUID.cElems + caGUIDOutput.cElems) * size);

					for (int x = 0; x < caGUID.cElems * size; x++)
					{
						System.Runtime.InteropServices.Marshal.WriteByte(p, x, System.Runtime.InteropServices.Marshal.ReadByte(caGUID.pElems, x));
					}
					for (int x = 0; x < caGUIDOutput.cElems * size; x++)
					{
						System.Runtime.InteropServices.Marshal.WriteByte(p, (x + (caGUID.cElems * size)), System.Runtime.InteropServices.Marshal.ReadByte(caGUIDOutput.pElems, x));
					}

					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(caGUID.pElems);
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(caGUIDOutput.pElems);

					caGUID.pElems = p;
					caGUID.cElems = caGUID.cElems + caGUIDOutput.cElems;
				}
			}

			object oDevice = dev;
			// Opens the property frame for this single filter, owned by this form and captioned
			// with the filter's name.
			hr = OleCreatePropertyFrame(this.Handle, 0, 0, filterInfo.achName, 1, ref oDevice, caGUID.cElems, caGUID.pElems, 0, 0, IntPtr.Zero);
			DirectShowLib.DsError.ThrowExceptionForHR(hr);

			// Release resources
			System.Runtime.InteropServices.Marshal.FreeCoTaskMem(caGUID.pElems);
			System.Runtime.InteropServices.Marshal.ReleaseComObject(pPropPages);

			// QueryFilterInfo adds a reference to the graph when the filter is in one, so that
			// reference is released here.
			if (filterInfo.pGraph != null)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(filterInfo.pGraph);
			}
		}


		/// <summary>
		/// Binds the selected compressor's moniker to a filter object and opens its property pages.
		/// </summary>
		private void buttonEncoder_Click(object sender, System.EventArgs e)
		{
			object source = null;
			Guid iid = typeof(DirectShowLib.IBaseFilter).GUID;
			DirectShowLib.DsDevice dev = (DirectShowLib.DsDevice)comboBoxCodec.SelectedItem;
			dev.Mon.BindToObject(null, null, ref iid, out source);
			DisplayPropertyPage((DirectShowLib.IBaseFilter)source);
		}

		/// <summary>
		/// Returns null when no device is given or the bound object is not an IBaseFilter.
		/// Otherwise it returns a new filter instance for the export to use.
		/// </summary>
		private DirectShowLib.IBaseFilter GetCompressor(DirectShowLib.DsDevice d)
		{
			object iSource = null;

			if (d != null)
			{
				Guid iid = typeof(DirectShowLib.IBaseFilter).GUID;
				d.Mon.BindToObject(null, null, ref iid, out iSource);
			}

			return (iSource as DirectShowLib.IBaseFilter);
		}

		/// <summary>
		/// Returns the first installed video compressor whose name compares equal to sDefault, or
		/// null when none matches.
		/// </summary>
		private DirectShowLib.DsDevice GetDefaultCompressor(String sDefault)
		{
			DirectShowLib.DsDevice iRes = null;
			int iPos = 0;
			Boolean bFound = false;

			DirectShowLib.DsDevice[] capDevices;

			// Get the collection of video compressors
			capDevices = DirectShowLib.DsDevice.GetDevicesOfCat(DirectShowLib.FilterCategory.VideoCompressorCategory);
			while (!bFound && (iPos < capDevices.Length))
			{
				if (capDevices[iPos].Name.CompareTo(sDefault) == 0)
				{
					bFound = true;
					iRes = capDevices[iPos];
				}
				iPos++;
			}

			return iRes;
		}

		/// <summary>
		/// Writes straight into the shared play config, so the setting reaches the export through
		/// DoExport.
		/// </summary>
		private void checkBoxIntro_CheckedChanged(object sender, System.EventArgs e)
		{
			oPrintDrill.Config.ShowAsIntro = checkBoxIntro.Checked;
		}
		#endregion Methods

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a managed Dispose call frees the designer container. Finaliser calls go
			// straight to the base class.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportAnimationForm));
			this.textBoxOutput = new System.Windows.Forms.TextBox();
			this.buttonFileSelectOutput = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.trackBarSpeed = new System.Windows.Forms.TrackBar();
			this.labelSpeed = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxZoom = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.comboBoxRotation = new System.Windows.Forms.ComboBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.labelVideoSize = new System.Windows.Forms.Label();
			this.comboBoxVideoSize = new System.Windows.Forms.ComboBox();
			this.comboBoxVideoSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxVideoSize_SelectedIndexChanged);
			this.checkBoxShowMiscLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxShowMiscLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			this.checkBoxShowLineLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLineLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			this.checkBoxShowLines = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLines.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			this.checkBoxShowLabels = new System.Windows.Forms.CheckBox();
			this.checkBoxShowLabels.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			this.buttonPrintArea = new System.Windows.Forms.Button();
			this.buttonPrintArea.Click += new System.EventHandler(this.buttonPrintArea_Click);
			this.labelSWFSize = new System.Windows.Forms.Label();
			this.buttonExportToEmail = new System.Windows.Forms.Button();
			this.buttonExportToEmail.Click += new System.EventHandler(this.buttonExportToEmail_Click);
			this.fieldPreviewControl1 = new peltevo.SportPro3.Windows.Forms.Drills.FieldPreviewControl();
			this.labelEncoder = new System.Windows.Forms.Label();
			this.comboBoxCodec = new System.Windows.Forms.ComboBox();
			this.comboBoxCodec.SelectedIndexChanged += new System.EventHandler(this.comboBoxVideoSize_SelectedIndexChanged);
			this.buttonEncoder = new System.Windows.Forms.Button();
			this.buttonEncoder.Click += new System.EventHandler(this.buttonEncoder_Click);
			this.label8 = new System.Windows.Forms.Label();
			this.numericUpDownIntroSeconds = new System.Windows.Forms.NumericUpDown();
			this.checkBoxFreehand = new System.Windows.Forms.CheckBox();
			this.checkBoxIntro = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntroSeconds)).BeginInit();
			this.SuspendLayout();
			// 
			// textBoxOutput
			// 
			this.textBoxOutput.Location = new System.Drawing.Point(318, 12);
			this.textBoxOutput.Name = "textBoxOutput";
			this.textBoxOutput.Size = new System.Drawing.Size(248, 20);
			this.textBoxOutput.TabIndex = 0;
			// 
			// buttonFileSelectOutput
			// 
			this.buttonFileSelectOutput.Location = new System.Drawing.Point(566, 12);
			this.buttonFileSelectOutput.Name = "buttonFileSelectOutput";
			this.buttonFileSelectOutput.Size = new System.Drawing.Size(24, 20);
			this.buttonFileSelectOutput.TabIndex = 1;
			this.buttonFileSelectOutput.Text = "...";
			this.buttonFileSelectOutput.Click += new System.EventHandler(this.buttonFileSelectOutput_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(248, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 24);
			this.label1.TabIndex = 67;
			this.label1.Text = "Output File";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// trackBarSpeed
			// 
			this.trackBarSpeed.AutoSize = false;
			this.trackBarSpeed.Location = new System.Drawing.Point(318, 149);
			this.trackBarSpeed.Maximum = 20;
			this.trackBarSpeed.Minimum = 1;
			this.trackBarSpeed.Name = "trackBarSpeed";
			this.trackBarSpeed.Size = new System.Drawing.Size(304, 24);
			this.trackBarSpeed.TabIndex = 7;
			this.trackBarSpeed.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarSpeed.Value = 10;
			// 
			// labelSpeed
			// 
			this.labelSpeed.Location = new System.Drawing.Point(248, 149);
			this.labelSpeed.Name = "labelSpeed";
			this.labelSpeed.Size = new System.Drawing.Size(62, 24);
			this.labelSpeed.TabIndex = 74;
			this.labelSpeed.Text = "Speed";
			this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(254, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 24);
			this.label3.TabIndex = 73;
			this.label3.Text = "Scale";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxZoom
			// 
			this.comboBoxZoom.CausesValidation = false;
			this.comboBoxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxZoom.Items.AddRange(new object[] {
					"25%",
					"50%",
					"60%",
					"70%",
					"75%",
					"80%",
					"85%",
					"90%",
					"95%",
					"100%",
					"110%",
					"125%",
					"150%",
					"175%",
					"200%",
					"225%",
					"250%",
					"275%",
					"300%",
					"325%",
					"350%",
					"375%",
					"400%",
					"425%",
					"450%",
					"475%",
					"500%"});
			this.comboBoxZoom.Location = new System.Drawing.Point(318, 65);
			this.comboBoxZoom.MaxLength = 3;
			this.comboBoxZoom.Name = "comboBoxZoom";
			this.comboBoxZoom.Size = new System.Drawing.Size(64, 21);
			this.comboBoxZoom.TabIndex = 3;
			this.comboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.comboBoxZoom_SelectedIndexChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(248, 38);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(62, 24);
			this.label10.TabIndex = 72;
			this.label10.Text = "Orientation";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxRotation
			// 
			this.comboBoxRotation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRotation.Items.AddRange(new object[] {
					"Horizontal",
					"Vertical"});
			this.comboBoxRotation.Location = new System.Drawing.Point(318, 38);
			this.comboBoxRotation.Name = "comboBoxRotation";
			this.comboBoxRotation.Size = new System.Drawing.Size(192, 21);
			this.comboBoxRotation.TabIndex = 2;
			this.comboBoxRotation.SelectedIndexChanged += new System.EventHandler(this.comboBoxRotation_SelectedIndexChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(547, 289);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 15;
			this.buttonCancel.Text = "&Close";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonOK.Location = new System.Drawing.Point(466, 289);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 14;
			this.buttonOK.Text = "E&xport";
			// 
			// labelVideoSize
			// 
			this.labelVideoSize.Location = new System.Drawing.Point(251, 92);
			this.labelVideoSize.Name = "labelVideoSize";
			this.labelVideoSize.Size = new System.Drawing.Size(59, 24);
			this.labelVideoSize.TabIndex = 78;
			this.labelVideoSize.Text = "Size";
			this.labelVideoSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxVideoSize
			// 
			this.comboBoxVideoSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVideoSize.Items.AddRange(new object[] {
					"320x240",
					"640x480",
					"720x480",
					"720x486",
					"720x540",
					"720x576",
					"1280x720",
					"1920x1080"});
			this.comboBoxVideoSize.Location = new System.Drawing.Point(318, 92);
			this.comboBoxVideoSize.Name = "comboBoxVideoSize";
			this.comboBoxVideoSize.Size = new System.Drawing.Size(130, 21);
			this.comboBoxVideoSize.TabIndex = 4;
			// 
			// checkBoxShowMiscLabels
			// 
			this.checkBoxShowMiscLabels.AutoSize = true;
			this.checkBoxShowMiscLabels.Location = new System.Drawing.Point(507, 244);
			this.checkBoxShowMiscLabels.Name = "checkBoxShowMiscLabels";
			this.checkBoxShowMiscLabels.Size = new System.Drawing.Size(115, 17);
			this.checkBoxShowMiscLabels.TabIndex = 10;
			this.checkBoxShowMiscLabels.Text = "Show Misc. Labels";
			this.checkBoxShowMiscLabels.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowLineLabels
			// 
			this.checkBoxShowLineLabels.AutoSize = true;
			this.checkBoxShowLineLabels.Location = new System.Drawing.Point(391, 244);
			this.checkBoxShowLineLabels.Name = "checkBoxShowLineLabels";
			this.checkBoxShowLineLabels.Size = new System.Drawing.Size(110, 17);
			this.checkBoxShowLineLabels.TabIndex = 9;
			this.checkBoxShowLineLabels.Text = "Show Line Labels";
			this.checkBoxShowLineLabels.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowLines
			// 
			this.checkBoxShowLines.AutoSize = true;
			this.checkBoxShowLines.Location = new System.Drawing.Point(391, 221);
			this.checkBoxShowLines.Name = "checkBoxShowLines";
			this.checkBoxShowLines.Size = new System.Drawing.Size(81, 17);
			this.checkBoxShowLines.TabIndex = 8;
			this.checkBoxShowLines.Text = "Show Lines";
			this.checkBoxShowLines.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowLabels
			// 
			this.checkBoxShowLabels.AutoSize = true;
			this.checkBoxShowLabels.Location = new System.Drawing.Point(254, 244);
			this.checkBoxShowLabels.Name = "checkBoxShowLabels";
			this.checkBoxShowLabels.Size = new System.Drawing.Size(119, 17);
			this.checkBoxShowLabels.TabIndex = 11;
			this.checkBoxShowLabels.Text = "Show Player Labels";
			this.checkBoxShowLabels.UseVisualStyleBackColor = true;
			// 
			// buttonPrintArea
			// 
			this.buttonPrintArea.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonPrintArea.Location = new System.Drawing.Point(281, 289);
			this.buttonPrintArea.Name = "buttonPrintArea";
			this.buttonPrintArea.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.buttonPrintArea.Size = new System.Drawing.Size(75, 23);
			this.buttonPrintArea.TabIndex = 12;
			this.buttonPrintArea.Text = "&Auto Size";
			// 
			// labelSWFSize
			// 
			this.labelSWFSize.AutoSize = true;
			this.labelSWFSize.Location = new System.Drawing.Point(321, 98);
			this.labelSWFSize.Name = "labelSWFSize";
			this.labelSWFSize.Size = new System.Drawing.Size(35, 13);
			this.labelSWFSize.TabIndex = 85;
			this.labelSWFSize.Text = "label2";
			this.labelSWFSize.Visible = false;
			// 
			// buttonExportToEmail
			// 
			this.buttonExportToEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonExportToEmail.Location = new System.Drawing.Point(362, 289);
			this.buttonExportToEmail.Name = "buttonExportToEmail";
			this.buttonExportToEmail.Size = new System.Drawing.Size(98, 23);
			this.buttonExportToEmail.TabIndex = 13;
			this.buttonExportToEmail.Text = "Export To &Email";
			// 
			// fieldPreviewControl1
			// 
			this.fieldPreviewControl1.AllowMove = false;
			this.fieldPreviewControl1.AllowResize = false;
			this.fieldPreviewControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.fieldPreviewControl1.Data = null;
			this.fieldPreviewControl1.FieldHorizPos = 0;
			this.fieldPreviewControl1.FieldInfo = null;
			this.fieldPreviewControl1.FieldRotation = peltevo.SportPro3.Data.enFieldRotation.Horizontal;
			this.fieldPreviewControl1.FieldSelection = ((System.Drawing.RectangleF)(resources.GetObject("fieldPreviewControl1.FieldSelection")));
			this.fieldPreviewControl1.FieldSelectionPercentage = ((System.Drawing.RectangleF)(resources.GetObject("fieldPreviewControl1.FieldSelectionPercentage")));
			this.fieldPreviewControl1.FieldVertPos = 0;
			this.fieldPreviewControl1.Location = new System.Drawing.Point(12, 12);
			this.fieldPreviewControl1.MarginsLT = new System.Drawing.Point(0, 0);
			this.fieldPreviewControl1.MarginsRB = new System.Drawing.Point(0, 0);
			this.fieldPreviewControl1.Name = "fieldPreviewControl1";
			this.fieldPreviewControl1.PageLandscape = false;
			this.fieldPreviewControl1.PageSize = new System.Drawing.Size(0, 0);
			this.fieldPreviewControl1.PrintDrill = null;
			this.fieldPreviewControl1.ScaleMode = 0;
			this.fieldPreviewControl1.Size = new System.Drawing.Size(230, 247);
			this.fieldPreviewControl1.TabIndex = 87;
			// 
			// labelEncoder
			// 
			this.labelEncoder.Location = new System.Drawing.Point(251, 119);
			this.labelEncoder.Name = "labelEncoder";
			this.labelEncoder.Size = new System.Drawing.Size(59, 24);
			this.labelEncoder.TabIndex = 78;
			this.labelEncoder.Text = "Encoder";
			this.labelEncoder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxCodec
			// 
			this.comboBoxCodec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCodec.Items.AddRange(new object[] {
					"320x240",
					"640x480",
					"720x480",
					"720x486",
					"720x540",
					"720x576",
					"1280x720",
					"1920x1080"});
			this.comboBoxCodec.Location = new System.Drawing.Point(318, 119);
			this.comboBoxCodec.Name = "comboBoxCodec";
			this.comboBoxCodec.Size = new System.Drawing.Size(264, 21);
			this.comboBoxCodec.TabIndex = 5;
			// 
			// buttonEncoder
			// 
			this.buttonEncoder.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonEncoder.Image = Properties.Resources.wrench;
			this.buttonEncoder.Location = new System.Drawing.Point(588, 117);
			this.buttonEncoder.Name = "buttonEncoder";
			this.buttonEncoder.Size = new System.Drawing.Size(34, 24);
			this.buttonEncoder.TabIndex = 6;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(254, 188);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(73, 13);
			this.label8.TabIndex = 98;
			this.label8.Text = "Intro Seconds";
			// 
			// numericUpDownIntroSeconds
			// 
			this.numericUpDownIntroSeconds.DecimalPlaces = 2;
			this.numericUpDownIntroSeconds.Increment = new decimal(new int[] {
							5,
							0,
							0,
							65536});
			this.numericUpDownIntroSeconds.Location = new System.Drawing.Point(333, 186);
			this.numericUpDownIntroSeconds.Maximum = new decimal(new int[] {
							60,
							0,
							0,
							0});
			this.numericUpDownIntroSeconds.Minimum = new decimal(new int[] {
							5,
							0,
							0,
							65536});
			this.numericUpDownIntroSeconds.Name = "numericUpDownIntroSeconds";
			this.numericUpDownIntroSeconds.Size = new System.Drawing.Size(68, 20);
			this.numericUpDownIntroSeconds.TabIndex = 97;
			this.numericUpDownIntroSeconds.Value = new decimal(new int[] {
							5,
							0,
							0,
							65536});
			// 
			// checkBoxFreehand
			// 
			this.checkBoxFreehand.AutoSize = true;
			this.checkBoxFreehand.Checked = true;
			this.checkBoxFreehand.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFreehand.Location = new System.Drawing.Point(253, 221);
			this.checkBoxFreehand.Name = "checkBoxFreehand";
			this.checkBoxFreehand.Size = new System.Drawing.Size(129, 17);
			this.checkBoxFreehand.TabIndex = 95;
			this.checkBoxFreehand.Text = "Show Freehand Lines";
			this.checkBoxFreehand.UseVisualStyleBackColor = true;
			this.checkBoxFreehand.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxIntro
			// 
			this.checkBoxIntro.AutoSize = true;
			this.checkBoxIntro.Checked = true;
			this.checkBoxIntro.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxIntro.Location = new System.Drawing.Point(417, 187);
			this.checkBoxIntro.Name = "checkBoxIntro";
			this.checkBoxIntro.Size = new System.Drawing.Size(149, 17);
			this.checkBoxIntro.TabIndex = 96;
			this.checkBoxIntro.Text = "Show lines as introduction";
			this.checkBoxIntro.UseVisualStyleBackColor = true;
			this.checkBoxIntro.CheckedChanged += new System.EventHandler(this.checkBoxIntro_CheckedChanged);
			// 
			// ExportAnimationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 324);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.numericUpDownIntroSeconds);
			this.Controls.Add(this.checkBoxFreehand);
			this.Controls.Add(this.checkBoxIntro);
			this.Controls.Add(this.fieldPreviewControl1);
			this.Controls.Add(this.buttonExportToEmail);
			this.Controls.Add(this.labelSWFSize);
			this.Controls.Add(this.buttonEncoder);
			this.Controls.Add(this.buttonPrintArea);
			this.Controls.Add(this.checkBoxShowLabels);
			this.Controls.Add(this.checkBoxShowLines);
			this.Controls.Add(this.checkBoxShowLineLabels);
			this.Controls.Add(this.checkBoxShowMiscLabels);
			this.Controls.Add(this.comboBoxCodec);
			this.Controls.Add(this.comboBoxVideoSize);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.trackBarSpeed);
			this.Controls.Add(this.labelSpeed);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBoxZoom);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.comboBoxRotation);
			this.Controls.Add(this.textBoxOutput);
			this.Controls.Add(this.buttonFileSelectOutput);
			this.Controls.Add(this.labelEncoder);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelVideoSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportAnimationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.Load += new System.EventHandler(this.ExportAnimationForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBarSpeed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownIntroSeconds)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion Windows Form Designer generated code
	}
}
