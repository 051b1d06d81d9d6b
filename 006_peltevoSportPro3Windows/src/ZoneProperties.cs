/*
 * A modal dialog for editing one zone item: its zone type image, its fill and border colours and
 * whether each is shown, and its marker image and marker count. The caller must set Document and
 * Item before the form loads, and Item must be an ItemZone or the casts throw. On Load, the
 * controls are filled from the item, and both picture lists are built from the document's image
 * catalogue as 32x32 thumbnails. The item is changed only on OK with one zone type selected;
 * Cancel and closing the form leave it untouched.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using peltevo.SportPro3.Data;
using static peltevo.SportPro3.Data.FieldData;

namespace peltevo.SportPro3.Windows
{
	public class ZoneProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView listViewImages;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button buttonBGColour;
		private System.Windows.Forms.PictureBox pictureBoxBG;
		private System.Windows.Forms.Button buttonForeColour;
		private System.Windows.Forms.PictureBox pictureBoxFore;
		private System.Windows.Forms.CheckBox checkBoxBG;
		private System.Windows.Forms.CheckBox checkBoxBorder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numericUpDownMarkers;
		private ImageCombo imageComboMarkers;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// These back the Document and Item properties. SetupImages reads oDocument.Data, so
		/// Document must be set before the form is shown.
		/// </summary>
		SportDocDrill oDocument;
		FieldData.Item oItem;

		public SportDocDrill Document
		{
			get	{ return oDocument; }
			set { oDocument = value; }
		}

		public FieldData.Item Item
		{
			get { return oItem; }
			set { oItem = value; }
		}

		public ZoneProperties()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The colour buttons are enabled here by hand because assigning Checked the value it
		/// already holds raises no CheckedChanged event, so the handlers alone would leave the
		/// buttons in their designer state.
		/// </summary>
		private void ItemProperties_Load(object sender, System.EventArgs e)
		{
			pictureBoxBG.BackColor = System.Drawing.Color.FromArgb(((ItemZone)Item).ZoneColour);
			pictureBoxFore.BackColor = System.Drawing.Color.FromArgb(((ItemZone)Item).ForeColour);
			checkBoxBG.Checked = ((ItemZone)Item).ShowFill;
			checkBoxBorder.Checked = ((ItemZone)Item).ShowBorder;
			buttonBGColour.Enabled = checkBoxBG.Checked;
			buttonForeColour.Enabled = checkBoxBorder.Checked;
			// A zone without markers holds 0, below the smallest count offered.
			numericUpDownMarkers.Value = Math.Max(((ItemZone)Item).NumMarkers, numericUpDownMarkers.Minimum);

			SetupImages();
			SetupMarkersImages();
		}

		/// <summary>
		/// Without exactly one selected zone type, this does nothing and the dialog stays open.
		/// With one, every control's value is written into the item, and CreateMakerPoints is then
		/// given the ZoneType of the chosen image.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// check item selected
			if (listViewImages.SelectedItems.Count == 1)
			{
				// DialogResult is set before Close so that the caller of ShowDialog reads OK.
				DialogResult = DialogResult.OK;

				((ItemZone)Item).ShowFill = checkBoxBG.Checked;
				((ItemZone)Item).ShowBorder = checkBoxBorder.Checked;
				((ItemZone)Item).ZoneColour = pictureBoxBG.BackColor.ToArgb();
				((ItemZone)Item).ForeColour = pictureBoxFore.BackColor.ToArgb();
				// An index of -1 means no marker is chosen in the combo, and the item keeps its
				// previous MarkerId.
				if (imageComboMarkers.SelectedIndex != -1)
					((ItemZone)Item).MarkerId = ((ImageInfo) ((ImageComboItem) imageComboMarkers.Items[imageComboMarkers.SelectedIndex]).Tag).Id;
				((ItemZone)Item).NumMarkers = (int) numericUpDownMarkers.Value;

				((FieldData.Item)(ItemZone)oItem).ImageId = ((ImageInfo) listViewImages.SelectedItems[0].Tag).Id;
				((ItemZone)oItem).CreateMakerPoints(((ImageInfo) listViewImages.SelectedItems[0].Tag).ZoneType);

				Close();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Fills the zone type list with a fresh ImageList of thumbnails, one for each Zone image,
		/// and selects the entry whose Id matches the item's ImageId.
		/// </summary>
		void SetupImages()
		{
			ImageList im = new ImageList();

			im.ColorDepth = ColorDepth.Depth32Bit;
			im.ImageSize = new Size(32, 32);

			listViewImages.LargeImageList = im;
			listViewImages.BeginUpdate();
			listViewImages.Items.Clear();

			Bitmap bm;
			Graphics gr;
			Image img;
			int x, y;
			float fratio, fx, fy;
			ListViewItem li;

			foreach (ImageInfo i in oDocument.Data.Images.GetByType(enItemType.Zone))
			{
				bm = new Bitmap(32, 32, PixelFormat.Format32bppArgb);
				gr = Graphics.FromImage(bm);
				img = (Image)i.GetToolboxImage();

				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
				gr.SmoothingMode = SmoothingMode.HighQuality;

				fratio = 0;

				// The longer side is scaled to fit 32 pixels, and the aspect ratio is kept. For
				// example, a 64x32 image gives a ratio of 0.5, a size of 32x16, x = 0 and y =
				// (32-16)/2 = 8, so the image is centred vertically.
				if (img.Width >= img.Height)
				{
					fratio = (float) bm.Width / img.Width;
				}
				else
				{
					fratio = (float) bm.Height / img.Height;
				}

				fx = img.Width * fratio;
				fy = img.Height * fratio;
				x = (bm.Width - (int) Math.Round(fx)) / 2;
				y = (bm.Height - (int) Math.Round(fy)) / 2;

				gr.DrawImage(img, x, y, fx, fy);

				gr.Dispose();

				li = new ListViewItem();
				
				im.Images.Add(bm);
				li.Text = i.Title;
				// The list view sorts its items by text, so item order can differ from ImageList
				// order. ImageIndex points at the bitmap just added, which keeps each item tied to
				// its own thumbnail.
				li.ImageIndex = (im.Images.Count - 1);
				li.Tag = i;

				listViewImages.Items.Add(li);

				// select current image.
				if (i.Id == ((FieldData.Item)(ItemZone)oItem).ImageId)
				li.Selected = true;
			}
			// This closes the BeginUpdate above, so the list redraws once after all items are
			// added.
			listViewImages.EndUpdate();
		}

		/// <summary>
		/// Builds the marker combo in the same way from the Marker images. The current marker is
		/// flagged through Mark; SelectedIndex is not set here, so OK leaves MarkerId alone unless
		/// the user picks a marker.
		/// </summary>
		void SetupMarkersImages()
		{
			ImageList im = new ImageList();

			im.ColorDepth = ColorDepth.Depth32Bit;
			im.ImageSize = new Size(32, 32);
			imageComboMarkers.ImageList = im;
			imageComboMarkers.Items.Clear();

			Bitmap bm;
			Graphics gr;
			Image img;
			int x, y;
			float fratio, fx, fy;
			ImageComboItem ci;

			foreach (ImageInfo i in oDocument.Data.Images.GetByType(enItemType.Marker))
			{
				bm = new Bitmap(32, 32, PixelFormat.Format32bppArgb);
				gr = Graphics.FromImage(bm);
				img = (Image)i.GetToolboxImage();

				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
				gr.SmoothingMode = SmoothingMode.HighQuality;

				fratio = 0;

				if (img.Width >= img.Height)
				{
					fratio = (float) bm.Width / img.Width;
				}
				else
				{
					fratio = (float) bm.Height / img.Height;
				}

				fx = img.Width * fratio;
				fy = img.Height * fratio;
				x = (bm.Width - (int) Math.Round(fx)) / 2;
				y = (bm.Height - (int) Math.Round(fy)) / 2;

				gr.DrawImage(img, x, y, fx, fy);

				gr.Dispose();

				ci = new ImageComboItem();
				
				im.Images.Add(bm);
				ci.Text = i.Title;
				ci.ImageIndex = (im.Images.Count - 1);
				ci.Tag = i;

				imageComboMarkers.Items.Add(ci);

				// select current image.
				if (i.Id == ((ItemZone)oItem).MarkerId)
					ci.Mark = true;
			}
		}

		/// <summary>
		/// A single ColorDialog serves both colour buttons. Cancelling it leaves the swatch as it
		/// was, and the colour reaches the item only when OK is clicked.
		/// </summary>
		private void buttonSelectColour_Click(object sender, System.EventArgs e)
		{
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				pictureBoxBG.BackColor = colorDialog1.Color;
			}
		}

		private void buttonForeColour_Click(object sender, System.EventArgs e)
		{
			if (colorDialog1.ShowDialog(this) == DialogResult.OK)
			{
				pictureBoxFore.BackColor = colorDialog1.Color;
			}
		}

		private void checkBoxBG_CheckedChanged(object sender, System.EventArgs e)
		{
			buttonBGColour.Enabled = checkBoxBG.Checked;
		}

		private void checkBoxBorder_CheckedChanged(object sender, System.EventArgs e)
		{
			buttonForeColour.Enabled = checkBoxBorder.Checked;
		}

		/// <summary>
		/// The marker image and count controls are enabled only for the RectangleMarkers and
		/// EllipseMarkers zone types. When no item is selected, both controls keep their current
		/// enabled state.
		/// </summary>
		private void listViewImages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// check item selected
			if (listViewImages.SelectedItems.Count == 1)
			{
				ImageInfo info = (ImageInfo) listViewImages.SelectedItems[0].Tag;

				if (info.ZoneType == enZoneType.RectangleMarkers || info.ZoneType == enZoneType.EllipseMarkers)
				{
					imageComboMarkers.Enabled = true;
					numericUpDownMarkers.Enabled = true;
				}
				else
				{
					imageComboMarkers.Enabled = false;
					numericUpDownMarkers.Enabled = false;
				}
			}		
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only disposing calls release the designer's components container before the base
			// form is disposed.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoneProperties));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.listViewImages = new System.Windows.Forms.ListView();
			this.label2 = new System.Windows.Forms.Label();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.buttonBGColour = new System.Windows.Forms.Button();
			this.pictureBoxBG = new System.Windows.Forms.PictureBox();
			this.buttonForeColour = new System.Windows.Forms.Button();
			this.pictureBoxFore = new System.Windows.Forms.PictureBox();
			this.checkBoxBG = new System.Windows.Forms.CheckBox();
			this.checkBoxBorder = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDownMarkers = new System.Windows.Forms.NumericUpDown();
			this.imageComboMarkers = new System.Windows.Forms.ImageCombo();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarkers)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonOK.Location = new System.Drawing.Point(160, 255);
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
			this.buttonCancel.Location = new System.Drawing.Point(248, 255);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// listViewImages
			// 
			this.listViewImages.HideSelection = false;
			this.listViewImages.Location = new System.Drawing.Point(9, 33);
			this.listViewImages.MultiSelect = false;
			this.listViewImages.Name = "listViewImages";
			this.listViewImages.Size = new System.Drawing.Size(312, 103);
			this.listViewImages.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewImages.TabIndex = 0;
			this.listViewImages.UseCompatibleStateImageBehavior = false;
			this.listViewImages.SelectedIndexChanged += new System.EventHandler(this.listViewImages_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "Zone Type";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonBGColour
			// 
			this.buttonBGColour.Location = new System.Drawing.Point(246, 148);
			this.buttonBGColour.Name = "buttonBGColour";
			this.buttonBGColour.Size = new System.Drawing.Size(75, 23);
			this.buttonBGColour.TabIndex = 1;
			this.buttonBGColour.Text = "Select";
			this.buttonBGColour.Click += new System.EventHandler(this.buttonSelectColour_Click);
			// 
			// pictureBoxBG
			// 
			this.pictureBoxBG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxBG.Location = new System.Drawing.Point(198, 148);
			this.pictureBoxBG.Name = "pictureBoxBG";
			this.pictureBoxBG.Size = new System.Drawing.Size(40, 24);
			this.pictureBoxBG.TabIndex = 7;
			this.pictureBoxBG.TabStop = false;
			// 
			// buttonForeColour
			// 
			this.buttonForeColour.Location = new System.Drawing.Point(246, 177);
			this.buttonForeColour.Name = "buttonForeColour";
			this.buttonForeColour.Size = new System.Drawing.Size(75, 23);
			this.buttonForeColour.TabIndex = 2;
			this.buttonForeColour.Text = "Select";
			this.buttonForeColour.Click += new System.EventHandler(this.buttonForeColour_Click);
			// 
			// pictureBoxFore
			// 
			this.pictureBoxFore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxFore.Location = new System.Drawing.Point(198, 177);
			this.pictureBoxFore.Name = "pictureBoxFore";
			this.pictureBoxFore.Size = new System.Drawing.Size(40, 24);
			this.pictureBoxFore.TabIndex = 7;
			this.pictureBoxFore.TabStop = false;
			// 
			// checkBoxBG
			// 
			this.checkBoxBG.AutoSize = true;
			this.checkBoxBG.Location = new System.Drawing.Point(9, 152);
			this.checkBoxBG.Name = "checkBoxBG";
			this.checkBoxBG.Size = new System.Drawing.Size(117, 17);
			this.checkBoxBG.TabIndex = 8;
			this.checkBoxBG.Text = "Background Colour";
			this.checkBoxBG.UseVisualStyleBackColor = true;
			this.checkBoxBG.CheckedChanged += new System.EventHandler(this.checkBoxBG_CheckedChanged);
			// 
			// checkBoxBorder
			// 
			this.checkBoxBorder.AutoSize = true;
			this.checkBoxBorder.Location = new System.Drawing.Point(9, 181);
			this.checkBoxBorder.Name = "checkBoxBorder";
			this.checkBoxBorder.Size = new System.Drawing.Size(90, 17);
			this.checkBoxBorder.TabIndex = 8;
			this.checkBoxBorder.Text = "Border Colour";
			this.checkBoxBorder.UseVisualStyleBackColor = true;
			this.checkBoxBorder.CheckedChanged += new System.EventHandler(this.checkBoxBorder_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 213);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 10;
			this.label1.Text = "Marker";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(218, 213);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "No.";
			// 
			// numericUpDownMarkers
			// 
			this.numericUpDownMarkers.Location = new System.Drawing.Point(248, 209);
			this.numericUpDownMarkers.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.numericUpDownMarkers.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.numericUpDownMarkers.Name = "numericUpDownMarkers";
			this.numericUpDownMarkers.Size = new System.Drawing.Size(70, 20);
			this.numericUpDownMarkers.TabIndex = 4;
			this.numericUpDownMarkers.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
			// 
			// imageComboMarkers
			// 
			this.imageComboMarkers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imageComboMarkers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageComboMarkers.FormattingEnabled = true;
			this.imageComboMarkers.Location = new System.Drawing.Point(88, 208);
			this.imageComboMarkers.Name = "imageComboMarkers";
			this.imageComboMarkers.Size = new System.Drawing.Size(121, 21);
			this.imageComboMarkers.TabIndex = 3;
			// 
			// ZoneProperties
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			// Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
			this.Text = "Properties";
			this.ClientSize = new System.Drawing.Size(330, 287);
			this.ControlBox = false;
			this.Controls.Add(this.imageComboMarkers);
			this.Controls.Add(this.numericUpDownMarkers);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBoxBorder);
			this.Controls.Add(this.checkBoxBG);
			this.Controls.Add(this.pictureBoxFore);
			this.Controls.Add(this.pictureBoxBG);
			this.Controls.Add(this.buttonForeColour);
			this.Controls.Add(this.buttonBGColour);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listViewImages);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZoneProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.ItemProperties_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxBG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMarkers)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
