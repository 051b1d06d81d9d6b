using TD.SandDock;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// The start page document. It has no file; its view is a StartPageForm tab, which reads the
    /// main window and the sport controller through it.
    /// </summary>
    public class SportDocStart : SportDoc
    {
        private MainWindow oMainWindow;
        private StartPageForm oStartForm;

        public MainWindow MainWindow
        {
            get { return oMainWindow; }
        }

        public StartPageForm StartForm
        {
            get { return oStartForm; }
        }

        public SportDocStart(MainWindow oMain)
            : base()
        {
            oMainWindow = oMain;
            AppInfo = oMain.AppInfo;
            SportCtrl = oMain.SportCtrl;
        }

        /// <summary>
        /// Opens a new start page tab; also used to reopen it after its tab was closed.
        /// </summary>
        public override bool New()
        {
            base.New();
            oStartForm = new StartPageForm();
            oStartForm.Document = this;
            oStartForm.Manager = oMainWindow.DockingPanel;
            oStartForm.OpenDocked(ContainerDockLocation.Centre);
            return true;
        }

        /// <summary>
        /// Reloads the page each time its tab comes to the front, so that drills saved or opened
        /// meanwhile show in the library (Most Recently Used). Before the form's Load there is
        /// nothing to reload.
        /// </summary>
        public override void ActivateDocument()
        {
            IsActive = true;
            if (oStartForm.Created)
            {
                UpdateView();
            }
        }

        public override void DeactivateDocument(bool bClose)
        {
            IsActive = false;
        }

        /// <summary>
        /// Reloads the blank fields and the library shown on the page.
        /// </summary>
        public override void UpdateView()
        {
            oStartForm.UpdateWindow();
        }
    }
}
