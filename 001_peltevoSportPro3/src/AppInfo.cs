/*
 * Fills the inherited AppInfoBase fields with the soccer edition's resource names, keys and web
 * addresses, then calls UpdateLicenseParameters with "Soccer", after every field is set.
 */
using System;
using System.Reflection;

namespace peltevo.SportPro3 {
	/// <summary>
	/// Application information
	/// </summary>
	class AppInfo : peltevo.SportPro3.Data.AppInfoBase {
		#region Constructor
		public AppInfo() {
			// set the constants
			Version version = Assembly.GetEntryAssembly().GetName().Version;
			sDemoPassword = "SoccerPro_" + version.ToString(2);
			sSportData = "peltevo.SportPro3.Data.Soccer Pro.spdb";
			sIcon = "peltevo.SportPro3.spa.ico";
			sHelpFile = "http://www.drillsite.example/drills/Soccer/animator/tutorials.jsp";
			sUpdateFile = "SoccerProCC2";
			sKey = "SoccProCC2";
			sBuyNow = "http://www.drillsite.example/drills/Soccer/animator/buyNow.jsp";
			sImage = "peltevo.SportPro3.Data.<type>-sp.png";
			sProductVersion = version.ToString();
			sRSSFeed = "http://www.drillsite.example/drills/Soccer/animator/feed.xml";
			sDownload = "http://www.drillsite.example/drills/Soccer/animator/downloadProduct.jsp";

			// set the license parameters
			UpdateLicenseParameters("Soccer");
		}
		#endregion
	}
}
