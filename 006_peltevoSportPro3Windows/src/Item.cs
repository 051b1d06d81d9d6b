/*
 * Draws and sizes one non-collapsible entry inside a Tab's list. IITemList.Resize first calls
 * SetSize and then assigns Location, and IITemList.Paint later calls OnPaint with a vertical
 * offset, so Location stays in unscrolled layout coordinates while only the drawing is shifted.
 * SetSize and OnPaint both read ParentTab.ShowItemTitle, so ParentTab must be set before either
 * runs, as IITemList.Add and Tab.AddItem do. The text format and font are static and shared by
 * every instance, while each instance keeps the Krypton palette that was global when it was built.
 */
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows {
    internal class ToolboxItem : IItem {
        /// <summary>
        /// Captured once in the constructor and used by OnPaint for every fill and border, so this
        /// instance keeps the palette it started with.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.IPalette _palette;
        private Rectangle _bounds;
        internal static readonly StringFormat _itemTextFormat;
        internal static readonly Font _itemFont;

        /// <summary>
        /// Shared title layout: text centred vertically in its rectangle and cut at a word boundary
        /// with an ellipsis when it does not fit.
        /// </summary>
        static ToolboxItem() {
            _itemTextFormat = new StringFormat();
            _itemTextFormat.LineAlignment = StringAlignment.Center;
            _itemTextFormat.Trimming = StringTrimming.EllipsisWord;
            _itemFont = new Font("Arial", 9, FontStyle.Regular);
        }

        public ToolboxItem()
            : this("") {
        }

        public ToolboxItem(string title)
            : this(title, null) {
        }

        /// <summary>
        /// Location and Size start at zero and only get real values from SetSize and
        /// IITemList.Resize; Selected and Highlighted start false, so a new enabled item paints
        /// with no background or border.
        /// </summary>
        public ToolboxItem(string title, Image image) {
            this.Text = title;
            this.Collapsed = false;
            this.ShowTitle = false;
            this.Location = new Point();
            this.Size = new Size();
            this.Enabled = true;

            this.Image = image;
            _palette = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette;

            _bounds = Rectangle.Empty;
        }

        #region IItem Members

        public string Text {
            get;
            set;
        }

        public object Tag {
            get;
            set;
        }

        public Image Image {
            get;
            set;
        }

        public bool ShowTitle {
            get;
            set;
        }


        public bool Selected {
            get;
            set;
        }

        public bool Highlighted {
            get;
            set;
        }

        public bool Enabled {
            get;
            set;
        }

        public bool Visiable {
            get;
            set;
        }

        /// <summary>
        /// Always false, though Collapsed and Opened can still be set; Opened is simply the inverse
        /// of Collapsed with no storage of its own.
        /// </summary>
        public bool IsCollapsible {
            get {
                return false;
            }
        }

        public bool Collapsed {
            get;
            set;
        }

        public bool Opened {
            get {
                return !this.Collapsed;
            }
            set {
                this.Collapsed = !value;
            }
        }

        public Point Location {
            get;
            set;
        }

        public Size Size {
            get;
            set;
        }

        public Tab ParentTab {
            get;
            set;
        }

        /// <summary>
        /// Paints in three layers, each over the last: state background and border, then the image,
        /// then the title.
        /// </summary>
        public void OnPaint(Graphics g, int yOffset) {
            Rectangle bounds = new Rectangle(this.Location, this.Size);
            bounds.Y += yOffset;
            // A disabled item gets no background or border at all, whatever its Selected and
            // Highlighted flags say.
            if(this.Enabled) {
                // Tested in priority order: Selected and Highlighted together use the
                // CheckedPressed palette state, Selected alone CheckedNormal, Highlighted alone
                // Pressed; with neither flag nothing is filled and the surface underneath shows
                // through.
                if(this.Selected && this.Highlighted) {
                    Color c1 = _palette.GetBackColor1(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedPressed);
                    Color c2 = _palette.GetBackColor2(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedPressed);
                    float angle = _palette.GetBackColorAngle(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedPressed);
                    using(Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, c1, c2, angle)) {
                        g.FillRectangle(b, bounds);
                    }
                } else if(this.Selected) {
                    Color c1 = _palette.GetBackColor1(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedNormal);
                    Color c2 = _palette.GetBackColor2(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedNormal);
                    float angle = _palette.GetBackColorAngle(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedNormal);
                    using(Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, c1, c2, angle)) {
                        g.FillRectangle(b, bounds);
                    }
                } else if(this.Highlighted) {
                    Color c1 = _palette.GetBackColor1(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.Pressed);
                    Color c2 = _palette.GetBackColor2(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.Pressed);
                    float angle = _palette.GetBackColorAngle(ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.Pressed);
                    using(Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, c1, c2, angle)) {
                        g.FillRectangle(b, bounds);
                    }
                }
                if(this.Selected && this.Highlighted) {
                    using(Pen p = new Pen(_palette.GetBorderColor1(ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedPressed))) {
                        g.DrawRectangle(p, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                    }
                } else if(this.Selected) {
                    using(Pen p = new Pen(_palette.GetBorderColor1(ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedNormal))) {
                        g.DrawRectangle(p, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                    }
                } else if(this.Highlighted) {
                    using(Pen p = new Pen(_palette.GetBorderColor1(ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.PanelAlternate, ComponentFactory.Krypton.Toolkit.PaletteState.CheckedPressed))) {
                        g.DrawRectangle(p, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                    }
                }
            }

            // r stays empty when there is no image, so the title below is offset by only 4 pixels.
            Rectangle r = Rectangle.Empty;
            if(this.Image != null) {
                if(this.ParentTab.ShowItemTitle) {
                    // Title mode reserves an image slot 4 pixels wider than the image at the left.
                    // Example: bounds (0,0,100,22) and a 16x16 image give r = (2,0,20,22); since
                    // 22 > 16 it is offset by (2,3) to (4,3,20,22).
                    r = new Rectangle(new Point(bounds.Left + 2, bounds.Top), new Size(this.Image.Width + 4, bounds.Height));
                    if(r.Height > this.Image.Height) {
                        r.Offset(2, (r.Height - this.Image.Height) / 2);
                    }
                } else {
                    // Icon-only mode centres the image in the whole bounds, e.g. a 16x16 image in
                    // 20x20 bounds shifts by (2,2). Since either dimension being larger triggers
                    // the shift, a dimension where the image is as large or larger gets a zero or
                    // negative offset.
                    r = bounds;
                    if(r.Height > this.Image.Height || r.Width > this.Image.Width) {
                        r.Offset((r.Width - this.Image.Width) / 2, (r.Height - this.Image.Height) / 2);
                    }
                }
                if(this.Enabled) {
                    g.DrawImageUnscaled(this.Image, r);
                } else {
                    ControlPaint.DrawImageDisabled(g, this.Image, r.Left, r.Top, Color.FromArgb(242,240,229));
                }
            }
            // Text depends on the parent tab's ShowItemTitle, not on this item's own ShowTitle.
            if(ParentTab.ShowItemTitle) {
                Rectangle textRect = bounds;
                // Text starts after the image slot plus 4 pixels and shrinks by the same amount:
                // with r.Width 20 as above, it moves to X 24 and narrows from 100 to 76.
                textRect.Offset(r.Width + 4, 0);
                textRect.Width -= 4 + r.Width;
                Brush b = new SolidBrush(Color.Black);
                if(this.Enabled)
                    g.DrawString(this.Text, _itemFont, b, textRect, _itemTextFormat);
                else
                    ControlPaint.DrawStringDisabled(g, this.Text, _itemFont, Color.LightGray, textRect, _itemTextFormat);
            }
            
        }


        /// <summary>
        /// Uses Location with no scroll offset, and a point at exactly Left+Width or Top+Height
        /// still counts as inside.
        /// </summary>
        public bool HitTest(Point point) {
            Rectangle bounds = new Rectangle(this.Location, this.Size);

            if(point.X >= bounds.Left && point.X <= bounds.Right && point.Y >= bounds.Top && point.Y <= bounds.Bottom) {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Size follows the parent's ShowItemTitle, and width is used only in title mode. Icon mode
        /// gives a 16x16 image 20x20 and no image also 20x20; title mode gives a 16-high image
        /// width x 22 and no image width x 20.
        /// </summary>
        public void SetSize(int width) {

            if(!ParentTab.ShowItemTitle) {
                if(this.Image != null) {
                    this.Size = new Size(Image.Size.Width + 4, Image.Size.Height + 4);
                } else {
                    this.Size = new Size(20, 20);
                }
            } else {
                if(this.Image != null) {
                    this.Size = new Size(width, Image.Size.Height + 6);
                } else {
                    this.Size = new Size(width, 20);
                }
            }
        }
        #endregion
    }
}
