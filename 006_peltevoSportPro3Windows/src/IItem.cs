using System.Drawing;

namespace peltevo.SportPro3.Windows {
    /// <summary>
    /// An entry of the toolbox: a collapsible Tab or a ToolboxItem leaf. IITemList lays out,
    /// paints and hit-tests its entries through this interface.
    /// </summary>
    public interface IItem {
        string Text { get; set; }
        object Tag { get; set; }
        Image Image { get; set; }
        bool ShowTitle { get; set; }
        bool Selected { get; set; }
        bool Highlighted { get; set; }
        bool Enabled { get; set; }
        bool Visiable { get; set; }
        bool IsCollapsible { get; }
        bool Collapsed { get; set; }
        bool Opened { get; set; }
        Point Location { get; set; }
        Size Size { get; set; }
        Tab ParentTab { get; set; }

        void OnPaint(Graphics g, int yOffset);
        bool HitTest(Point point);
        void SetSize(int width);
    }
}
