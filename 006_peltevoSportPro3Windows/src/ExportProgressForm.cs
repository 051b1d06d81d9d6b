/*
 * Runs a drill export in the background while a small progress dialog is shown. On load the form
 * hands its field data and field info to a PrintDrill renderer set up in the constructor, then
 * starts a BackgroundWorker. For AVI and WMV the worker renders the play, plus repeated intro and
 * end frames, into an in-memory bitmap list; the completed handler then feeds that list into a
 * Splicer timeline and renders it to the file. For Flash and SVG the worker drives an IExport
 * writer screen by screen and can add an HTML page that embeds the result. Progress reaches the
 * bar through ShowProgress, which marshals onto the UI thread, and Cancel raises a flag that the
 * worker checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DirectShowLib;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;
using Splicer;
using Splicer.Renderer;
using Splicer.Timeline;
using Splicer.WindowsMedia;


namespace peltevo.SportPro3.Windows
{
	public class ExportProgressForm : Form
	{
		/// <summary>
		/// Signature matching ShowProgress, so the worker thread can queue it onto the UI thread
		/// with BeginInvoke.
		/// </summary>
		private delegate void ShowProgressDelegate(int iTotal, int iSoFar);

		private FieldData oData;
		private FieldInfo oFieldInfo;
		/// <summary>
		/// Renderer configured in the constructor; it draws the video frames and supplies offset,
		/// display size, page size, config and SVG labels to the Flash and SVG writers.
		/// </summary>
		private PrintDrill oPrintDrill;
		private enExport iExportType;
		private string sFilename;
		private Color colourSelect;
		/// <summary>
		/// Whether Flash and SVG exports also get a companion .html page; the constructor turns it
		/// on.
		/// </summary>
		private bool bHTML;
		/// <summary>
		/// Compressor filter for AVI; when left null, WriteAVI looks one up by the Comprressor name
		/// and stores the result here.
		/// </summary>
		private IBaseFilter oVidCompressor;
		private string sComprressor;
        /// <summary>
        /// Video frames: created in Load, filled on the worker thread by ProcessAVI, then read by
        /// WriteAVI on the UI thread after the worker has finished.
        /// </summary>
        private List<Image> listFrames;
		private int iSpeed;
        private float _IntroSeconds;

        private IContainer components;
        private Button buttonCancel;
        private ProgressBar progressBar1;
        private MRG.Controls.UI.LoadingCircle loadingCircle1;
        private BackgroundWorker backgroundWorker1;

		public Color SelectColour
		{
			set { this.colourSelect = value; }
			get { return this.colourSelect; }
		}

		public FieldData Data
		{
			get { return this.oData; }
			set { this.oData = value; }
		}

		public FieldInfo Info
		{
			get { return this.oFieldInfo; }
			set { this.oFieldInfo = value; }
		}

		public PrintDrill PrintDrill
		{
			get { return this.oPrintDrill; }
			set { this.oPrintDrill = value; }
		}

		public enExport ExportType
		{
			get { return this.iExportType; }
			set { this.iExportType = value; }
		}

		public string Filename
		{
			get { return this.sFilename; }
			set { this.sFilename = value; }
		}

		public int Speed
		{
			get { return this.iSpeed; }
			set { this.iSpeed = value; }
		}

		public bool HTML
		{
			get { return this.bHTML; }
			set { this.bHTML = value; }
		}

		public IBaseFilter VidCompressor
		{
			get { return this.oVidCompressor; }
			set { this.oVidCompressor = value; }
		}

		public string Comprressor
		{
			get { return this.sComprressor; }
			set { this.sComprressor = value; }
		}

        /// <summary>
        /// Seconds of extra frames before and after the play; ProcessAVI multiplies it by Speed to
        /// get a frame count, and the Flash and SVG writers receive it directly.
        /// </summary>
        public float IntroSeconds
        {
            get { return _IntroSeconds; }
            set { _IntroSeconds = value; }
        }

        public ExportProgressForm()
		{
			this.InitializeComponent();
			this.oPrintDrill = new PrintDrill();
			this.oPrintDrill.Config.FromSettings();
			this.oPrintDrill.ShowText = false;
			this.oPrintDrill.ColourBG = Color.Black.ToArgb();
			this.oPrintDrill.FieldPos = new FieldPoint(0, 0);
			this.oPrintDrill.FieldOffset = new FieldPoint(0, 0);
			this.oPrintDrill.PageScale = 1;
			this.bHTML = true;
		}
	
		/// <summary>
		/// Data and Info must be assigned before the form is shown, because they are copied into
		/// the renderer here just before the worker starts.
		/// </summary>
		private void ExportProgressForm_Load(object sender, EventArgs e)
		{
			this.oPrintDrill.Data = this.Data;
			this.oPrintDrill.Field = this.Info;
			
			this.listFrames = new List<Image>();
			
			this.backgroundWorker1.RunWorkerAsync();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// While the worker runs, Cancel only raises the cancellation flag; the completed
			// handler closes the form once DoWork returns.
			if (this.backgroundWorker1.IsBusy)
			{
				this.backgroundWorker1.CancelAsync();
			}
			else
			{
				Close();
			}
		}

		private void CompleteExport()
		{
			Close();
		}

        private void ProcessAVI()
        {
            // Unlike ProcessSwf, a failed delete is not caught here; the exception ends DoWork and
            // is shown from e.Error.
            if (File.Exists(this.Filename))
            {
                File.Delete(this.Filename);
            }

            FieldLogicPlay oFieldPlayer = new FieldLogicPlay( this.oData, this.oFieldInfo, null);

            oFieldPlayer.ShowOwners = true;
            oFieldPlayer.UpdateData();
            oFieldPlayer.NextScreen();
            RenderFrame(oFieldPlayer);

            oFieldPlayer.UpdateData();

            // Math.Round rounds halves to even, so Speed 5 with IntroSeconds 0.5 gives 2.5 and
            // then 2 frames, while 1.5 seconds gives 7.5 and then 8.
            int iIntroFrames = (int)Math.Round((double)(this.Speed * this.IntroSeconds));

            // This count only sizes the progress bar; the loop below runs until NextScreen returns
            // true, however many frames that takes.
            int iFrames = this.oData.Items.GetMaxNumberFrames();
            int iCurFrame = 1;

            //the play starts at this frame so add an intro
            for (int i = 0; i < iIntroFrames; i++)
            {
                // No NextScreen call sits between these renders, so the player is not advanced
                // while they are added.
                listFrames.Add(RenderFrame(oFieldPlayer));
            }
            
            this.ShowProgress(iFrames, 0);

            // Cancellation stops only this loop; the end frames below are still rendered, and
            // because DoWork then sets e.Cancel, the completed handler writes nothing.
            while (!this.backgroundWorker1.CancellationPending && false == oFieldPlayer.NextScreen())
            {
                listFrames.Add(RenderFrame(oFieldPlayer));

                this.ShowProgress(iFrames, iCurFrame);
                iCurFrame++;
            }

            //the play finishes at this frame so add an end
            for (int i = 0; i < iIntroFrames; i++)
            {
                listFrames.Add(RenderFrame(oFieldPlayer));
            }

        }

        private void ProcessSwf()
        {
            // A file that cannot be deleted ends the export after a message box, without an
            // exception reaching the completed handler.
            bool bOK = true;

            if (File.Exists(this.Filename))
            {
                try
                {
                    File.Delete(this.Filename);
                }
                catch
                {
                    bOK = false;
                    MessageBox.Show("Access to the file " + this.Filename + " is deined.");
                }
            }
            
            if (bOK)
            {

                // DoWork calls this method only for Flash or SVG, so one of the two branches below
                // always assigns oExport.
                IExport oExport = null;

                if (this.iExportType == enExport.Flash)
                {
                    oExport = (IExport)new ExportSWF(
                        this.Filename,
                        this.oData,
                        this.oFieldInfo,
                        this.Speed,
                        FieldGeo.FieldPointToPoint(this.oPrintDrill.FieldOffset),
                        FieldGeo.FieldSizeToSize(this.oPrintDrill.FieldDisplay),
                        this.oPrintDrill.Config,
                        this.IntroSeconds);
                }
                else if (this.iExportType == enExport.SVG)
                {
                    oExport = (IExport)new ExportSVG(
                        this.Filename,
                        this.oData,
                        this.oFieldInfo,
                        this.Speed,
                        FieldGeo.FieldPointToPoint(this.oPrintDrill.FieldOffset),
                        FieldGeo.FieldSizeToSize(this.oPrintDrill.FieldDisplay),
                        this.oPrintDrill.Config,
                        this.IntroSeconds);

                    ((ExportSVG)oExport).SVGTemplate = MainCtrl.Instance.AppInfo.GetSVGTemplate();
                }

                // The watermark is added only in evaluation mode, while the created-with mark is
                // set for every export.
                if (MainCtrl.Instance.AppInfo.IsEval())
                {
                    oExport.WaterMark = MainCtrl.Instance.AppInfo.GetWaterMarkStream();
                }

                oExport.CreatedWithMark = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();
                oExport.SVGLabels = this.oPrintDrill.RenderLabelsSVG();

                int iFrames = this.oData.Items.GetMaxNumberFrames();
                int iCurFrame = 1;

                this.ShowProgress(iFrames, 0);

                // This loop does not check for cancellation, so Cancel takes effect only after
                // every screen is written, and then it just skips the HTML page.
                while (false == oExport.NextScreen())
                {
                    this.ShowProgress(iFrames, iCurFrame);
                    iCurFrame++;
                }
                // ShowProgress ignores a total of -1, so this call leaves the bar as it is.
                this.ShowProgress(-1, -1);

                // The page goes next to the export, with the extension swapped: for example,
                // C:\out\drill.swf becomes C:\out\drill.html.
                if (this.HTML && !this.backgroundWorker1.CancellationPending)
                {
                    FileInfo oFile = new FileInfo(this.Filename);

                    StreamWriter oWriter = new StreamWriter(this.Filename.Replace(".swf", ".html").Replace(".svg", ".html"));
                    
                    // This is the Internet Explorer mark of the web, which makes the browser treat
                    // the local page as internet-zone content.
                    oWriter.WriteLine("<!-- saved from url=(0014)about:internet -->");
                    oWriter.WriteLine("<html>");
                    oWriter.WriteLine("<head>");
                    oWriter.WriteLine("<style type=\"text/css\">");
                    oWriter.WriteLine("body {margin: 0px 0px 0px 0px;}");
                    oWriter.WriteLine("</style>");
                    oWriter.WriteLine("</head>");
                    oWriter.WriteLine("<body >");

                    if (this.iExportType == enExport.Flash)
                    {
                        oWriter.WriteLine("<object classid=\"clsid:d27cdb6e-ae6d-11cf-96b8-444553540000\" codebase=\"http://fpdownload.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=8,0,0,0\" width=\"" + this.oPrintDrill.PageSize.Width + "\" height=\"" + this.oPrintDrill.PageSize.Height + "\" ID=\"flashDrill\">");
                        // FileInfo.Name drops the folder, so the page refers to the export by a
                        // relative name in its own directory, with spaces written as %20.
                        oWriter.WriteLine("\t<param name=\"movie\" value=\"" + oFile.Name.Replace(" ", "%20") + "\">");
                        oWriter.WriteLine("\t<param name=\"quality\" value=\"high\">");
                        oWriter.WriteLine("\t<param name=\"loop\" value=\"1\">");
                        oWriter.WriteLine("\t<embed name=\"flashDrill\" src=\"" + oFile.Name.Replace(" ", "%20") + "\" width=\"" + this.oPrintDrill.PageSize.Width + "\" height=\"" + this.oPrintDrill.PageSize.Height + "\" loop=\"1\" quality=\"high\" pluginspage=\"http://www.macromedia.com/go/getflashplayer\" type=\"application/x-shockwave-flash\" menu=\"true\"></embed>");
                        oWriter.WriteLine("</object>");
                    }
                    else if (this.iExportType == enExport.SVG)
                    {
                        // This WriteLine overload formats its arguments, filling {0}, {1} and {2}
                        // with the file name and the page width and height.
                        oWriter.WriteLine("<embed src='{0}' width='{1}' height='{2}' style='border: 1px solid black;' type='image/svg+xml' />", oFile.Name.Replace(" ", "%20"), this.oPrintDrill.PageSize.Width, this.oPrintDrill.PageSize.Height);
                    }
                    oWriter.WriteLine("</body>");
                    oWriter.WriteLine("</html>");
                    oWriter.Close();
                }

                
            }

        }

        /// <summary>
        /// Returns an iframe sized to the renderer's page that loads sFile; sFile is inserted
        /// without escaping.
        /// </summary>
        public string GetFlashHTML(string sFile)
        {
            string sSWF = "";

            sSWF += "<iframe frameborder=\"0\" width=\"" + this.oPrintDrill.PageSize.Width + "\" height=\"" + this.oPrintDrill.PageSize.Height + "\" scrolling=\"no\" src=\"" + sFile + "\">";
            sSWF += "</iframe>";

            return sSWF;
        }

        private void ShowProgress(int iTotal, int iSoFar)
        {
            // The worker thread calls this method, so the first branch runs only once BeginInvoke
            // has brought the call onto the UI thread.
            if (this.progressBar1.InvokeRequired == false)
            {
                if (iTotal != -1)
                {
                    // Maximum is set before Value, and Value is clamped because the play can step
                    // past the frame count: with a total of 120, step 121 still shows 120.
                    this.progressBar1.Maximum = iTotal;
                    if (iSoFar > iTotal)
                    {
                        iSoFar = iTotal;
                    }
                    this.progressBar1.Value = iSoFar;
                }
            }
            else
            {
                ShowProgressDelegate progressDelegate = this.ShowProgress;

                // BeginInvoke queues the update without waiting, so the worker keeps rendering.
                this.BeginInvoke(progressDelegate, new object[] { iTotal, iSoFar });
            }
        }

        private Bitmap RenderFrame(FieldLogicPlay oFieldPlayer)
        {
            // The Bitmap constructor copies the rendered image, so each list entry is its own
            // bitmap.
            Bitmap bmp = new Bitmap(this.oPrintDrill.RenderPlay(oFieldPlayer, true, true));

            return bmp;
        }

        private Bitmap RenderFrameSWF(FieldLogicPlay oFieldPlayer, bool bShowGB, bool bShowPlay)
        {
            Bitmap oBitmap = new Bitmap(this.oPrintDrill.RenderPlay(oFieldPlayer, bShowGB, bShowPlay));

            // Drawing onto a new 32bpp ARGB bitmap gives the result an alpha channel whatever
            // format RenderPlay returned.
            Bitmap oTransparent = new Bitmap(oBitmap.Width, oBitmap.Height, PixelFormat.Format32bppArgb);
            Graphics oGraphics = Graphics.FromImage(oTransparent);

            oGraphics.DrawImageUnscaled(oBitmap, 0, 0);

            return oTransparent;
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any other export type does no work here, and the completed handler then calls
            // WriteAVI on an empty list.
            if (this.ExportType == enExport.AVI || this.ExportType == enExport.WMV)
            {
                this.ProcessAVI();                
            }
            else if (this.ExportType == enExport.Flash || this.ExportType == enExport.SVG)
            {
                this.ProcessSwf();
            }
            // Setting e.Cancel makes RunWorkerCompleted report Cancelled, which stops the video
            // from being written.
            e.Cancel = this.backgroundWorker1.CancellationPending;
        }

        /// <summary>
        /// Left empty; progress reaches the bar through ShowProgress instead of ReportProgress.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// This runs on the UI thread. Every type but Flash reaches WriteAVI unless the export failed
        /// or was cancelled, and for SVG the frame
        /// list is empty, so nothing is written.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is set when DoWork throws, for example when deleting the existing video file
            // fails.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Export");
            }
            else if (!e.Cancelled && this.ExportType != enExport.Flash)
            {
                // WriteAVI runs on the UI thread, so the dialog is blocked until the video is
                // encoded.
                this.WriteAVI();
            }
            this.Close();
        }
        
        private void WriteAVI()
        {
            // An empty list writes no file.
            if (listFrames.Count > 0)
            {
                using (ITimeline oTimeLine = new DefaultTimeline())
                {
                    // Add a video group to the timeline
                    // and create a video track within it.
                    IGroup oGroup = oTimeLine.AddVideoGroup(32, listFrames[0].Width, listFrames[0].Height);
                    // The video group uses 32-bit depth and takes its size from the first frame.
                    ITrack oTrack = oGroup.AddTrack();

                    // Add the frames to the track, each shown for the frame delay.
                    float fMSDelay = this.Speed * 10f / this.Data.FieldHeader.Scale;
                    // Speed × 10 / Scale gives milliseconds per frame: Speed 10 and Scale 2 give
                    // 50 ms, so each image lasts 0.05 s.
                    double dDelay = fMSDelay / 1000d;

                    for (int i = 0; i < listFrames.Count; i++)
                    {
                        oTrack.AddImage(listFrames[i], 0, dDelay);
                    }

                    // Render!
                    try
                    {
                        if (this.ExportType == enExport.AVI)
                        {
                            // The interface ID of IBaseFilter, so that BindToObject returns the
                            // compressor as a filter.
                            Guid gCompressor = typeof(IBaseFilter).GUID;
                            if (this.oVidCompressor == null)
                            {
                                object comobj = null;

                                // The name must match exactly; if several devices match, the last
                                // one bound wins. Every device name is logged.
                                foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory))
                                {
                                    if (device.Name.CompareTo(this.Comprressor) == 0)
                                    {
                                        device.Mon.BindToObject(null, null, ref gCompressor, out comobj);
                                    }
                                    Logging.WriteToLog(device.Name);
                                }

                                // If no device matched, comobj stays null and a null compressor is
                                // passed to the AVI renderer.
                                this.oVidCompressor = (IBaseFilter)comobj;
                            }

                            using (AviFileRenderer renderAVI = new AviFileRenderer(oTimeLine, this.Filename, this.oVidCompressor, null, null, null))
                            {
                                renderAVI.Render();
                            }
                        }
                        else
                        {
                            // An audio group is added only on the WMV path; the AVI timeline has
                            // video only.
                            oTimeLine.AddAudioGroup();

                            using (WindowsMediaRenderer renderWMV = new WindowsMediaRenderer(oTimeLine, this.Filename, WindowsMediaProfiles.HighQualityVideo))
                            {
                                renderWMV.Render();                            
                            }
                        }
                    }
                    catch (SplicerException ex)
                    {
                        // Only SplicerException is caught; any other failure propagates from the
                        // completed handler.
                        MessageBox.Show(ex.Message, "Video Export");
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WorkerSupportsCancellation must stay on for CancelAsync in the Cancel handler, and with
        /// ControlBox off the form has no close box, so Cancel and the completed handler are what
        /// close it.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new Button();
            this.progressBar1 = new ProgressBar();
            this.loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
            this.backgroundWorker1 = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(184, 85);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 45);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(419, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = true;
            this.loadingCircle1.Color = Color.CornflowerBlue;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Location = new Point(184, 12);
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 24;
            this.loadingCircle1.OuterCircleRadius = 9;
            this.loadingCircle1.RotationSpeed = 30;
            this.loadingCircle1.Size = new Size(75, 23);
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.IE7;
            this.loadingCircle1.TabIndex = 2;
            this.loadingCircle1.Text = "loadingCircle1";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // ExportProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            // Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
            this.Text = "Exporting";
            this.ClientSize = new Size(439, 116);
            this.ControlBox = false;
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.ExportProgressForm_Load);
            this.ResumeLayout(false);
        }
    }
}
