/*
 * Shows a drill's field and its objects on a borderless, topmost, maximized form, and plays the
 * drill's frames back with a timer and a frame slider. The constructor builds a private
 * FieldViewControllerWin and a SportDocDrill over the given field info and data. Through
 * IFieldView, that controller calls back into the form to size the field area, set up the scroll
 * bars and request repaints. Painting draws the controller's prerendered field bitmap first and
 * then the objects of the current frame over it. Play, pause, stop and each timer tick move the
 * slider, and the slider's ValueChanged handler passes the frame to the controller's field logic.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

using TD.SandBar;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Zusammenfassung für DrillFullScreenForm.
	/// </summary>
	public class DrillFullScreenForm : System.Windows.Forms.Form, IFieldView
	{
		private FieldInfo oFieldInfo=null;
		private FieldData oFieldData=null;
        private FieldViewControllerWin oViewCtrl = null;
		/// <summary>
		/// Set only by the key-down handler and cleared on every key-up, so F11 or Escape closes
		/// the form only when this form or its slider also received the matching key-down.
		/// </summary>
		private bool bKeyDown=false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerPlay;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private TD.SandBar.MenuBar menuBar1;
        private TD.SandBar.MenuBarItem menuBarItemPlayMode;
        private TD.SandBar.MenuButtonItem menuButtonItemPlay;
        private TD.SandBar.MenuButtonItem menuButtonItemPause;
        private TD.SandBar.MenuButtonItem menuButtonItemStop;
        private ColorSlider colorSliderFrame;
        private FieldControl fieldArea;


        public FieldInfo Field
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        public FieldData Data
        {
            get { return oFieldData; }
            set { oFieldData = value; }
        }
		

        /// <summary>
        /// The offset and controller arguments are not kept; the form renders through its own
        /// controller.
        /// </summary>
        public DrillFullScreenForm(FieldInfo oInfo, FieldData oData,Point oOffset,FieldViewController oCtrl)
		{
			this.oFieldInfo=oInfo;
			this.oFieldData=oData;

			oViewCtrl = new FieldViewControllerWin(null);
			// The form is the view of its own controller, over a drill made of the given copies.
			oViewCtrl.FullScreenView = this;
			// The drill document is linked to the new controller and given the field info and data
			// that the controller renders.
			SportDocDrill oDoc = new SportDocDrill(null, null, oViewCtrl);
			oDoc.FieldInfo = oInfo;
			oDoc.Data = oData;

			FieldPoint oOffsetField=new FieldPoint((oOffset.X)-(this.ClientSize.Width/2),(float)((oOffset.Y)-(this.ClientSize.Height/2)));
			if (oOffsetField.X>0)
				oOffsetField.X=0;
			if (oOffsetField.Y>0)
				oOffsetField.Y=0;

			InitializeComponent();
		}
		

		/// <summary>
		/// The renderers are created here rather than in the constructor, so they exist before the
		/// first paint of the field area.
		/// </summary>
		private void DrillFullScreenForm_Load(object sender, System.EventArgs e)
		{
            oViewCtrl.View_Load(new RenderFieldGDI(), new RenderObjects());
            // The slider runs from frame 0 to the largest frame count among the drill's items.
            colorSliderFrame.Maximum = oFieldData.Items.GetMaxNumberFrames();
		}


		private void DrillFullScreenForm_KeyUp(object sender, KeyEventArgs e)
		{
			if (bKeyDown)
			{
				if ((e.KeyCode==Keys.F11) || (e.KeyCode==Keys.Escape))
					this.Close();
			}
			bKeyDown=false;
			e.Handled=true;
		}


		/// <summary>
		/// The background bitmap is drawn first so the objects painted by the field logic land on
		/// top of it. The objects share the field's scroll offset so both layers stay aligned.
		/// </summary>
		private void fieldArea_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            
            g.DrawImageUnscaled(((RenderFieldGDI)oViewCtrl.RenderField).FieldBMP, 0, 0);

            ((RenderObjects)oViewCtrl.RenderObjects).SetContext(g);

            oViewCtrl.RenderObjects.Offset = oViewCtrl.RenderField.FieldOffset;
            oViewCtrl.RenderObjects.CurrentLayerId = oViewCtrl.CurrentLayer;
            oViewCtrl.FieldLogic.OnPaint(oViewCtrl.RenderObjects);

		}


        
		#region IFieldView Members

        public FieldSize GetClientSize()
        {
            Size oSize = this.ClientSize;
            return new FieldSize(oSize.Width, oSize.Height);
        
        }

        /// <summary>
        /// Position and size are truncated to whole pixels.
        /// </summary>
        public void SetFieldArea(FieldRectangle rectFieldArea)
		{
			fieldArea.Width = (int)rectFieldArea.Size.Width;
            fieldArea.Height = (int)rectFieldArea.Size.Height;
            fieldArea.Left = (int)rectFieldArea.Left;
            fieldArea.Top = (int)rectFieldArea.Top;
		}


		/// <summary>
		/// An axis shows a scroll bar only when the display size differs from the field size on
		/// that axis. The bar ranges from 0 to field size minus 1, and one page equals the display
		/// size. Example: field 1000 wide, display 600, offset X -500: the limit is 1000-600=400,
		/// which is less than 500, so X becomes 600-1000=-400 and the bar value becomes 400.
		/// </summary>
		public void ResetScrollBars(FieldSize sizeDisplay)
		{
			FieldSize size=GetClientSize();
			// Nothing changes while the client area has no height.
			if (size.Height > 0)
			{
				FieldPoint oOffset = oViewCtrl.RenderField.FieldOffset;

				if (sizeDisplay.Width != oViewCtrl.RenderField.FieldRect.Size.Width)
				{
					this.hScrollBar.Visible = true;
					this.hScrollBar.Minimum = 0;
                    this.hScrollBar.Maximum = (int)oViewCtrl.RenderField.FieldRect.Size.Width - 1;
					this.hScrollBar.LargeChange = (int)sizeDisplay.Width;
                    if (oViewCtrl.RenderField.FieldRect.Size.Width - sizeDisplay.Width < Math.Abs(oOffset.X))
					{
                        oOffset.X = sizeDisplay.Width - oViewCtrl.RenderField.FieldRect.Size.Width;
					}
				}
				else
				{
					this.hScrollBar.Visible = false;
					oOffset.X=0;
					this.hScrollBar.Value = 0;
				}

				if (sizeDisplay.Height != oViewCtrl.RenderField.FieldRect.Size.Height)
				{
					this.vScrollBar.Visible = true;
					this.vScrollBar.Minimum = 0;
                    this.vScrollBar.Maximum = (int)oViewCtrl.RenderField.FieldRect.Size.Height - 1;
					this.vScrollBar.LargeChange = (int)sizeDisplay.Height;
                    if (oViewCtrl.RenderField.FieldRect.Size.Height - sizeDisplay.Height < Math.Abs(oOffset.Y))
					{
                        oOffset.Y = sizeDisplay.Height - oViewCtrl.RenderField.FieldRect.Size.Height;
					}
				}
				else
				{
                    this.vScrollBar.Visible = false;
					oOffset.Y=0;
					this.vScrollBar.Value = 0;
				}

				// Offsets are zero or negative, so the bar values are their magnitudes; the
				// adjusted offset is then written back to the renderer.
				hScrollBar.Value = Math.Abs(oOffset.Xi);
				vScrollBar.Value = Math.Abs(oOffset.Yi);
                oViewCtrl.RenderField.FieldOffset = oOffset;
			}
		}

		/// <summary>
		/// Scroll position maps to a negative offset, which is the inverse of the mapping in
		/// ResetScrollBars. The background is then rendered again at the new offset.
		/// </summary>
		private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
            oViewCtrl.RenderField.FieldOffset.Y = -e.NewValue;
			UpdateFieldBackGround();
		}

		private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
            oViewCtrl.RenderField.FieldOffset.X = -e.NewValue;
            UpdateFieldBackGround();
		}

		/// <summary>
		/// Update forces the invalidated area to repaint at once instead of waiting for the message
		/// queue.
		/// </summary>
		public void UpdateFieldBackGround()
		{
            oViewCtrl.RenderField.Render();
            fieldArea.Invalidate();
            fieldArea.Update();
		}

		public void UpdatePlayMaxFrames()
		{
			
		}

		public void UpdateField()
		{
            fieldArea.Invalidate();
            fieldArea.Update();
		}
		#endregion

        /// <summary>
        /// Any size change makes the controller reset its rendering, and through this interface
        /// that leads back into SetFieldArea and ResetScrollBars.
        /// </summary>
        private void DrillFullScreenForm_Resize(object sender, System.EventArgs e)
        {
            this.oViewCtrl.View_ResetRender();
        }
        #region Menü Funktions

        #region Play Modus

        private void buttonItemPlay_Activate(object sender, System.EventArgs e)
        {
            Play();
        }

        /// <summary>
        /// The slider keeps its position, so a later Play resumes from this frame.
        /// </summary>
        private void buttonItemPause_Activate(object sender, System.EventArgs e)
        {

            timerPlay.Enabled = false;
            menuButtonItemPlay.Checked = false;
            menuButtonItemStop.Checked = false;
            menuButtonItemPause.Checked = true;

            UpdateField();

        }

        /// <summary>
        /// Returns both the field logic and the slider to frame 0, so the next Play takes the full
        /// start path.
        /// </summary>
        private void buttonItemStop_Activate(object sender, System.EventArgs e)
        {
            timerPlay.Enabled = false;
            menuButtonItemPlay.Checked = false;
            menuButtonItemStop.Checked = true;
            menuButtonItemPause.Checked = false;
            menuButtonItemPause.Enabled = false;
            oViewCtrl.FieldLogic.SetPlayFrame(0);
            this.colorSliderFrame.Value = 0;
            UpdateField();
        }

        #endregion

        #region Speicher und Drucken
        #endregion

        #endregion

        
        /// <summary>
        /// With the slider away from frame 0, Play only restarts the timer and keeps the current
        /// interval and menu states.
        /// </summary>
        private void Play()
        {
            if (colorSliderFrame.Value != 0)
            {
                timerPlay.Enabled = true;
                return;
            }
            menuButtonItemPlay.Checked = true;
            menuButtonItemStop.Checked = false;
            menuButtonItemPause.Enabled = true;

            this.Cursor = Cursors.Default;
            
            // The interval is PlaySpeed (default 10) × 10 divided by the field's scale. Example:
            // PlaySpeed 10 and scale 2 give 100/2 = 50 ms per frame.
            int iAnimationSpeed = (int)Math.Round(int.Parse(ApplicationSettings.GetValue("PlaySpeed", "10"))* 10/this.Data.FieldHeader.Scale);
            timerPlay.Interval = iAnimationSpeed;


            timerPlay.Enabled = true;

        }
      
        /// <summary>
        /// Each tick moves forward one frame by setting the slider, whose ValueChanged handler
        /// passes the frame to the field logic.
        /// </summary>
        private void timerPlay_Tick(object sender, System.EventArgs e)
        {
            if (colorSliderFrame.Value < colorSliderFrame.Maximum)
            {
                colorSliderFrame.Value = colorSliderFrame.Value + 1;
            }
            else
            {
                if (bool.Parse(ApplicationSettings.GetValue("PlayLoop", "false")))
                {
                    // Looping calls Stop first so the slider is back at 0, and Play then takes its
                    // full start path with a fresh interval.
                    this.buttonItemStop_Activate(null, null);
                    this.buttonItemPlay_Activate(null, null);
                }
                else
                {
                    this.buttonItemPause_Activate(null, null);
                }
            }
            UpdateField();
        }

        private void FieldView_KeyDown(object sender, KeyEventArgs e)
        {
            bKeyDown=true;
            e.Handled=true;
        }

        private void colorSliderFrame_ValueChanged(object sender, System.EventArgs e)
        {
            oViewCtrl.FieldLogic.SetPlayFrame(this.colorSliderFrame.Value);
            UpdateField();
        }

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrillFullScreenForm));
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.menuBar1 = new TD.SandBar.MenuBar();
            this.menuBarItemPlayMode = new TD.SandBar.MenuBarItem();
            this.menuButtonItemPlay = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPause = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemStop = new TD.SandBar.MenuButtonItem();
            this.colorSliderFrame = new ColorSlider();
            this.fieldArea = new FieldControl();
            this.SuspendLayout();
            // 
            // timerPlay
            // 
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar.Location = new System.Drawing.Point(0, 432);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(545, 16);
            this.hScrollBar.TabIndex = 6;
            this.hScrollBar.Visible = false;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(545, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(16, 448);
            this.vScrollBar.SmallChange = 5;
            this.vScrollBar.TabIndex = 5;
            this.vScrollBar.Visible = false;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // menuBar1
            // 
            this.menuBar1.Guid = new System.Guid("1944cb5e-932c-40aa-b423-ee0a214bf4b8");
            this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItemPlayMode});
            this.menuBar1.Location = new System.Drawing.Point(0, 0);
            this.menuBar1.Name = "menuBar1";
            this.menuBar1.OwnerForm = this;
            this.menuBar1.ShowMdiSystemMenu = false;
            this.menuBar1.Size = new System.Drawing.Size(545, 21);
            this.menuBar1.TabIndex = 7;
            this.menuBar1.Text = "menuBar1";
            this.menuBar1.Visible = false;
            // 
            // menuBarItemPlayMode
            // 
            this.menuBarItemPlayMode.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemPlay,
            this.menuButtonItemPause,
            this.menuButtonItemStop});
            this.menuBarItemPlayMode.MergeAction = TD.SandBar.ItemMergeAction.InsertAfter;
            this.menuBarItemPlayMode.MergeIndex = 2;
            this.menuBarItemPlayMode.Text = "&Play";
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
            // colorSliderFrame
            // 
            this.colorSliderFrame.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(208)))), ((int)(((byte)(248)))));
            this.colorSliderFrame.BarHeight = 4;
            this.colorSliderFrame.BarInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(150)))), ((int)(((byte)(194)))));
            this.colorSliderFrame.BarOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(226)))), ((int)(((byte)(236)))));
            this.colorSliderFrame.BarPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(111)))), ((int)(((byte)(162)))));
            this.colorSliderFrame.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSliderFrame.ColorSchema = peltevo.SportPro3.Windows.ColorSlider.ColorSchemas.Office2007Blue;
            this.colorSliderFrame.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.colorSliderFrame.DrawFocusRectangle = false;
            this.colorSliderFrame.DrawSemitransparentThumb = false;
            this.colorSliderFrame.ElapsedInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(179)))), ((int)(((byte)(84)))));
            this.colorSliderFrame.ElapsedOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(219)))), ((int)(((byte)(181)))));
            this.colorSliderFrame.LargeChange = ((uint)(5u));
            this.colorSliderFrame.Location = new System.Drawing.Point(0, 403);
            this.colorSliderFrame.Mode = peltevo.SportPro3.Windows.ColorSlider.enMode.Time;
            this.colorSliderFrame.MouseEffects = false;
            this.colorSliderFrame.Name = "colorSliderFrame";
            this.colorSliderFrame.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.colorSliderFrame.ShowElapsed = false;
            this.colorSliderFrame.Size = new System.Drawing.Size(545, 29);
            this.colorSliderFrame.SmallChange = ((uint)(1u));
            this.colorSliderFrame.TabIndex = 9;
            this.colorSliderFrame.ThumbHeight = 0;
            this.colorSliderFrame.ThumbInnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(193)))), ((int)(((byte)(236)))));
            this.colorSliderFrame.ThumbOuterColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(253)))));
            this.colorSliderFrame.ThumbPenColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(111)))), ((int)(((byte)(162)))));
            this.colorSliderFrame.ThumbRoundRectSize = new System.Drawing.Size(4, 4);
            this.colorSliderFrame.ThumbSize = 8;
            this.colorSliderFrame.Value = 0;
            this.colorSliderFrame.ValueChanged += new System.EventHandler(this.colorSliderFrame_ValueChanged);
            this.colorSliderFrame.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FieldView_KeyDown);
            this.colorSliderFrame.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DrillFullScreenForm_KeyUp);
            // 
            // fieldArea
            // 
            this.fieldArea.AllowDrop = true;
            this.fieldArea.BackColor = System.Drawing.Color.Green;
            this.fieldArea.Location = new System.Drawing.Point(78, 43);
            this.fieldArea.Name = "fieldArea";
            this.menuBar1.SetSandBarMenu(this.fieldArea, this.menuBarItemPlayMode);
            this.fieldArea.Size = new System.Drawing.Size(382, 354);
            this.fieldArea.TabIndex = 1;
            this.fieldArea.TabStop = false;
            this.fieldArea.Paint += new System.Windows.Forms.PaintEventHandler(this.fieldArea_Paint);
            // 
            // DrillFullScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(141)))), ((int)(((byte)(199)))));
            this.ClientSize = new System.Drawing.Size(561, 448);
            this.ControlBox = false;
            this.Controls.Add(this.colorSliderFrame);
            this.Controls.Add(this.menuBar1);
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.fieldArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DrillFullScreenForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.DrillFullScreenForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FieldView_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DrillFullScreenForm_KeyUp);
            this.Resize += new System.EventHandler(this.DrillFullScreenForm_Resize);
            this.ResumeLayout(false);

        }
		#endregion



       
    }
}
