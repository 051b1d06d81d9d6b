/*
 * Starts the application: MainCtrl's singleton Init gets a new AppInfo and the command-line
 * arguments, whose first element is the program name.
 */
using System;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;

namespace peltevo.SportPro3
{
    class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung
        /// </summary>
        [STAThread]
        static void Main()
        {
            MainCtrl.Instance.Init(new AppInfo(), Environment.GetCommandLineArgs());
        }
    }
}
