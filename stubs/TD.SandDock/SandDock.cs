// Stand-in for TD.SandDock (Divelements SandDock docking windows), built on Windows Forms:
// documents are pages of a TabControl that fills the DockSystemContainer; tool windows are pages
// of a TabControl in a Panel docked at a side, with a Splitter, and collapse to their tab strip.
// Only the members SportPro3 calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TD.SandDock
{
    #region Enums, delegates and event args

    public enum DockSituation
    {
        None,
        Docked,
        Document
    }

    public enum ContainerDockLocation
    {
        Left,
        Right,
        Top,
        Bottom,
        Centre
    }

    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

    public class DockControlClosingEventArgs : CancelEventArgs
    {
        private DockControl oDockControl;

        public DockControlClosingEventArgs(DockControl oDockControl, bool bCancel)
            : base(bCancel)
        {
            this.oDockControl = oDockControl;
        }

        public DockControl DockControl
        {
            get { return oDockControl; }
        }
    }

    /// <summary>
    /// In this stub the renderer base is an empty class with nothing to draw with, unlike SandDock,
    /// whose renderers paint its tabs and window frames.
    /// </summary>
    public class RendererBase
    {
    }

    #endregion

    #region DockControl

    /// <summary>
    /// A window managed by a SandDockManager. Close hides a tool window (it keeps its parent and is
    /// opened again later) and removes and disposes a document.
    /// </summary>
    public class DockControl : UserControl
    {
        #region Fields
        private SandDockManager oManager;
        internal TabPage oPage;
        internal Size oFirstSize;
        internal ContainerDockLocation eLocation = ContainerDockLocation.Right;
        internal bool bOpen;
        internal bool bCollapsed;
        #endregion

        /// <summary>Raised by Close before the manager's DockControlClosing; Cancel keeps it open.</summary>
        public event DockControlClosingEventHandler Closing;

        public DockControl()
        {
            AllowClose = true;
        }

        #region Properties
        public SandDockManager Manager
        {
            get { return oManager; }
            set
            {
                oManager = value;
                if (value != null && !value.alControls.Contains(this))
                {
                    value.alControls.Add(this);
                }
            }
        }

        public Guid Guid { get; set; }
        public bool PersistState { get; set; }
        public bool AllowClose { get; set; }
        public bool AllowKeyboardFocus { get; set; }

        public bool IsOpen
        {
            get { return bOpen; }
        }

        public DockSituation DockSituation
        {
            get
            {
                if (!bOpen)
                {
                    return DockSituation.None;
                }
                return (eLocation == ContainerDockLocation.Centre) ? DockSituation.Document : DockSituation.Docked;
            }
        }

        /// <summary>A collapsed tool window shows only its tab; a click on the tab opens it.</summary>
        public bool Collapsed
        {
            get { return bCollapsed; }
            set
            {
                bCollapsed = value;
                if (oManager != null)
                {
                    oManager.UpdateSide(eLocation);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>Opens the window where it was last docked.</summary>
        public void Open()
        {
            OpenDocked(eLocation);
        }

        public void OpenDocked(ContainerDockLocation eWhere)
        {
            oManager.Show(this, eWhere);
        }

        public void Activate()
        {
            if (bOpen)
            {
                ((TabControl)oPage.Parent).SelectedTab = oPage;
                Focus();
            }
        }

        /// <summary>Returns false when Closing or the manager's DockControlClosing cancelled.</summary>
        public bool Close()
        {
            return !bOpen || oManager.CloseControl(this);
        }

        internal void OnClosing(DockControlClosingEventArgs e)
        {
            if (Closing != null)
            {
                Closing(this, e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (oPage != null)
            {
                oPage.Text = Text;
            }
        }
        #endregion
    }

    public class UserDockableWindow : DockControl
    {
    }

    /// <summary>A document: always docked in the centre, as one tab.</summary>
    public class UserTabbedDocument : DockControl
    {
        public UserTabbedDocument()
        {
            eLocation = ContainerDockLocation.Centre;
        }
    }

    #endregion

    #region SandDockManager

    /// <summary>
    /// Builds the docking area inside DockSystemContainer: a side panel per edge and the document
    /// tabs filling the rest, and keeps track of the active document.
    /// </summary>
    public class SandDockManager : Component
    {
        #region Fields
        private const string LayoutHeader = "SandDockStandIn1";
        internal readonly List<DockControl> alControls = new List<DockControl>();
        private readonly Dictionary<ContainerDockLocation, SideHost> htSides = new Dictionary<ContainerDockLocation, SideHost>();
        private Control oContainer;
        private TabControl oDocuments;
        private Button oCloseButton;
        private DockControl oActive;
        #endregion

        public event EventHandler ActiveTabbedDocumentChanged;
        public event DockControlClosingEventHandler DockControlClosing;

        #region Properties
        public bool IntegralClose { get; set; }
        public Form OwnerForm { get; set; }
        /// <summary>
        /// The renderer is only stored here and never read, so setting it changes no drawing,
        /// unlike SandDock, which paints its windows with the renderer assigned; the stub's tabs
        /// keep the standard Windows Forms look.
        /// </summary>
        public RendererBase Renderer { get; set; }

        public Control DockSystemContainer
        {
            get { return oContainer; }
            set
            {
                oContainer = value;
                Build();
            }
        }

        /// <summary>The document of the selected tab, or null.</summary>
        public DockControl ActiveTabbedDocument
        {
            get
            {
                return (oDocuments == null || oDocuments.SelectedTab == null) ? null : (DockControl)oDocuments.SelectedTab.Tag;
            }
        }
        #endregion

        #region Public methods
        /// <summary>The open windows and documents.</summary>
        public DockControl[] GetDockControls()
        {
            return alControls.FindAll(delegate(DockControl o) { return o.bOpen; }).ToArray();
        }

        public DockControl[] GetDockControls(DockSituation eSituation)
        {
            return alControls.FindAll(delegate(DockControl o) { return o.DockSituation == eSituation; }).ToArray();
        }

        /// <summary>Side, collapsed state and size of each persisted window, by Guid.</summary>
        public string GetLayout()
        {
            StringBuilder sbLayout = new StringBuilder(LayoutHeader);
            foreach (DockControl oControl in alControls)
            {
                if (oControl.PersistState && oControl.oPage != null && oControl.eLocation != ContainerDockLocation.Centre)
                {
                    sbLayout.Append(";" + oControl.Guid + "," + (int)oControl.eLocation + "," + oControl.bCollapsed + "," + htSides[oControl.eLocation].iExpanded);
                }
            }
            return sbLayout.ToString();
        }

        /// <summary>Applies a GetLayout string; any other string (e.g. from SandDock itself) is ignored.</summary>
        public void SetLayout(string sLayout)
        {
            if (sLayout == null || !sLayout.StartsWith(LayoutHeader))
            {
                return;
            }
            foreach (string sEntry in sLayout.Split(';'))
            {
                string[] aPart = sEntry.Split(',');
                Guid oGuid;
                int iLocation, iSize;
                bool bCollapsed;
                if (aPart.Length != 4 || !Guid.TryParse(aPart[0], out oGuid) || !int.TryParse(aPart[1], out iLocation)
                    || !bool.TryParse(aPart[2], out bCollapsed) || !int.TryParse(aPart[3], out iSize)
                    || !htSides.ContainsKey((ContainerDockLocation)iLocation))
                {
                    continue;
                }
                DockControl oControl = alControls.Find(delegate(DockControl o) { return o.PersistState && o.Guid == oGuid && o.oPage != null; });
                if (oControl != null && !(oControl is UserTabbedDocument))
                {
                    ContainerDockLocation eWhere = (ContainerDockLocation)iLocation;
                    htSides[eWhere].iExpanded = iSize;
                    oControl.bCollapsed = bCollapsed;
                    if (oControl.bOpen)
                    {
                        Show(oControl, eWhere);
                    }
                    else
                    {
                        oControl.eLocation = eWhere;
                    }
                }
            }
        }
        #endregion

        #region Docking
        private void Build()
        {
            foreach (ContainerDockLocation eWhere in new ContainerDockLocation[] { ContainerDockLocation.Top, ContainerDockLocation.Bottom, ContainerDockLocation.Left, ContainerDockLocation.Right })
            {
                SideHost oSide = new SideHost(this, eWhere);
                htSides[eWhere] = oSide;
                oContainer.Controls.Add(oSide);
                oContainer.Controls.Add(oSide.oSplitter);
                oSide.BringToFront();
                oSide.oSplitter.BringToFront();
                oSide.UpdateLayout();
            }
            oDocuments = new TabControl();
            oDocuments.Dock = DockStyle.Fill;
            oDocuments.Visible = false;
            oDocuments.SelectedIndexChanged += delegate { UpdateActive(); };
            oDocuments.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Middle && ActiveTabbedDocument != null && ActiveTabbedDocument.AllowClose)
                {
                    ActiveTabbedDocument.Close();
                }
            };
            oContainer.Controls.Add(oDocuments);
            oDocuments.BringToFront();

            oCloseButton = new Button();
            oCloseButton.FlatStyle = FlatStyle.Flat;
            oCloseButton.Size = new Size(20, 20);
            oCloseButton.Paint += delegate(object sender, PaintEventArgs e)
            {
                e.Graphics.DrawLine(SystemPens.ControlText, 6, 6, 13, 13);
                e.Graphics.DrawLine(SystemPens.ControlText, 13, 6, 6, 13);
            };
            oCloseButton.Visible = false;
            oCloseButton.Click += delegate
            {
                if (ActiveTabbedDocument != null)
                {
                    ActiveTabbedDocument.Close();
                }
            };
            oContainer.Controls.Add(oCloseButton);
            oCloseButton.BringToFront();
            oDocuments.SizeChanged += delegate { PlaceCloseButton(); };
            oDocuments.LocationChanged += delegate { PlaceCloseButton(); };
        }

        private void PlaceCloseButton()
        {
            oCloseButton.Location = new Point(oDocuments.Right - oCloseButton.Width - 2, oDocuments.Top + 1);
        }

        internal void Show(DockControl oControl, ContainerDockLocation eWhere)
        {
            if (oControl is UserTabbedDocument)
            {
                eWhere = ContainerDockLocation.Centre;
            }
            else if (eWhere == ContainerDockLocation.Centre)
            {
                eWhere = ContainerDockLocation.Right;
            }
            if (oControl.oPage == null)
            {
                oControl.oFirstSize = oControl.Size;
                oControl.oPage = new TabPage(oControl.Text);
                oControl.oPage.Tag = oControl;
                oControl.oPage.Controls.Add(oControl);
            }
            TabControl oOldTabs = oControl.oPage.Parent as TabControl;
            ContainerDockLocation eOld = oControl.eLocation;
            oControl.eLocation = eWhere;
            oControl.bOpen = true;
            if (!alControls.Contains(oControl))
            {
                alControls.Add(oControl);
            }
            TabControl oTabs = (eWhere == ContainerDockLocation.Centre) ? oDocuments : htSides[eWhere].oTabs;
            if (oOldTabs != oTabs)
            {
                if (oOldTabs != null)
                {
                    oOldTabs.TabPages.Remove(oControl.oPage);
                    UpdateSide(eOld);
                }
                oTabs.TabPages.Add(oControl.oPage);
            }
            oControl.Visible = true;
            oTabs.SelectedTab = oControl.oPage;
            // Filled only once selected, so a new window has loaded (Load) before it takes the
            // page's size and sees its Resize, as when a later tab switch resizes it.
            oControl.Dock = DockStyle.Fill;
            if (eWhere == ContainerDockLocation.Centre)
            {
                UpdateActive();
            }
            else
            {
                htSides[eWhere].Opened(oControl);
            }
        }

        /// <summary>Closing, then DockControlClosing, then the window is taken away.</summary>
        internal bool CloseControl(DockControl oControl)
        {
            DockControlClosingEventArgs e = new DockControlClosingEventArgs(oControl, false);
            oControl.OnClosing(e);
            if (e.Cancel)
            {
                return false;
            }
            if (DockControlClosing != null)
            {
                DockControlClosing(this, e);
            }
            if (e.Cancel)
            {
                return false;
            }
            oControl.bOpen = false;
            TabControl oTabs = oControl.oPage.Parent as TabControl;
            if (oTabs != null)
            {
                oTabs.TabPages.Remove(oControl.oPage);
            }
            if (oControl.eLocation == ContainerDockLocation.Centre)
            {
                alControls.Remove(oControl);
                UpdateActive();
                oControl.oPage.Dispose();
            }
            else
            {
                UpdateSide(oControl.eLocation);
            }
            return true;
        }

        internal void UpdateSide(ContainerDockLocation eWhere)
        {
            if (htSides.ContainsKey(eWhere))
            {
                htSides[eWhere].UpdateLayout();
            }
        }

        /// <summary>Raises ActiveTabbedDocumentChanged when the selected document has changed.</summary>
        private void UpdateActive()
        {
            oDocuments.Visible = oDocuments.TabPages.Count > 0;
            DockControl oNow = ActiveTabbedDocument;
            oCloseButton.Visible = oNow != null && oNow.AllowClose;
            PlaceCloseButton();
            if (oNow != oActive)
            {
                oActive = oNow;
                if (ActiveTabbedDocumentChanged != null)
                {
                    ActiveTabbedDocumentChanged(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region SideHost
        /// <summary>
        /// The tool windows docked at one edge, as tabs. It is hidden when empty and shows only the
        /// tab strip while the selected window is collapsed; a click on the selected tab collapses
        /// or opens it.
        /// </summary>
        private class SideHost : Panel
        {
            internal readonly TabControl oTabs = new TabControl();
            internal readonly Splitter oSplitter = new Splitter();
            internal int iExpanded;
            private readonly SandDockManager oManager;
            private readonly bool bHorizontal;
            private bool bJustSelected;
            private bool bLayingOut;

            internal SideHost(SandDockManager oManager, ContainerDockLocation eWhere)
            {
                this.oManager = oManager;
                bHorizontal = (eWhere == ContainerDockLocation.Top || eWhere == ContainerDockLocation.Bottom);
                Dock = (DockStyle)Enum.Parse(typeof(DockStyle), eWhere.ToString());
                oSplitter.Dock = Dock;
                Controls.Add(oTabs);
                oTabs.SelectedIndexChanged += delegate { bJustSelected = true; UpdateLayout(); };
                oTabs.MouseUp += delegate(object sender, MouseEventArgs e)
                {
                    DockControl oSelected = Selected;
                    if (e.Button == MouseButtons.Left && oSelected != null && e.Y < StripSize)
                    {
                        // A click that only selected the tab opens a collapsed window; a click on
                        // the tab already selected collapses or opens it.
                        oSelected.Collapsed = !bJustSelected && !oSelected.bCollapsed;
                    }
                    bJustSelected = false;
                };
            }

            private DockControl Selected
            {
                get { return (oTabs.SelectedTab == null) ? null : (DockControl)oTabs.SelectedTab.Tag; }
            }

            private int StripSize
            {
                get { return oTabs.Font.Height + 12; }
            }

            internal void Opened(DockControl oControl)
            {
                bJustSelected = false;
                if (iExpanded == 0)
                {
                    iExpanded = bHorizontal ? Math.Max(100, Math.Min(200, oControl.oFirstSize.Height)) : Math.Max(100, Math.Min(250, oControl.oFirstSize.Width));
                }
                UpdateLayout();
            }

            internal void UpdateLayout()
            {
                bool bExpanded = Selected != null && !Selected.bCollapsed;
                bLayingOut = true;
                int iSize = StripSize + (bExpanded ? iExpanded : 0);
                if (bHorizontal)
                {
                    Height = iSize;
                }
                else
                {
                    Width = bExpanded ? iExpanded : StripSize * 2;
                }
                bLayingOut = false;
                FitTabs();
                Visible = oTabs.TabPages.Count > 0;
                oSplitter.Visible = Visible && bExpanded;
            }

            /// <summary>
            /// The tabs fill the panel, but keep their open size while collapsed (the panel clips
            /// them to the strip): under Mono a page once shrunk to nothing is not drawn again.
            /// </summary>
            private void FitTabs()
            {
                Size oSize = ClientSize;
                if (Selected == null || Selected.bCollapsed)
                {
                    if (bHorizontal)
                    {
                        oSize.Height = StripSize + iExpanded;
                    }
                    else
                    {
                        oSize.Width = Math.Max(oSize.Width, iExpanded);
                    }
                }
                oTabs.Bounds = new Rectangle(Point.Empty, oSize);
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                if (!bLayingOut && Selected != null && !Selected.bCollapsed)
                {
                    iExpanded = Math.Max(20, (bHorizontal ? Height - StripSize : Width));
                }
                FitTabs();
            }
        }
        #endregion
    }

    #endregion
}

namespace TD.SandDock.Rendering
{
    /// <summary>
    /// This renderer has an empty body and draws nothing, unlike SandDock's Office 2007 renderer,
    /// which gives the docking windows and tabs that style.
    /// </summary>
    public class Office2007Renderer : TD.SandDock.RendererBase
    {
    }
}
