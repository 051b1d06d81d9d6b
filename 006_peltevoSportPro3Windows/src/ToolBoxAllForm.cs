/*
 * Fills a dockable toolbox with every image in the sport controller's info whose ReplacedId is -1,
 * sorted into four fixed top-level tabs. The first backslash-separated part of an image's
 * ToolboxSection picks the tab, and a second part picks or creates a subtab by name. Dragging an
 * item hands over its tag ("ImageInfo:" plus the image id) as drag data. The context menu's Add
 * opens ToolboxImageForm for the chosen section and rebuilds the items if the dialog returns OK.
 * CreateTabs must run before SetupToolBox, because the rebuild addresses the tabs by index 0 to 3.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

using TD.SandDock;
using TD.SandBar;

namespace peltevo.SportPro3.Windows
{
	public class ToolBoxAllForm : TD.SandDock.UserDockableWindow, IToolboxCtrl
	{
        private MainWindow mainWindow = null;
        private SportController oSportCtrl = null;

        private System.ComponentModel.IContainer components;
        private ToolboxControl toolbox1;
        private TD.SandBar.MenuBar menuBarToolbox;
        private TD.SandBar.MenuBarItem menuBarItem1;
        private TD.SandBar.MenuButtonItem menuButtonItemAdd;
        private TD.SandBar.MenuButtonItem menuButtonItemRemove;



        public MainWindow MainWindow
        {
            set { mainWindow = value; }
            get { return mainWindow; }
        }

        public SportController SportCtrl
        {
            set { oSportCtrl = value; }
            get { return oSportCtrl; }
        }

        /// <summary>
        /// Returns the "ImageInfo:&lt;id&gt;" tag only when the selected entry has a tag and is
        /// actually selected; otherwise it returns an empty string.
        /// </summary>
        public string SelectedItem
        {
            get 
            {
                if ((toolbox1.SelectedItem != null) && (toolbox1.SelectedItem.Tag != null) && (toolbox1.SelectedItem.Selected))
                    return (string)toolbox1.SelectedItem.Tag;
                else
                    return string.Empty;
            }
        }
        
		public ToolBoxAllForm()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
            toolbox1.OnItemDragged += new EventHandler(toolbox1_ItemDraged);
            toolbox1.OnSelectionChanged += new EventHandler(toolbox1_OnSelectionChanged);
            this.GiveFeedback += new GiveFeedbackEventHandler(toolbox1_GiveFeedback);

		}


        /// <summary>
        /// Picking a different toolbox entry stops any animation running in the active drill
        /// document.
        /// </summary>
        private void toolbox1_OnSelectionChanged(object sender, EventArgs e)
        {
            if (this.MainWindow != null)
            {
                SportDocDrill oSportDocDrill = this.MainWindow.GetActiveDocumentSportDrill();
                if (oSportDocDrill != null)
                {
                    oSportDocDrill.View.View_AnimationStop();
                }
            }
          
        }


        private void _toolBox_Load(object sender, EventArgs e)
        {
            CreateTabs();
            SetupToolBox();
        }

        public void ReloadToolbox(FieldInfo oFieldInfo)
        {
            SetupToolBox();
        }
        
        private void CreateTabs()
        {
            Tab tabBalls = new Tab();
            Tab tabPlayers = new Tab();
            Tab tabMisc = new Tab();
            Tab tabFree = new Tab();

            tabBalls.Opened = true;
            tabBalls.Tag = "[BALLS]";
			tabBalls.Text="Balls";

            tabPlayers.Opened = true;
            tabPlayers.Tag = "[PLAYERS]";
			tabPlayers.Text="Players";

            tabMisc.Opened = true;
            tabMisc.Tag = "[MISC]";
			tabMisc.Text="Misc";
            
            tabFree.Opened = true;
            tabFree.Tag = "[FREE]";
			tabFree.Text="Free Drawing";
            
            toolbox1.Items.Add(tabBalls);
            toolbox1.Items.Add(tabPlayers);
            toolbox1.Items.Add(tabMisc);
            toolbox1.Items.Add(tabFree);

            menuBarToolbox.SetSandBarMenu(toolbox1, menuBarItem1);
            
        }

		/// <summary>
		/// Clearing each top-level tab also removes the subtabs created by earlier runs, so calling
		/// this again rebuilds the whole toolbox instead of adding duplicates.
		/// </summary>
		private void SetupToolBox()
		{
			foreach (Tab oTab in toolbox1.Items)
			{
				if (oTab != null)
				{
					oTab.Items.Clear();
				}

			}
            Image oImage16, oImage32;
            ToolboxItem oItem;
			int iSection;
			string[] aSections;


            foreach (ImageInfo oImageInfo in oSportCtrl.Info.Images)
            {
                if (oImageInfo.ReplacedId == -1)
                {
                    oImage32 = (Image)oImageInfo.GetToolboxImage32();
                    oImage16 = (Image)oImageInfo.GetToolboxImage16();

                    oItem = new ToolboxItem();
                    oItem.Text = oImageInfo.Title;
                    oItem.Image = oImage32;
                    oItem.Tag = "ImageInfo:" + oImageInfo.Id.ToString();

                    iSection = 0;

                    // Example: "[PLAYERS]\Defense" selects tab 1 and then the subtab "Defense". A
                    // first part that matches no case leaves iSection at 0, the Balls tab.
                    aSections = oImageInfo.ToolboxSection.Split('\\');
					
					Tab oTabCurrent = null;
					
                    if (aSections.Length >= 1)
                    {
                        switch (aSections[0])
                        {
                            case "[BALLS]": iSection = 0; break;
                            case "[PLAYERS]": iSection = 1; break;
                            case "[MISC]": iSection = 2; break;
                            // Free-drawing items use the 16-pixel image, and after the rebuild
                            // that tab shows item titles.
                            case "[FREE]":
                                iSection = 3;
                                oItem.Image = oImage16;
                                break;
                        }
						oTabCurrent=toolbox1.Items[iSection] as Tab;
                    }
					// Only two-part sections get a subtab; with three or more parts the item goes
					// straight into the top-level tab.
					if (aSections.Length==2)
					{
						Tab oTab2=toolbox1.Items.GetTabByName(aSections[aSections.Length-1]) as Tab;
						if (oTab2==null)
						{
							oTab2=new Tab(aSections[aSections.Length-1],true);
							// A new subtab copies its parent's tag, so Add invoked inside it still
							// passes the parent's section, such as "[PLAYERS]", to the dialog.
							oTab2.Tag=oTabCurrent.Tag;
							oTabCurrent.Items.Add(oTab2);
						}
						oTabCurrent=oTab2;
					}


					oTabCurrent.Items.Add(oItem);

                }
            }
            (toolbox1.Items[0] as Tab).Items.SortItems(SortOrder.Ascending);
            (toolbox1.Items[1] as Tab).Items.SortItems(SortOrder.Ascending);
            (toolbox1.Items[2] as Tab).Items.SortItems(SortOrder.Ascending);
            (toolbox1.Items[3] as Tab).Items.SortItems(SortOrder.Ascending);
            (toolbox1.Items[3] as Tab).ShowItemTitle = true;
            toolbox1.UpdateToolbox();
		}



		#region Contextmenue Buttons
        /// <summary>
        /// The target section is taken from the tab or item that BeforePopup stored in this
        /// button's Tag; for an item, its parent tab is used.
        /// </summary>
        private void menuButtonItemAdd_Activate(object sender, System.EventArgs e)
        {
            ToolboxImageForm oForm = new ToolboxImageForm();
            oForm.SportCtrl = oSportCtrl;
            if (menuButtonItemAdd.Tag != null)
            {
                Tab oTab = menuButtonItemAdd.Tag as Tab;
                if (oTab == null)
                {
                    oTab = (menuButtonItemAdd.Tag as ToolboxItem).ParentTab;
                }
                oForm.ToolboxSection = oTab.Tag.ToString();
                if (oForm.ShowDialog(this) == DialogResult.OK)
                {
                    SetupToolBox();
                }
            }
        }

        private void menuButtonItemRemove_Activate(object sender, System.EventArgs e)
        {
        }



        /// <summary>
        /// Stores the current selection for Add. Remove is shown only for items whose image id is
        /// at least the controller's UserImageId. Example: tag "ImageInfo:1005" has its prefix
        /// stripped and is parsed as id 1005.
        /// </summary>
        private void menuBarItem1_BeforePopup(object sender, MenuPopupEventArgs e)
        {
            Tab oTab = toolbox1.SelectedItem as Tab;
            menuButtonItemRemove.Visible = false;


            if (oTab != null)
            {
                menuButtonItemAdd.Tag = oTab;
            }
            ToolboxItem oItem = toolbox1.SelectedItem as ToolboxItem;

            if (oItem != null)
            {
                menuButtonItemAdd.Tag = oItem;
                ImageInfo oImageInfo = oSportCtrl.Info.Images.GetById(int.Parse(oItem.Tag.ToString().Replace("ImageInfo:", "")));
                if (oImageInfo.Id >= oSportCtrl.UserImageId)
                {
                    menuButtonItemRemove.Visible = true;
                    menuButtonItemRemove.Tag = oItem.Tag;
                }
            }          

        }
     
        #endregion

        /// <summary>
        /// Entries with a tag are dragged as the tag string; entries without one are dragged as the
        /// item object itself.
        /// </summary>
        private void toolbox1_ItemDraged(object sender, System.EventArgs e)
        {
            if (toolbox1.SelectedItem.Tag != null)
            {
                this.DoDragDrop(toolbox1.SelectedItem.Tag,
                    DragDropEffects.Copy | DragDropEffects.Move);
            }
            else
            {
                this.DoDragDrop(toolbox1.SelectedItem,
                    DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Default drag cursors are switched off only while the effect is Copy.
        /// </summary>
        private void toolbox1_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = (e.Effect == DragDropEffects.Copy) ? false : true;
        }

        public Point GetItemPosition(int iImageId)
        {
            Point oPoint = new Point(0,0);

            return oPoint;
        }

        public string GetSelectedItem()
        {
            return SelectedItem;
        }


        public void ClearSelected()
        {
            toolbox1.SelectedItem = null;
        }


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolbox1 = new ToolboxControl();
            this.menuBarToolbox = new TD.SandBar.MenuBar();
            this.menuBarItem1 = new TD.SandBar.MenuBarItem();
            this.menuButtonItemAdd = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemRemove = new TD.SandBar.MenuButtonItem();
            this.SuspendLayout();
            // 
            // toolbox1
            // 
            this.toolbox1.AllowDrop = true;
            this.toolbox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolbox1.Location = new System.Drawing.Point(0, 0);
            this.toolbox1.Name = "toolbox1";
            this.toolbox1.Size = new System.Drawing.Size(197, 539);
            this.toolbox1.TabHeight = 20;
            this.toolbox1.TabIndex = 0;
            this.toolbox1.Text = "toolbox1";
            // 
            // menuBarToolbox
            // 
            this.menuBarToolbox.Guid = new System.Guid("d234674a-8031-4e40-a88f-c5dec63ced70");
            this.menuBarToolbox.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItem1});
            this.menuBarToolbox.Location = new System.Drawing.Point(0, 0);
            this.menuBarToolbox.Name = "menuBarToolbox";
            this.menuBarToolbox.OwnerForm = null;
            this.menuBarToolbox.Size = new System.Drawing.Size(197, 21);
            this.menuBarToolbox.TabIndex = 2;
            this.menuBarToolbox.Text = "";
            this.menuBarToolbox.Visible = false;
            // 
            // menuBarItem1
            // 
            this.menuBarItem1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAdd,
            this.menuButtonItemRemove});
            this.menuBarItem1.Text = "&File";
            this.menuBarItem1.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuBarItem1_BeforePopup);
            // 
            // menuButtonItemAdd
            // 
            this.menuButtonItemAdd.Text = "Add";
            this.menuButtonItemAdd.Activate += new System.EventHandler(this.menuButtonItemAdd_Activate);
            // 
            // menuButtonItemRemove
            // 
            this.menuButtonItemRemove.Text = "Remove";
            this.menuButtonItemRemove.Activate += new System.EventHandler(this.menuButtonItemRemove_Activate);
            // 
            // ToolBoxAllForm
            // 
            this.AllowClose = false;
            this.Controls.Add(this.menuBarToolbox);
            this.Controls.Add(this.toolbox1);
            this.Name = "ToolBoxAllForm";
            this.menuBarToolbox.SetSandBarMenu(this, this.menuBarItem1);
            this.Size = new System.Drawing.Size(197, 539);
            this.Text = "Toolbox";
            this.Load += new System.EventHandler(this._toolBox_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
