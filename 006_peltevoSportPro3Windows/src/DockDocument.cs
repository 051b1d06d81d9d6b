/*
 * Tabbed document window holding a SportDoc; UpdateWindow is an empty virtual hook for derived
 * windows to refresh themselves.
 */
using TD.SandDock;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    public class DockDocument : UserTabbedDocument
    {
        private SportDoc oSportDoc;

        public SportDoc Document
        {
            get { return oSportDoc; }
            set { oSportDoc = value; }
        }
        public DockDocument()
            : base()
        {
        }
        public virtual void UpdateWindow()
        {
        }
    }
}
