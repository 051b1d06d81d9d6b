/*
 * Lets the user pick a picture file and a title, then on OK copies the file into the user data
 * folder and builds an ImageInfo whose item type follows the toolbox section. The sport controller
 * loads it, the result is added to the custom toolbox and to the sport's image list, and the
 * custom toolbox file is saved. Browse must succeed before OK is enabled, so OK always has a file
 * path to work with.
 */
using System.IO;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Adds a picture of the user's to a toolbox section. The file is copied to the user data
	/// folder, entered in the custom toolbox (ids from SportController.UserImageId on) and in the
	/// sport's images, and the custom toolbox file is written, so the picture is there again at
	/// the next start. SportCtrl and ToolboxSection must be set before it is shown.
	/// </summary>
	public class ToolboxImageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxTitle;
		private System.Windows.Forms.PictureBox pictureBoxPreview;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		SportController oSportCtrl;
		string sToolboxSection;

		public SportController SportCtrl
		{
			set { oSportCtrl = value; }
		}

		/// <summary>
		/// The tab tag the picture is added to, such as "[FREE]".
		/// </summary>
		public string ToolboxSection
		{
			set { sToolboxSection = value; }
		}

		public ToolboxImageForm()
		{
			InitializeComponent();
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxFile.Text = openFileDialog1.FileName;
				pictureBoxPreview.Image = ImageLoader.LoadImageFromFile(openFileDialog1.FileName);
				// A title the user already typed is kept; otherwise the file name without
				// extension is used, such as "cone" for "cone.png".
				if (textBoxTitle.Text == "")
				{
					textBoxTitle.Text = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
				}
				buttonOK.Enabled = true;
			}
		}

		/// <summary>
		/// The section decides the item type: balls, players, markers in Misc, and zones (pictures
		/// drawn on the field) in Free Drawing.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Only the name part is kept, so the copy lands directly in the user data folder
			// whatever folder the source came from.
			string sFile = Path.GetFileName(textBoxFile.Text);
			string sTarget = Path.Combine(oSportCtrl.UserDataPath, sFile);
			// Full paths are compared so a picture already in the user data folder is not copied
			// onto itself; otherwise an existing file of the same name there is overwritten.
			if (Path.GetFullPath(textBoxFile.Text) != Path.GetFullPath(sTarget))
			{
				File.Copy(textBoxFile.Text, sTarget, true);
			}

			ImageInfo oInfo = new ImageInfo();
			oInfo.Title = textBoxTitle.Text;
			oInfo.ImageType = enImageType.ImageFile;
			// Only the bare file name is stored; LoadImage below is given the user data folder to
			// find it.
			oInfo.MainFile = sFile;
			oInfo.ToolboxFile = sFile;
			oInfo.ToolboxSection = sToolboxSection;
			oInfo.Defaults = "";
			switch (sToolboxSection)
			{
				case "[BALLS]": oInfo.ItemType = enItemType.Ball; break;
				case "[PLAYERS]": oInfo.ItemType = enItemType.Player; break;
				case "[FREE]": oInfo.ItemType = enItemType.Zone; break;
				default: oInfo.ItemType = enItemType.Marker; break;
			}

			ImageInfo oImage = oSportCtrl.ImageLoader.LoadImage(oSportCtrl.UserDataPath, oInfo);
			oSportCtrl.CustomToolbox.Add(oImage, true);
			oSportCtrl.Info.Images.Add(oImage, false);
			// Written after each addition, so the new entry is on disk at once.
			oSportCtrl.SaveCustomToolbox(Path.Combine(oSportCtrl.UserDataPath, "custom_toolbox.spdb"));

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
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxTitle = new System.Windows.Forms.TextBox();
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.Text = "Picture";
			// 
			// textBoxFile
			// 
			this.textBoxFile.Location = new System.Drawing.Point(79, 9);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.ReadOnly = true;
			this.textBoxFile.Size = new System.Drawing.Size(161, 20);
			this.textBoxFile.TabStop = false;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(246, 7);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowse.TabIndex = 0;
			this.buttonBrowse.Text = "Browse...";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.Text = "Title";
			// 
			// textBoxTitle
			// 
			this.textBoxTitle.Location = new System.Drawing.Point(79, 40);
			this.textBoxTitle.Name = "textBoxTitle";
			this.textBoxTitle.Size = new System.Drawing.Size(242, 20);
			this.textBoxTitle.TabIndex = 1;
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxPreview.Location = new System.Drawing.Point(79, 70);
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.Size = new System.Drawing.Size(64, 64);
			this.pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxPreview.TabStop = false;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Pictures (*.png;*.gif;*.jpg;*.bmp)|*.png;*.gif;*.jpg;*.jpeg;*.bmp";
			// 
			// buttonOK
			// 
			this.buttonOK.Enabled = false;
			this.buttonOK.Location = new System.Drawing.Point(160, 146);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "O&K";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(246, 146);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ToolboxImageForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			// Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
			this.Text = "Add Toolbox Picture";
			this.ClientSize = new System.Drawing.Size(330, 178);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBoxPreview);
			this.Controls.Add(this.textBoxTitle);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ToolboxImageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
