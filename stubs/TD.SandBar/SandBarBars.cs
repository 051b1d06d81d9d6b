// Stand-in for TD.SandBar (Divelements SandBar menus and toolbars): the bars, their container,
// the manager with menu merging, and shortcut keys. Built on ToolStrip, MenuStrip,
// ContextMenuStrip and Panel. Only the members SportPro3 calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
    #region Renderers

    /// <summary>
    /// Both this class and Office2007Renderer add nothing to ToolStripProfessionalRenderer. A bar
    /// given either one draws in the plain WinForms professional style, not SandBar's own Office
    /// 2007 look.
    /// </summary>
    public class RendererBase : ToolStripProfessionalRenderer
    {
    }

    public class Office2007Renderer : RendererBase
    {
    }

    #endregion

    #region ToolBar

    /// <summary>A toolbar: a ToolStrip showing views of its logical Items.</summary>
    public class ToolBar : ToolStrip
    {
        public delegate void ButtonClickEventHandler(object sender, ToolBarItemEventArgs e);

        private readonly ToolbarItemBaseCollection oItems;

        /// <summary>Raised after Activate for every button of this toolbar.</summary>
        public event ButtonClickEventHandler ButtonClick;

        public ToolBar()
        {
            oItems = new ToolbarItemBaseCollection(this, RebuildViews);
            GripStyle = ToolStripGripStyle.Hidden;
        }

        #region Properties
        public new ToolbarItemBaseCollection Items
        {
            get { return oItems; }
        }

        public new RendererBase Renderer
        {
            get { return base.Renderer as RendererBase; }
            set { base.Renderer = value; }
        }

        /// <summary>
        /// Guid and the properties below are only stored. The one exception is DockLine, which
        /// ToolBarContainer reads to choose the row. Nothing in this stub reads the others: Merge
        /// ignores AllowMerge, the user cannot close, move, resize or customise a toolbar, and
        /// DockOffset does not position it, unlike in SandBar.
        /// </summary>
        public Guid Guid { get; set; }
        public bool AddRemoveButtonsVisible { get; set; }
        public bool AllowMerge { get; set; }
        public bool Closable { get; set; }
        public bool Movable { get; set; }
        public bool Resizable { get; set; }
        public int DockLine { get; set; }
        public int DockOffset { get; set; }
        public ToolBarTextAlign TextAlign { get; set; }
        #endregion

        internal void OnButtonClick(ToolbarItemBase oItem)
        {
            if (ButtonClick != null)
            {
                ButtonClick(this, new ToolBarItemEventArgs(oItem));
            }
        }

        private void RebuildViews()
        {
            ToolbarItemBase.Fill(base.Items, oItems);
        }
    }

    #endregion

    #region MenuBar

    /// <summary>
    /// A menu bar: a MenuStrip showing views of its MenuBarItems. A bar with an OwnerForm raises
    /// the Activate of the item whose Shortcut is pressed in that form. Hidden bars serve as merge
    /// sources and as right-click menus (SetSandBarMenu).
    /// </summary>
    public class MenuBar : MenuStrip
    {
        #region Fields
        private static readonly List<MenuBar> alShortcutBars = new List<MenuBar>();
        private static ShortcutFilter oFilter;
        private readonly ToolbarItemBaseCollection oItems;
        private Form oOwnerForm;
        #endregion

        public MenuBar()
        {
            oItems = new ToolbarItemBaseCollection(this, RebuildViews);
        }

        #region Properties
        public new ToolbarItemBaseCollection Items
        {
            get { return oItems; }
        }

        public new RendererBase Renderer
        {
            get { return base.Renderer as RendererBase; }
            set { base.Renderer = value; }
        }

        public Form OwnerForm
        {
            get { return oOwnerForm; }
            set
            {
                oOwnerForm = value;
                alShortcutBars.Remove(this);
                if (value != null)
                {
                    alShortcutBars.Add(this);
                    if (oFilter == null)
                    {
                        oFilter = new ShortcutFilter();
                        Application.AddMessageFilter(oFilter);
                    }
                }
            }
        }

        public Guid Guid { get; set; }
        /// <summary>
        /// AllowMerge, Movable and ShowMdiSystemMenu are only stored. Merge never checks
        /// AllowMerge, the bar cannot be moved, and no MDI system menu is ever shown, unlike in
        /// SandBar.
        /// </summary>
        public bool AllowMerge { get; set; }
        public bool Movable { get; set; }
        public bool ShowMdiSystemMenu { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Makes the children of oItem the right-click menu of oControl; BeforePopup is raised
        /// each time it opens.
        /// </summary>
        public void SetSandBarMenu(Control oControl, MenuBarItem oItem)
        {
            ContextMenuStrip oStrip = new ContextMenuStrip();
            ToolbarItemBase.Fill(oStrip.Items, oItem.Items);
            oStrip.Opening += delegate(object sender, CancelEventArgs e)
            {
                oItem.OnBeforePopup();
                ToolbarItemBase.Fill(oStrip.Items, oItem.Items);
                e.Cancel = (oStrip.Items.Count == 0);
            };
            oControl.ContextMenuStrip = oStrip;
            // Mono's TextBox keeps its own default menu, which wins over ContextMenuStrip unless
            // ContextMenu is set (here to null).
            oControl.ContextMenu = null;
        }

        private void RebuildViews()
        {
            ToolbarItemBase.Fill(base.Items, oItems);
        }

        protected override void Dispose(bool disposing)
        {
            alShortcutBars.Remove(this);
            base.Dispose(disposing);
        }

        /// <summary>The enabled, visible leaf below aItems whose shortcut is eKeys.</summary>
        private static MenuButtonItem FindShortcut(IEnumerable aItems, Keys eKeys)
        {
            foreach (ToolbarItemBase oItem in aItems)
            {
                MenuItemBase oMenu = oItem as MenuItemBase;
                if (oMenu == null || !oMenu.Enabled || !oMenu.Visible)
                {
                    continue;
                }
                MenuButtonItem oButton = oMenu as MenuButtonItem;
                if (oButton != null && oButton.Items.Count == 0 && oButton.Shortcut != Shortcut.None && (Keys)oButton.Shortcut == eKeys)
                {
                    return oButton;
                }
                MenuButtonItem oFound = FindShortcut(oMenu.Items, eKeys);
                if (oFound != null)
                {
                    return oFound;
                }
            }
            return null;
        }
        #endregion

        /// <summary>Sees every key press before the focused control does.</summary>
        private class ShortcutFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                // WM_KEYDOWN, WM_SYSKEYDOWN
                if (m.Msg != 0x100 && m.Msg != 0x104)
                {
                    return false;
                }
                Control oControl = Control.FromHandle(m.HWnd);
                Form oForm = (oControl == null) ? null : oControl.FindForm();
                if (oForm == null)
                {
                    return false;
                }
                Keys eKeys = ((Keys)(int)m.WParam.ToInt64() & Keys.KeyCode) | Control.ModifierKeys;
                foreach (MenuBar oBar in alShortcutBars.ToArray())
                {
                    if (oBar.oOwnerForm == oForm)
                    {
                        MenuButtonItem oItem = FindShortcut(oBar.oItems, eKeys);
                        if (oItem != null)
                        {
                            oItem.OnActivate();
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }

    #endregion

    #region ToolBarContainer

    /// <summary>
    /// A docked strip holding bars in rows: the menu bar on row 0, toolbars on their DockLine,
    /// in the left-to-right order the designer placed them.
    /// </summary>
    public class ToolBarContainer : Panel
    {
        private readonly Dictionary<Control, int> htOrder = new Dictionary<Control, int>();
        private SandBarManager oManager;

        public ToolBarContainer()
        {
            BackColor = SystemColors.Control;
        }

        public Guid Guid { get; set; }

        public SandBarManager Manager
        {
            get { return oManager; }
            set
            {
                oManager = value;
                if (value != null && !value.alContainers.Contains(this))
                {
                    value.alContainers.Add(this);
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (Dock != DockStyle.Top && Dock != DockStyle.Bottom)
            {
                base.OnLayout(levent);
                return;
            }
            List<Control> alBars = new List<Control>();
            foreach (Control oBar in Controls)
            {
                if (!htOrder.ContainsKey(oBar))
                {
                    htOrder[oBar] = oBar.Left;
                }
                if (oBar.Dock != DockStyle.None)
                {
                    oBar.Dock = DockStyle.None;
                }
                if (oBar is MenuBar)
                {
                    oBar.AutoSize = false;
                }
                if (oBar.Visible)
                {
                    alBars.Add(oBar);
                }
            }
            alBars.Sort(delegate(Control o1, Control o2)
            {
                int iCompare = Line(o1).CompareTo(Line(o2));
                return (iCompare != 0) ? iCompare : htOrder[o1].CompareTo(htOrder[o2]);
            });
            int iY = 0, iX = 0, iRow = 0, iLine = int.MinValue;
            foreach (Control oBar in alBars)
            {
                if (Line(oBar) != iLine)
                {
                    iLine = Line(oBar);
                    iY += iRow;
                    iX = 0;
                    iRow = 0;
                }
                Size oSize = oBar.GetPreferredSize(Size.Empty);
                int iWidth = oSize.Width;
                if (oBar is MenuBar)
                {
                    // The menu bar spans the row; its height is that of its tallest entry.
                    iWidth = ClientSize.Width;
                    oSize.Height = oBar.Font.Height;
                    foreach (ToolStripItem oView in ((ToolStrip)oBar).Items)
                    {
                        oSize.Height = Math.Max(oSize.Height, oView.GetPreferredSize(Size.Empty).Height);
                    }
                    oSize.Height += oBar.Padding.Vertical + 4;
                }
                oBar.SetBounds(iX, iY, iWidth, oSize.Height);
                iX += iWidth;
                iRow = Math.Max(iRow, oSize.Height);
            }
            iY += iRow;
            if (Height != iY)
            {
                Height = iY;
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            htOrder.Remove(e.Control);
            base.OnControlRemoved(e);
        }

        private static int Line(Control oBar)
        {
            return (oBar is ToolBar) ? ((ToolBar)oBar).DockLine : 0;
        }
    }

    #endregion

    #region SandBarManager

    /// <summary>Knows the toolbars of a form and merges one menu bar into another.</summary>
    public class SandBarManager : Component
    {
        #region Fields
        internal readonly List<ToolBarContainer> alContainers = new List<ToolBarContainer>();
        private static readonly Dictionary<MenuBar, MergeRecord> htMerges = new Dictionary<MenuBar, MergeRecord>();
        #endregion

        public SandBarManager(IContainer oContainer)
        {
            oContainer.Add(this);
        }

        /// <summary>
        /// OwnerForm and Renderer are only stored here. The renderer is never passed on to the
        /// managed bars, unlike SandBar, where the manager's renderer styles every bar it manages.
        /// </summary>
        public Form OwnerForm { get; set; }
        public RendererBase Renderer { get; set; }

        public ToolBar[] GetToolBars()
        {
            List<ToolBar> alBars = new List<ToolBar>();
            foreach (ToolBarContainer oContainer in alContainers)
            {
                foreach (Control oControl in oContainer.Controls)
                {
                    if (oControl is ToolBar)
                    {
                        alBars.Add((ToolBar)oControl);
                    }
                }
            }
            return alBars.ToArray();
        }

        #region Merge
        /// <summary>What one merge added, to be taken out again by UndoMerge.</summary>
        private class MergeRecord
        {
            internal readonly List<Action> alUndo = new List<Action>();
            internal object oLastList;
            internal int iLastIndex;
            internal int iRun;
        }

        /// <summary>
        /// Merges the items of oSource into oTarget: an item with a MergeAction is placed by it
        /// (Insert keeps the source order for equal MergeIndex values); an item without one is
        /// matched by Text and only its children are merged. A second merge of the same source
        /// first undoes the first.
        /// </summary>
        public static void Merge(MenuBar oSource, MenuBar oTarget)
        {
            UndoMerge(oSource);
            MergeRecord oRecord = new MergeRecord();
            foreach (ToolbarItemBase oItem in oSource.Items.alItems.ToArray())
            {
                if (oItem.MergeAction != ItemMergeAction.None)
                {
                    Place(oTarget.Items, oItem, oRecord);
                }
                else if (oItem is MenuItemBase)
                {
                    MenuItemBase oMatch = FindByText(oTarget.Items, oItem.Text) as MenuItemBase;
                    if (oMatch != null)
                    {
                        MergeChildren(((MenuItemBase)oItem).Items, oMatch.Items, oRecord);
                    }
                }
            }
            htMerges[oSource] = oRecord;
        }

        /// <summary>Takes out of the target whatever the last merge of oSource put in.</summary>
        public static void UndoMerge(MenuBar oSource)
        {
            MergeRecord oRecord;
            if (htMerges.TryGetValue(oSource, out oRecord))
            {
                htMerges.Remove(oSource);
                for (int i = oRecord.alUndo.Count - 1; i >= 0; i--)
                {
                    oRecord.alUndo[i]();
                }
            }
        }

        private static void MergeChildren(MenuItemBase.MenuItemCollection oSource, MenuItemBase.MenuItemCollection oTarget, MergeRecord oRecord)
        {
            foreach (MenuButtonItem oItem in oSource.alItems.ToArray())
            {
                if (oItem.MergeAction != ItemMergeAction.None)
                {
                    Place(oTarget, oItem, oRecord);
                }
                else
                {
                    MenuButtonItem oMatch = FindByText(oTarget, oItem.Text);
                    if (oMatch != null)
                    {
                        MergeChildren(oItem.Items, oMatch.Items, oRecord);
                    }
                }
            }
        }

        private static void Place<T>(ItemList<T> oList, T oItem, MergeRecord oRecord) where T : ToolbarItemBase
        {
            int iIndex = oList.Count;
            if (oItem.MergeAction == ItemMergeAction.Replace)
            {
                T oOld = FindByText(oList, oItem.Text);
                if (oOld != null)
                {
                    int iOld = oList.alItems.IndexOf(oOld);
                    oList.Remove(oOld);
                    oList.Insert(iOld, oItem);
                    oRecord.alUndo.Add(delegate { oList.Remove(oItem); oList.Insert(iOld, oOld); });
                    return;
                }
            }
            else if (oItem.MergeAction != ItemMergeAction.Append)
            {
                int iWanted = oItem.MergeIndex + ((oItem.MergeAction == ItemMergeAction.InsertAfter) ? 1 : 0);
                if (oRecord.oLastList == oList && oRecord.iLastIndex == iWanted)
                {
                    oRecord.iRun++;
                }
                else
                {
                    oRecord.oLastList = oList;
                    oRecord.iLastIndex = iWanted;
                    oRecord.iRun = 0;
                }
                iIndex = iWanted + oRecord.iRun;
            }
            oList.Insert(iIndex, oItem);
            oRecord.alUndo.Add(delegate { oList.Remove(oItem); });
        }

        private static T FindByText<T>(ItemList<T> oList, string sText) where T : ToolbarItemBase
        {
            foreach (T oItem in oList)
            {
                if (oItem.Text == sText)
                {
                    return oItem;
                }
            }
            return null;
        }
        #endregion
    }

    #endregion
}
