using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// A ListView that paints through a double buffer and does all its painting in WM_PAINT (no
    /// separate background erase), so it does not flicker while thumbnails are added from a
    /// worker.
    /// </summary>
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
