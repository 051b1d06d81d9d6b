using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows {
    /// <summary>
    /// Scrolling list of toolbox tabs and items. Layout, painting and hit tests are done by the
    /// IITemList in Items; this control adds the scroll offset, the selection, the hover mark,
    /// collapsing tabs and starting a drag.
    /// </summary>
    public class ToolboxControl : UserControl {
        private const int TabPadding = 2;
        private const int TabIndent = 8;
        private const int ItemPadding = 2;

        private IITemList _items;
        private IItem _selectedItem;
        private IItem _highlightedItem;
        private Point _dragStart;
        private bool _dragPending;

        public event EventHandler OnItemDragged;
        public event EventHandler OnSelectionChanged;

        public ToolboxControl() {
            _items = new IITemList();
            this.TabHeight = 20;
            this.AutoScroll = true;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }

        /// <summary>
        /// The top-level list; it has no Parent, so its tabs get no ParentTab.
        /// </summary>
        public IITemList Items {
            get {
                return _items;
            }
        }

        public int TabHeight {
            get;
            set;
        }

        /// <summary>
        /// The item last clicked. Only leaf items are marked Selected, so a clicked tab is known to
        /// the context menu but is not taken for a toolbox pick.
        /// </summary>
        public IItem SelectedItem {
            get {
                return _selectedItem;
            }
            set {
                if(_selectedItem != null) {
                    _selectedItem.Selected = false;
                }
                _selectedItem = value;
                if(_selectedItem is ToolboxItem) {
                    _selectedItem.Selected = true;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Lays the entries out again for the current width and sets the scroll range.
        /// </summary>
        public void UpdateToolbox() {
            int iHeight = _items.Resize(0, 0, this.ClientSize.Width, this.TabHeight, TabPadding, TabIndent, ItemPadding);
            this.AutoScrollMinSize = new Size(0, iHeight);
            Invalidate();
        }

        /// <summary>
        /// Mouse positions are in client coordinates, the entries in list coordinates.
        /// </summary>
        private Point ToListPoint(Point p) {
            return new Point(p.X - this.AutoScrollPosition.X, p.Y - this.AutoScrollPosition.Y);
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            UpdateToolbox();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            _items.Paint(e.Graphics, this.AutoScrollPosition.Y);
        }

        /// <summary>
        /// Either button picks the entry under the mouse, so the context menu sees it too. A left
        /// click on a tab's glyph opens or closes the tab.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            Point p = ToListPoint(e.Location);
            IItem oHit = _items.HitTest(p);
            if(oHit == null) {
                return;
            }
            if(oHit != _selectedItem) {
                this.SelectedItem = oHit;
                if(OnSelectionChanged != null) {
                    OnSelectionChanged(this, EventArgs.Empty);
                }
            }
            if(e.Button == MouseButtons.Left) {
                Tab oTab = oHit as Tab;
                if(oTab != null && oTab.HitTestTab(p)) {
                    oTab.Collapsed = !oTab.Collapsed;
                    UpdateToolbox();
                } else if(oHit is ToolboxItem) {
                    _dragStart = e.Location;
                    _dragPending = true;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            _dragPending = false;
        }

        protected override void OnDoubleClick(EventArgs e) {
            base.OnDoubleClick(e);
            Tab oTab = _selectedItem as Tab;
            if(oTab != null) {
                oTab.Collapsed = !oTab.Collapsed;
                UpdateToolbox();
            }
        }

        /// <summary>
        /// Marks the entry under the mouse, and starts a drag once the pressed mouse has moved
        /// past the system drag size.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if(_dragPending && e.Button == MouseButtons.Left) {
                Size oDrag = SystemInformation.DragSize;
                if(Math.Abs(e.X - _dragStart.X) > oDrag.Width / 2 || Math.Abs(e.Y - _dragStart.Y) > oDrag.Height / 2) {
                    _dragPending = false;
                    if(OnItemDragged != null) {
                        OnItemDragged(this, EventArgs.Empty);
                    }
                }
                return;
            }
            SetHighlighted(_items.HitTest(ToListPoint(e.Location)));
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            SetHighlighted(null);
        }

        private void SetHighlighted(IItem oItem) {
            if(oItem == _highlightedItem) {
                return;
            }
            if(_highlightedItem != null) {
                _highlightedItem.Highlighted = false;
            }
            _highlightedItem = oItem;
            if(_highlightedItem != null) {
                _highlightedItem.Highlighted = true;
            }
            Invalidate();
        }
    }
}
