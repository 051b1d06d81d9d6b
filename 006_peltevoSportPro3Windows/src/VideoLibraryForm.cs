/*
 * Shows the videos of the drill set through Document in a list and lets the user add, delete and
 * play them. Add and Delete change the drill's VideoLibrary, mark the drill dirty and then call
 * ShowVideos to rebuild the list. Delete and Play find the chosen VideoItem through the VideoId
 * that ShowVideos stored in the selected list item's Tag. Document must be set before ShowVideos,
 * Delete or Play runs, since only Add checks it for null.
 */
using System;
using System.Windows.Forms;
using TD.SandDock;
using TD.SandBar;

using peltevo.SportPro3.Data;
using static peltevo.SportPro3.Data.FieldData;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Dockable panel listing the videos attached to Document. Each list item's Tag holds the
	/// VideoId; a double click or Play opens the video in its own VideoView tab.
	/// </summary>
	public class VideoLibraryForm : UserDockableWindow
	{
        // custom variables
        private peltevo.SportPro3.Data.SportDocDrill oDocument;

        // properties

        public peltevo.SportPro3.Data.SportDocDrill Document
        {
            get { return oDocument; }
            set { oDocument = value; }
        }

        private System.Windows.Forms.ListView listViewVideos;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderComments;
        private TD.SandBar.ToolBar toolBar1;
        private ButtonItem buttonItemAdd;
        private ButtonItem buttonItemDelete;
        private ButtonItem buttonItemPlay;

        public VideoLibraryForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The chosen file is added to the drill's video library, which is saved with the drill.
		/// </summary>
		private void buttonItemAdd_Activate(object sender, System.EventArgs e)
		{
            OpenFileDialog oDlg = new OpenFileDialog();
            oDlg.Filter = "Video Files (*.avi;*.wmv;*.mpg;*.mpeg;*.mp4;*.mov)|*.avi;*.wmv;*.mpg;*.mpeg;*.mp4;*.mov|All Files (*.*)|*.*";
            // With no document set, the dialog is not even shown and nothing is added.
            if (oDocument != null && oDlg.ShowDialog(this) == DialogResult.OK)
            {
                VideoItem oVideo = new VideoItem();
                oVideo.Filename = oDlg.FileName;
                oDocument.Data.VideoLibrary.Add(oVideo, true);
                oDocument.IsDirty = true;
                ShowVideos();
            }
		}

		private void buttonItemDelete_Activate(object sender, System.EventArgs e)
		{
            if (listViewVideos.SelectedItems.Count > 0)
            {
                // The VideoId from the Tag, not the list row's index, is passed to IndexOf, and
                // the position it gives is what RemoveAt removes.
                int pos = oDocument.Data.VideoLibrary.IndexOf((int)listViewVideos.SelectedItems[0].Tag);
                oDocument.Data.VideoLibrary.RemoveAt(pos);
                oDocument.IsDirty = true;
                ShowVideos();
            }
		}

        /// <summary>
        /// Opens the selected video as a SportDocVideo of the drill, shown in a VideoView tab
        /// beside the drill's own tab.
        /// </summary>
        private void buttonItemPlay_Activate(object sender, System.EventArgs e)
        {
            if (listViewVideos.SelectedItems.Count > 0)
            {
                // This is the same lookup as Delete: the Tag's VideoId gives the item's position
                // in the library.
                VideoItem oVideo = oDocument.Data.VideoLibrary[oDocument.Data.VideoLibrary.IndexOf((int)listViewVideos.SelectedItems[0].Tag)];

                SportDocVideo oDoc = new SportDocVideo();
                oDoc.AppInfo = oDocument.AppInfo;
                oDoc.SportCtrl = oDocument.SportCtrl;
                oDoc.DrillDoc = oDocument;
                oDoc.VideoItem = oVideo;
                oDoc.FilePath = oVideo.Filename;
                // The new video document is registered both with its drill and with the
                // application's document list.
                oDocument.VideoDocs.Add(oDoc);
                oDocument.AppInfo.Documents.Add(oDoc);

                VideoView oView = new VideoView();
                oView.Document = oDoc;
                oView.Text = oVideo.Name;
                // The view gets this panel's dock manager, so it opens as a tab in the centre dock
                // area.
                oView.Manager = this.Manager;
                oView.OpenDocked(ContainerDockLocation.Centre);
            }
        }

		/// <summary>
		/// Rebuilds the list from the document's video library.
		/// </summary>
		public void ShowVideos()
		{
            // BeginUpdate holds repainting until EndUpdate, and clearing first makes each call a
            // full rebuild after any change to the library.
            listViewVideos.BeginUpdate();
            listViewVideos.Items.Clear();
            foreach (VideoItem oVideo in oDocument.Data.VideoLibrary)
            {
                ListViewItem li = new ListViewItem(oVideo.Name);
                li.SubItems.Add(oVideo.Comments);
                // Keeping the VideoId rather than a row index lets Delete and Play find the item
                // whatever order the list shows.
                li.Tag = oVideo.VideoId;
                listViewVideos.Items.Add(li);
            }
            listViewVideos.EndUpdate();
		}

        #region Designer generated

        private void InitializeComponent()
        {
            this.listViewVideos = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderComments = new System.Windows.Forms.ColumnHeader();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonItemAdd = new TD.SandBar.ButtonItem();
            this.buttonItemDelete = new TD.SandBar.ButtonItem();
            this.buttonItemPlay = new TD.SandBar.ButtonItem();
            this.SuspendLayout();
            // 
            // listViewVideos
            // 
            this.listViewVideos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderComments});
            this.listViewVideos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewVideos.FullRowSelect = true;
            this.listViewVideos.HideSelection = false;
            this.listViewVideos.MultiSelect = false;
            this.listViewVideos.Name = "listViewVideos";
            this.listViewVideos.TabIndex = 0;
            this.listViewVideos.UseCompatibleStateImageBehavior = false;
            this.listViewVideos.View = System.Windows.Forms.View.Details;
            this.listViewVideos.DoubleClick += new System.EventHandler(this.buttonItemPlay_Activate);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Video";
            this.columnHeaderName.Width = 150;
            // 
            // columnHeaderComments
            // 
            this.columnHeaderComments.Text = "Comments";
            this.columnHeaderComments.Width = 200;
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("0f4c7d9e-4b8a-4f7e-9a51-2c6a3e1d5b70");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemAdd,
            this.buttonItemDelete,
            this.buttonItemPlay});
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.TabIndex = 1;
            // 
            // buttonItemAdd
            // 
            this.buttonItemAdd.Image = global::peltevo.SportPro3.Windows.Properties.Resources.plus;
            this.buttonItemAdd.ToolTipText = "Add Video";
            this.buttonItemAdd.Activate += new System.EventHandler(this.buttonItemAdd_Activate);
            // 
            // buttonItemDelete
            // 
            this.buttonItemDelete.Image = global::peltevo.SportPro3.Windows.Properties.Resources.delete_x_16;
            this.buttonItemDelete.ToolTipText = "Delete Video";
            this.buttonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
            // 
            // buttonItemPlay
            // 
            this.buttonItemPlay.Image = global::peltevo.SportPro3.Windows.Properties.Resources.movie;
            this.buttonItemPlay.ToolTipText = "Play Video";
            this.buttonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
            // 
            // VideoLibraryForm
            // 
            this.AllowClose = false;
            this.Controls.Add(this.listViewVideos);
            this.Controls.Add(this.toolBar1);
            this.Name = "VideoLibraryForm";
            this.Size = new System.Drawing.Size(197, 269);
            this.Text = "Video Library";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
