/*
 * A docked document window that plays the video file of its document through a DirectShow filter
 * graph, drawn inside panel1. Load casts Document to SportDocVideo and hands its filename to
 * PlayMovieInWindow. That method builds the graph, gets the control, seeking and video interfaces
 * from it, makes the video window a child of the panel, sizes it and leaves the graph paused. The
 * toolbar buttons and the matching Play menu items share one set of handlers, and SetPlayMenu and
 * SetPlayMenuChecked keep both in step. Resize rescales the video through InitVideoWindow, and
 * Dispose stops the graph, detaches its window and releases the COM object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using TD.SandBar;
using TD.SandDock;
using DirectShowLib;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Document window that plays the video of a video document.
	/// </summary>
    public class VideoView : DockDocument
    {
        #region Private data

        /// <summary>
        /// Sentinel HRESULT: PlayMovieInWindow substitutes it when the graph has no video window,
        /// and InitVideoWindow returns 0 instead of an error when GetVideoSize yields it.
        /// </summary>
        private const int E_NOINTERFACE = unchecked((int)0x80040215);

        /// <summary>
        /// Filter graph built by PlayMovieInWindow; the interface fields below are all casts of
        /// this same COM object, so only this one is released in Dispose, and all stay null until a
        /// file has been rendered.
        /// </summary>
        private IGraphBuilder graphBuilder = null;
        private IMediaControl mediaControl = null;
        private IMediaEventEx mediaEventEx = null;
        private IVideoWindow videoWindow = null;
        private IBasicAudio basicAudio = null;
        private IBasicVideo basicVideo = null;
        private IMediaSeeking mediaSeeking = null;
        private IMediaPosition mediaPosition = null;

        #endregion

        #region Designer variables

        private System.Windows.Forms.Panel panel1;
        private TD.SandBar.ToolBar toolBarPlay;
        private TD.SandBar.ButtonItem buttonItemPlay;
        private TD.SandBar.ButtonItem buttonItemPause;
        private TD.SandBar.ButtonItem buttonItemStop;
        private TD.SandBar.MenuBar menuBarVideo;
		private TD.SandBar.MenuBarItem menuBarItemPlay;
        private TD.SandBar.MenuButtonItem menuButtonItemPlay;
        private TD.SandBar.MenuButtonItem menuButtonItemPause;
        private TD.SandBar.MenuButtonItem menuButtonItemStop;
        private System.ComponentModel.IContainer components;

        #endregion

        public VideoView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Sets the stopped state first (Play and Stop enabled, Stop checked), which matches the
        /// paused-at-start graph PlayMovieInWindow leaves; the cast throws InvalidCastException if
        /// the document is not a SportDocVideo.
        /// </summary>
        private void VideoView_Load(object sender, EventArgs e)
        {
            SetPlayMenu(true, false, true);
            SetPlayMenuChecked(false, false, true);
            if (Document != null)
            {
                peltevo.SportPro3.Data.SportDocVideo docVideo =
                    (peltevo.SportPro3.Data.SportDocVideo)Document;
                PlayMovieInWindow(docVideo.VideoItem.Filename);
            }
        }
        public void ViewActive()
        {
        }
        public void ViewDeactivate()
        {
        }

        private void buttonItemPlay_Activate(object sender, EventArgs e)
        {
            if (mediaControl != null)
            {
                mediaControl.Run();

                // SetPlayMenu clears every check, so the next call leaves Play as the only checked
                // item, with all three commands enabled while running.
                SetPlayMenu(true, true, true);
                SetPlayMenuChecked(true, false, false);
            }
        }

        private void buttonItemPause_Activate(object sender, EventArgs e)
        {
            if (mediaControl != null)
            {
                mediaControl.Pause();

                // Enabled states stay as Play set them, so Play remains available to resume.
                SetPlayMenuChecked(false, true, false);
            }
        }

        private void buttonItemStop_Activate(object sender, EventArgs e)
        {
            if (mediaControl != null && mediaSeeking != null)
            {
                // Rewinding takes three steps: the graph is stopped, its current position is set
                // to time 0 while NoPositioning leaves the stop position unchanged, and then it is
                // paused so the first frame shows again, as right after loading.
                DsLong seekStart = new DsLong(0);
                mediaControl.Stop();
                mediaSeeking.SetPositions(seekStart,
                    AMSeekingSeekingFlags.AbsolutePositioning, null,
                    AMSeekingSeekingFlags.NoPositioning);
                mediaControl.Pause();
                SetPlayMenu(true, false, true);
                SetPlayMenuChecked(false, false, true);
            }
        }

        /// <summary>
        /// Applies enabled states to the toolbar buttons and menu items alike and clears every
        /// check; callers follow it with SetPlayMenuChecked to mark the current state.
        /// </summary>
        private void SetPlayMenu(bool bPlay, bool bPause, bool bStop)
        {
            buttonItemPlay.Enabled = bPlay;
            buttonItemPause.Enabled = bPause;
            buttonItemStop.Enabled = bStop;

            menuButtonItemPlay.Enabled = bPlay;
            menuButtonItemPause.Enabled = bPause;
            menuButtonItemStop.Enabled = bStop;

            buttonItemPlay.Checked = false;
            buttonItemPause.Checked = false;
            buttonItemStop.Checked = false;

            menuButtonItemPlay.Checked = false;
            menuButtonItemPause.Checked = false;
            menuButtonItemStop.Checked = false;
        }
        private void SetPlayMenuChecked(bool bPlay, bool bPause, bool bStop)
        {
            buttonItemPlay.Checked = bPlay;
            buttonItemPause.Checked = bPause;
            buttonItemStop.Checked = bStop;

            menuButtonItemPlay.Checked = bPlay;
            menuButtonItemPause.Checked = bPause;
            menuButtonItemStop.Checked = bStop;
        }

        /// <summary>
        /// RenderFile lets the graph builder pick the filters for the file; a failing HRESULT
        /// becomes an exception via ThrowExceptionForHR and propagates out of Load.
        /// </summary>
        private void PlayMovieInWindow(string filename)
        {
            int hr = 0;

            // Get the graphbuilder object
            this.graphBuilder = new FilterGraph() as IGraphBuilder;

            // Have the graph builder construct its the appropriate graph
            // automatically
            hr = this.graphBuilder.RenderFile(filename, null);
            DsError.ThrowExceptionForHR(hr);

            // QueryInterface for DirectShow interfaces
            this.mediaControl = (IMediaControl)this.graphBuilder;
            // Direct casts throw InvalidCastException if the graph lacks the interface, while the
            // video and audio queries below use 'as' and leave null when it is absent.
            this.mediaEventEx = (IMediaEventEx)this.graphBuilder;
            this.mediaSeeking = (IMediaSeeking)this.graphBuilder;
            this.mediaPosition = (IMediaPosition)this.graphBuilder;
            
            // Query for video interfaces, which may not be relevant 
            // for audio files
            this.videoWindow = this.graphBuilder as IVideoWindow;
            this.basicVideo = this.graphBuilder as IBasicVideo;
            
            // Query for audio interfaces, which may not be relevant for 
            // video-only files
            this.basicAudio = this.graphBuilder as IBasicAudio;

            // Place the video window inside the panel
            hr = (this.videoWindow != null) ? this.videoWindow.put_Owner(panel1.Handle) : E_NOINTERFACE;
            // With a video window present, it is parented to panel1 and styled as a child window
            // so it draws inside this view.
            if (hr != E_NOINTERFACE)
            {
                DsError.ThrowExceptionForHR(hr);

                // 0x40000000 WS_CHILD   
                // 0x04000000 WS_CLIPSIBLINGS
                // 0x02000000 WS_CLIPCHILDREN
                hr = this.videoWindow.put_WindowStyle(
                    (WindowStyle)(WindowStyle.Child | WindowStyle.ClipSiblings
                    | WindowStyle.ClipChildren));
                DsError.ThrowExceptionForHR(hr);
            }

            // Sizes the video to the view now; later size changes go through VideoView_Resize.
            hr = this.InitVideoWindow(1, 1);
            DsError.ThrowExceptionForHR(hr);

            this.Focus();

            // Pausing cues the graph so a frame is shown without starting playback.
            mediaControl.Pause();
        }

        /// <summary>
        /// Called to initialize the video window
        /// </summary>
        /// <returns> 
        /// The return value is the error code from set video size. 
        /// This can be used to detect failure to get video size for 
        /// audio only files.
        /// </returns>
        private int InitVideoWindow(int nMultiplier, int nDivider)
		{
			int hr = 0;
			int lHeight;
			int lWidth;
			int newLeftPos;
			int newTopPos;
			float zoom;
			// No IBasicVideo means no video to place; returning 0 lets callers pass the result to
			// ThrowExceptionForHR without an exception.
			if (basicVideo == null)
			{
				return 0;
            }

            // Read the default video size.
            hr = basicVideo.GetVideoSize(out lWidth, out lHeight);
            if (hr == E_NOINTERFACE)
            {
				return 0;
			}

            // Scale the video down to fit the client area.
            if (lWidth > this.ClientSize.Width || lHeight > this.ClientSize.Height)
            {
                if (lWidth >= lHeight)
                {
                    zoom = (float) this.ClientSize.Height / (float) lHeight;
                    if ((lWidth * zoom) > this.ClientSize.Width)
                        zoom = (float) this.ClientSize.Width / (float) lWidth;
                }
                else
                {
                    zoom = (float) this.ClientSize.Width / (float) lWidth;
                    if ((lHeight * zoom) > this.ClientSize.Height)
                        zoom = (float) this.ClientSize.Height / (float) lHeight;
                }
            }
            else
                zoom = 1.0f;

            lWidth = (int) Math.Round((float) lWidth * zoom);
            lHeight = (int) Math.Round((float) lHeight * zoom);

            // Center the video in the client area.
			newLeftPos = (this.ClientSize.Width - lWidth) / 2;
            newTopPos = (this.ClientSize.Height - lHeight) / 2;

            hr = this.videoWindow.SetWindowPosition(newLeftPos, newTopPos, lWidth, lHeight);
            return hr;
		}

        private void VideoView_Resize(object sender, EventArgs e)
        {
            int hr = 0;
            // Runs on every size change; if the graph has not been built yet, basicVideo is null
            // and the call returns 0.
            hr = this.InitVideoWindow(1, 1);
            DsError.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Closes the document when its view closes; the graph itself is torn down in Dispose.
        /// </summary>
        private void VideoView_Closing(object sender, DockControlClosingEventArgs e)
        {
            if (Document != null)
            {
                peltevo.SportPro3.Data.SportDocVideo docVideo =
                    (peltevo.SportPro3.Data.SportDocVideo)
                    Document;
                docVideo.Close();
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The graph is stopped and its video window hidden and detached from panel1 before the
			// COM object is released.
			if( disposing )
			{
				if (this.mediaControl != null)
				{
					this.mediaControl.Stop();
				}
				if (this.videoWindow != null)
				{
					this.videoWindow.put_Visible(OABool.False);
					this.videoWindow.put_Owner(IntPtr.Zero);
				}
				if (this.graphBuilder != null && Marshal.IsComObject(this.graphBuilder))
				{
					Marshal.ReleaseComObject(this.graphBuilder);
				}
				// Nulling the fields makes the button handlers' null checks skip any later
				// command.
				this.graphBuilder = null;
				this.mediaControl = null;
				this.mediaEventEx = null;
				this.videoWindow = null;
				this.basicAudio = null;
				this.basicVideo = null;
				this.mediaSeeking = null;
				this.mediaPosition = null;
				if(components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoView));
			this.panel1 = new System.Windows.Forms.Panel();
			this.menuBarVideo = new TD.SandBar.MenuBar();
			this.menuBarItemPlay = new TD.SandBar.MenuBarItem();
			this.menuButtonItemPlay = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemPause = new TD.SandBar.MenuButtonItem();
			this.menuButtonItemStop = new TD.SandBar.MenuButtonItem();
			this.toolBarPlay = new TD.SandBar.ToolBar();
			this.buttonItemPlay = new TD.SandBar.ButtonItem();
			this.buttonItemPause = new TD.SandBar.ButtonItem();
			this.buttonItemStop = new TD.SandBar.ButtonItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Controls.Add(this.menuBarVideo);
			this.panel1.Controls.Add(this.toolBarPlay);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(550, 400);
			this.panel1.TabIndex = 0;
			// 
			// menuBarVideo
			// 
			this.menuBarVideo.AllowMerge = true;
			this.menuBarVideo.Guid = new System.Guid("4dab5be3-6723-414a-acaa-cc49932e549e");
			this.menuBarVideo.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                this.menuBarItemPlay});
			this.menuBarVideo.Location = new System.Drawing.Point(0, 24);
			this.menuBarVideo.Name = "menuBarVideo";
			this.menuBarVideo.OwnerForm = null;
			this.menuBarVideo.Size = new System.Drawing.Size(550, 21);
			this.menuBarVideo.TabIndex = 1;
			this.menuBarVideo.Text = "menuBar1";
			this.menuBarVideo.Visible = false;
			// 
			// menuBarItemPlay
			// 
			this.menuBarItemPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                     this.menuButtonItemPlay,
                                                                                     this.menuButtonItemPause,
                                                                                     this.menuButtonItemStop});
			this.menuBarItemPlay.MergeAction = TD.SandBar.ItemMergeAction.Append;
			this.menuBarItemPlay.MergeIndex = 2;
			this.menuBarItemPlay.Text = "&Play";
			// 
			// menuButtonItemPlay
			// 
			this.menuButtonItemPlay.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPlay.Image")));
			this.menuButtonItemPlay.Text = "Play";
			this.menuButtonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
			// 
			// menuButtonItemPause
			// 
			this.menuButtonItemPause.Enabled = false;
			this.menuButtonItemPause.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemPause.Image")));
			this.menuButtonItemPause.Text = "Pause";
			this.menuButtonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
			// 
			// menuButtonItemStop
			// 
			this.menuButtonItemStop.Checked = true;
			this.menuButtonItemStop.Image = ((System.Drawing.Image)(resources.GetObject("menuButtonItemStop.Image")));
			this.menuButtonItemStop.Text = "Stop";
			this.menuButtonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
			// 
			// toolBarPlay
			// 
			this.toolBarPlay.Guid = new System.Guid("3ab44369-bf99-4d9f-a6c0-316a11839383");
			this.toolBarPlay.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                 this.buttonItemPlay,
                                                                                 this.buttonItemPause,
                                                                                 this.buttonItemStop});
			this.toolBarPlay.Location = new System.Drawing.Point(0, 0);
			this.toolBarPlay.Name = "toolBarPlay";
			this.toolBarPlay.Size = new System.Drawing.Size(550, 24);
			this.toolBarPlay.TabIndex = 0;
			this.toolBarPlay.Text = "Video Controls";
			// 
			// buttonItemPlay
			// 
			this.buttonItemPlay.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Play;
			this.buttonItemPlay.ToolTipText = "Play";
			this.buttonItemPlay.Activate += new System.EventHandler(this.buttonItemPlay_Activate);
			// 
			// buttonItemPause
			// 
			this.buttonItemPause.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Pause;
			this.buttonItemPause.ToolTipText = "Pause";
			this.buttonItemPause.Activate += new System.EventHandler(this.buttonItemPause_Activate);
			// 
			// buttonItemStop
			// 
			this.buttonItemStop.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Stop;
			this.buttonItemStop.ToolTipText = "Stop";
			this.buttonItemStop.Activate += new System.EventHandler(this.buttonItemStop_Activate);
			// 
			// VideoView
			// 
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.Controls.Add(this.panel1);
			this.Name = "VideoView";
			this.PersistState = true;
			this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.VideoView_Closing);
			this.Load += new System.EventHandler(this.VideoView_Load);
			this.Resize += new System.EventHandler(this.VideoView_Resize);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
