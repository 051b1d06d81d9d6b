using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// A ListView that paints through a double buffer and skips the background erase, so it does
    /// not flicker while thumbnails are added from a worker.
    /// </summary>
    public class ListViewNF : ListView
    {
        private const int WM_ERASEBKGND = 0x14;

        public ListViewNF()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnNotifyMessage(Message m)
        {
            // The background erase is left to the double buffered paint.
            if (m.Msg != WM_ERASEBKGND)
            {
                base.OnNotifyMessage(m);
            }
        }
    }
}
