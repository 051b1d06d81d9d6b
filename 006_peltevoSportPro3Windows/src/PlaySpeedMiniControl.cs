using System;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Small speed popup of the drill view. Each time it is shown the slider takes the stored
    /// "PlaySpeed" setting; a change is written back as a whole number (the frame delay, so 1 is
    /// the fastest and 10 the slowest) before ValueChanged is raised.
    /// </summary>
    public class PlaySpeedMiniControl : UserControl
    {
        private Label labelSpeed;
        private ZoomTrackBar zoomTrackBarSpeed;
        private bool bLoading;

        public event EventHandler ValueChanged;

        public DrillConfig Config { get; set; }

        public PlaySpeedMiniControl()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                // Setting the slider raises its ValueChanged, which must not store or hide here.
                bLoading = true;
                zoomTrackBarSpeed.Value = (int)Math.Round(ApplicationSettings.GetValue("PlaySpeed", 4f));
                bLoading = false;
            }
        }

        private void zoomTrackBarSpeed_ValueChanged(object sender, EventArgs e)
        {
            if (!bLoading)
            {
                ApplicationSettings.SetValue("PlaySpeed", zoomTrackBarSpeed.Value);
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.labelSpeed = new System.Windows.Forms.Label();
            this.zoomTrackBarSpeed = new peltevo.SportPro3.Windows.ZoomTrackBar();
            this.SuspendLayout();
            // 
            // labelSpeed
            // 
            this.labelSpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(180, 20);
            this.labelSpeed.Text = "Play Speed";
            this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // zoomTrackBarSpeed
            // 
            // The range runs reversed: plus (right) lowers the delay, i.e. plays faster. Maximum
            // is set first so the range never has Minimum equal to Maximum.
            this.zoomTrackBarSpeed.Maximum = 1;
            this.zoomTrackBarSpeed.Minimum = 10;
            this.zoomTrackBarSpeed.MinusToolTip = "Slower";
            this.zoomTrackBarSpeed.PlusToolTip = "Faster";
            this.zoomTrackBarSpeed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zoomTrackBarSpeed.Name = "zoomTrackBarSpeed";
            this.zoomTrackBarSpeed.TabIndex = 0;
            this.zoomTrackBarSpeed.ValueChanged += new System.EventHandler(this.zoomTrackBarSpeed_ValueChanged);
            // 
            // PlaySpeedMiniControl
            // 
            this.Controls.Add(this.zoomTrackBarSpeed);
            this.Controls.Add(this.labelSpeed);
            this.Name = "PlaySpeedMiniControl";
            this.Size = new System.Drawing.Size(180, 53);
            this.ResumeLayout(false);
        }
    }
}
