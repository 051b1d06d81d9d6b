/*
 * A playback bar for stepping through frames. A ColorSlider holds the current frame and the frame
 * count, and five Krypton check buttons (play, pause, stop, step back, step forward) drive it.
 * Each button click first calls SetPlaying to rebuild which buttons are enabled and checked, then
 * raises the matching public event so the host can run the actual playback. Slider changes refresh
 * the frame and time labels through UpdateText, adjust the step buttons and then raise
 * ValueChanged. Displayed time is frame number times Speed, in milliseconds.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace peltevo.SportPro3.Windows
{
    public class FieldPlayControl : UserControl
    {
        [Category("Action")]
        [Description("Event fires when the Value property changes")]
        public event EventHandler ValueChanged;	// Object Value has changed

        [Category("Action")]
        public event EventHandler PlayPressed;

        [Category("Action")]
        public event EventHandler StopPressed;

        [Category("Action")]
        public event EventHandler PausePressed;

        [Category("Action")]
        public event EventHandler PlayStepForwardPressed;

        [Category("Action")]
        public event EventHandler PlayStepBackPressed;


        /// <summary>
        /// Reads and writes the slider's value directly, with no clamping here; the step handlers
        /// do their own bounds checks.
        /// </summary>
        public int Frame
        {
            get { return colorSliderFrame.Value; }
            set { colorSliderFrame.Value = value; }
        }

        /// <summary>
        /// Only the total-frames label is refreshed here; the time labels change on the next
        /// UpdateText call.
        /// </summary>
        public int MaxFrames
        { 
            get { return colorSliderFrame.Maximum; }
            set { 
                    colorSliderFrame.Maximum = value;
                    labelTotalFrames.Text = colorSliderFrame.Maximum.ToString();
                }
        }

        /// <summary>
        /// Milliseconds per frame, used only by UpdateText to turn frame numbers into displayed
        /// times.
        /// </summary>
        private int iSpeed;
        public int Speed
        {
            get { return iSpeed; }
            set { iSpeed = value; }
        }

        /// <summary>
        /// Read by the slider handler to decide whether both step buttons may be re-enabled.
        /// </summary>
        private bool bIsPlaying;
        private bool bIsPaused;

        public FieldPlayControl()
        {
            InitializeComponent();
            // At 60 ms per frame, frame 1000 gives 60000 ms and shows as 1:00.
            Speed = 60;     // frame speed
        }

        private void FieldPlayControl_Load(object sender, EventArgs e)
        {
            // Starts in the stopped state: stop checked, play and step forward enabled, step back
            // disabled.
            SetPlaying(false, false);
        }

        private void colorSliderFrame_ValueChanged(object sender, EventArgs e)
        {
            UpdateText();

            // The three checks run in order and later ones can override earlier ones: when not
            // playing, any value above zero leaves both step buttons enabled.
            if (colorSliderFrame.Value == 0)
            {
                kryptonButtonStepForward.Enabled = true;
                kryptonButtonStepBack.Enabled = false;
            }
            if (colorSliderFrame.Value == colorSliderFrame.Maximum)
            {
                kryptonButtonStepForward.Enabled = false;
                kryptonButtonStepBack.Enabled = true;
            }
            if (!bIsPlaying &&
                (colorSliderFrame.Value > 0 && colorSliderFrame.Value <= colorSliderFrame.Maximum))
            {
                kryptonButtonStepForward.Enabled = true;
                kryptonButtonStepBack.Enabled = true;
            }

            // Raised last, so handlers see labels and buttons already matching the new value.
            if (ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Worked example: Value 125 and Speed 60 give 7500 ms, shown as minutes, the current
        /// culture's time separator, then two-digit seconds, e.g. 0:07.
        /// </summary>
        public void UpdateText()
        {
            labelCurrentFrame.Text = colorSliderFrame.Value.ToString();
            labelTotalFrames.Text = colorSliderFrame.Maximum.ToString();

            TimeSpan span;

            span = TimeSpan.FromMilliseconds((float)(colorSliderFrame.Value * iSpeed));
            labelTime.Text = span.Minutes.ToString() + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator + span.Seconds.ToString("00");
            span = TimeSpan.FromMilliseconds((float)(colorSliderFrame.Maximum * iSpeed));
            labelMaxTime.Text = span.Minutes.ToString() + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator + span.Seconds.ToString("00");

            // Invalidate followed by Update forces the repaint to happen now instead of waiting
            // for the message loop.
            Invalidate();
            Update();
        }

        /// <summary>
        /// Every button is first reset to disabled and unchecked (stop stays enabled), then one of
        /// three states is applied: playing (play checked), paused (pause checked, step buttons by
        /// frame bounds) or stopped (stop checked).
        /// </summary>
        public void SetPlaying(bool bPlay, bool bPause)
        {
            bIsPlaying = bPlay;
            bIsPaused = bPause;

            kryptonButtonPlay.Enabled = false;
            kryptonButtonStepBack.Enabled = false;
            kryptonButtonStepForward.Enabled = false;
            kryptonButtonPause.Enabled = false;
            kryptonButtonStop.Enabled = true;

            kryptonButtonPlay.Checked = false;
            kryptonButtonStepBack.Checked = false;
            kryptonButtonStepForward.Checked = false;
            kryptonButtonPause.Checked = false;
            kryptonButtonStop.Checked = false;

            if (bIsPlaying)
            {
                kryptonButtonPlay.Enabled = true;
                kryptonButtonPause.Enabled = true;
                kryptonButtonStepBack.Enabled = false;
                kryptonButtonStepForward.Enabled = false;

                if (bPause)
                {
                    kryptonButtonPause.Checked = true;
                    // Example: paused at Frame 0 with MaxFrames 10 enables only step forward; at
                    // Frame 10 only step back.
                    if (Frame > 0)
                        kryptonButtonStepBack.Enabled = true;
                    if (Frame < MaxFrames)
                        kryptonButtonStepForward.Enabled = true;
                }
                else
                {
                    kryptonButtonPlay.Checked = true;
                }
            } 
            else
            {
                kryptonButtonStop.Checked = true;
                kryptonButtonStepBack.Enabled = false;
                kryptonButtonStepForward.Enabled = true;
                kryptonButtonPlay.Enabled = true;
            }
        }

        private void kryptonButtonPlay_Click(object sender, EventArgs e)
        {
            SetPlaying(true, false);
            if (PlayPressed != null)
                PlayPressed(this, e);
        }

        /// <summary>
        /// The frame moves before SetPlaying so its bounds check sees the new frame; e.g. Frame 1
        /// becomes 0 and step back is then disabled.
        /// </summary>
        private void kryptonButtonStepBack_Click(object sender, EventArgs e)
        {
            if (Frame > 0)
                Frame--;
            
            SetPlaying(true, true);
            if (PlayStepBackPressed != null)
                PlayStepBackPressed(this, e);
        }

        private void kryptonButtonStepForward_Click(object sender, EventArgs e)
        {
            // Keeps the frame within 0..MaxFrames; the control then enters the paused state either
            // way.
            if (Frame < MaxFrames)
                Frame++;

            SetPlaying(true, true);
            if (PlayStepForwardPressed != null)
                PlayStepForwardPressed(this, e);
        }

        private void kryptonButtonPause_Click(object sender, EventArgs e)
        {
            SetPlaying(true, true);
            if (PausePressed != null)
                PausePressed(this, e);
        }

        private void kryptonButtonStop_Click(object sender, EventArgs e)
        {
            SetPlaying(false, false);
            if (StopPressed != null)
                StopPressed(this, e);
        }

        /// <summary>
        /// Forwards keys pressed while the slider has focus, so KeyDown and KeyUp handlers attached
        /// to this control still receive them.
        /// </summary>
        private void colorSliderFrame_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void colorSliderFrame_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        #region Initialize

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes designer-created components before the base control releases its own
            // resources.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;
        private ColorSlider colorSliderFrame;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton kryptonButtonPlay;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton kryptonButtonPause;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton kryptonButtonStop;
        private Label label1;
        private Label label2;
        private Label labelTotalFrames;
        private Label labelCurrentFrame;
        private Label label3;
        private Label labelMaxTime;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton kryptonButtonStepBack;
        private Label label4;
        private Label labelTime;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckButton kryptonButtonStepForward;

        /// <summary>
        /// Builds the layout: slider docked at the top, buttons at the left, labels anchored
        /// bottom-right, and wires every Click, slider ValueChanged, key and Load handler used
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonButtonStepForward = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.kryptonButtonPlay = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.kryptonButtonPause = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.kryptonButtonStop = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelTotalFrames = new System.Windows.Forms.Label();
            this.labelCurrentFrame = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelMaxTime = new System.Windows.Forms.Label();
            this.kryptonButtonStepBack = new ComponentFactory.Krypton.Toolkit.KryptonCheckButton();
            this.label4 = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.colorSliderFrame = new peltevo.SportPro3.Windows.ColorSlider();
            this.SuspendLayout();
            // 
            // kryptonButtonStepForward
            // 
            this.kryptonButtonStepForward.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.kryptonButtonStepForward.Location = new System.Drawing.Point(71, 30);
            this.kryptonButtonStepForward.Name = "kryptonButtonStepForward";
            this.kryptonButtonStepForward.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Inherit;
            this.kryptonButtonStepForward.Size = new System.Drawing.Size(22, 22);
            this.kryptonButtonStepForward.TabIndex = 10;
            this.kryptonButtonStepForward.Values.ExtraText = "";
            this.kryptonButtonStepForward.Values.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Play_Step_Forward;
            this.kryptonButtonStepForward.Values.Text = "";
            this.kryptonButtonStepForward.Click += new System.EventHandler(this.kryptonButtonStepForward_Click);
            // 
            // kryptonButtonPlay
            // 
            this.kryptonButtonPlay.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.kryptonButtonPlay.Location = new System.Drawing.Point(43, 30);
            this.kryptonButtonPlay.Name = "kryptonButtonPlay";
            this.kryptonButtonPlay.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Inherit;
            this.kryptonButtonPlay.Size = new System.Drawing.Size(22, 22);
            this.kryptonButtonPlay.TabIndex = 10;
            this.kryptonButtonPlay.Values.ExtraText = "";
            this.kryptonButtonPlay.Values.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Play;
            this.kryptonButtonPlay.Values.Text = "";
            this.kryptonButtonPlay.Click += new System.EventHandler(this.kryptonButtonPlay_Click);
            // 
            // kryptonButtonPause
            // 
            this.kryptonButtonPause.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.kryptonButtonPause.Location = new System.Drawing.Point(99, 30);
            this.kryptonButtonPause.Name = "kryptonButtonPause";
            this.kryptonButtonPause.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Inherit;
            this.kryptonButtonPause.Size = new System.Drawing.Size(22, 22);
            this.kryptonButtonPause.TabIndex = 10;
            this.kryptonButtonPause.Values.ExtraText = "";
            this.kryptonButtonPause.Values.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Pause;
            this.kryptonButtonPause.Values.Text = "";
            this.kryptonButtonPause.Click += new System.EventHandler(this.kryptonButtonPause_Click);
            // 
            // kryptonButtonStop
            // 
            this.kryptonButtonStop.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.kryptonButtonStop.Location = new System.Drawing.Point(127, 30);
            this.kryptonButtonStop.Name = "kryptonButtonStop";
            this.kryptonButtonStop.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Inherit;
            this.kryptonButtonStop.Size = new System.Drawing.Size(22, 22);
            this.kryptonButtonStop.TabIndex = 10;
            this.kryptonButtonStop.Values.ExtraText = "";
            this.kryptonButtonStop.Values.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Stop;
            this.kryptonButtonStop.Values.Text = "";
            this.kryptonButtonStop.Click += new System.EventHandler(this.kryptonButtonStop_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(310, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Frame:";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(449, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Total Frames:";
            // 
            // labelTotalFrames
            // 
            this.labelTotalFrames.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.labelTotalFrames.AutoSize = true;
            this.labelTotalFrames.Location = new System.Drawing.Point(535, 35);
            this.labelTotalFrames.Name = "labelTotalFrames";
            this.labelTotalFrames.Size = new System.Drawing.Size(13, 13);
            this.labelTotalFrames.TabIndex = 11;
            this.labelTotalFrames.Text = "0";
            this.labelTotalFrames.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelCurrentFrame
            // 
            this.labelCurrentFrame.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.labelCurrentFrame.AutoSize = true;
            this.labelCurrentFrame.Location = new System.Drawing.Point(364, 35);
            this.labelCurrentFrame.Name = "labelCurrentFrame";
            this.labelCurrentFrame.Size = new System.Drawing.Size(13, 13);
            this.labelCurrentFrame.TabIndex = 11;
            this.labelCurrentFrame.Text = "0";
            this.labelCurrentFrame.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(555, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Total Time:";
            // 
            // labelMaxTime
            // 
            this.labelMaxTime.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.labelMaxTime.AutoSize = true;
            this.labelMaxTime.Location = new System.Drawing.Point(640, 35);
            this.labelMaxTime.Name = "labelMaxTime";
            this.labelMaxTime.Size = new System.Drawing.Size(13, 13);
            this.labelMaxTime.TabIndex = 11;
            this.labelMaxTime.Text = "0";
            this.labelMaxTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // kryptonButtonStepBack
            // 
            this.kryptonButtonStepBack.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.kryptonButtonStepBack.Location = new System.Drawing.Point(15, 30);
            this.kryptonButtonStepBack.Name = "kryptonButtonStepBack";
            this.kryptonButtonStepBack.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Inherit;
            this.kryptonButtonStepBack.Size = new System.Drawing.Size(22, 22);
            this.kryptonButtonStepBack.TabIndex = 10;
            this.kryptonButtonStepBack.Values.ExtraText = "";
            this.kryptonButtonStepBack.Values.Image = global::peltevo.SportPro3.Windows.Properties.Resources.Play_Step_Back;
            this.kryptonButtonStepBack.Values.Text = "";
            this.kryptonButtonStepBack.Click += new System.EventHandler(this.kryptonButtonStepBack_Click);
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(383, 35);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Time:";
            // 
            // labelTime
            // 
            this.labelTime.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(431, 35);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(13, 13);
            this.labelTime.TabIndex = 11;
            this.labelTime.Text = "0";
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // colorSliderFrame
            // 
            this.colorSliderFrame.BackColor = System.Drawing.Color.FromArgb(177, 208, 248);
            this.colorSliderFrame.BarHeight = 4;
            this.colorSliderFrame.BarInnerColor = System.Drawing.Color.FromArgb(116, 150, 194);
            this.colorSliderFrame.BarOuterColor = System.Drawing.Color.FromArgb(222, 226, 236);
            this.colorSliderFrame.BarPenColor = System.Drawing.Color.FromArgb(73, 111, 162);
            this.colorSliderFrame.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSliderFrame.ColorSchema = peltevo.SportPro3.Windows.ColorSlider.ColorSchemas.Office2007Blue;
            this.colorSliderFrame.Dock = System.Windows.Forms.DockStyle.Top;
            this.colorSliderFrame.DrawFocusRectangle = false;
            this.colorSliderFrame.DrawSemitransparentThumb = false;
            this.colorSliderFrame.ElapsedInnerColor = System.Drawing.Color.FromArgb(253, 179, 84);
            this.colorSliderFrame.ElapsedOuterColor = System.Drawing.Color.FromArgb(251, 219, 181);
            this.colorSliderFrame.LargeChange = ((uint)(5u));
            this.colorSliderFrame.Location = new System.Drawing.Point(0, 0);
            this.colorSliderFrame.Mode = peltevo.SportPro3.Windows.ColorSlider.enMode.Time;
            this.colorSliderFrame.MouseEffects = false;
            this.colorSliderFrame.Name = "colorSliderFrame";
            this.colorSliderFrame.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.colorSliderFrame.ShowElapsed = false;
            this.colorSliderFrame.Size = new System.Drawing.Size(676, 28);
            this.colorSliderFrame.SmallChange = ((uint)(1u));
            this.colorSliderFrame.TabIndex = 9;
            this.colorSliderFrame.ThumbHeight = 0;
            this.colorSliderFrame.ThumbInnerColor = System.Drawing.Color.FromArgb(160, 193, 236);
            this.colorSliderFrame.ThumbOuterColor = System.Drawing.Color.FromArgb(230, 240, 253);
            this.colorSliderFrame.ThumbPenColor = System.Drawing.Color.FromArgb(73, 111, 162);
            this.colorSliderFrame.ThumbRoundRectSize = new System.Drawing.Size(4, 4);
            this.colorSliderFrame.ThumbSize = 8;
            this.colorSliderFrame.Value = 0;
            this.colorSliderFrame.ValueChanged += new System.EventHandler(this.colorSliderFrame_ValueChanged);
            this.colorSliderFrame.KeyUp += new System.Windows.Forms.KeyEventHandler(this.colorSliderFrame_KeyUp);
            this.colorSliderFrame.KeyDown += new System.Windows.Forms.KeyEventHandler(this.colorSliderFrame_KeyDown);
            // 
            // FieldPlayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(177, 208, 248);
            this.Controls.Add(this.labelMaxTime);
            this.Controls.Add(this.labelTotalFrames);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.labelCurrentFrame);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.kryptonButtonStop);
            this.Controls.Add(this.kryptonButtonPause);
            this.Controls.Add(this.kryptonButtonStepForward);
            this.Controls.Add(this.kryptonButtonStepBack);
            this.Controls.Add(this.kryptonButtonPlay);
            this.Controls.Add(this.colorSliderFrame);
            this.Name = "FieldPlayControl";
            this.Size = new System.Drawing.Size(676, 57);
            this.Load += new System.EventHandler(this.FieldPlayControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
