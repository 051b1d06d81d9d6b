/*
 * Shows the start-up picture in a borderless window centred over the main window, then closes it
 * when a one-shot timer fires or the picture is clicked. MainWnd must be set before the form
 * loads, because Load takes the owner, caption, image resource and position from it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// The start-up picture (AppInfo.SplashImage, a resource of the program), shown modeless over
    /// the main window; it closes itself after a moment or when clicked.
    /// </summary>
    public class SplashForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBoxSplash;
        private System.Windows.Forms.Timer timerClose;
        private MainWindow oMainWnd;

        public MainWindow MainWnd
        {
            get { return oMainWnd; }
            set { oMainWnd = value; }
        }

        public SplashForm()
        {
            InitializeComponent();
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            this.Owner = oMainWnd;
            this.Text = oMainWnd.SportCtrl.Info.Name;

            // GetManifestResourceStream gives null when no resource has that name; the form then
            // stays blank at its designed 400 by 250 size.
            Stream oStream = Assembly.GetEntryAssembly().GetManifestResourceStream(oMainWnd.AppInfo.SplashImage);
            if (oStream != null)
            {
                pictureBoxSplash.Image = Image.FromStream(oStream);
                this.ClientSize = pictureBoxSplash.Image.Size;
            }

            // Centred on the main window, which may not be on the primary screen.
            this.Location = new Point(oMainWnd.Left + (oMainWnd.Width - this.Width) / 2, oMainWnd.Top + (oMainWnd.Height - this.Height) / 2);
            // Started in Load, so the delay counts from when the form appears.
            timerClose.Enabled = true;
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            // Stopped first so Close runs only once.
            timerClose.Enabled = false;
            this.Close();
        }

        private void pictureBoxSplash_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.pictureBoxSplash = new System.Windows.Forms.PictureBox();
            this.timerClose = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pictureBoxSplash
            // 
            this.pictureBoxSplash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxSplash.Name = "pictureBoxSplash";
            this.pictureBoxSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxSplash.Click += new System.EventHandler(this.pictureBoxSplash_Click);
            // 
            // timerClose
            // 
            // Closes before the licence check opens its dialog, 2 s after start.
            this.timerClose.Interval = 1500;
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
            // 
            // SplashForm
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 250);
            this.Controls.Add(this.pictureBoxSplash);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
