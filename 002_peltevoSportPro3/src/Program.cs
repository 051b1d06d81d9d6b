/*
 * Starts the application by passing a new AppInfo and the command-line arguments to
 * MainCtrl.Instance.Init.
 */
using System;
using System.Windows.Forms;
using peltevo.SportPro3.Windows;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3
{
    class Program
    {
        [STAThread]
        static void Main()
        {
            MainCtrl.Instance.Init(new AppInfo(), Environment.GetCommandLineArgs());
        }
    }
}
