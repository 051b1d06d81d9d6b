/*
 * Provides the Windows Forms controller as one shared instance built by the static constructor.
 * Init runs the base setup, sets the exception dialog and then runs the message loop on a new
 * MainWindow. The two-argument Load supplies a new ImageLoader to the three-argument overload.
 */
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
    public class MainCtrl : MainCtrlSD
    {
        // static instance
        private static readonly MainCtrl instance;

        private IToolboxCtrl oToolboxCtrl;

        public static MainCtrl Instance { get { return instance; } }

        public IToolboxCtrl ToolboxCtrl
        {
            get { return oToolboxCtrl; }
            set { oToolboxCtrl = value; }
        }

        static MainCtrl()
        {
            instance = new MainCtrl();
        }

        public MainCtrl() { }

        public override void Init(AppInfoBase oInfo, string[] args)
        {
            base.Init(oInfo, args);

            MainWindow.SetUnhandledExceptionDlg();

            Application.EnableVisualStyles();
            Application.DoEvents();
            // Application.Run blocks until the window closes, so Init returns only after the
            // application ends.
            Application.Run(new MainWindow());
        }

        public bool Load(string sExeDataPath, string sExeName)
        {
            return Load(sExeDataPath, sExeName, new ImageLoader());
        }

    }
}
