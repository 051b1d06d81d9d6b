/*
 * Provides a dialog that converts a line-based play export into the program's own field files. The
 * user picks a source file and an output folder. OK passes both to ProcessFiles, which imports
 * only when the assigned SportController's sport name contains "Basketball". The importer reads
 * key=value lines and starts a new FieldData at each Intro line, saving the previous play under
 * the name taken from its Playname line. Court lines pick a field layout and derive scale factors
 * and offsets, which then map every x1/y1 and x2/y2 coordinate onto that field.
 */
#region using

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using peltevo.SportPro3.Data;

#endregion

namespace peltevo.SportPro3.Windows
{
	public class FieldImportForm : Form
	{
		#region public Members

		/// <summary>
		/// Supplies the sport name, field list and field file extension that the import reads, so
		/// it must be assigned before OK is clicked.
		/// </summary>
		public SportController SportCtrl
		{
			get { return oSportCtrl; }
			set { oSportCtrl = value; }
		}

		#endregion

		#region private Members

		private SportController oSportCtrl = null;
		
		/// <summary>
		/// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TextBox textBoxSource;
		private System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonFolder;
		private System.Windows.Forms.TextBox textBoxOutput;

		#endregion

		#region Constructor

		public FieldImportForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Event Handler

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Any file type is accepted; the content is only checked line by line during import.
            dlg.Filter = " All files (*.*)|*.*";
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.textBoxSource.Text = dlg.FileName;
            }
        }

		/// <summary>
		/// Prefills both boxes with a default source file and output folder, so OK can run without
		/// browsing.
		/// </summary>
		private void FieldImportForm_Load(object sender, EventArgs e)
		{
            textBoxSource.Text = "C:\\Projects\\Sport Pro\\Plays\\initplays.bak";
            textBoxOutput.Text = "C:\\Projects\\Sport Pro\\Plays\\Converted";
		}

		private void buttonFolder_Click(object sender, EventArgs e)
		{
			// ShowDialog
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.textBoxOutput.Text = dlg.SelectedPath;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Only checks that both boxes are non-empty; whether the file or folder exists is left
			// to the reader and the save calls.
			if ((this.textBoxOutput.Text.Length > 0) &&
				(this.textBoxSource.Text.Length > 0))
			{
				ProcessFiles(this.textBoxSource.Text, this.textBoxOutput.Text);
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Dispatches on the sport name: any name without "Basketball" returns without importing or
		/// showing a message.
		/// </summary>
		private void ProcessFiles(string sSourceFile, string sOutputFolder)
		{
			// Process Basketball-Files
			if (this.oSportCtrl.Info.Name.IndexOf("Basketball") != -1)
			{
				this.ProcessLanveriaBasketball(sSourceFile, sOutputFolder);
			}
		}

		/// <summary>
		/// Walks the source once as a small state machine. oFieldData is the play being built,
		/// oItem and oShadow are the targets for the next coordinate lines, and the scale and
		/// offset values come from the most recent Court line. All of these carry over from line to
		/// line until a later key resets them.
		/// </summary>
		private void ProcessLanveriaBasketball(string sSourceFile, string sOutputFolder)
		{
			StreamReader oInput = new StreamReader(sSourceFile);
			FieldInfo oFieldInfo = null;
			FieldData oFieldData = null;
			FieldData.Item oItem = null;
			FieldData.Item oShadow = null;
			string sFilename = "";
			int iGraphicnr = 0;
			bool bComplete = false;
			float fScaleX = 1.0f;
			float fScaleY = 1.0f;
			int iDx = 0;
			int iDy = 0;
			bool bAnimation = false;
			Hashtable htSteps = null;

			while (!oInput.EndOfStream && !bComplete)
			{
				// Lines are trimmed, and blank lines skip the switch entirely.
				string sLine = oInput.ReadLine().Trim();
                if (sLine.Length > 0)
                {
                    // The key is the text before the first '='; keys not listed below fall to
                    // default and are ignored.
                    string[] arrValue = sLine.Split('=');
                    switch (arrValue[0].Trim())
                    {
                        case "Intro":
                            // Save previous play
                            if (oFieldData != null)
                            {
                                // The previous play is written under the name from its own
                                // Playname line. This must happen before oFieldData is replaced.
                                oFieldData.Save(sFilename);
                                // Clearing the field layout lets the next play's first Court line
                                // choose and scale its own field.
                                oFieldInfo = null;
                            }
                            oFieldData = new FieldData();
                            oFieldData.FieldHeader.Rotation = enFieldRotation.Vertical;
                            oFieldData.FieldHeader.Scale = 1.0f;
                            oItem = null;
                            oShadow = null;
                            // The duplicate-player table is per play, so the same graphic number
                            // and type may appear again in later plays.
                            htSteps = new Hashtable();
                            break;

                        // Both branches drop the current coordinate targets, so x/y lines after
                        // this point change nothing until a new item is created.
                        case "Animation":
                            if (arrValue[1].Trim() != "Yes")
                            {
                                bAnimation = false;

                                oItem = null;
                                oShadow = null;
                            }
                            else
                            {
                                // We are using animations in a new way, just ignore animations from the import.
                                bAnimation = true;

                                oItem = null;
                                oShadow = null;
                            }
                            break;

                        case "Playname":
                            // Example: output folder "Out", Playname "Fast Break" and extension
                            // "spf" give "Out" + separator + "Fast Break.spf".
                            sFilename = sOutputFolder + Path.DirectorySeparatorChar + arrValue[1].Trim() + "." + this.oSportCtrl.Info.FieldExtension;
                            break;

                        case "Graphicnr":
                            iGraphicnr = int.Parse(arrValue[1]);
                            break;

                        case "Text":
                            // Consumes the following lines directly, up to and including the first
                            // one containing "Focus". That line is therefore never seen by the
                            // outer switch.
                            if (!bAnimation)
                            {
                                string sCommentText = "";
                                bool bQuit = false;
                                while (!bQuit)
                                {
                                    string sText = oInput.ReadLine().Trim();
                                    if (sText.IndexOf("Focus") != -1)
                                    {
                                        bQuit = true;
                                        continue;
                                    }
                                    sCommentText += sText;
                                }

                                // The joined lines are treated as RTF, and RichTextBox yields the
                                // plain text. Bare "\n" is widened to "\r\n", and text from
                                // several Text blocks is appended in order.
                                RichTextBox oTemp = new RichTextBox();
                                oTemp.Rtf = sCommentText;
                                if (oTemp.Text.Length > 0)
                                {
                                    oFieldData.FieldHeader.Comments += oTemp.Text.Replace("\n", "\r\n");
                                }
                            }
                            break;

                        case "type":
                            // The continue jumps to the next input line, so type lines in
                            // animation sections create nothing.
                            if (bAnimation)
                            {
                                oItem = null;
                                oShadow = null;
                                continue;
                            }

                            if (arrValue[1].Trim() == "Court")
                            {
                                // Only the first Court line of a play sets the field, and later
                                // ones are ignored. Graphicnr must appear before it, since the
                                // layout and scales depend on it.
                                if (oFieldInfo == null)
                                {
                                    int id = this.GetFieldInfo(iGraphicnr);
                                    oFieldInfo = this.oSportCtrl.Info.Fields[id].Copy();
                                    oFieldInfo.Rotate();
                                    oFieldData.FieldHeader.FieldId = id;

                                    fScaleX = this.CalFieldScaleX(iGraphicnr, oFieldInfo);
                                    fScaleY = this.CalFieldScaleY(iGraphicnr, oFieldInfo);

                                    // Example: Graphicnr 0 on a field 344 wide gives fScaleX =
                                    // 264/(344-80) = 1.0 and iDx = (int)(9/1.0 - 40) = -31.
                                    iDx = this.CalDx(iGraphicnr, fScaleX);
                                    iDy = this.CalDy(iGraphicnr, fScaleY);
                                }
                            }
                            else
                            {
                                // The key joins graphic number and type, for example "3_circle".
                                // An item is created only if that key is not yet recorded.
                                if (!htSteps.ContainsKey(iGraphicnr.ToString() + "_" + arrValue[1].Trim()))
                                {
                                    oItem = this.CreateFieldItem(oFieldData, arrValue[1].Trim());
                                    if (oItem != null)
                                    {
                                        // A ball gets a second item of the same type as its
                                        // shadow. The shadow is owned by the ball and linked by an
                                        // association, and it receives the x2/y2 values.
                                        if (oItem.ItemType == enItemType.Ball)
                                        {
                                            oShadow = this.CreateFieldItem(oFieldData, arrValue[1].Trim());
                                            oShadow.Owner = oItem;

                                            oFieldData.AddAssociation(oItem, oShadow, null, false, enAssociationMode.Normal);
                                            continue;
                                        }

                                        // Only players are recorded in htSteps, so only a repeated
                                        // player key is suppressed.
                                        if (oItem.ItemType == enItemType.Player)
                                        {
                                            htSteps.Add(iGraphicnr.ToString() + "_" + arrValue[1].Trim(), oItem.ItemId);
                                            oItem.Name = "Player " + iGraphicnr.ToString();
                                        }
                                        oShadow = null;
                                        continue;
                                    }

                                    // When no item is created, only the shadow is cleared here.
                                    oShadow = null;
                                    continue;
                                }

                                oShadow = null;
                                continue;
                            }
                            break;

                        case "x1":
                            if (oItem != null)
                            {
                                // Source x is divided by the scale and then shifted by the offset.
                                // Example: 100 with fScaleX 1.0 and iDx -31 gives 100 - (-31) =
                                // 131.
                                oItem.ItemPoint.PointX = float.Parse(arrValue[1]) / fScaleX;
                                oItem.ItemPoint.PointX -= iDx;
                            }
                            break;
                        case "y1":
                            if (oItem != null)
                            {
                                oItem.ItemPoint.PointY = float.Parse(arrValue[1]) / fScaleY;
                                oItem.ItemPoint.PointY -= iDy;
                            }
                            break;
                        case "x2":
                            // x2/y2 apply only while a ball shadow is current; for every other
                            // item oShadow is null.
                            if (oShadow != null)
                            {
                                oShadow.ItemPoint.PointX = float.Parse(arrValue[1]) / fScaleX;
                                oShadow.ItemPoint.PointX -= iDx;
                            }
                            break;
                        case "y2":
                            if (oShadow != null)
                            {
                                oShadow.ItemPoint.PointY = float.Parse(arrValue[1]) / fScaleY;
                                oShadow.ItemPoint.PointY -= iDy;
                            }

                            break;
                        default:
                            break;
                    }
                }
			}


			// Save last file
			if (oFieldData != null)
			{
				// The loop ends at end of stream without another Intro, so the last play is saved
				// here.
				oFieldData.Save(sFilename);
			}

			// The reader is closed only after every play is saved.
			oInput.Close();
			oInput.Dispose();

			MessageBox.Show("Done");
		}

		/// <summary>
		/// Graphic numbers 0-5 map to field index 0 and 6-11 to index 2. Any other number falls
		/// through to 0.
		/// </summary>
		private int GetFieldInfo(int iGraphicnr)
		{
			int iField = 0;

			switch (iGraphicnr)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					iField = 0;
					break;

				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
					iField = 2;
					break;
			}

			return iField;
		}

		/// <summary>
		/// Groups graphic numbers into three width ratios measured against the field width less 80.
		/// Example: 203/(290-80) is about 0.967.
		/// </summary>
		private float CalFieldScaleX(int iGraphicnr, FieldInfo oFieldInfo)
		{
			float fScale = 1.0f;
			switch (iGraphicnr)
			{
				case 0:
				case 1:
				case 3:
				case 4:
				case 6:
				case 7:
				case 9:
				case 10:
					fScale = 264/((float)oFieldInfo.FieldSize.Width - 80);
					break;
				case 2:
				case 5:
				case 8:
				case 11:
					fScale = 203/((float)oFieldInfo.FieldSize.Width - 80);
					break;
				default:
					fScale = 289/((float)oFieldInfo.FieldSize.Width - 80);
					break;
			}

			return fScale;
		}

		/// <summary>
		/// Uses the same grouping as CalFieldScaleX, but against the field height less 80.
		/// </summary>
		private float CalFieldScaleY(int iGraphicnr, FieldInfo oFieldInfo)
		{
			float fScale = 1.0f;

			switch (iGraphicnr)
			{
				case 0:
				case 1:
				case 3:
				case 4:
				case 6:
				case 7:
				case 9:
				case 10:
					fScale = 462/((float)oFieldInfo.FieldSize.Height - 80);
					break;
				case 2:
				case 5:
				case 8:
				case 11:
					fScale = 353/((float)oFieldInfo.FieldSize.Height - 80);
					break;
				default:
					fScale = 359/((float)oFieldInfo.FieldSize.Height - 80);
					break;
			}

			return fScale;
		}

		/// <summary>
		/// Returns 0 for graphic numbers outside 0-11, so those coordinates are only scaled, never
		/// shifted.
		/// </summary>
		private int CalDx(int iGraphicnr, float fScale)
		{
			int iDx = 0;

			switch(iGraphicnr)
			{
				case 0:
				case 1:
				case 3:
				case 4:
				case 6:
				case 7:
				case 9:
				case 10:
					// The constant is divided by the scale before 40 is subtracted, and the cast
					// truncates toward zero. Example: fScale 0.9 gives (int)(10 - 40) = -30.
					iDx = (int)((9/fScale) - 40);
					break;
				case 2:
				case 5:
				case 8:
				case 11:
					iDx = (int)((43/fScale) - 40);
					break;
			}

			return iDx;
		}

		/// <summary>
		/// Graphic numbers fall into three groups by their remainder mod 3, each with its own
		/// vertical offset. Numbers outside 0-11 return 0.
		/// </summary>
		private int CalDy(int iGraphicnr, float fScale)
		{
			int iDy = 0;

			switch (iGraphicnr)
			{
				case 0:
				case 3:
				case 6:
				case 9:
					// Example: fScale 1.0 gives (int)(-157 - 40) = -197, so y values move down by
					// 197.
					iDy = (int)((-157/fScale) - 40);
					break;
				case 1:
				case 4:
				case 7:
				case 10:
					iDy = (int)((57/fScale) - 40);
					break;
				case 2:
				case 5:
				case 8:
				case 11:
					iDy = (int)((2/fScale) - 40);
					break;
			}

			return iDy;
		}

		private FieldData.Item CreateFieldItem(FieldData oData, string sType)
		{
			FieldData.Item oItem = null;
			// Matching is case-insensitive because of ToLower. Any type not listed here returns
			// null, which the caller treats as no item.
			switch (sType.ToLower())
			{
				case "circle":
				case "dcircle":
				case "circlef":
					oItem.Name = sType;
					break;
				case "triangle":
				case "trianglef":
					oItem.Name = sType;
					break;
				case "ball":
				case "ballf":
					oItem.Name = sType;
					break;
				case "pylon":
				case "cross":
				case "loop":
				case "ploop":
					oItem.Name = sType;
					break;
				case "dribbel":
				case "pdribbel":
					oItem.Name = sType;
					break;
				case "pshot":
				case "ppass":
				case "pass":
				case "pscreen":
				case "screen":
				case "ploy":
				case "pploy":
					oItem.Name = sType;
					break;
				case "coach":
					oItem.Name = sType;
					break;
			}
			return oItem;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases the designer container, if any, before the base form disposes its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer Code
		/// <summary>
		/// Builds the two path rows with browse buttons, plus OK and Cancel anchored bottom-right,
		/// and wires each Click and the Load handler.
		/// </summary>
		private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxSource = new System.Windows.Forms.TextBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonFolder = new System.Windows.Forms.Button();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(265, 124);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(184, 124);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "O&K";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxSource
            // 
            this.textBoxSource.Location = new System.Drawing.Point(12, 32);
            this.textBoxSource.Name = "textBoxSource";
            this.textBoxSource.Size = new System.Drawing.Size(297, 20);
            this.textBoxSource.TabIndex = 2;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(315, 32);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(25, 20);
            this.buttonOpen.TabIndex = 3;
            this.buttonOpen.Text = "...";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Source File";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Output Folder";
            // 
            // buttonFolder
            // 
            this.buttonFolder.Location = new System.Drawing.Point(315, 78);
            this.buttonFolder.Name = "buttonFolder";
            this.buttonFolder.Size = new System.Drawing.Size(25, 20);
            this.buttonFolder.TabIndex = 6;
            this.buttonFolder.Text = "...";
            this.buttonFolder.UseVisualStyleBackColor = true;
            this.buttonFolder.Click += new System.EventHandler(this.buttonFolder_Click);
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Location = new System.Drawing.Point(12, 78);
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.Size = new System.Drawing.Size(297, 20);
            this.textBoxOutput.TabIndex = 5;
            // 
            // FieldImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 159);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonFolder);
            this.Controls.Add(this.textBoxOutput);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.textBoxSource);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FieldImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FieldImportForm";
            this.Load += new System.EventHandler(this.FieldImportForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
