/*
 * Walks a folder tree of drill files depth first and exports each drill as a PNG thumbnail, a PDF
 * and a Flash movie. It also writes one HTML page per drill and one section page per folder, with
 * thumbnails three to a row. Both kinds of page are built by filling the placeholder comments of
 * section_temp.html, which is read from the HTML folder. SportCtrl must be set before OK is
 * pressed, and the form's Owner must be a MainWindow for the PDF export. All work runs on the UI
 * thread, and a modal progress dialog is shown for each drill's Flash export.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Windows;
using peltevo.SportPro3;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Summary description for ExportBatch.
	/// </summary>
	public class ExportBatchCD : System.Windows.Forms.Form
	{
		/// <summary>
		/// Backing field for SportCtrl. GetFiles reads the field extension and field definitions
		/// through it, and OpenDrill and Export2PDF pass it on.
		/// </summary>
		private peltevo.SportPro3.Data.SportController oSportCtrl;

		public peltevo.SportPro3.Data.SportController SportCtrl
		{
			get{return oSportCtrl;}
			set{oSportCtrl = value;}
		}

		/// <summary>
		/// Set to false by OK and to true inside GetFiles just before it is tested, so the section
		/// branch runs for every folder visited.
		/// </summary>
		private bool bStart;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxFolder;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxHTML;

		public ExportBatchCD()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Runs the whole export before the dialog closes. A missing folder or template file raises
		/// an exception out of this handler.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			bStart = false;
			GetFiles(textBoxFolder.Text, textBoxHTML.Text);

			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Recurses into subfolders first, so child folders get their pages before the parent's
		/// files are exported. Every page is written flat into sPathHTML, with the folder's own
		/// name used in its file names.
		/// </summary>
		private void GetFiles(string sPath, string sPathHTML)
		{
			DirectoryInfo oDir = new DirectoryInfo(sPath);
			DirectoryInfo[] dirs = oDir.GetDirectories();

			foreach (DirectoryInfo dir in dirs)
			{
				GetFiles(dir.FullName, sPathHTML);
			}

			bStart = true;
			FieldData oData;
			FieldInfo oFieldInfo;
			string sFlash;
			string sImageSrc;
			string sImageFile;
			string sHTML;
			string sTemp;
			string sNewline;
			string sFile;


			if (bStart)
			{
				// Only files whose extension matches the sport's field extension are exported.
				// Other files in the folder are ignored.
				FileInfo[] files = oDir.GetFiles("*." + SportCtrl.Info.FieldExtension);

				// The copy used for the section page. Each drill page re-reads the template,
				// because this copy is filled with different text.
				string sHTMLIndex = ReadFile(Path.Combine(sPathHTML, "section_temp.html"));
				string sHTMLSection = "";
				// Counts every matched file, including ones that fail to open, so a failed drill
				// still takes a slot in the three-per-row layout.
				int index = 0;

				sNewline = "\r\n";
				
				sHTMLSection += "<table border=\"0\" cellpadding=\"5\" cellspacing=\"0\" width=\"100%\">" + sNewline;
				sHTMLSection += "<tr>" + sNewline;

				foreach (FileInfo file in files)
				{
					sFlash = "";
					sImageFile = "";
					sImageSrc = "";
					sTemp = "";
					char[] c = new char[] { (char)13, (char)10 };
					sNewline = new string(c);
						

					// A fresh template for this drill's page, since the placeholders are replaced
					// in place below.
					string sPageTemp = ReadFile(Path.Combine(sPathHTML, "section_temp.html"));

					// Starts a new row before every third file: indexes 0, 1 and 2 share the first
					// row, and index 3 begins with "</tr><tr>".
					if (index > 0 && index % 3 == 0)
					{
						sHTMLSection += "</tr><tr>" + sNewline;
					}

					// Open drill from file
					oData = OpenDrill(file.FullName);
					// OpenDrill returns null when the drill cannot be opened. Such a drill gets no
					// thumbnail cell, no exports and no page.
					if (oData != null)
					{
						// scale the field info to match drill size
						oFieldInfo = SportCtrl.Info.Fields[oData.FieldHeader.FieldId].Copy();
						// The scaling is applied to the result of Copy, not to the entry held in
						// SportCtrl.Info.Fields.
						oFieldInfo.ScaleField(oData.FieldHeader.Scale);

						// create a filename stripped of its extension
						sHTML = file.Name.Substring(0, file.Name.Length - file.Extension.Length);

						// update the path
						sFile = file.DirectoryName + Path.DirectorySeparatorChar + sHTML.Replace(" ", "_");

						/*
						 * create HTML file to add to the section sHTMLSection
						 * create images of drill for import into the html file
						 */

						// name of the drill html file
						sImageFile = oDir.Name + "_" + sHTML.Replace(" ", "_") + ".html";

						// path of the thumbnail image
						sImageSrc = @"Drills/" + oDir.Name + "/" + sHTML.Replace(" ", "_") + "_tn.png";

						// create image
						SaveFieldToImage(sFile + ".png", sFile + "_tn.png", ImageFormat.Png, oData, oFieldInfo);

						// create PDF
						Export2PDF(sFile + ".pdf", file.Name.Substring(0, file.Name.Length - file.Extension.Length), oData, oFieldInfo);

						// create SWF
						sFlash = ExportSWF(sFile + ".swf", sImageSrc.Replace("_tn.png", ".html"), oData, oFieldInfo);

						// add Thumb to section table
						sHTMLSection += "<td align=\"center\">" + sNewline;
						// Matches the page name written at the end of this block, so the thumbnail
						// links to the drill's own page.
						sHTMLSection += "<a href=\"" + sImageFile + "\">" + sNewline;
						// The alt text and caption keep the drill name's spaces, while the image
						// path uses underscores.
						sHTMLSection += "<img src=\"" + sImageSrc + "\" alt=\"" + sHTML + @"""  style=""border: none 0 black;""  /> <br />" + sNewline;
						sHTMLSection += sHTML + sNewline;
						sHTMLSection += "</a>" + sNewline;
						sHTMLSection += "</td>" + sNewline;

						// write feature image and download links to html file
						sTemp += @"<p align=""center"">";
						// The HTML snippet that ExportSWF got back from the progress form.
						sTemp += sFlash;
						sTemp += "</p>";
						sTemp += "<p>";
						// Only CR LF pairs become <br />, so a bare LF in the comments is left as
						// it is.
						sTemp += oData.FieldHeader.Comments.Replace(sNewline, "<br />");
						sTemp += "</p>";
						sTemp += "<p>";
						// The .rpf link uses the drill name with its spaces kept, unlike the other
						// generated paths.
						sTemp += @"<a href=""Drills/" + oDir.Name + "/" + sHTML + @".rpf"" target=""_blank"">" + sNewline;
						sTemp += @"<img src=""images/rp_icon.png"" alt=""Adobe Reader""  style=""border: none 0 black;""  />" + sNewline;
						sTemp += "Open this drill in Rugby Pro 2006";
						sTemp += "</a>&nbsp;<span style=\"font-size: small\">(requires Rugby Pro 2006 to be installed)</span>" + sNewline;
						sTemp += "</p>";
						sTemp += "<p>";
						sTemp += @"<a href=""http://www.adobe.com/products/acrobat/readstep2.html"" target=""_blank"">" + sNewline;
						sTemp += @"<img src=""images/get_adobe_reader.gif"" alt=""Adobe Reader""  style=""border: none 0 black;""  />" + sNewline;
						sTemp += "</a>&nbsp;&nbsp;" + sNewline;
						sTemp += @"<a href=""" + sImageSrc.Replace("_tn.png", ".pdf") + @""" target=""_blank"">" + sNewline;
						sTemp += "View and Print the PDF of this drill";
						sTemp += "</a>" + sNewline;
						sTemp += "</p>";

						// write HTML file
						sPageTemp = sPageTemp.Replace("<!-- Section Heading -->", sHTML);
						sPageTemp = sPageTemp.Replace("<!-- Drills -->", sTemp);
						// Points the template's default.html links at this folder's section page,
						// which is written under that name below.
						sPageTemp = sPageTemp.Replace("default.html", oDir.Name + ".html");
						// Written as folder_drill.html, with spaces replaced by underscores.
						WriteFile(sPathHTML + Path.DirectorySeparatorChar + sImageFile, sPageTemp);
					}
					index ++;
				}
				// The row and table are closed even when the folder has no matching files, which
				// leaves an empty row.
				sHTMLSection += "</tr>" + sNewline;
				sHTMLSection += "</table>" + sNewline;

				// write section
				sHTMLIndex = sHTMLIndex.Replace("<!-- Section Heading -->", oDir.Name.Replace("_", " "));
				sHTMLIndex = sHTMLIndex.Replace("<!-- Drills -->", sHTMLSection);
				// The heading above turns the folder name's underscores into spaces, but the file
				// name keeps the folder name unchanged.
				WriteFile(sPathHTML + Path.DirectorySeparatorChar + oDir.Name + ".html", sHTMLIndex);
			}
		}

		/// <summary>
		/// Returns null if the field data cannot be opened with the current sport controller.
		/// Otherwise it resets the vertical zoom position before returning.
		/// </summary>
		private FieldData OpenDrill(string sFilename)
		{
			FieldData oData = new FieldData();

			// open the old drill file
			if (!oData.Open(sFilename, SportCtrl))
				return null;

			// set the vertical zoom position, always at bottom
			oData.FieldHeader.VertPos = 0;

			return oData;
		}

		/// <summary>
		/// Exports at twice the drill's size on copies of the data and field. The field is rotated
		/// first, so that the data can be rotated against the rotated field size. ShowDialog blocks
		/// until the export form closes, and the form then supplies the HTML that embeds the movie.
		/// </summary>
		private string ExportSWF(string sFilename, string sHTMLPath, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			ExportProgressForm oForm = new ExportProgressForm();
			RectangleF rcImport = new RectangleF(oFieldData.FieldHeader.SectionLeft, 
				oFieldData.FieldHeader.SectionTop, oFieldData.FieldHeader.SectionWidth, 
				oFieldData.FieldHeader.SectionHeight);

			// set info in form
			oForm.ExportType = enExport.Flash;
			oForm.Filename = sFilename;
			oForm.Speed = 8;
			oForm.Data = oFieldData.Copy();
			oForm.Info = oFieldInfo.Copy();


			// Scale the flash
			oForm.Data.Scale(2.0f);
			// The data and the field are scaled by the same factor, so player positions stay in
			// step with the field drawing.
			oForm.Info.ScaleField(2.0f);

			// Rotate the flash, if required
			if (oForm.Info.Rotation != oFieldData.FieldHeader.PrintRotation)
				oForm.Info.Rotate();

			// Rotate the flash, if required
			if (oForm.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation)
				oForm.Data.Rotate(oForm.Info.FieldSize);

			// output HTML
			oForm.HTML = true;


			// Do the export
			oForm.ShowDialog(this);

			return oForm.GetFlashHTML(sHTMLPath);
		}

		/// <summary>
		/// Hands a drill document to the print preview form's exporter with the "pdf" format. The
		/// cast of Owner throws if the dialog was not owned by a MainWindow.
		/// </summary>
		public void Export2PDF(string sPath, string sTitle, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			PrintPreviewForm oForm = new PrintPreviewForm();
			System.Drawing.Printing.PrintDocument pdoc = new System.Drawing.Printing.PrintDocument();
			SportDocDrill oDrill = new SportDocDrill(MainCtrl.Instance.AppInfo, oSportCtrl, null);

			// The drill's own file name titles its page.
			oDrill.FilePath = sTitle + "." + oSportCtrl.Info.FieldExtension;
			oDrill.Data = oFieldData;
			oDrill.FieldInfo = oFieldInfo;

			oForm.FieldTitle = sTitle;
			oForm.DocumentPrint = pdoc;
			oForm.Document = oDrill;
			oForm.MainWindow = (MainWindow)this.Owner;
			oForm.Export(sPath, "pdf");
		}

		/// <summary>
		/// Renders the drill's section at double scale and saves only a 150 by 150 thumbnail to
		/// sThumb. Any existing file at sPath is deleted beforehand.
		/// </summary>
		public void SaveFieldToImage(string sPath, string sThumb, ImageFormat imgFormat, FieldData oFieldData, FieldInfo oFieldInfo)
		{
			PrintDrill oField = new PrintDrill();
			RectangleF region = new RectangleF(oFieldData.FieldHeader.SectionLeft, 
								oFieldData.FieldHeader.SectionTop, oFieldData.FieldHeader.SectionWidth, 
								oFieldData.FieldHeader.SectionHeight);

			// format the image output
			oField.ShowMargins = false;
			oField.ShowText = false;


			// scale and rotate the image data
			oField.Data = oFieldData.Copy();
			oField.Field = oFieldInfo.Copy();

			oField.Data.Scale(2f);
			oField.Field.ScaleField(2f);

			if (oField.Field.Rotation != oFieldData.FieldHeader.PrintRotation)
				oField.Field.Rotate();

			if (oField.Data.FieldHeader.Rotation != oFieldData.FieldHeader.PrintRotation)
				oField.Data.Rotate(oField.Field.FieldSize);
			
			// set image position and size
			oField.FieldDisplay = new FieldSize((float)(int)Math.Round((double)(region.Width * oField.Field.FieldSize.Width)),
												(float)(int)Math.Round((double)(region.Height * oField.Field.FieldSize.Height)));
			// Each size is the section's extent times the scaled field size, rounded to whole
			// units; for example, 0.5 × 800 gives 400. The offset is the negated top-left corner,
			// so the section's corner lands at the origin.
			oField.FieldOffset = new FieldPoint((float)-(int)Math.Round((double)(region.Left * oField.Field.FieldSize.Width)), 
												(float)-(int)Math.Round((double)(region.Top * oField.Field.FieldSize.Height)));
			oField.PageScale = 1.0f;

			oField.FieldPos = new FieldPoint(0, 0);
			// The page is exactly the size of the section display, so the rendered image holds
			// just the section.
			oField.PageSize = oField.FieldDisplay;

			// delete the image if it exists
			if (File.Exists(sPath))
				File.Delete(sPath);

			{
				// save a thumb
				Image oImage = oField.Render();
				CreateIcon(150, 150, oImage).Save(sThumb, imgFormat);
			}
		}

		/// <summary>
		/// Fits the image into the box by its longer side and centres it, leaving the margins as
		/// the new bitmap's initial pixels. For example, a 600 × 300 source gives a ratio of 0.25,
		/// a 150 × 75 image and dstY = (150 − 75) / 2 = 37.
		/// </summary>
		public System.Drawing.Image CreateIcon(int iW, int iH, System.Drawing.Image oImgSource)
		{	
			Bitmap bmp = new Bitmap(iW,iH,System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage((Image)bmp);

			// quality
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        
			float fImgRatio = 0;
			int dstX,dstY;

			// determine ratio
			if(oImgSource.Width >= oImgSource.Height)
			{
				fImgRatio = (float)bmp.Width / (float)oImgSource.Width;
			}
			else
			{
				fImgRatio = (float)bmp.Height / (float)oImgSource.Height;
			}

			// size scaled rect
			float fRdstW = oImgSource.Width * fImgRatio;
			float fRdstH = oImgSource.Height * fImgRatio;

			// determine dest x,y
			dstX = (bmp.Width - (int)Math.Round(fRdstW))/2;
			dstY = (bmp.Height - (int)Math.Round(fRdstH))/2;
			g.DrawImage(oImgSource,dstX,dstY, fRdstW, fRdstH);

			g.Dispose();

			return bmp;
		}

		/// <summary>
		/// Reads the whole file with the reader's default encoding detection.
		/// </summary>
		private string ReadFile(string sFile)
		{
			string sText;

			StreamReader sr = new StreamReader(sFile);

			sText = sr.ReadToEnd();
	
			sr.Close();

			return sText;
		}

		/// <summary>
		/// Creates the file or overwrites an existing one completely.
		/// </summary>
		private void WriteFile(string sFile, string sText)
		{
			StreamWriter sw = new StreamWriter(sFile);

			sw.Write(sText);

			sw.Close();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are released only on an explicit dispose, not during
			// finalisation.
			if( disposing )
			{
				if (components != null) 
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
			this.textBoxFolder.Text = "C:\\Projects\\Sport Pro\\Plays\\Client\\CD\\Drills\\Test";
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
			this.textBoxHTML.Text = "C:\\Projects\\Sport Pro\\Plays\\Client\\CD";
			// 
			// ExportBatchCD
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
		#endregion
	}
}
