/*
 * Shows the document's item associations as a tree in one of two layouts. The "Children" layout
 * walks from every root association through its received and child dependencies. The "Passing"
 * layout lists the associations flat, in the order the data layer's topological sort returns. Both
 * layouts clear the tree and fill it from the current document, tagging each node with its
 * association. Selecting a node shows that association's start delay in frames, and F5 rebuilds
 * the association graph before reloading the "Children" layout.
 */
using System;
using peltevo.SportPro3.Data;
using static peltevo.SportPro3.Data.FieldData;
using System.Windows.Forms;
using System.Drawing;

namespace peltevo.SportPro3.Windows
{
    public class DAGForm : TD.SandDock.UserDockableWindow
    {
        /// <summary>
        /// Stays null until a document is assigned, and every loader and handler checks for null
        /// first; setting the property alone does not refresh the tree, so callers follow it with
        /// DocumentChanged.
        /// </summary>
        private SportDocDrill oDocument = null;
        public SportDocDrill Document
        {
            get { return oDocument; }
            set { oDocument = value; }
        }

        private Label labelFrames;
        private TreeView treeView1;
        private Button buttonChildren;
        private Button buttonPassing;

        public DAGForm()
        {
            InitializeComponent();
        }

        private void DAGForm_Load(object sender, EventArgs e)
        {

        }

        public void DocumentChanged()
        {
            LoadDAGChildren();
        }

        /// <summary>
        /// An association counts as a root only if it has no dependencies, no pass and Normal mode.
        /// Each root becomes a top-level node whose subtree is built recursively.
        /// </summary>
        private void LoadDAGChildren()
        {
            treeView1.Nodes.Clear();

            if (oDocument != null)
            {
                // Find All Possible Root Nodes
                ItemAssociationList roots = new ItemAssociationList();
                foreach (ItemAssociation association in oDocument.Data.Associations)
                {
                    if (association.HasDependencies == false && association.HasPass == false && association.AssociationMode == enAssociationMode.Normal)
                        roots.Add(association);
                    // Reset Visited mode while scanning
                    association.WasVisited = false;
                }

                // Roots are collected in a full pass first, so every association's WasVisited flag
                // is reset before any tree building starts.
                foreach (ItemAssociation association in roots)
                    TopologicalVisitChildren(association, treeView1.Nodes);
            }
        }

        /// <summary>
        /// Builds a flat, single-level list with no nesting, so node order alone carries the
        /// ordering.
        /// </summary>
        private void LoadDAGOrder()
        {
            treeView1.Nodes.Clear();

            if (oDocument != null)
            {
                ItemAssociationList orderedList = oDocument.Data.GetItemAssociationTopologicalOrder();

                foreach (ItemAssociation association in orderedList)
                {
                    TreeNode node = treeView1.Nodes.Add(association.ToString());
                    node.Tag = association;
                }
            }
        }

        /// <summary>
        /// Adds the association as a node under the given collection, then recurses into its
        /// dependencies. A dependency reachable from several parents appears once under each of
        /// them.
        /// </summary>
        private void TopologicalVisitChildren(ItemAssociation parent, TreeNodeCollection treeNodes)
        {
            TreeNode node = treeNodes.Add(parent.ToString());
            node.Tag = parent;

            // If we Receive from somewhere like the runner - dont visit the Children again
            foreach (ItemAssociation child in parent.DependenciesReceive)
            {
                TopologicalVisitChildren(child, node.Nodes);
            }

            // Child dependencies are walked only when nothing is received; a receiving association
            // shows just its received sources below it.
            if (parent.HasReceive == false)
            {
                foreach (ItemAssociation child in parent.DependenciesChildern)
                {
                    TopologicalVisitChildren(child, node.Nodes);
                }
            }
            // Expanding at every recursion level leaves the whole subtree open once the root
            // returns.
            node.ExpandAll();
        }

        private void treeView1_KeyUp(object sender, KeyEventArgs e)
        {
            // The graph is rebuilt before reloading, so the tree reflects current data; the reload
            // always uses the Children layout, even if Passing was showing.
            if (e.KeyCode == System.Windows.Forms.Keys.F5 && oDocument != null)
            {
                oDocument.Data.RebuildItemAssociationDAG();
                this.DocumentChanged();
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (oDocument != null)
            {
                ItemAssociation association = e.Node.Tag as ItemAssociation;
                // Reads the association stored in the node's Tag when the node was created.
                labelFrames.Text = association.GetStartDelayFramesDAG().ToString();
            }
        }

        private void buttonChildren_Click(object sender, EventArgs e)
        {
            LoadDAGChildren();
        }

        private void buttonPassing_Click(object sender, EventArgs e)
        {
            LoadDAGOrder();
        }

        private void InitializeComponent()
        {
            this.labelFrames = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.buttonChildren = new System.Windows.Forms.Button();
            this.buttonPassing = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelFrames
            // 
            this.labelFrames.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelFrames.AutoSize = true;
            this.labelFrames.Location = new System.Drawing.Point(4, 429);
            this.labelFrames.Name = "labelFrames";
            this.labelFrames.Size = new System.Drawing.Size(15, 16);
            this.labelFrames.TabIndex = 1;
            this.labelFrames.Text = "0";
            // 
            // treeView1
            // 
            this.treeView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.treeView1.Location = new System.Drawing.Point(0, 38);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(212, 384);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
            // 
            // buttonChildren
            // 
            this.buttonChildren.Location = new System.Drawing.Point(3, 3);
            this.buttonChildren.Name = "buttonChildren";
            this.buttonChildren.Size = new System.Drawing.Size(75, 23);
            this.buttonChildren.TabIndex = 2;
            this.buttonChildren.Text = "Children";
            this.buttonChildren.UseVisualStyleBackColor = true;
            this.buttonChildren.Click += new System.EventHandler(this.buttonChildren_Click);
            // 
            // buttonPassing
            // 
            this.buttonPassing.Location = new System.Drawing.Point(97, 3);
            this.buttonPassing.Name = "buttonPassing";
            this.buttonPassing.Size = new System.Drawing.Size(75, 23);
            this.buttonPassing.TabIndex = 3;
            this.buttonPassing.Text = "Passing";
            this.buttonPassing.UseVisualStyleBackColor = true;
            this.buttonPassing.Click += new System.EventHandler(this.buttonPassing_Click);
            // 
            // DAGForm
            // 
            this.AllowClose = false;
            this.BackColor = System.Drawing.Color.FromArgb(177, 208, 248);
            this.CausesValidation = false;
            this.Controls.Add(this.buttonPassing);
            this.Controls.Add(this.buttonChildren);
            this.Controls.Add(this.labelFrames);
            this.Controls.Add(this.treeView1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DAGForm";
            this.Size = new System.Drawing.Size(212, 453);
            this.Text = "Field Comments";
            this.Load += new System.EventHandler(this.DAGForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
