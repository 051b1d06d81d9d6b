/*
 * Builds a static HTML drill site from a folder tree of drill files. The folder entered on the
 * form is walked depth first, so every subfolder is fully exported before the folder's own files.
 * For each drill file found, the code opens it, writes a PNG thumbnail, a PDF and a Flash export
 * beside it, and writes a drill page from the section_temp.html template in the HTML folder. Each
 * folder then gets a section page whose thumbnail table links to those drill pages. SportCtrl must
 * be assigned before OK is pressed, because the extension filter and field definitions come from
 * it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Windows;

namespace peltevo.SportPro3.Windows
{
    public class ExportBatchOld : Form
    {
        /// <summary>
        /// Supplies the drill file extension, the field definitions and the controller passed to
        /// FieldData.Open and SportDocDrill.
        /// </summary>
        SportController oSportCtrl;
        bool bStart;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxHTML;

        public SportController SportCtrl
        {
            set { oSportCtrl = value; }
            get { return oSportCtrl; }
        }

        public ExportBatchOld()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The whole export runs synchronously on the UI thread, and the form closes only after
        /// every folder has been written.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
        	bStart = false;
        	GetFiles(textBoxFolder.Text, textBoxHTML.Text);
        	Close();
        }        

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Recurses into each subfolder first, then exports this folder's drill files; sPathHTML
        /// stays the same at every depth, so all generated pages land in one flat folder.
        /// </summary>
        private void GetFiles(string sPath, string sPathHTML)
        {
        	DirectoryInfo	oDir = new DirectoryInfo(sPath);
        	DirectoryInfo[]	oDirs = oDir.GetDirectories();

        	foreach(DirectoryInfo oDirInfo in oDirs)
        	{

        		GetFiles(oDirInfo.FullName, sPathHTML);
        	}
        	bStart = true;
			if (bStart)
			{
				FileInfo[]	oFiles = oDir.GetFiles("*."+oSportCtrl.Info.FieldExtension);
				FieldData	oFieldData;

				FieldInfo	oFieldInfo;
				string		sReadSwf;
				string		sHTML;
				string		sWriteFile;
				string		sWriteReadFile;
				string		sReadImage;
				string		sLine;
				string 		sRPF;
				string		sFullName;
				string		sFilename;

				string		sSectionFile;
				int			iImage = 0;
      
				// The template is read once for the section page and again for every drill, so
				// each drill page starts from an unmodified copy.
				sSectionFile = ReadFile(Path.Combine(sPathHTML, "section_temp.html"));
				sHTML = "";
				iImage = 0;
				sLine = "\r\n";
				
				sHTML += "<table border=\"0\" cellpadding=\"5\" cellspacing=\"0\" width=\"100%\">"+ sLine;
				sHTML += "<tr>"+ sLine;

				foreach (FileInfo oFile in oFiles)
				{
					sReadSwf = "";
					sWriteFile = "";
					sReadImage = "";
					sRPF = "";
					sLine = '\r'.ToString() + '\n'.ToString();
					sWriteReadFile = ReadFile(Path.Combine(sPathHTML, "section_temp.html"));
					
		    		// iImage counts every matching file, opened or not, so a new table row starts
		    		// before the 4th, 7th, … file; with five files the cells fall as 3 + 2.
		    		if (iImage > 0 && (iImage % 3) == 0)
		    		{				
						sHTML += "</tr><tr>"+ sLine;
		    		}                 
      	
	     			// A file that cannot be opened gives null and adds no cell or page, but it
	     			// still advances iImage.
	     			oFieldData = OpenDrill(oFile.FullName);

	 				if (oFieldData != null)
					{	
						// Copy the field info
						oFieldInfo = oSportCtrl.Info.Fields[oFieldData.FieldHeader.FieldId].Copy();
				
						// Scale the field
						oFieldInfo.ScaleField(oFieldData.FieldHeader.Scale);

						// For "Line Out" with the drill extension in folder Scrums: sFullName is
						// Scrums' path plus Line_Out, sWriteFile is Scrums_Line_Out.html and
						// sReadImage is Drills/Scrums/Line_Out_tn.png.
						sFilename = oFile.Name.Substring(0, oFile.Name.Length - oFile.Extension.Length);
      					sFullName = oFile.DirectoryName+Path.DirectorySeparatorChar+sFilename.Replace(" ","_");
      					sWriteFile = oDir.Name + "_"+sFilename.Replace(" ","_")+".html";
      					sReadImage = "Drills/"+oDir.Name+"/"+sFilename.Replace(" ","_")+"_tn.png";
						SaveFieldToImage(sFullName+".png", sFullName+"_tn.png", System.Drawing.Imaging.ImageFormat.Png, oFieldData, oFieldInfo);
						Export2PDF(sFullName+".pdf", oFile.Name.Substring(0, oFile.Name.Length - oFile.Extension.Length), oFieldData, oFieldInfo);
						// The HTML path passed here is sReadImage with _tn.png replaced by .html,
						// e.g. Drills/Scrums/Line_Out.html, and the returned markup is embedded in
						// the drill page.
						sReadSwf = ExportSWF(sFullName+".swf", sReadImage.Replace("_tn.png",".html"), oFieldData, oFieldInfo);
					
						sHTML += "<td align=\"center\">" + sLine;

						sHTML += "<a href=\""+sWriteFile+"\">"+sLine;
						sHTML += "<img src=\""+sReadImage+"\" alt=\""+sFilename+"\"  style=\"border: none 0 black;\"  /> <br />" + sLine;
						sHTML += sFilename+sLine;
						sHTML += "</a>" + sLine;
						sHTML += "</td>" + sLine;
			
						sRPF += "<p align=\"center\">";
						sRPF += sReadSwf;
						sRPF += "</p>";
						sRPF += "<p>";
						sRPF += oFieldData.FieldHeader.Comments.Replace(sLine, "<br />");
						sRPF += "</p>";
						sRPF += "<p>";
						sRPF += "<a href=\"Drills/"+oDir.Name+"/"+sFilename +".rpf\" target=\"_blank\">"+sLine;
						
						sRPF += "<img src=\"images/rp_icon.png\" alt=\"Adobe Reader\"  style=\"border: none 0 black;\"  />"+sLine;
						sRPF += "Open this drill in Rugby Pro 2006";
						sRPF += "</a>&nbsp;<span style=\"font-size: small\">(requires Rugby Pro 2006 to be installed)</span>"+sLine;
						sRPF += "</p>";
						sRPF += "<p>";
						sRPF += "<a href=\"http://www.adobe.com/products/acrobat/readstep2.html\" target=\"_blank\">"+sLine;
						sRPF += "<img src=\"images/get_adobe_reader.gif\" alt=\"Adobe Reader\"  style=\"border: none 0 black;\"  />"+sLine;
						sRPF += "</a>&nbsp;&nbsp;"+sLine;
						sRPF += "<a href=\""+ sReadImage.Replace("_tn.png", ".pdf")+"\" target=\"_blank\">"+sLine;
						sRPF += "View and Print the PDF of this drill";
						sRPF += "</a>"+sLine;
						sRPF += "</p>";

						// The template's comment placeholders are replaced by the drill name and
						// by the Flash, comments and link block built above.
						sWriteReadFile = sWriteReadFile.Replace("<!-- Section Heading -->", sFilename);
						sWriteReadFile = sWriteReadFile.Replace("<!-- Drills -->", sRPF);
									
						// Any default.html reference in the template is pointed at this folder's
						// section page, e.g. Scrums.html.
						sWriteReadFile = sWriteReadFile.Replace("default.html", oDir.Name + ".html");
						WriteFile(sPathHTML+Path.DirectorySeparatorChar+sWriteFile, sWriteReadFile);

					}
					iImage++;
				}
				sHTML += "</tr>"+ sLine;
				sHTML += "</table>"+ sLine;

				// Underscores in the folder name become spaces in the section heading, while the
				// section page file keeps the raw folder name.
				sSectionFile = sSectionFile.Replace("<!-- Section Heading -->", oDir.Name.Replace("_", " "));
				sSectionFile = sSectionFile.Replace("<!-- Drills -->", sHTML);
				
				WriteFile(sPathHTML+Path.DirectorySeparatorChar+oDir.Name+".html", sSectionFile);
			}
        }

        /// <summary>
        /// Returns null when FieldData.Open fails; on success the header's VertPos is reset to 0
        /// before the data is exported.
        /// </summary>
        private FieldData OpenDrill(string sFilename)
        {
        	
            FieldData oFieldData = new FieldData();

            if (ApplicationSettings.GetValue("ImageScale") != null)
            	float.Parse(ApplicationSettings.GetValue("ImageScale"));
            	

			if (oFieldData.Open(sFilename, SportCtrl))
			{
				oFieldData.FieldHeader.VertPos = 0;
                return oFieldData;
			}
			
			return null;
        }

        /// <summary>
        /// Shows a modal ExportProgressForm that writes the Flash file, then returns the HTML that
        /// GetFlashHTML builds for sHTMLPath.
        /// </summary>
        private string ExportSWF(string sFilename, string sHTMLPath, FieldData oFieldData, FieldInfo oFieldInfo)
        {
            ExportProgressForm frm = new ExportProgressForm();

            // Store the section size separately
            RectangleF oRect = new RectangleF(oFieldData.FieldHeader.SectionLeft, oFieldData.FieldHeader.SectionTop, oFieldData.FieldHeader.SectionWidth, oFieldData.FieldHeader.SectionHeight);

            // The scaling and rotation below act on the Copy() results held by the form, not on
            // oFieldData itself.
            frm.ExportType = enExport.Flash;
            frm.Filename = sFilename;
            frm.Speed = 8;
            frm.Data = oFieldData.Copy();
            frm.Info = oFieldInfo.Copy();

			// Scale the field up a little
			frm.Data.Scale((float)2.0);
			frm.Info.ScaleField((float)2.0);

			// Data has been saved as rotated fields and is needed back as non-rotated
			// so rotate it back to the non-rotated version.
			if (frm.Info.Rotation != oFieldData.FieldHeader.PrintRotation)
				frm.Info.Rotate();

			// The data is rotated against the field size after the field itself has been rotated,
			// so the two calls must stay in this order.
			if (frm.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation)
				frm.Data.Rotate(frm.Info.FieldSize);

            // (ABSOLUTE) FieldDisplay - holds the physical screen size of the field
            frm.PrintDrill.FieldDisplay = new FieldSize((float)System.Math.Round(oRect.Width * frm.Info.FieldSize.Width), (float)System.Math.Round(oRect.Height * frm.Info.FieldSize.Height));

            // (ABSOLUTE) FieldOffset - holds an absolute offset, in pixels of where the field should be offset to
            frm.PrintDrill.FieldOffset = new FieldPoint(-(float)(System.Math.Round(oRect.Left * frm.Info.FieldSize.Width)), -(float)(System.Math.Round(oRect.Top * frm.Info.FieldSize.Height)));
            // Page size equals the cropped section size. For example, SectionWidth 0.5 on a scaled
            // field 800 wide gives a display width of 400, and SectionLeft 0.25 shifts the drawing
            // left by 200.
            frm.PrintDrill.PageSize = frm.PrintDrill.FieldDisplay;

            frm.HTML = true;

            frm.ShowDialog(this);

            return frm.GetFlashHTML(sHTMLPath);
        }

		/// <summary>
		/// Hands the drill to PrintPreviewForm.Export as a SportDocDrill, using the unscaled,
		/// unrotated data and field info that GetFiles passes in.
		/// </summary>
		public void Export2PDF(string sPath, string sTitle, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			PrintPreviewForm	oPrint = new PrintPreviewForm();
			System.Drawing.Printing.PrintDocument oDoc = new System.Drawing.Printing.PrintDocument();
			SportDocDrill		oDrill = new SportDocDrill(MainCtrl.Instance.AppInfo, oSportCtrl, null);

			// The drill's own file name titles its page.
			oDrill.FilePath = sTitle + "." + oSportCtrl.Info.FieldExtension;
			oDrill.Data = oFieldData;
			oDrill.FieldInfo = oFieldInfo;

			oPrint.FieldTitle = sTitle;
			oPrint.DocumentPrint = oDoc;
			oPrint.Document = oDrill;
			// The form's Owner is cast to MainWindow for the preview form.
			oPrint.MainWindow = (MainWindow)this.Owner;
			
			oPrint.Export(sPath, "pdf");
		}


        /// <summary>
        /// Renders the cropped, doubled, unrotated section and saves only a 150x150 thumbnail to
        /// sThumb; any existing file at sPath is deleted first.
        /// </summary>
        public void SaveFieldToImage(string sPath, string sThumb, System.Drawing.Imaging.ImageFormat imgFormat, FieldData oFieldData, FieldInfo oFieldInfo)
        {
            PrintDrill oPrint = new PrintDrill();

            // Store the section size separately
            RectangleF oRect = new RectangleF(oFieldData.FieldHeader.SectionLeft, oFieldData.FieldHeader.SectionTop, oFieldData.FieldHeader.SectionWidth, oFieldData.FieldHeader.SectionHeight);

            // Load the print settings from settings file
            oPrint.Config.FromSettings();

            oPrint.ShowMargins = false;
            oPrint.ShowText = false;
            oPrint.Data = oFieldData.Copy();
            oPrint.Field = oFieldInfo.Copy();

			// Scale the field up a little
			oPrint.Data.Scale((float)2.0);
			oPrint.Field.ScaleField((float)2.0);

			// Data has been saved as rotated fields and is needed back as non-rotated
			// so rotate it back to the non-rotated version.
			if (oPrint.Field.Rotation != oFieldData.FieldHeader.PrintRotation)
				oPrint.Field.Rotate();

			if (oPrint.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation)
				oPrint.Data.Rotate(oPrint.Field.FieldSize);

            // (ABSOLUTE) FieldDisplay - holds the physical screen size of the field
            oPrint.FieldDisplay = new FieldSize((float)System.Math.Round(oRect.Width * oPrint.Field.FieldSize.Width), (float)System.Math.Round(oRect.Height * oPrint.Field.FieldSize.Height));

            // (ABSOLUTE) FieldOffset - holds an absolute offset, in pixels of where the field should be offset to
            oPrint.FieldOffset = new FieldPoint(-(float)(System.Math.Round(oRect.Left * oPrint.Field.FieldSize.Width)), -(float)(System.Math.Round(oRect.Top * oPrint.Field.FieldSize.Height)));
            // Page scale 1 at position 0,0, together with the offset above, makes the render show
            // just the drill's section.
            oPrint.PageScale = 1;
            oPrint.FieldPos = new FieldPoint(0, 0);
            oPrint.PageSize = oPrint.FieldDisplay;

			if(File.Exists(sPath))
				File.Delete(sPath);
            
            CreateIcon(150, 150, oPrint.Render()).Save(sThumb, imgFormat);
        }

        /// <summary>
        /// Scales the source to fit iW x iH by whichever side of the source is longer, and centres
        /// it on a transparent bitmap. A 600x400 source into 150x150 gives scale 0.25, a 150x100
        /// image, iX 0 and iY 25.
        /// </summary>
        public Image CreateIcon(int iW, int iH, Image oImgSource)
        {
            // Create a bitmap with alpha channel.
            Bitmap oNewImg = new Bitmap(iW, iH, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics g = System.Drawing.Graphics.FromImage(oNewImg);

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;


            float fScale = 0;
            if (oImgSource.Width >= oImgSource.Height)
            {
                fScale = (float)oNewImg.Width / (float)oImgSource.Width;
            }
            else
            {
                fScale = (float)oNewImg.Height / (float)oImgSource.Height;
            }

            float fWidth = oImgSource.Width * fScale;
            float fHeight = oImgSource.Height * fScale;

            int iX = (oNewImg.Width - (int)Math.Round(fWidth)) / 2;
            int iY = (oNewImg.Height - (int)Math.Round(fHeight)) / 2;

            g.DrawImage(oImgSource, iX, iY, fWidth, fHeight);
            g.Dispose();

            return oNewImg;
        }

        /// <summary>
        /// Returns the whole file as one string, so template placeholders can be replaced anywhere
        /// in it.
        /// </summary>
        private string ReadFile(string sFile)
        {
        	StreamReader	sr = new StreamReader(sFile);
        	string			sReadLine;
        	
        	sReadLine = sr.ReadToEnd();
        	
        	sr.Close();

        	return sReadLine;
        }
        
        /// <summary>
        /// Creates the file or overwrites an existing one, so re-running the export replaces
        /// earlier pages.
        /// </summary>
        private void WriteFile(string sFile, string sText)
        {
        	StreamWriter sw = new StreamWriter(sFile);
        	
        	sw.Write(sText);
        	sw.Close();
        }

        /// <summary>
        /// Releases designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxHTML = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Folder";
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Location = new System.Drawing.Point(54, 26);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(338, 20);
            this.textBoxFolder.TabIndex = 1;
            this.textBoxFolder.Text = "C:\\Projects\\Sport Pro\\Plays\\RLCM\\CD\\Drills\\Test";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(317, 306);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "O&K";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(398, 306);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "HTML";
            // 
            // textBoxHTML
            // 
            this.textBoxHTML.Location = new System.Drawing.Point(54, 52);
            this.textBoxHTML.Name = "textBoxHTML";
            this.textBoxHTML.Size = new System.Drawing.Size(338, 20);
            this.textBoxHTML.TabIndex = 1;
            this.textBoxHTML.Text = "C:\\Projects\\Sport Pro\\Plays\\RLCM\\CD";
            // 
            // ExportBatchOld
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 341);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxHTML);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.label1);
            this.Name = "ExportBatch";
            this.Text = "ExportBatch";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
