/*
 * Draws a collapsible header that owns a child IITemList. The constructor points Items.Parent at
 * the tab, so children added through Items.Add or AddItem get it as ParentTab, and the tab's
 * ShowItemTitle then decides how those children size and draw. The expand and collapse glyphs are
 * loaded once into static bitmaps; OnPaint draws the one matching Collapsed, and HitTestTab tests
 * only that glyph's square.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using peltevo.SportPro3.Windows.Properties;

namespace peltevo.SportPro3.Windows {
    public class Tab : IItem {
        private IITemList _items;
        private ComponentFactory.Krypton.Toolkit.IPalette _palette;

        /// <summary>
        /// Shared by all tabs; each is a copy of a resource image with the colour of its top-left
        /// pixel made transparent.
        /// </summary>
        static readonly Bitmap _collapsed;
        static readonly Bitmap _expanded;
        static readonly Bitmap _pointer;

        static readonly StringFormat _tabCaptionFormat;
        static readonly StringFormat _tabEmptyTextFormat;

        static Tab() {
            // Each bitmap loads in its own try block, so an exception leaves only that one field
            // null.
            try {
                _collapsed = new Bitmap(Resources.collapsed);
                _collapsed.MakeTransparent(_collapsed.GetPixel(0, 0));
            } catch {
            }
            try {
                _expanded = new Bitmap(Resources.expanded);
                _expanded.MakeTransparent(_expanded.GetPixel(0, 0));
            } catch {
            }
            try {
                _pointer = new Bitmap(Resources.pointerblack);
                _pointer.MakeTransparent(_pointer.GetPixel(0, 0));
            } catch {
            }
            _tabCaptionFormat = new StringFormat();
            _tabCaptionFormat.FormatFlags = StringFormatFlags.NoWrap;
            _tabCaptionFormat.Trimming = StringTrimming.EllipsisWord;

            _tabEmptyTextFormat = new StringFormat();
            _tabEmptyTextFormat.Alignment = StringAlignment.Center;
            _tabEmptyTextFormat.LineAlignment = StringAlignment.Center;

        }

        public Tab()
            : this("", false) {
        }

        /// <summary>
        /// Defaults: the header title is shown, and children are icon-only because ShowItemTitle is
        /// false.
        /// </summary>
        public Tab(string title, bool collapsed) {
            this.Text = title;
            this.Collapsed = collapsed;
            this.ShowTitle = true;
            this.Items = new IITemList();
            this.ShowItemTitle = false;
            // Linking the list back to this tab makes IITemList.Add assign this tab as each
            // child's ParentTab.
            this.Items.Parent = this;
            this.Location = new Point();
            this.Size = new Size();

            // Read once, like in ToolboxItem.
            _palette = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette;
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

        /// <summary>
        /// Read by child ToolboxItems in SetSize and OnPaint; their sizes only change through
        /// SetSize, so a new value affects layout after the next IITemList.Resize.
        /// </summary>
        public bool ShowItemTitle {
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

        public bool IsCollapsible {
            get {
                return true;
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
        /// The setter stores the list as given and leaves its Parent unchanged.
        /// </summary>
        public IITemList Items {
            get {
                return _items;
            }
            set {
                _items = value;
            }
        }

        /// <summary>
        /// Fills with the palette's normal FormMain gradient whatever Selected or Highlighted say,
        /// then draws the glyph at the left edge and the caption after it. Nested tabs, those with
        /// a ParentTab, take text colour and font from a different content style than root tabs.
        /// </summary>
        public void OnPaint(Graphics g, int yOffset) {
            RectangleF bounds = new Rectangle(this.Location, this.Size);
            bounds.Y += yOffset;

            ComponentFactory.Krypton.Toolkit.PaletteBackStyle backStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormMain;
            Color c1 = _palette.GetBackColor1(backStyle, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            Color c2 = _palette.GetBackColor2(backStyle, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            float angle = _palette.GetBackColorAngle(backStyle, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);

            Color textColor = _palette.GetContentShortTextColor1(ComponentFactory.Krypton.Toolkit.PaletteContentStyle.ButtonCheckTable, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            Font textFont = _palette.GetContentShortTextFont(ComponentFactory.Krypton.Toolkit.PaletteContentStyle.ButtonCheckTable, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);

            if(ParentTab != null) {
                textColor = _palette.GetContentShortTextColor1(ComponentFactory.Krypton.Toolkit.PaletteContentStyle.ButtonCheckContextMenuTop, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
                textFont = _palette.GetContentShortTextFont(ComponentFactory.Krypton.Toolkit.PaletteContentStyle.ButtonCheckContextMenuTop, ComponentFactory.Krypton.Toolkit.PaletteState.Normal);
            }

            Brush normalTabBrush = new LinearGradientBrush(bounds, c1, c2, angle);
            g.FillRectangle(normalTabBrush, bounds);

            Point imgloc = Point.Round(bounds.Location);
            // Centres the glyph vertically: the float difference is cast to int before the integer
            // halving, so a 20-high header and a 9-high glyph give 11/2 = 5. The offset comes from
            // _collapsed and serves both glyphs.
            imgloc.Y += (int)(bounds.Height - _collapsed.Height) / 2;

            if(!this.Collapsed) {
                g.DrawImageUnscaled(_expanded, imgloc);
            } else {
                g.DrawImageUnscaled(_collapsed, imgloc);
            }
            Brush textBrush = new SolidBrush(textColor);
            SizeF size = g.MeasureString(this.Text, textFont);
            // Caption begins 2 pixels past the glyph and is centred on its measured height.
            // Example: bounds (0,0,196,20), a 9-wide glyph and text 14 high give (11,3,185,14).
            RectangleF textRect = new RectangleF(bounds.Left + _expanded.Width + 2, bounds.Top + (bounds.Height - size.Height) / 2, bounds.Width - _expanded.Width - 2, size.Height);
            g.DrawString(this.Text, textFont, textBrush, textRect, _tabCaptionFormat);
        }


        /// <summary>
        /// Edges are inclusive and yOffset is not applied, as in ToolboxItem.HitTest.
        /// </summary>
        public bool HitTest(Point point) {
            Rectangle bounds = new Rectangle(this.Location, this.Size);

            if(point.X >= bounds.Left && point.X <= bounds.Right && point.Y >= bounds.Top && point.Y <= bounds.Bottom) {
                return true;
            }

            return false;

        }
        /// <summary>
        /// Tests only the glyph square, placed as in OnPaint but without yOffset, so a point on the
        /// glyph can be told from one elsewhere on the header; edges are inclusive.
        /// </summary>
        public bool HitTestTab(Point point) {
            Point _location = Point.Round(this.Location);
            _location.Y = _location.Y + (this.Size.Height - _collapsed.Height) / 2;
            Rectangle bounds = new Rectangle(_location, _collapsed.Size);

            if(point.X >= bounds.Left && point.X <= bounds.Right && point.Y >= bounds.Top && point.Y <= bounds.Bottom) {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Does nothing: IITemList.Resize sets a tab's Location and Size directly.
        /// </summary>
        public void SetSize(int width) {
            ;
        }


        #endregion

        /// <summary>
        /// Items.Add already sets ParentTab from Items.Parent; the explicit assignment makes this
        /// tab the parent even if the Items setter installed a list whose Parent differs.
        /// </summary>
        public void AddItem(IItem item) {
            this.Items.Add(item);
            item.ParentTab = this;
        }
    }
}
