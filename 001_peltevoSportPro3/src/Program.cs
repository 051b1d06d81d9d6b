using System;
using peltevo.SportPro3.Windows;

namespace peltevo.SportPro3 {
	/// <summary>
	/// Main executable
	/// </summary>
	class Program {
		#region Main
		/// <summary>
		/// Application entry point
		/// </summary>
		[STAThread]
		static void Main() {
			// GetCommandLineArgs puts the executable path first, ahead of the user arguments. The
			// STAThread attribute is required for Windows Forms.
			MainCtrl.Instance.Init(new AppInfo(), Environment.GetCommandLineArgs());
		}
		#endregion
	}
}
