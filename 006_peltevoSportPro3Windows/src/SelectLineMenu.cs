using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Borderless popup listing line types with their colour, from which the user picks the type
    /// of a line just drawn or changed. A click or Enter picks, Escape or a click elsewhere
    /// cancels.
    /// </summary>
    public class SelectLineMenu : Form
    {
        private ListBox listBoxTypes;
        private Point oViewSize;

        /// <summary>
        /// Offers the types of the given base type. A Hit comes from a player with the ball, who
        /// may also dribble, so MoveWithBall types are offered too.
        /// </summary>
        public SelectLineMenu(LineTypeList alTypes, enBaseLineType iType)
        {
            InitializeComponent();
            foreach (LineTypeInfo oType in alTypes)
            {
                if (oType.BaseType == iType || (iType == enBaseLineType.Hit && oType.BaseType == enBaseLineType.MoveWithBall))
                {
                    listBoxTypes.Items.Add(oType);
                }
            }
        }

        /// <summary>
        /// Offers the types whose base type is in alBaseTypes. With bShow false the line may also
        /// be carried on: beside a listed Hit the MoveWithBall types are offered, which
        /// FieldLogicDraw.SaveLine turns into a dribble without an end item.
        /// </summary>
        public SelectLineMenu(LineTypeList alTypes, List<enBaseLineType> alBaseTypes, bool bShow)
        {
            InitializeComponent();
            foreach (LineTypeInfo oType in alTypes)
            {
                if (alBaseTypes.Contains(oType.BaseType) ||
                    (!bShow && oType.BaseType == enBaseLineType.MoveWithBall && alBaseTypes.Contains(enBaseLineType.Hit)))
                {
                    listBoxTypes.Items.Add(oType);
                }
            }
        }

        /// <summary>
        /// Screen point of the view's bottom-right corner; the popup is kept left of and above it.
        /// </summary>
        public Point ViewSize
        {
            set { oViewSize = value; }
        }

        public LineTypeInfo SelectedType
        {
            get { return listBoxTypes.SelectedItem as LineTypeInfo; }
        }

        /// <summary>
        /// Shows the popup modally at the screen point; true when a type was picked.
        /// </summary>
        public bool Show(Point oScreenPoint)
        {
            if (listBoxTypes.Items.Count == 0)
            {
                return false;
            }
            this.ClientSize = new Size(this.ClientSize.Width, listBoxTypes.ItemHeight * listBoxTypes.Items.Count + 4);
            int x = Math.Max(0, Math.Min(oScreenPoint.X, oViewSize.X - this.Width));
            int y = Math.Max(0, Math.Min(oScreenPoint.Y, oViewSize.Y - this.Height));
            this.Location = new Point(x, y);
            return ShowDialog() == DialogResult.OK && SelectedType != null;
        }

        private void listBoxTypes_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                LineTypeInfo oType = (LineTypeInfo)listBoxTypes.Items[e.Index];
                using (Image oIcon = RenderObjectsGDI.RenderLineIcon(Color.FromArgb(oType.LineColour), 16, 16))
                {
                    e.Graphics.DrawImage(oIcon, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - 16) / 2, 16, 16);
                }
                Rectangle textRect = new Rectangle(e.Bounds.Left + 22, e.Bounds.Top, e.Bounds.Width - 22, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, oType.Name, e.Font, textRect, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        private void listBoxTypes_MouseUp(object sender, MouseEventArgs e)
        {
            if (listBoxTypes.IndexFromPoint(e.Location) >= 0)
            {
                listBoxTypes.SelectedIndex = listBoxTypes.IndexFromPoint(e.Location);
                DialogResult = DialogResult.OK;
            }
        }

        private void listBoxTypes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && listBoxTypes.SelectedIndex >= 0)
            {
                DialogResult = DialogResult.OK;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void SelectLineMenu_Deactivate(object sender, EventArgs e)
        {
            if (DialogResult == DialogResult.None)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void InitializeComponent()
        {
            this.listBoxTypes = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBoxTypes
            // 
            this.listBoxTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxTypes.IntegralHeight = false;
            this.listBoxTypes.ItemHeight = 20;
            this.listBoxTypes.Name = "listBoxTypes";
            this.listBoxTypes.TabIndex = 0;
            this.listBoxTypes.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxTypes_DrawItem);
            this.listBoxTypes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxTypes_MouseUp);
            this.listBoxTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxTypes_KeyDown);
            // 
            // SelectLineMenu
            // 
            this.ClientSize = new System.Drawing.Size(180, 100);
            this.Controls.Add(this.listBoxTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectLineMenu";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new System.EventHandler(this.SelectLineMenu_Deactivate);
            this.ResumeLayout(false);
        }
    }
}
