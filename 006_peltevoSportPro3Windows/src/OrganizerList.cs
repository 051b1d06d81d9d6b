/*
 * Holds one level of the item tree: a list whose Tab entries each own a nested IITemList, with
 * Parent naming the owning tab or null at the root. Resize walks the tree in list order to set
 * every Location and Size and returns the height used. Paint, HitTest and GetTabByName walk the
 * same pre-order but skip the children of collapsed tabs, while SortItems uses ItemComparer to put
 * tabs ahead of toolbox items at every level.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows {
    public class IITemList : List<IItem> {
        public IITemList() {
            this.Parent = null;
        }

        public Tab Parent {
            get;
            set;
        }

        /// <summary>
        /// Hides List&lt;IItem&gt;.Add rather than overriding it, so only calls made through an
        /// IITemList reference set ParentTab; items in the root list get a null ParentTab.
        /// </summary>
        public void Add(IItem item) {
            base.Add(item);
            item.ParentTab = this.Parent;
        }


        public int Resize(int x, int y, int width, int tabHeight, int tabPadding, int tabIndent, int itemPadding) {
            int totalHeight = 0;

            int currentX = x;
            int currentY = y;

            int currentLineHeight = 0;
            int currentItemCount = 0;
            int currentRows = 0;

            foreach(IItem item in this) {
                // Tabs become full-width headers. Example with x=0, y=0, width=200, tabHeight=20,
                // tabPadding=2: the tab is placed at (2,4) sized 196x20, and currentY and
                // totalHeight both become 24.
                if(item is Tab) {
                    currentX = x + tabPadding;
                    currentY += tabPadding;
                    item.Location = new Point(currentX, currentY + tabPadding);
                    item.Size = new Size(width - (tabPadding * 2), tabHeight);

                    currentX = x;
                    currentY += tabHeight + tabPadding;

                    totalHeight += tabHeight + (tabPadding * 2);

                    if(!item.Collapsed) {
                        // Children start at currentY; a root list's tabs pass the same x and
                        // width, while deeper lists indent by tabIndent. Any pending row height is
                        // folded into the total here and reset.
                        int childHeight = (item as Tab).Items.Resize(Parent == null ? x : x + tabIndent, currentY, Parent == null ? width : width - tabIndent, tabHeight, tabPadding, tabIndent, itemPadding);
                        currentY += childHeight;
                        totalHeight += childHeight;
                        totalHeight += currentLineHeight;
                        currentLineHeight = 0;
                    }
                    continue;
                } else if(item is ToolboxItem) {
                    currentX += itemPadding;
                    if(currentItemCount == 0) {
                        currentY += itemPadding;
                    }
                    item.SetSize(width - (itemPadding * 2));
                    currentLineHeight = item.Size.Height + (itemPadding * 2);

                    // The first item of a row never wraps, so an item wider than the row is still
                    // placed. Example with x=0, width=200, itemPadding=2 and 20-wide items: they
                    // land at X 2, 26, 50 up to 170, and the ninth, at 194, wraps.
                    if((currentX + item.Size.Width) >= (width - (itemPadding * 2)) && (currentItemCount > 0)) {
                        currentX = x + itemPadding;
                        currentY += item.Size.Height + itemPadding;
                        totalHeight += item.Size.Height + (itemPadding * 2);

                        currentItemCount = 0;
                        currentRows++;
                    }

                    item.Location = new Point(currentX, currentY + tabPadding);
                    currentX += item.Size.Width + itemPadding;
                    currentItemCount++;

                }
            }

            // The last row's height is still pending in currentLineHeight and is added here.
            return totalHeight + currentLineHeight;
        }


        public void Paint(Graphics g, int yOffset) {
            foreach(IItem item in this) {
                item.OnPaint(g, yOffset);
                if(item is Tab && !item.Collapsed) {
                    (item as Tab).Items.Paint(g, yOffset);
                }
            }
        }

        /// <summary>
        /// Tests each item before its children and descends only into expanded tabs; the first hit
        /// in that order wins.
        /// </summary>
        public IItem HitTest(Point p) {
            foreach(IItem item in this) {
                if(item.HitTest(p))
                    return item;
                if(item is Tab && !item.Collapsed) {
                    IItem ret = (item as Tab).Items.HitTest(p);
                    if(ret != null)
                        return ret;
                }
            }
            return null;
        }

        // Only tabs care
        public IItem HitTestTab(Point p) {
            // Searches only inside the children of expanded tabs at this level; the tabs
            // themselves and items directly in this list are never returned.
            foreach(IItem item in this) {
                if(item is Tab && !item.Collapsed) {
                    IItem ret = (item as Tab).Items.HitTest(p);
                    if(ret != null)
                        return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches Text by ordinal, case-sensitive equality and does not look below a collapsed
        /// tab, so a tab nested under one is not found.
        /// </summary>
        public IItem GetTabByName(string name) {
            foreach(IItem item in this) {
                if(item is Tab) {
                    if(item.Text == name)
                        return item;
                    if(!item.Collapsed) {
                        IItem child = (item as Tab).Items.GetTabByName(name);
                        if(child != null)
                            return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// SortOrder.None keeps this level's order but still recurses, and recursion reaches
        /// collapsed tabs too. List.Sort is not stable, so items that compare equal may swap.
        /// </summary>
        public void SortItems(SortOrder sort) {
            if(sort != SortOrder.None)
                this.Sort(new ItemComparer(sort));

            foreach(IItem item in this) {
                if(item is Tab) {
                    (item as Tab).Items.SortItems(sort);
                }
            }
        }
    }

    /// <summary>
    /// Puts every Tab before every ToolboxItem; two items of the same kind compare by Text ignoring
    /// case, reversed for Descending. A pair of other IItem types, or another type against a
    /// ToolboxItem, compares as equal.
    /// </summary>
    public class ItemComparer : IComparer<IItem> {
        private SortOrder _sort;

        public ItemComparer(SortOrder sort) {
            _sort = sort;
        }
        #region IComparer<IItem> Members

        public int Compare(IItem x, IItem y) {
            if((x is ToolboxItem && y is ToolboxItem) || (x is Tab && y is Tab)) {
                switch(_sort) {
                    case SortOrder.Ascending:
                        return string.Compare(x.Text, y.Text, System.StringComparison.OrdinalIgnoreCase);

                    case SortOrder.Descending:
                        return string.Compare(y.Text, x.Text, System.StringComparison.OrdinalIgnoreCase);

                    default:
                        return 0;
                }
            }
            if(x is Tab) {
                return -1;
            }
            if(y is Tab) {
                return 1;
            }
            return 0;

        }

        #endregion
    }
}
