/*
 * Exports a drill to several files on a background worker, posts each one to the server, and moves
 * a progress bar as it goes. Before the form is shown, the caller sets Data, Info, Filename,
 * Title, FullPath, GUID, Speed, CategoryID and IntroSeconds. Load hands Data and Info to the
 * shared PrintDrill and starts the worker. DoWork runs the steps in a fixed order: SWF animation,
 * colour and black-and-white PNGs, the drill file itself, then SVG. Each later step runs only
 * while Status still holds the server's "success" reply, and the form closes itself when the
 * worker finishes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Data;
using System.Net;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace peltevo.SportPro3.Windows
{
    public class UploadProgressForm : System.Windows.Forms.Form
    {
        private delegate void ShowProgressDelegate(int iTotal, int iSoFar);
        /// <summary>
        /// The exact reply text the server sends for an accepted upload; every step after the SWF
        /// is gated on Status matching it.
        /// </summary>
        private const String sUploadSuccess = "success";

        /// <summary>
        /// Passed to both the SWF and SVG exporters.
        /// </summary>
        private float _IntroSeconds;
        public float IntroSeconds
        {
            get { return _IntroSeconds; }
            set { _IntroSeconds = value; }
        }

        private Color colourSelect = System.Drawing.Color.Transparent;
        public System.Drawing.Color SelectColour
        {
            get { return colourSelect; }
            set { colourSelect = value; }
        }

        /// <summary>
        /// Handed to PrintDrill at load; the SWF and SVG exporters get copies of it.
        /// </summary>
        private FieldData oData;
        public FieldData Data
        {
            get { return oData; }
            set { oData = value; }
        }

        private FieldInfo oFieldInfo;
        public FieldInfo Info
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        private PrintDrill oPrintDrill;
        public PrintDrill PrintDrill
        {
            get { return oPrintDrill; }
            set { oPrintDrill = value; }
        }

        /// <summary>
        /// Used as the folder for the exported files. For example, "C:\out" with Title "My Drill"
        /// gives "C:\out\My_Drill.swf".
        /// </summary>
        private String sFilename;
        public String Filename
        {
            get { return sFilename; }
            set { sFilename = value; }
        }

        private String sTitle;
        public String Title
        {
            get { return sTitle; }
            set { sTitle = value; }
        }

        /// <summary>
        /// The drill file uploaded as form 4, also sent as externalFilePath with every upload.
        /// </summary>
        private String sFullpath;
        public string FullPath
        {
            get { return sFullpath; }
            set { sFullpath = value;}
        }

        /// <summary>
        /// Sent to the server as "id".
        /// </summary>
        private string sGUID;
        public string GUID
        {
            get { return sGUID; }
            set { sGUID = value; }
        }

        private int iSpeed;
        public int Speed
        {
            get { return iSpeed; }
            set { iSpeed = value; }
        }

        /// <summary>
        /// Holds the last server reply or an error message, and decides whether the next export
        /// step runs.
        /// </summary>
        private String sStatus;
        public String Status
        {
            get { return sStatus; }
            set { sStatus = value; }
        }

        /// <summary>
        /// Sent to the server as "scId".
        /// </summary>
        private int _categoryID;
        public int CategoryID
        {
            get { return _categoryID; }
            set { _categoryID = value; }
        }

        /// <summary>
        /// Sets PrintDrill up to render from saved settings, with no text and a black background,
        /// at the origin and at scale 1.
        /// </summary>
        public UploadProgressForm()
        {
            InitializeComponent();

            oPrintDrill = new PrintDrill();
            oPrintDrill.Config.FromSettings();
            oPrintDrill.ShowText = false;
            oPrintDrill.ColourBG = System.Drawing.Color.Black.ToArgb();
            oPrintDrill.FieldPos = new FieldPoint(0, 0);
            oPrintDrill.FieldOffset = new FieldPoint(0, 0);
            oPrintDrill.PageScale = 1f;

            // Process-wide setting, so HttpWebRequest sends the post body without first waiting
            // for a 100-Continue reply.
            System.Net.ServicePointManager.Expect100Continue = false;
        }

        private void ExportProgressForm_Load(object sender, EventArgs e)
        {
            oPrintDrill.Data = this.Data;
            oPrintDrill.Field = this.Info;
            // The animation and SVG show the whole field, on a page of that size (the size sent
            // with each file), as the export dialog sets them.
            oPrintDrill.FieldDisplay = this.Info.FieldSize;
            oPrintDrill.PageSize = oPrintDrill.FieldDisplay;

            // Evaluation copies get a watermark and non-Pro licences get a created-with mark on
            // the PrintDrill renders.
            if (MainCtrl.Instance.AppInfo.IsEval())
                oPrintDrill.WaterMark = MainCtrl.Instance.AppInfo.GetWaterMarkStream();
            

            if (!MainCtrl.Instance.AppInfo.IsLicenseKeyPro())
                oPrintDrill.CreatedWith = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();

            // Must come last, since DoWork reads the PrintDrill set up above.
            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// CancelAsync only sets a flag. The current step keeps running, but the next UploadFile
        /// call returns "cancelled", which stops the chain.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
                backgroundWorker1.CancelAsync();

            this.Close();
        }

        private void CompleteExport()
        {
            this.Close();
        }

        /// <summary>
        /// Writes Title.swf into the Filename folder frame by frame and uploads it as form 1.
        /// </summary>
        private void ProcessSwf()
        {
            bool bCanExport = true;
            string sSWFFile = Filename + Path.DirectorySeparatorChar + Title.Replace(" ", "_") + ".swf";

            // An older file is deleted first. If that fails, Status gets the message, nothing is
            // exported, and DoWork skips every later step.
            if (File.Exists(sSWFFile))
            {
                try
                {
                    File.Delete(sSWFFile);
                }
                catch (System.Exception ex)
                {
                    bCanExport = false;
                    sStatus = "Access to the file " + sSWFFile + " is denied.";
                    Logging.WriteToLog(ex.ToString());
                }
            }

            if (bCanExport)
            {
                // The exporter works on the results of Copy, not on the objects the form holds.
                FieldData eData = oData.Copy() as FieldData;
                FieldInfo eInfo = oFieldInfo.Copy() as FieldInfo;

                ExportSWF swfExport = new ExportSWF(sSWFFile, eData, eInfo, Speed,
                    FieldGeo.FieldPointToPoint(oPrintDrill.FieldOffset), FieldGeo.FieldSizeToSize(oPrintDrill.FieldDisplay), oPrintDrill.Config, this.IntroSeconds);

                if (MainCtrl.Instance.AppInfo.IsEval())
                    swfExport.WaterMark = MainCtrl.Instance.AppInfo.GetWaterMarkStream();

                // Unlike the PNG renders, the SWF gets this mark whatever the licence.
                swfExport.CreatedWithMark = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();
                
                swfExport.SVGLabels = oPrintDrill.RenderLabelsSVG();

                // NextScreen returns false while frames remain, and each frame reports
                // counter/total. For example, with 40 frames the bar reads 25% after 10.
                int iTotal = eData.Items.GetMaxNumberFrames();
                int iCounter = 1;

                ShowProgress(iTotal, 0);
                while (swfExport.NextScreen() == false)
                {
                    ShowProgress(iTotal, iCounter);
                    iCounter++;
                }
                // Resets the bar to 0% for the upload phase.
                ShowProgress(5, 0);

                sStatus = UploadFile(1, sSWFFile, Title.Replace(" ", "_") + ".swf", "application/x-shockwave-flash");
                Logging.WriteToLog(sStatus);
            }
        }

        /// <summary>
        /// Same path and delete rules as the SWF. It adds the SVG template and uploads Title.svg as
        /// form 5, the last step.
        /// </summary>
        private void ProcessSVG()
        {
            bool bCanExport = true;
            string sSVGFile = Filename + Path.DirectorySeparatorChar + Title.Replace(" ", "_") + ".svg";

            if (File.Exists(sSVGFile))
            {
                try
                {
                    File.Delete(sSVGFile);
                }
                catch (System.Exception ex)
                {
                    bCanExport = false;
                    sStatus = "Access to the file " + sSVGFile + " is denied.";
                    Logging.WriteToLog(ex.ToString());
                }
            }

            if (bCanExport)
            {
                FieldData eData = oData.Copy() as FieldData;
                FieldInfo eInfo = oFieldInfo.Copy() as FieldInfo;

                ExportSVG svgExport = new ExportSVG(sSVGFile, eData, eInfo, Speed,
                    FieldGeo.FieldPointToPoint(oPrintDrill.FieldOffset), FieldGeo.FieldSizeToSize(oPrintDrill.FieldDisplay), oPrintDrill.Config, this.IntroSeconds);

                if (MainCtrl.Instance.AppInfo.IsEval())
                    svgExport.WaterMark = MainCtrl.Instance.AppInfo.GetWaterMarkStream();

                svgExport.SVGTemplate = MainCtrl.Instance.AppInfo.GetSVGTemplate();
                svgExport.CreatedWithMark = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();

                svgExport.SVGLabels = oPrintDrill.RenderLabelsSVG();

                // The bar jumps to 100% on the first frame rather than counting frames.
                ShowProgress(1, 0);
                while (svgExport.NextScreen() == false)
                {
                    ShowProgress(1, 1);
                }
                ShowProgress(5, 5);

                sStatus = UploadFile(5, sSVGFile, Title.Replace(" ", "_") + ".svg", "image/svg+xml");
                Logging.WriteToLog(sStatus);
            }
        }


        /// <summary>
        /// Renders the PrintDrill twice, once with the field's own styles and once with the "Black
        /// and White" style list. It saves both PNGs, then uploads them as forms 2 and 3.
        /// </summary>
        private void CreatePNG()
        {
            bool bCanExport = true;
            string sPNGFile = Filename + Path.DirectorySeparatorChar + Title.Replace(" ", "_") + ".png";

            if (File.Exists(sPNGFile))
            {
                try
                {
                    File.Delete(sPNGFile);
                }
                catch (System.Exception ex)
                {
                    bCanExport = false;
                    sStatus = "Access to the file " + sPNGFile + " is denied.";
                    Logging.WriteToLog(ex.ToString());
                }
            }

            if (bCanExport)
            {
                try
                {
                    if (MainCtrl.Instance.AppInfo.IsEval())
                        PrintDrill.WaterMark = MainCtrl.Instance.AppInfo.GetWaterMarkStream();

                    if (!MainCtrl.Instance.AppInfo.IsLicenseKeyPro())
                        PrintDrill.CreatedWith = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();
                    
                    Image pg = (Image)PrintDrill.Render();
                    pg.Save(sPNGFile, ImageFormat.Png);

                    // The field's styles are kept so they can be put back after the
                    // black-and-white render.
                    StyleList old = oPrintDrill.Field.Styles;
                    oPrintDrill.Field.Styles = MainCtrl.Instance.AppInfo.SportCtrl.StyleManager["Black and White"];
                    
                    if (MainCtrl.Instance.AppInfo.IsEval())
                        PrintDrill.WaterMark = MainCtrl.Instance.AppInfo.GetWaterMarkStream();

                    if (!MainCtrl.Instance.AppInfo.IsLicenseKeyPro())
                        PrintDrill.CreatedWith = MainCtrl.Instance.AppInfo.GetCreatedWithMarkStream();

                    Image pgBW = (Image)PrintDrill.Render();
                    pgBW.Save(sPNGFile.Replace(".png", "_bw.png"), ImageFormat.Png);
                    oPrintDrill.Field.Styles = old;

                    // Progress uses a scale of 5 steps: 5,1 gives 20% before the colour upload and
                    // 5,2 gives 40% before the black-and-white one.
                    ShowProgress(5, 1);
                    sStatus = UploadFile(2, sPNGFile, Title.Replace(" ", "_") + ".png", "image/png");
                    // The black-and-white image is uploaded only if the colour one succeeded.
                    if (sStatus == sUploadSuccess)
                    {
                        Logging.WriteToLog(sStatus);
                        ShowProgress(5, 2);

                        sStatus = UploadFile(3, sPNGFile.Replace(".png", "_bw.png"), Title.Replace(" ", "_") + "_bw.png", "image/png");
                        Logging.WriteToLog(sStatus);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while rendering, saving or uploading leaves Status as this
                    // message, so DoWork stops after this step.
                    bCanExport = false;
                    sStatus = "Access to the file " + sPNGFile + " is deined.";
                    Logging.WriteToLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Percent is soFar/total*100, truncated to an int; for example 5,2 gives 40.
        /// ReportProgress raises ProgressChanged on the thread that started the worker, so the bar
        /// is never touched from the worker.
        /// </summary>
        private void ShowProgress(int iTotal, int iSoFar)
        {
            backgroundWorker1.ReportProgress((int)((float)iSoFar / (float)iTotal * 100.0f));
        }

        /// <summary>
        /// Runs on the worker thread. Status from each step decides whether the next runs: SWF,
        /// then PNGs, then the drill file, then SVG.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ProcessSwf();
                // Compared case-insensitively here but exactly in the later checks.
                if (sStatus.ToLower() == sUploadSuccess)
                {
                    CreatePNG();
                    ShowProgress(5, 3);
                }

                if (sStatus == sUploadSuccess)
                {
                    // Uploads the drill file itself as form 4, named with the sport's field
                    // extension.
                    sStatus = UploadFile(4, FullPath, Title.Replace(" ", "_") + "." + MainCtrl.Instance.SportCtrl.Info.FieldExtension, "text/xml");
                    ShowProgress(5, 4);
                }


                if (sStatus == sUploadSuccess)
                    ProcessSVG();

            }
            catch (System.Exception ex)
            {
                // Anything thrown, such as a file UploadFile cannot open, ends the chain with
                // Status set to "error".
                Logging.WriteToLog(ex.ToString());
                sStatus = "error";
            }
        }

        /// <summary>
        /// The bar's value must stay within its range, 0 to 100 by default, or the setter throws.
        /// Such values are caught and the bar is left unchanged.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                progressBar1.Value = e.ProgressPercentage;
            }
            catch { }
        }

        /// <summary>
        /// Closes on success, failure or cancel alike; Status stays set for the caller to read.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The whole file is read into memory and posted as a multipart form with the stored
        /// account details and the drill details. Returns the server's reply text, "uploadError" if
        /// the post fails, or "cancelled" without posting once Cancel was pressed, which stops the
        /// steps after it. A file that cannot be opened throws to the caller.
        /// </summary>
        private string UploadFile(int iNo, string sPath, string sFilename, string sMime)
        {
            if (backgroundWorker1.CancellationPending)
                return "cancelled";

            // The whole file is read with a single Read call into a buffer of its full length.
            FileStream SourceStream = new FileStream(sPath, FileMode.Open, FileAccess.Read);
            byte[] fileData = new byte[SourceStream.Length];
            SourceStream.Read(fileData, 0, fileData.Length);
            SourceStream.Close();

            // Every post carries the stored account details and the drill's id, title and
            // comments, plus the form number telling the server which file this is.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("type", "ANIM");
            param.Add("un", ApplicationSettings.GetValue("SportplanUser", ""));
            param.Add("pw", ApplicationSettings.GetValue("SportplanPassword", ""));
            param.Add("id", GUID);
            param.Add("title", Title);
            param.Add("sId", this.Info.SportplanId);

            // Sent as "true" or "false".
            param.Add("demo", MainCtrl.Instance.AppInfo.IsEval().ToString().ToLower());

            param.Add("comments", this.Data.FieldHeader.Comments);
            param.Add("externalFilePath", this.FullPath);

            param.Add("formNumber", iNo.ToString());
            
            // The page size is the field size set at load.
            param.Add("height", this.PrintDrill.PageSize.Height.ToString());
            param.Add("width", this.PrintDrill.PageSize.Width.ToString());
            param.Add("scId", this.CategoryID.ToString());

            param.Add("uploadFile", new FormUpload.FileParameter(fileData, sFilename, sMime));
            String sResponse = "";
            try
            {
                // The sport's name is passed with the server address to MultipartFormDataPost.
                string sEndPoint = MainCtrl.Instance.AppInfo.SportplanServer;
                string sType = MainCtrl.Instance.AppInfo.SportCtrl.Info.Name;
                HttpWebResponse webResponse = FormUpload.MultipartFormDataPost(sEndPoint, sType, param);
                // The reply is returned as read, so DoWork's later checks need it to match
                // "success" exactly.
                StreamReader responseReader = new StreamReader(webResponse.GetResponseStream());
                sResponse = responseReader.ReadToEnd();
                webResponse.Close();
            }
            catch(Exception ex)
            {
                Logging.WriteToLog(ex.ToString());
                sResponse = "uploadError";
            }
            return sResponse;

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(184, 85);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 45);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(411, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = true;
            this.loadingCircle1.Color = System.Drawing.Color.CornflowerBlue;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Location = new System.Drawing.Point(184, 12);
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 24;
            this.loadingCircle1.OuterCircleRadius = 9;
            this.loadingCircle1.RotationSpeed = 30;
            this.loadingCircle1.Size = new System.Drawing.Size(75, 23);
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.IE7;
            this.loadingCircle1.TabIndex = 2;
            this.loadingCircle1.Text = "loadingCircle1";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // UploadProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // Text before ClientSize: Mono sizes a form without control box and caption text as having no title bar.
            this.Text = "Exporting";
            this.ClientSize = new System.Drawing.Size(435, 112);
            this.ControlBox = false;
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.ExportProgressForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// InitializeComponent never creates this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ProgressBar progressBar1;
        private MRG.Controls.UI.LoadingCircle loadingCircle1;
        /// <summary>
        /// Set in InitializeComponent to report progress and accept cancellation, and wired to
        /// DoWork, ProgressChanged and RunWorkerCompleted.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
