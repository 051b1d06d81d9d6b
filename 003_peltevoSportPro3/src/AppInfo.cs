/*
 * Fills the inherited application settings for the ice hockey edition: embedded resource names,
 * web pages, an update name and key name, and version strings read from the entry assembly. It
 * then passes the sport name to UpdateLicenseParameters.
 */
using System;
using peltevo.SportPro3.Data;
using System.Reflection;

namespace peltevo.SportPro3
{
    class AppInfo: AppInfoBase
    {
        public AppInfo()
        {
            // Application public settings
            Version AppVersion = Assembly.GetEntryAssembly().GetName().Version;
            this.sDemoPassword = "IceHockeyPro_" + AppVersion.ToString(2);
            this.sSportData = "peltevo.SportPro3.Data.iHockey Pro.spdb";
            this.sIcon = "peltevo.SportPro3.spa.ico";
            this.sHelpFile = "http://www.drillsite.example/drills/ice-hockey/animator/tutorials.jsp";
            this.sUpdateFile = "IceHockeyProCC2";
            this.sKey = "IHocProCC2";
            this.sImage = "peltevo.SportPro3.Data.<type>-ip.png";
            this.sHelpFile = "http://www.drillsite.example/drills/ice-hockey/animator/tutorials.jsp";
            this.sBuyNow = "http://www.drillsite.example/drills/ice-hockey/animator/buyNow.jsp";
            // The full four-part version, unlike the two-part one above.
            this.sProductVersion = AppVersion.ToString();

            this.sRSSFeed = "http://www.drillsite.example/drills/ice-hockey/animator/feed.xml";
            this.sDownload = "http://www.drillsite.example/drills/ice-hockey/animator/downloadProduct.jsp";
            
            // Runs last, after every setting above is assigned.
            this.UpdateLicenseParameters("Ice Hockey");
        }
    }
}
