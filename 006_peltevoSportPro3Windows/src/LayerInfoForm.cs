/*
 * Shows a drill document's layers in a checkbox list and edits them by adding, deleting,
 * reordering, renaming and toggling visibility. Each row's Tag holds the layer's LayerId, and the
 * handlers map the selected row back to a list position with Layers.IndexOf before they touch the
 * document. Reorder and delete change the document first and then rebuild the whole list through
 * ShowLayers, while add and rename patch the list in place. Document must be set before any
 * handler fires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;
using TD.SandBar;
using TD.SandDock.Rendering;

using peltevo.SportPro3.SysDrawing;
using peltevo.SportPro3.Data;
using static peltevo.SportPro3.Data.FieldData;

namespace peltevo.SportPro3.Windows
{
	public class LayerInfoForm : UserDockableWindow
	{
        // custom variables
        private peltevo.SportPro3.Data.SportDocDrill oDocument;

        // properties

        public peltevo.SportPro3.Data.SportDocDrill Document
        {
            get { return oDocument; }
            set { oDocument = value; }
        }

        private System.Windows.Forms.ListView listViewLayers;
        private System.Windows.Forms.ColumnHeader columnHeaderLayer;
        private System.ComponentModel.IContainer components;
        private TD.SandBar.ToolBar toolBar1;
        private ButtonItem buttonItemAdd;
        private ButtonItem buttonItemDelete;
        private ButtonItem buttonItemUp;
        private ButtonItem buttonItemDown;
        private MenuBar menuBar1;
        private MenuBarItem menuBarItemEdit;
        private MenuButtonItem menuButtonItemRename;
        private MenuButtonItem menuButtonItemAdd;
        private MenuButtonItem menuButtonItemDelete;
        private MenuButtonItem menuButtonItemUp;
        private MenuButtonItem menuButtonItemDown;

        public LayerInfoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        private void LayerInfoForm_Load(object sender, EventArgs e)
        {
        }

		private void buttonItemAdd_Activate(object sender, System.EventArgs e)
		{
			// The name uses the count before insertion, so a document with three layers gets
			// "Layer 4". The layer goes in at index 0 of both the document list and the ListView,
			// so the two stay in the same order without a rebuild.
			LayerItem oItem = new LayerItem();
            oItem.Name = "Layer " + (oDocument.Data.Layers.Count + 1).ToString();
            oItem.IsVisible = true;
            oDocument.Data.Layers.Insert(0,oItem, true);

            ListViewItem li = new ListViewItem(oItem.Name);
            li.Tag=oItem.LayerId;
            li.Checked = oItem.IsVisible;

            listViewLayers.Items.Insert(0,li);

            oDocument.IsDirty = true;
		}

		private void buttonItemDelete_Activate(object sender, System.EventArgs e)
		{
            if (listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listViewLayers.SelectedItems[0];
                // The Tag only supplies the id, and the position from IndexOf is what indexes and
                // later removes the layer.
                int pos = oDocument.Data.Layers.IndexOf((int)lvi.Tag);
                LayerItem
                    oItem=oDocument.Data.Layers[pos];

                // if not the background layer, delete
                if (oItem.LayerId != 0)
                {
                    // Layer id 0 is never deleted. Its associations, items and points are each
                    // gathered by a layer query before anything is removed, and the loops walk
                    // those returned lists while removing from the document's collections.
                    ItemList
                        ilItems = oDocument.Data.Items.GetItemsByLayer(oItem.LayerId);
                    PointList
                        plPoints = oDocument.Data.Points.GetPointsByLayer(oItem.LayerId);
                    ItemAssociationList
                        ilAssociations = oDocument.Data.Associations.GetByLayer(oItem.LayerId);
                    foreach (ItemAssociation oAssociation in ilAssociations)
                    {
                        oDocument.Data.Associations.Remove(oAssociation);
                    }
                    foreach (FieldData.Item oI in ilItems)
                    {
                        oDocument.Data.Items.Remove(oI);
                    }
                    foreach (FieldPoint oP in plPoints)
                    {
                        oDocument.Data.Points.Remove(oP);
                    }

                    // remove the layer
                    oDocument.Data.Layers.RemoveAt(pos);

                    // reset the undo list
                    oDocument.UndoReset();

                    // mark the document as dirty
                    oDocument.IsDirty = true;

                    // update the display
                    oDocument.LayerChanged(0);

                    // refresh the list
                    ShowLayers();
                }
            }
		}

		private void buttonItemUp_Activate(object sender, System.EventArgs e)
		{
            if (listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listViewLayers.SelectedItems[0];
                int pos = oDocument.Data.Layers.IndexOf((int)lvi.Tag);
                // Position 0 is the top row, so nothing moves there. Otherwise the layer is
                // removed and reinserted one slot earlier: a layer at 2 goes to 1, and the layer
                // that was at 1 shifts to 2.
                if (pos > 0)
                {
                    LayerItem
                        oItem=oDocument.Data.Layers[pos];
                    oDocument.Data.Layers.RemoveAt(pos);
                    oDocument.Data.Layers.Insert(pos-1,oItem);
                    oDocument.IsDirty = true;
                    // ShowLayers clears and refills the rows, so the selection is not carried
                    // over.
                    ShowLayers();
                }
            }
		}

		private void buttonItemDown_Activate(object sender, System.EventArgs e)
		{
            if (listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listViewLayers.SelectedItems[0];
                int pos = oDocument.Data.Layers.IndexOf((int)lvi.Tag);
                // The last position is Count - 1, so with three layers a layer at 2 stays put,
                // while one at 0 is reinserted at 1.
                if (pos < oDocument.Data.Layers.Count - 1)
                {
                    LayerItem
                        oItem=oDocument.Data.Layers[pos];
                    oDocument.Data.Layers.RemoveAt(pos);
                    oDocument.Data.Layers.Insert(pos+1,oItem);
                    oDocument.IsDirty = true;
                    ShowLayers();
                }
            }
		}

		private void listViewLayers_Resize(object sender, System.EventArgs e)
		{
			// The header is hidden, so the single column is sized just under the list's width to
			// fill it.
			columnHeaderLayer.Width = listViewLayers.Width - 2;
		}

        private void listViewLayers_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit is cancelled or left unchanged. An empty string is not
            // rejected and becomes the name. MultiSelect is off, so at most one row is selected.
            if (e.Label != null && listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listViewLayers.SelectedItems[0];
                LayerItem
                    oItem=oDocument.Data.Layers[oDocument.Data.Layers.IndexOf((int)lvi.Tag)];
                oItem.Name = e.Label;
                oDocument.IsDirty = true;
            }
        }

		public void ShowLayers()
		{
            // The rebuild is bracketed so the list repaints once. Rows follow document order,
            // which puts layer index 0 at the top.
            listViewLayers.BeginUpdate();
            listViewLayers.Items.Clear();
            for (int i=0;i<oDocument.Data.Layers.Count;i++)
            {
                LayerItem oLayer=oDocument.Data.Layers[i];
                ListViewItem li = new ListViewItem(oLayer.Name);
                li.Tag = oLayer.LayerId;
                li.Checked = oLayer.IsVisible;
                listViewLayers.Items.Add(li);
            }
            listViewLayers.EndUpdate();
        }

        private void listViewLayers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listViewLayers.SelectedItems[0];
                LayerItem
                    oItem=oDocument.Data.Layers[oDocument.Data.Layers.IndexOf((int)lvi.Tag)];
                // The delete handler passes id 0 the same way after removing a layer.
                oDocument.LayerChanged(oItem.LayerId);
            }
        }

        private void listViewLayers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            LayerItem
                oItem=oDocument.Data.Layers[oDocument.Data.Layers.IndexOf((int)e.Item.Tag)];
            // With a single layer the box is forced back to checked and the method returns before
            // IsVisible changes, so the only layer can't be hidden here.
            if (oDocument.Data.Layers.Count == 1)
            {
                e.Item.Checked=true;
                return;
            }
            oItem.IsVisible = e.Item.Checked;
            oDocument.UpdateView();
            oDocument.IsDirty = true;
        }

        private void menuButtonItemRename_Activate(object sender, System.EventArgs e)
        {
            if (listViewLayers.SelectedItems.Count > 0)
            {
                ListViewItem lvi = listViewLayers.SelectedItems[0];
                // The new name is stored by listViewLayers_AfterLabelEdit once the user finishes
                // typing.
                lvi.BeginEdit();
            }
        }









        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated

        /// <summary>
        /// The hidden menuBar1 holds an Edit menu attached to listViewLayers, and its items reuse
        /// the toolbar's Activate handlers, so both paths run the same code. LabelEdit and
        /// CheckBoxes on the list enable the rename and visibility handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerInfoForm));
            this.listViewLayers = new System.Windows.Forms.ListView();
            this.columnHeaderLayer = new System.Windows.Forms.ColumnHeader();
            this.toolBar1 = new TD.SandBar.ToolBar();
            this.buttonItemAdd = new TD.SandBar.ButtonItem();
            this.buttonItemDelete = new TD.SandBar.ButtonItem();
            this.buttonItemUp = new TD.SandBar.ButtonItem();
            this.buttonItemDown = new TD.SandBar.ButtonItem();
            this.menuBar1 = new TD.SandBar.MenuBar();
            this.menuBarItemEdit = new TD.SandBar.MenuBarItem();
            this.menuButtonItemAdd = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDelete = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemUp = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemDown = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemRename = new TD.SandBar.MenuButtonItem();
            this.SuspendLayout();
            // 
            // listViewLayers
            // 
            this.listViewLayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.listViewLayers.CheckBoxes = true;
            this.listViewLayers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLayer});
            this.listViewLayers.FullRowSelect = true;
            this.listViewLayers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewLayers.HideSelection = false;
            this.listViewLayers.LabelEdit = true;
            this.listViewLayers.Location = new System.Drawing.Point(0, 24);
            this.listViewLayers.MultiSelect = false;
            this.listViewLayers.Name = "listViewLayers";
            this.menuBar1.SetSandBarMenu(this.listViewLayers, this.menuBarItemEdit);
            this.listViewLayers.Size = new System.Drawing.Size(197, 245);
            this.listViewLayers.TabIndex = 0;
            this.listViewLayers.UseCompatibleStateImageBehavior = false;
            this.listViewLayers.View = System.Windows.Forms.View.Details;
            this.listViewLayers.Resize += new System.EventHandler(this.listViewLayers_Resize);
            this.listViewLayers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewLayers_ItemChecked);
            this.listViewLayers.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewLayers_AfterLabelEdit);
            this.listViewLayers.SelectedIndexChanged += new System.EventHandler(this.listViewLayers_SelectedIndexChanged);
            // 
            // columnHeaderLayer
            // 
            this.columnHeaderLayer.Width = 226;
            // 
            // toolBar1
            // 
            this.toolBar1.Guid = new System.Guid("29693e5b-cd81-4aaa-9f34-4ffecada6772");
            this.toolBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.buttonItemAdd,
            this.buttonItemDelete,
            this.buttonItemUp,
            this.buttonItemDown});
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Size = new System.Drawing.Size(197, 24);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.Text = "toolBar1";
            // 
            // buttonItemAdd
            // 
            this.buttonItemAdd.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemAdd.Image")));
            this.buttonItemAdd.ToolTipText = "Add Layer";
            this.buttonItemAdd.Activate += new System.EventHandler(this.buttonItemAdd_Activate);
            // 
            // buttonItemDelete
            // 
            this.buttonItemDelete.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDelete.Image")));
            this.buttonItemDelete.ToolTipText = "Delete Layer";
            this.buttonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
            // 
            // buttonItemUp
            // 
            this.buttonItemUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemUp.Image")));
            this.buttonItemUp.ToolTipText = "Move Layer Up";
            this.buttonItemUp.Activate += new System.EventHandler(this.buttonItemUp_Activate);
            // 
            // buttonItemDown
            // 
            this.buttonItemDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDown.Image")));
            this.buttonItemDown.ToolTipText = "Move Layer Down";
            this.buttonItemDown.Activate += new System.EventHandler(this.buttonItemDown_Activate);
            // 
            // menuBar1
            // 
            this.menuBar1.Guid = new System.Guid("b8aa94ae-f2cb-460f-b6ff-e7d0e41b5ce1");
            this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItemEdit});
            this.menuBar1.Location = new System.Drawing.Point(0, 24);
            this.menuBar1.Name = "menuBar1";
            this.menuBar1.OwnerForm = null;
            this.menuBar1.Size = new System.Drawing.Size(197, 21);
            this.menuBar1.TabIndex = 2;
            this.menuBar1.Text = "menuBar1";
            this.menuBar1.Visible = false;
            // 
            // menuBarItemEdit
            // 
            this.menuBarItemEdit.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAdd,
            this.menuButtonItemDelete,
            this.menuButtonItemUp,
            this.menuButtonItemDown,
            this.menuButtonItemRename});
            this.menuBarItemEdit.Text = "Edit";
            // 
            // menuButtonItemAdd
            // 
            this.menuButtonItemAdd.Image = global::peltevo.SportPro3.Windows.Properties.Resources.plus;
            this.menuButtonItemAdd.Text = "Add Layer";
            this.menuButtonItemAdd.Activate += new System.EventHandler(this.buttonItemAdd_Activate);
            // 
            // menuButtonItemDelete
            // 
            this.menuButtonItemDelete.Image = global::peltevo.SportPro3.Windows.Properties.Resources.delete_x_16;
            this.menuButtonItemDelete.Text = "Delete Layer";
            this.menuButtonItemDelete.Activate += new System.EventHandler(this.buttonItemDelete_Activate);
            // 
            // menuButtonItemUp
            // 
            this.menuButtonItemUp.Image = global::peltevo.SportPro3.Windows.Properties.Resources.arrow_up;
            this.menuButtonItemUp.Text = "Move Up";
            this.menuButtonItemUp.Activate += new System.EventHandler(this.buttonItemUp_Activate);
            // 
            // menuButtonItemDown
            // 
            this.menuButtonItemDown.Image = global::peltevo.SportPro3.Windows.Properties.Resources.arrow_down;
            this.menuButtonItemDown.Text = "Move Down";
            this.menuButtonItemDown.Activate += new System.EventHandler(this.buttonItemDown_Activate);
            // 
            // menuButtonItemRename
            // 
            this.menuButtonItemRename.Text = "Rename";
            this.menuButtonItemRename.Activate += new System.EventHandler(this.menuButtonItemRename_Activate);
            // 
            // LayerInfoForm
            // 
            this.AllowClose = false;
            this.Controls.Add(this.menuBar1);
            this.Controls.Add(this.listViewLayers);
            this.Controls.Add(this.toolBar1);
            this.Name = "LayerInfoForm";
            this.Size = new System.Drawing.Size(197, 269);
            this.Text = "Field Layers";
            this.Load += new System.EventHandler(this.LayerInfoForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
