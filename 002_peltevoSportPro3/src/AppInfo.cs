/*
 * Fills the inherited AppInfoBase settings with the sport's resource names, web addresses and
 * license keys. It reads the version from the entry assembly, and calls UpdateLicenseParameters
 * only after every field is set.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3
{
    class AppInfo : AppInfoBase
    {
        public AppInfo()
        {
            Version version = Assembly.GetEntryAssembly().GetName().Version;
            sDemoPassword = "BasketballPro_" + version.ToString(2);
            sSportData = "peltevo.SportPro3.Data." + "Basketball Pro.spdb";
            sIcon= "peltevo.SportPro3.spa.ico";
            sHelpFile = "" + "http://www.drillcoach.example/drills/Basketball/animator/tutorials.jsp";
            sUpdateFile = "" + "BasketballProCC2";
            sKey = "" + "BaskeProCC2";
            sBuyNow = "" + "http://www.drillcoach.example/drills/Basketball/animator/buyNow.jsp";
            sImage = "" + "peltevo.SportPro3.Data.<type>-bp.png";
            // Unlike the password, the product version keeps every version component.
            sProductVersion = version.ToString();
            sRSSFeed = "" + "http://www.drillcoach.example/drills/Basketball/animator/feed.xml";
            sDownload = "" + "http://www.drillcoach.example/drills/Basketball/animator/downloadProduct.jsp";
            UpdateLicenseParameters("Basketball");
        }
    }
}
