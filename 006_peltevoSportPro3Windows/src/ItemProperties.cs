/*
 * Lets the user rename a player or marker and pick its picture. On load the name goes into the
 * text box, and each listed picture gets a 32×32 icon and carries its ImageInfo in Tag; the entry
 * whose Id equals the item's ImageId is selected. OK writes back the name, and the picture id
 * taken from the selected entry's Tag. Cancel leaves the item untouched.
 */
using System.Drawing;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Dialog that edits a player or marker: its label and its picture, chosen from the sport's
	/// pictures of the same item type. SportCtrl and Item must be set before it is shown.
	/// </summary>
	public class ItemProperties : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView listViewImages;

		SportController oSportCtrl;
		/// <summary>
		/// Edited in place on OK, so the caller sees the changes through its own reference.
		/// </summary>
		FieldData.Item oItem;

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

		public ItemProperties()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Lists the pictures of the item's type that are not replaced, and marks the current one.
		/// </summary>
		private void ItemProperties_Load(object sender, System.EventArgs e)
		{
			textBoxName.Text = oItem.Name;

			ImageList im = new ImageList();
			im.ColorDepth = ColorDepth.Depth32Bit;
			im.ImageSize = new Size(32, 32);
			listViewImages.LargeImageList = im;

			foreach (ImageInfo i in oSportCtrl.Info.Images.GetByType(oItem.ItemType))
			{
				if (i.ReplacedId == -1)
				{
					Image img = (Image) i.GetToolboxImage32();
					ListViewItem li = new ListViewItem(i.Title);
					// A picture with no toolbox image is listed by title only. Otherwise its icon
					// index is the one just added, e.g. the third icon added gets index 2.
					if (img != null)
					{
						im.Images.Add(img);
						li.ImageIndex = im.Images.Count - 1;
					}
					li.Tag = i;
					listViewImages.Items.Add(li);
					// If no listed picture has the item's ImageId, nothing is selected and OK
					// keeps the old picture.
					li.Selected = (i.Id == oItem.ImageId);
				}
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			oItem.Name = textBoxName.Text;
			// With no picture chosen, the item keeps its picture.
			if (listViewImages.SelectedItems.Count == 1)
			{
				oItem.ImageId = ((ImageInfo) listViewImages.SelectedItems[0].Tag).Id;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.listViewImages = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Label";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(79, 9);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(242, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "Picture";
			// 
			// listViewImages
			// 
			this.listViewImages.HideSelection = false;
			this.listViewImages.Location = new System.Drawing.Point(9, 60);
			this.listViewImages.MultiSelect = false;
			this.listViewImages.Name = "listViewImages";
			this.listViewImages.Size = new System.Drawing.Size(312, 150);
			this.listViewImages.TabIndex = 1;
			this.listViewImages.UseCompatibleStateImageBehavior = false;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonOK.Location = new System.Drawing.Point(160, 222);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(246, 222);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ItemProperties
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			// Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
			this.Text = "Properties";
			this.ClientSize = new System.Drawing.Size(330, 254);
			this.ControlBox = false;
			this.Controls.Add(this.listViewImages);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ItemProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.ItemProperties_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
