/*
 * Builds an AutoIt script in a text box from the drill's points. The script activates and waits
 * for the window titled with the sport's name, reads that window's position into $size, then emits
 * one commented MouseMove per point. GenerateMacro runs both on Load and on Refresh, so Document
 * and MainWindow must be set before the form loads. Copy puts the finished text on the clipboard.
 */
using System;
using System.Text;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Developer tool (its menu item is hidden): writes an AutoIt 3 macro that activates the main
    /// window, as the scripted tests of FieldTestBase do, and moves the mouse over each point of the
    /// drill, in window coordinates, so a drill can be replayed by hand-edited scripts. Refresh
    /// writes it again after the drill or the window has changed.
    /// </summary>
    public class GenerateMacroForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBoxMacro;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonCopy;
        private SportDocDrill oDocument;
        private MainWindow oMainWindow;

        public SportDocDrill Document
        {
            get { return oDocument; }
            set { oDocument = value; }
        }

        public MainWindow MainWindow
        {
            get { return oMainWindow; }
            set { oMainWindow = value; }
        }

        public GenerateMacroForm()
        {
            InitializeComponent();
        }

        private void GenerateMacro(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            string sName = oDocument.SportCtrl.Info.Name;

            sb.Append("WinActivate(\"" + sName + "\", \"\")\r\n");
            sb.Append("WinWaitActive(\"" + sName + "\", \"\")\r\n");
            // WinGetPos returns the window's left and top at indexes 0 and 1, so each MouseMove is
            // relative to wherever the window is when the script runs.
            sb.Append("$size = WinGetPos(\"[active]\")\r\n");

            foreach (FieldPoint p in oDocument.Data.Points)
            {
                FieldPoint pScreen = oDocument.View.View_PointToScreen(p);
                sb.Append("; point " + p.PointId.ToString() + "\r\n");
                // Subtracting the main window's Left and Top turns screen coordinates into offsets
                // within the window. For example, a point at screen (500, 300) with the window at
                // (100, 50) gives MouseMove($size[0] + 400, $size[1] + 250).
                sb.Append("MouseMove($size[0] + " + (pScreen.Xi - oMainWindow.Left).ToString() + ", $size[1] + " + (pScreen.Yi - oMainWindow.Top).ToString() + ")\r\n");
            }
            textBoxMacro.Text = sb.ToString();
        }

        private void buttonCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so an empty text box is skipped.
            if (textBoxMacro.Text.Length > 0)
                Clipboard.SetText(textBoxMacro.Text);
        }

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.textBoxMacro = new System.Windows.Forms.TextBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxMacro
            // 
            this.textBoxMacro.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMacro.Location = new System.Drawing.Point(12, 12);
            this.textBoxMacro.Multiline = true;
            this.textBoxMacro.Name = "textBoxMacro";
            this.textBoxMacro.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxMacro.Size = new System.Drawing.Size(400, 300);
            this.textBoxMacro.TabIndex = 0;
            this.textBoxMacro.WordWrap = false;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.Location = new System.Drawing.Point(256, 324);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(75, 23);
            this.buttonRefresh.TabIndex = 1;
            this.buttonRefresh.Text = "&Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.GenerateMacro);
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopy.Location = new System.Drawing.Point(337, 324);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(75, 23);
            this.buttonCopy.TabIndex = 2;
            this.buttonCopy.Text = "&Copy";
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // GenerateMacroForm
            // 
            this.ClientSize = new System.Drawing.Size(424, 359);
            this.Controls.Add(this.textBoxMacro);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonCopy);
            this.Name = "GenerateMacroForm";
            this.ShowInTaskbar = false;
            this.Text = "Macro";
            this.Load += new System.EventHandler(this.GenerateMacro);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
