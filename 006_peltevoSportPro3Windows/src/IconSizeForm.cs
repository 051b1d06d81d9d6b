/*
 * Shows the icon scale as a whole percentage on a track bar running from 25 to 200, with the label
 * refreshed on each change. Load converts ImageScale to a percentage and OK converts it back.
 * Cancel closes through the button's DialogResult without touching Config. Config must be set
 * before the form loads.
 */
using System;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Sets the size of the drill's icons (players, balls, markers) as a percentage of their
    /// normal size: DrillConfig.ImageScale of the drill, changed on OK only.
    /// </summary>
    public class IconSizeForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TrackBar trackBarSize;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private DrillConfig oConfig;

        public DrillConfig Config
        {
            get { return oConfig; }
            set { oConfig = value; }
        }

        public IconSizeForm()
        {
            InitializeComponent();
        }

        private void IconSizeForm_Load(object sender, EventArgs e)
        {
            // Setting Value out of range would throw, so the percentage is clamped first. For
            // example, a scale of 0.333 shows as 33, and 3.0 becomes 300, which is clamped to 200.
            trackBarSize.Value = Math.Max(trackBarSize.Minimum, Math.Min(trackBarSize.Maximum, (int)Math.Round(oConfig.ImageScale * 100)));
            // ValueChanged does not fire when the value already equals the designer's 100, so the
            // label is filled explicitly.
            trackBarSize_ValueChanged(this, EventArgs.Empty);
        }

        private void trackBarSize_ValueChanged(object sender, EventArgs e)
        {
            labelSize.Text = "Icon size: " + trackBarSize.Value.ToString() + "%";
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Float division turns a slider value of 150 into a scale of 1.5.
            oConfig.ImageScale = trackBarSize.Value / 100f;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.trackBarSize = new System.Windows.Forms.TrackBar();
            this.labelSize = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSize)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSize
            // 
            this.labelSize.Location = new System.Drawing.Point(12, 12);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(260, 20);
            // 
            // trackBarSize
            // 
            this.trackBarSize.LargeChange = 25;
            this.trackBarSize.Location = new System.Drawing.Point(12, 36);
            this.trackBarSize.Maximum = 200;
            this.trackBarSize.Minimum = 25;
            this.trackBarSize.Name = "trackBarSize";
            this.trackBarSize.Size = new System.Drawing.Size(260, 45);
            this.trackBarSize.SmallChange = 5;
            this.trackBarSize.TabIndex = 0;
            this.trackBarSize.TickFrequency = 25;
            this.trackBarSize.Value = 100;
            this.trackBarSize.ValueChanged += new System.EventHandler(this.trackBarSize_ValueChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(116, 88);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(197, 88);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // IconSizeForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 123);
            this.Controls.Add(this.labelSize);
            this.Controls.Add(this.trackBarSize);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IconSizeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Icon Size";
            this.Load += new System.EventHandler(this.IconSizeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
