/*
 * Paints a light grey rounded box with a darker grey one-pixel border as the control's background.
 * The Resize handler, hooked up in InitializeComponent, rebuilds the rounded outline from the
 * client area. OnPaintBackground fills and strokes that outline, and paints nothing while the
 * outline is still null before the first resize. A fade timer, created disabled, lowers a stored
 * alpha value on each tick.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Diagnostics;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
    public class FieldToolsControl : Control
    {
        #region Constructor

        public FieldToolsControl()
        {
            InitializeComponent();

            // Both colours below read this value, so they hold alpha 255; Color is a value type,
            // so later changes to iCurrentAlpha do not alter them.
            iCurrentAlpha = 255;

            colorBackground = Color.FromArgb(iCurrentAlpha, 245, 245, 245);
            colorBorder = Color.FromArgb(iCurrentAlpha, 134, 134, 134);

            timerFade = new Timer();
            timerFade.Enabled = false;
            timerFade.Interval = 200;
            timerFade.Tick += new EventHandler(timerFade_Tick);
        }

        #endregion

        #region Vars

        private Color colorBackground;
        private Color colorBorder;
        private Timer timerFade;

        private int iCurrentAlpha;

        private GraphicsPath pathRoundRect;

        private System.ComponentModel.IContainer components = null;

        #endregion

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // ORs one more extended window style into the flags the base class supplies,
                // keeping all the others.
                cp.ExStyle |= 0x20;
                return cp; 
            }
        }

        #region Timer

        private void timerFade_Tick(object sender, EventArgs e)
        {
            // Steps down by 20 only while above 20, so from 255 it goes 235, 215 … 35, 15 and then
            // stays at 15 without going negative.
            if (iCurrentAlpha > (20))
            {
                iCurrentAlpha = iCurrentAlpha - (20);
            }
        }

        #endregion

        #region Control Overriders

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Base is not called, so only the rounded shape is painted here.
            if (pathRoundRect != null)
            {
                Graphics g = e.Graphics;

                g.SmoothingMode = SmoothingMode.HighQuality;

                // Draw Box

                Brush bgBrush = new SolidBrush(colorBackground);
                Pen borderPen = new Pen(colorBorder, 1);

                g.FillPath(bgBrush, pathRoundRect);
                g.DrawPath(borderPen, pathRoundRect);

                Trace.Write("OnPaint FieldToolsControl");
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// Four quarter arcs of diameter 2*cornerRadius sit in the corners, clockwise from top-left
        /// (180°, 270°, 0°, 90°); GraphicsPath joins them with straight edges and CloseFigure adds
        /// the left side. For a 99x49 rect at 0,0 with radius 4, the top-right arc box starts at x
        /// = 91.
        /// </summary>
        private GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
        {
            GraphicsPath _RoundRect = new GraphicsPath();

            _RoundRect.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
            _RoundRect.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
            _RoundRect.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y + rect.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);
            _RoundRect.AddArc(rect.X, rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);

            _RoundRect.CloseFigure();

            return _RoundRect;
        }
        #endregion

        #region Collor Helper Functions

        private void FieldToolsControl_Resize(object sender, EventArgs e)
        {
            Rectangle rect;
            Rectangle bounds = this.ClientRectangle;

            rect = new Rectangle(bounds.Location, this.ClientRectangle.Size);

            // Shrinks by one pixel so the one-pixel border on the right and bottom edges falls
            // inside the client area.
            rect.Width = rect.Width - 1;
            rect.Height = rect.Height - 1;

            pathRoundRect = CreateRoundedRectanglePath(rect, 4);
        }

        public enum enState
        {
            Active = 0,
        }

        #endregion

        #region Component Designer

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
            this.SuspendLayout();
            // 
            // FieldToolsControl
            // 
            this.Resize += new System.EventHandler(this.FieldToolsControl_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
