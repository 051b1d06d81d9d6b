using System;
using System.Drawing;
using System.Windows.Forms;
using TD.SandBar;

namespace peltevo.SportPro3.Windows
{
    partial class CommentsForm
    {
        private System.Windows.Forms.TextBox textBoxComments;
        private TD.SandBar.MenuBar menuBar1;
        private TD.SandBar.MenuBarItem menuBarItemEdit;
        private TD.SandBar.MenuButtonItem menuButtonItemAuto;
        private TD.SandBar.MenuButtonItem menuButtonItemCopy;
        private TD.SandBar.MenuButtonItem menuButtonItemPaste;
        private TD.SandBar.MenuButtonItem menuButtonItemCut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxCategory;

        private void InitializeComponent()
        {
            this.textBoxComments = new System.Windows.Forms.TextBox();
            this.menuBar1 = new TD.SandBar.MenuBar();
            this.menuBarItemEdit = new TD.SandBar.MenuBarItem();
            this.menuButtonItemAuto = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCut = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemCopy = new TD.SandBar.MenuButtonItem();
            this.menuButtonItemPaste = new TD.SandBar.MenuButtonItem();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // textBoxComments
            // 
            this.textBoxComments.AcceptsReturn = true;
            this.textBoxComments.AcceptsTab = true;
            this.textBoxComments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxComments.Location = new System.Drawing.Point(6, 56);
            this.textBoxComments.Multiline = true;
            this.textBoxComments.Name = "textBoxComments";
            this.menuBar1.SetSandBarMenu(this.textBoxComments, this.menuBarItemEdit);
            this.textBoxComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxComments.Size = new System.Drawing.Size(572, 115);
            this.textBoxComments.TabIndex = 1;
            this.textBoxComments.TextChanged += new System.EventHandler(this.textBoxComments_TextChanged);
            this.textBoxComments.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxComments_KeyUp);
            this.textBoxComments.Enter += new System.EventHandler(this.textBoxComments_Enter);
            // 
            // menuBar1
            // 
            this.menuBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.menuBar1.Guid = new System.Guid("50c69568-87f9-429f-ad27-1fc2377caf46");
            this.menuBar1.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuBarItemEdit});
            this.menuBar1.Location = new System.Drawing.Point(0, 150);
            this.menuBar1.Name = "menuBar1";
            this.menuBar1.OwnerForm = null;
            this.menuBar1.Size = new System.Drawing.Size(581, 24);
            this.menuBar1.TabIndex = 2;
            this.menuBar1.Text = "menuBar1";
            this.menuBar1.Visible = false;
            // 
            // menuBarItemEdit
            // 
            this.menuBarItemEdit.Items.AddRange(new TD.SandBar.ToolbarItemBase[] {
            this.menuButtonItemAuto,
            this.menuButtonItemCut,
            this.menuButtonItemCopy,
            this.menuButtonItemPaste});
            this.menuBarItemEdit.Text = "&Edit";
            this.menuBarItemEdit.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.menuBarItemEdit_BeforePopup);
            // 
            // menuButtonItemAuto
            // 
            this.menuButtonItemAuto.Text = "Insert Auto Comments";
            this.menuButtonItemAuto.Activate += new System.EventHandler(this.menuButtonItemAuto_Activate);
            // 
            // menuButtonItemCut
            // 
            this.menuButtonItemCut.BeginGroup = true;
            this.menuButtonItemCut.Image = peltevo.SportPro3.Windows.Properties.Resources.cut_clipboard_16;
            this.menuButtonItemCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.menuButtonItemCut.Text = "Cut";
            this.menuButtonItemCut.Activate += new System.EventHandler(this.menuButtonItemCut_Activate);
            // 
            // menuButtonItemCopy
            // 
            this.menuButtonItemCopy.Image = peltevo.SportPro3.Windows.Properties.Resources.copy_clipboard_16;
            this.menuButtonItemCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.menuButtonItemCopy.Text = "Copy";
            this.menuButtonItemCopy.Activate += new System.EventHandler(this.menuButtonItemCopy_Activate);
            // 
            // menuButtonItemPaste
            // 
            this.menuButtonItemPaste.Image = peltevo.SportPro3.Windows.Properties.Resources.paste_clipboard_16;
            this.menuButtonItemPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.menuButtonItemPaste.Text = "Paste";
            this.menuButtonItemPaste.Activate += new System.EventHandler(this.menuButtonItemPaste_Activate);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Category";
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.FormattingEnabled = true;
            this.comboBoxCategory.Location = new System.Drawing.Point(89, 8);
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Size = new System.Drawing.Size(284, 24);
            this.comboBoxCategory.TabIndex = 5;
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
            // 
            // CommentsForm
            // 
            this.AllowClose = false;
            this.BackColor = System.Drawing.Color.FromArgb(177, 208, 248);
            this.CausesValidation = false;
            this.Controls.Add(this.comboBoxCategory);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuBar1);
            this.Controls.Add(this.textBoxComments);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CommentsForm";
            this.Size = new System.Drawing.Size(581, 174);
            this.Text = "Field Comments";
            this.Load += new System.EventHandler(this.CommentsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
