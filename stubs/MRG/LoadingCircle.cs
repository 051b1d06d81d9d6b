// Stand-in for MRG.Controls.UI.LoadingCircle (the MRG busy spinner control): a Control that
// draws NumberSpoke spokes and moves the bright one every RotationSpeed milliseconds on a Timer
// while Active. Only the members SportPro3 calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MRG.Controls.UI
{
    public class LoadingCircle : Control
    {
        /// <summary>
        /// Only Custom and IE7 exist in this stub, while the MRG control also offers MacOSX and
        /// Firefox presets.
        /// </summary>
        public enum StylePresets
        {
            Custom,
            IE7
        }

        #region Fields
        private readonly Timer oTimer = new Timer();
        private Color oColor = Color.DarkGray;
        private int iInnerCircleRadius = 8;
        private int iOuterCircleRadius = 10;
        private int iNumberSpoke = 10;
        private int iSpokeThickness = 4;
        private int iSpoke;
        private StylePresets eStylePreset;
        #endregion

        public LoadingCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            oTimer.Interval = 80;
            oTimer.Tick += delegate
            {
                iSpoke = (iSpoke + 1) % iNumberSpoke;
                Invalidate();
            };
        }

        #region Properties
        public bool Active
        {
            get { return oTimer.Enabled; }
            set { oTimer.Enabled = value; Invalidate(); }
        }

        public Color Color
        {
            get { return oColor; }
            set { oColor = value; Invalidate(); }
        }

        public int InnerCircleRadius
        {
            get { return iInnerCircleRadius; }
            set { iInnerCircleRadius = value; Invalidate(); }
        }

        public int OuterCircleRadius
        {
            get { return iOuterCircleRadius; }
            set { iOuterCircleRadius = value; Invalidate(); }
        }

        public int NumberSpoke
        {
            get { return iNumberSpoke; }
            set { iNumberSpoke = Math.Max(1, value); iSpoke = 0; Invalidate(); }
        }

        public int SpokeThickness
        {
            get { return iSpokeThickness; }
            set { iSpokeThickness = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>Milliseconds between two steps.</summary>
        public int RotationSpeed
        {
            get { return oTimer.Interval; }
            set { oTimer.Interval = Math.Max(1, value); }
        }

        public StylePresets StylePreset
        {
            get { return eStylePreset; }
            set
            {
                eStylePreset = value;
                if (value == StylePresets.IE7)
                {
                    NumberSpoke = 24;
                    SpokeThickness = 4;
                    InnerCircleRadius = 8;
                    OuterCircleRadius = 9;
                }
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!oTimer.Enabled)
            {
                return;
            }
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            PointF oCentre = new PointF(Width / 2F, Height / 2F);
            for (int i = 0; i < iNumberSpoke; i++)
            {
                // The current spoke is solid; the ones behind it fade out.
                int iAge = (iSpoke - i + iNumberSpoke) % iNumberSpoke;
                int iAlpha = 255 - (iAge * 230 / iNumberSpoke);
                double dAngle = Math.PI * 2 * i / iNumberSpoke;
                float fCos = (float)Math.Cos(dAngle), fSin = (float)Math.Sin(dAngle);
                using (Pen oPen = new Pen(Color.FromArgb(iAlpha, oColor), iSpokeThickness))
                {
                    oPen.StartCap = LineCap.Round;
                    oPen.EndCap = LineCap.Round;
                    e.Graphics.DrawLine(oPen, oCentre.X + fCos * iInnerCircleRadius, oCentre.Y + fSin * iInnerCircleRadius,
                        oCentre.X + fCos * iOuterCircleRadius, oCentre.Y + fSin * iOuterCircleRadius);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                oTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
