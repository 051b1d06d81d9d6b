// Stand-in for TD.SandBar (Divelements SandBar menus and toolbars): the item model.
// Each item keeps its state and builds Windows Forms ToolStrip views of itself (ToolStripButton,
// ToolStripMenuItem, ToolStripSplitButton, ToolStripComboBox, ToolStripLabel); state changes are
// pushed to every view. Only the members SportPro3 calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
    #region Enums, delegates and event args

    /// <summary>How an item takes part in a menu merge; None matches by text and merges children.</summary>
    public enum ItemMergeAction
    {
        None,
        Append,
        Insert,
        InsertAfter,
        Replace
    }

    public enum ToolBarTextAlign
    {
        Right
    }

    public class MenuPopupEventArgs : EventArgs
    {
    }

    public class ToolBarItemEventArgs : EventArgs
    {
        private ToolbarItemBase oItem;

        public ToolBarItemEventArgs(ToolbarItemBase oItem)
        {
            this.oItem = oItem;
        }

        public ToolbarItemBase Item
        {
            get { return oItem; }
        }
    }

    #endregion

    #region Collections

    /// <summary>A logical list of items; separators for BeginGroup are views only, never entries.</summary>
    public class ItemList<T> : IEnumerable<T> where T : ToolbarItemBase
    {
        internal readonly List<T> alItems = new List<T>();
        private readonly Action oChanged;

        internal ItemList(Action oChanged)
        {
            this.oChanged = oChanged;
        }

        public int Count
        {
            get { return alItems.Count; }
        }

        public T this[int iIndex]
        {
            get { return alItems[iIndex]; }
        }

        public void Add(T oItem)
        {
            Insert(alItems.Count, oItem);
        }

        public void AddRange(ToolbarItemBase[] aItems)
        {
            foreach (ToolbarItemBase oItem in aItems)
            {
                alItems.Add((T)oItem);
                Attach(oItem);
            }
            oChanged();
        }

        public void Clear()
        {
            alItems.Clear();
            oChanged();
        }

        internal void Insert(int iIndex, T oItem)
        {
            alItems.Insert(Math.Max(0, Math.Min(iIndex, alItems.Count)), oItem);
            Attach(oItem);
            oChanged();
        }

        internal void Remove(T oItem)
        {
            if (alItems.Remove(oItem))
            {
                oChanged();
            }
        }

        internal virtual void Attach(ToolbarItemBase oItem)
        {
        }

        public IEnumerator<T> GetEnumerator()
        {
            return alItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return alItems.GetEnumerator();
        }
    }

    /// <summary>The items of a ToolBar or MenuBar.</summary>
    public class ToolbarItemBaseCollection : ItemList<ToolbarItemBase>
    {
        private readonly ToolStrip oOwner;

        internal ToolbarItemBaseCollection(ToolStrip oOwner, Action oChanged)
            : base(oChanged)
        {
            this.oOwner = oOwner;
        }

        internal override void Attach(ToolbarItemBase oItem)
        {
            if (oOwner is ToolBar)
            {
                oItem.oToolBar = (ToolBar)oOwner;
            }
        }
    }

    #endregion

    #region ToolbarItemBase

    /// <summary>
    /// Base of every SandBar item: the state shown by its views, and the Activate event, raised
    /// with the item itself as sender.
    /// </summary>
    public abstract class ToolbarItemBase : Component
    {
        #region Fields
        private string sText = "";
        private string sToolTipText = "";
        private Image oImage;
        private bool bEnabled = true;
        private bool bVisible = true;
        private bool bChecked;
        private bool bBeginGroup;
        internal ToolBar oToolBar;
        internal readonly List<ToolStripItem> alViews = new List<ToolStripItem>();
        #endregion

        public event EventHandler Activate;

        #region Properties
        public string Text
        {
            get { return sText; }
            set { sText = value ?? ""; UpdateViews(); }
        }

        public string ToolTipText
        {
            get { return sToolTipText; }
            set { sToolTipText = value ?? ""; UpdateViews(); }
        }

        public Image Image
        {
            get { return oImage; }
            set { oImage = value; UpdateViews(); }
        }

        public bool Enabled
        {
            get { return bEnabled; }
            set { bEnabled = value; UpdateViews(); }
        }

        public bool Visible
        {
            get { return bVisible; }
            set { bVisible = value; UpdateViews(); }
        }

        public bool Checked
        {
            get { return bChecked; }
            set { bChecked = value; UpdateViews(); }
        }

        public bool BeginGroup
        {
            get { return bBeginGroup; }
            set { bBeginGroup = value; }
        }

        public object Tag { get; set; }

        public ItemMergeAction MergeAction { get; set; }

        public int MergeIndex { get; set; }

        /// <summary>The toolbar whose Items hold this item.</summary>
        public ToolBar ToolBar
        {
            get { return oToolBar; }
        }
        #endregion

        #region Views
        internal void OnActivate()
        {
            if (Activate != null)
            {
                Activate(this, EventArgs.Empty);
            }
        }

        /// <summary>Makes a new view of this item; the builder registers it.</summary>
        internal abstract ToolStripItem CreateView();

        internal void UpdateViews()
        {
            foreach (ToolStripItem oView in alViews)
            {
                UpdateView(oView);
            }
        }

        internal virtual void UpdateView(ToolStripItem oView)
        {
            oView.Available = bVisible;
            if (oView is ToolStripSeparator)
            {
                return;
            }
            oView.Text = sText;
            oView.Image = oImage;
            oView.Enabled = bEnabled;
            oView.ToolTipText = sToolTipText;
            if (oView is ToolStripButton)
            {
                ((ToolStripButton)oView).Checked = bChecked;
                oView.DisplayStyle = (sText.Length == 0) ? ToolStripItemDisplayStyle.Image
                    : (oImage == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText);
            }
            else if (oView is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)oView).Checked = bChecked;
            }
        }

        /// <summary>
        /// A click on any view: a pop-up from ShowIndependent records the item, the item raises
        /// Activate, and a toolbar raises ButtonClick for its own buttons.
        /// </summary>
        internal void ViewClicked(ToolStripItem oView)
        {
            ToolStrip oRoot = oView.Owner;
            while (oRoot is ToolStripDropDown && ((ToolStripDropDown)oRoot).OwnerItem != null)
            {
                oRoot = ((ToolStripDropDown)oRoot).OwnerItem.Owner;
            }
            if (oRoot is IndependentMenu)
            {
                ((IndependentMenu)oRoot).oChosen = this as MenuButtonItem;
            }
            OnActivate();
            if (oView.Owner is ToolBar)
            {
                ((ToolBar)oView.Owner).OnButtonClick(this);
            }
        }

        /// <summary>Replaces the views in oViews by new views of aItems.</summary>
        internal static void Fill<T>(ToolStripItemCollection oViews, IEnumerable<T> aItems) where T : ToolbarItemBase
        {
            Drop(oViews);
            foreach (T oItem in aItems)
            {
                if (oItem.bBeginGroup && oViews.Count > 0)
                {
                    Register(oViews, oItem, new ToolStripSeparator());
                }
                Register(oViews, oItem, oItem.CreateView());
            }
        }

        private static void Register(ToolStripItemCollection oViews, ToolbarItemBase oItem, ToolStripItem oView)
        {
            oView.Tag = oItem;
            oItem.alViews.Add(oView);
            oItem.UpdateView(oView);
            oViews.Add(oView);
        }

        /// <summary>Forgets the views in oViews (and below) and empties it.</summary>
        internal static void Drop(ToolStripItemCollection oViews)
        {
            foreach (ToolStripItem oView in oViews)
            {
                ToolbarItemBase oItem = oView.Tag as ToolbarItemBase;
                if (oItem != null)
                {
                    oItem.alViews.Remove(oView);
                }
                if (oView is ToolStripDropDownItem)
                {
                    Drop(((ToolStripDropDownItem)oView).DropDownItems);
                }
            }
            oViews.Clear();
        }
        #endregion
    }

    #endregion

    #region Items

    /// <summary>A toolbar button (a ToolStripButton view).</summary>
    public class ButtonItem : ToolbarItemBase
    {
        internal override ToolStripItem CreateView()
        {
            ToolStripButton oView = new ToolStripButton();
            oView.Click += delegate { ViewClicked(oView); };
            return oView;
        }
    }

    /// <summary>An item with a child menu; the menu is kept in step with Items.</summary>
    public abstract class MenuItemBase : ToolbarItemBase
    {
        public delegate void BeforePopupEventHandler(object sender, MenuPopupEventArgs e);

        /// <summary>The children of a menu item.</summary>
        public class MenuItemCollection : ItemList<MenuButtonItem>
        {
            internal MenuItemCollection(Action oChanged)
                : base(oChanged)
            {
            }
        }

        private readonly MenuItemCollection oItems;

        public event BeforePopupEventHandler BeforePopup;

        protected MenuItemBase()
        {
            oItems = new MenuItemCollection(RefillViews);
        }

        public MenuItemCollection Items
        {
            get { return oItems; }
        }

        internal void OnBeforePopup()
        {
            if (BeforePopup != null)
            {
                BeforePopup(this, new MenuPopupEventArgs());
            }
        }

        private void RefillViews()
        {
            foreach (ToolStripItem oView in alViews.ToArray())
            {
                if (oView is ToolStripDropDownItem)
                {
                    Fill(((ToolStripDropDownItem)oView).DropDownItems, oItems);
                }
            }
        }

        internal override ToolStripItem CreateView()
        {
            ToolStripMenuItem oView = new MenuItemView();
            Fill(oView.DropDownItems, oItems);
            oView.DropDownOpening += delegate { OnBeforePopup(); };
            oView.Click += delegate
            {
                if (oItems.Count == 0)
                {
                    ViewClicked(oView);
                }
            };
            return oView;
        }
    }

    /// <summary>A menu view wide enough for its shortcut text (the key itself is handled by MenuBar).</summary>
    internal class MenuItemView : ToolStripMenuItem
    {
        public override Size GetPreferredSize(Size constrainingSize)
        {
            Size oSize = base.GetPreferredSize(constrainingSize);
            if (!string.IsNullOrEmpty(ShortcutKeyDisplayString))
            {
                oSize.Width += TextRenderer.MeasureText(ShortcutKeyDisplayString, Font).Width + 16;
            }
            return oSize;
        }
    }

    /// <summary>A top-level menu of a MenuBar, also shown as a pop-up.</summary>
    public class MenuBarItem : MenuItemBase
    {
        public bool MdiWindowList { get; set; }

        /// <summary>
        /// Shows the children as a pop-up at a screen point and waits until it closes; returns the
        /// item clicked (at any depth), or null when the pop-up was dismissed.
        /// </summary>
        public MenuButtonItem ShowIndependent(Point oScreenPoint)
        {
            OnBeforePopup();
            // A modal, borderless 1x1 form runs the message loop (which closes the pop-up on a
            // click elsewhere) until the pop-up is gone.
            using (IndependentMenu oMenu = new IndependentMenu())
            using (Form oLoop = new Form())
            {
                Fill(oMenu.Items, Items);
                oLoop.FormBorderStyle = FormBorderStyle.None;
                oLoop.ShowInTaskbar = false;
                oLoop.StartPosition = FormStartPosition.Manual;
                oLoop.Bounds = new Rectangle(oScreenPoint, new Size(1, 1));
                oLoop.Shown += delegate { oMenu.Show(oScreenPoint); };
                oMenu.Closed += delegate { oLoop.BeginInvoke((MethodInvoker)oLoop.Close); };
                // Called from a mouse handler, the control under the mouse may still hold the
                // capture (Mono), which would also send it the clicks on the pop-up.
                foreach (Form oForm in Application.OpenForms)
                {
                    ReleaseCapture(oForm);
                }
                oLoop.ShowDialog();
                Drop(oMenu.Items);
                return oMenu.oChosen;
            }
        }

        private static void ReleaseCapture(Control oControl)
        {
            if (oControl.Capture)
            {
                oControl.Capture = false;
            }
            foreach (Control oChild in oControl.Controls)
            {
                ReleaseCapture(oChild);
            }
        }
    }

    /// <summary>The pop-up of ShowIndependent; it records the item clicked.</summary>
    internal class IndependentMenu : ContextMenuStrip
    {
        internal MenuButtonItem oChosen;
    }

    /// <summary>A menu entry (a ToolStripMenuItem view); Shortcut raises Activate through the bar.</summary>
    public class MenuButtonItem : MenuItemBase
    {
        private Shortcut eShortcut = Shortcut.None;
        private Icon oIcon;

        public MenuButtonItem()
        {
        }

        public MenuButtonItem(string sText)
        {
            Text = sText;
        }

        public Shortcut Shortcut
        {
            get { return eShortcut; }
            set { eShortcut = value; UpdateViews(); }
        }

        public Icon Icon
        {
            get { return oIcon; }
            set { oIcon = value; Image = (value == null) ? null : value.ToBitmap(); }
        }

        internal override void UpdateView(ToolStripItem oView)
        {
            base.UpdateView(oView);
            if (oView is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)oView).ShortcutKeyDisplayString = (eShortcut == Shortcut.None) ? null
                    : new KeysConverter().ConvertToString((Keys)eShortcut);
            }
        }
    }

    /// <summary>A toolbar button with a drop-down menu (a ToolStripSplitButton view).</summary>
    public class DropDownMenuItem : MenuItemBase
    {
        internal override ToolStripItem CreateView()
        {
            ToolStripSplitButton oView = new ToolStripSplitButton();
            Fill(oView.DropDownItems, Items);
            oView.DropDownOpening += delegate { OnBeforePopup(); };
            oView.ButtonClick += delegate { ViewClicked(oView); };
            return oView;
        }

        internal override void UpdateView(ToolStripItem oView)
        {
            base.UpdateView(oView);
            oView.DisplayStyle = ToolStripItemDisplayStyle.Image;
            if (oView is ToolStripSplitButton)
            {
                oView.BackColor = Checked ? SystemColors.ControlDark : Color.Empty;
            }
        }
    }

    /// <summary>A combo box on a toolbar; the one ComboBox is hosted by a ToolStripComboBox.</summary>
    public class ComboBoxItem : ToolbarItemBase
    {
        private readonly ToolStripComboBox oHost = new ToolStripComboBox();

        public ComboBox ComboBox
        {
            get { return oHost.ComboBox; }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return oHost.ComboBox.Items; }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return oHost.ComboBox.DropDownStyle; }
            set { oHost.ComboBox.DropDownStyle = value; }
        }

        public int ControlHeight { get; set; }

        public int MinimumControlWidth
        {
            get { return oHost.Width; }
            set { oHost.AutoSize = false; oHost.Width = value; }
        }

        internal override ToolStripItem CreateView()
        {
            return oHost;
        }

        internal override void UpdateView(ToolStripItem oView)
        {
            oView.Available = Visible;
            oView.Enabled = Enabled;
            oView.ToolTipText = ToolTipText;
        }
    }

    /// <summary>A text on a toolbar (a ToolStripLabel view), at least MinimumSize pixels wide.</summary>
    public class LabelItem : ToolbarItemBase
    {
        private int iMinimumSize;

        public int MinimumSize
        {
            get { return iMinimumSize; }
            set { iMinimumSize = value; UpdateViews(); }
        }

        internal override ToolStripItem CreateView()
        {
            return new ToolStripLabel();
        }

        internal override void UpdateView(ToolStripItem oView)
        {
            base.UpdateView(oView);
            oView.AutoSize = true;
            int iWidth = oView.GetPreferredSize(Size.Empty).Width;
            if (iWidth < iMinimumSize)
            {
                oView.AutoSize = false;
                oView.Width = iMinimumSize;
            }
        }
    }

    #endregion
}
