/*
 * Holds one product's application data and decides whether the program runs licensed, as a trial
 * or in evaluation. License keys are decrypted and activation keys are read and validated through
 * one shared AuthenticatedLicenseProvider. The XML parameters are re-applied before each check,
 * and a decoded license counts only when its product info matches sKey, or sKey plus "Trial" for
 * trial keys. Days of use come from isolated-storage monitors named from sDemoPassword and are
 * compared with NumberDays. sDemoPassword and the product name are set only by
 * UpdateLicenseParameters, so the checks depend on it having run. The class also opens embedded
 * resource streams and asks an update server for the newest version, with server addresses passed
 * through ServerURL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Security;
using System.Net;
using peltevo.SportPro3.Data;
using Infralution.Licensing;

[assembly: CLSCompliant(true)]
[assembly: AllowPartiallyTrustedCallers]

namespace peltevo.SportPro3.Data
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Infralution")]    
    public class AppInfoBase
    {
        /// <summary>
        /// Base evaluation length in days. NumberDays turns it into 14 * 3 + 2 = 44 when a valid
        /// trial key is stored.
        /// </summary>
        private const int iNumberDays = 14;
        /// <summary>
        /// Default upload address. Callers read it through SportplanServer, which can move it to
        /// another server via ServerURL.
        /// </summary>
        private const string sSportplanServer = "http://www.sportplan.net/drills/ChalkBoard/AnimatorUpload.do";
        /// <summary>
        /// Assigned only in UpdateLicenseParameters. It names the demo evaluation monitor, and with
        /// an ".activation" suffix the activation monitor.
        /// </summary>
        protected string sDemoPassword;        
        /// <summary>
        /// sProductVersion through sKey are read here but assigned nowhere in this class. sKey is
        /// the product info a decoded license must carry to count for this app.
        /// </summary>
        protected string sProductVersion;
        protected string sSportData;
        protected string sIcon;
        protected string sImage;
        protected string sRSSFeed;
        protected string sDownload;
        protected string sHelpFile;
        protected string sUpdateFile;
        protected string sBuyNow;
        protected string sKey;
        /// <summary>
        /// License parameter XML. It keeps a %NAME% placeholder until UpdateLicenseParameters puts
        /// in the product name.
        /// </summary>
        protected string _licenseParameters;
        private List<SportDoc> listDocuments;
        private FieldSnippet oFieldSnippet;
        private SportController oSportCtrl;
        private CategoryList listCatLib;
        /// <summary>
        /// One provider instance serves every decrypt, read, validate and authenticate call in this
        /// class.
        /// </summary>
        private AuthenticatedLicenseProvider oLicenseProvider = new AuthenticatedLicenseProvider();
        private string _LicenseKey;
        private string _LicenseKeyTrial;
        private string _AuthenticateKey;

        #region Constructor

        public AppInfoBase()
        {
            oSportCtrl = new SportController();
            // LicenseKey and AuthenticateKey start empty, while LicenseKeyTrial stays null until a
            // caller sets it.
            LicenseKey = "";
            // With an empty AuthenticateKey, CheckActivation() returns false without reading any
            // license.
            AuthenticateKey = "";
            // This XML is handed to AuthenticatedLicenseProvider.SetParameters before every key
            // check, so any change to it changes how all keys are decoded.
            _licenseParameters = @"<AuthenticatedLicenseParameters>
                                          <EncryptedLicenseParameters>
                                            <ProductName>%NAME%</ProductName>
                                            <RSAKeyValue>
                                              <Modulus>tAUH5Br/Yj4C/HkzTCAzwyWwWQW6+8ZKxGMMZ1wJTXNLrWQU2c6nI9auZmecMOdCjmbuWdQPBsFGutLuxSFZf2A1N1NjxKkqHCe/RNI4Nhoe+TcBOEYrADnaV/jNRjVQa2pxelnRbsxGsqgQl4rw2SzErKlqO0/UwPE4Gusv11s=</Modulus>
                                              <Exponent>AQAB</Exponent>
                                            </RSAKeyValue>
                                            <DesignSignature>sLzNWL7elIko3A9GrtluAKO7DkAWynhDLynxDz/xwZZ8iVewqc2mD8WKE7Y13BtLpcigWS0pbwEbWlGTUsGM0Wp8XPRZt5QFFs6RiyRDQ4jDBjiqwiQN2CIEbxQKmNTcXMmDxdS4N6/S4ee0RTTicNO0TKw1uIfGbRLs5BCV9SU=</DesignSignature>
                                            <RuntimeSignature>seVqfxFGW6O5/L2h7Pae58/HwKYSIkKO0FNnhIfHJVQBA7z8hFfn/PB2ug3fYxSSxtl3f0VIaNu1XGVrRaJur0ZDCtx0uBBbEYi9aETtVf6bRsqvv2gH/prNdssKtiBoHIB2RYszc9KNHdK7q7MxY8E+PIvZmFU0R1KEYjfS0vY=</RuntimeSignature>
                                            <KeyStrength>7</KeyStrength>
                                            <ShortSerialNo>False</ShortSerialNo>
                                          </EncryptedLicenseParameters>
                                          <AuthenticationServerURL>https://activate.vendor.example/AuthenticationService.asmx</AuthenticationServerURL>
                                         <AuthenticationPassword>AUTHENTICATION_PASSWORD</AuthenticationPassword>
                                          <ServerRSAKeyValue>
                                            <Modulus>tAUH5Br/Yj4C/HkzTCAzwyWwWQW6+8ZKxGMMZ1wJTXNLrWQU2c6nI9auZmecMOdCjmbuWdQPBsFGutLuxSFZf2A1N1NjxKkqHCe/RNI4Nhoe+TcBOEYrADnaV/jNRjVQa2pxelnRbsxGsqgQl4rw2SzErKlqO0/UwPE4Gusv11s=</Modulus>
                                            <Exponent>AQAB</Exponent>
                                          </ServerRSAKeyValue>
                                        </AuthenticatedLicenseParameters>"; 

            // Starts with an empty list, so callers can add documents without a null check.
            Documents = new List<SportDoc>();
        }

        #endregion Constructor

        #region Public Properties

        public int NumberDays
        {
            get                
            {
                // Decrypts LicenseKeyTrial again on every read. A key for sKey + "Trial" gives 44
                // days; any other key gives 14.
                if( IsLicenseKeyTrial() )
                    return iNumberDays * 3 + 2;
                else
                    return iNumberDays;
            }
        }

        public string SportplanServer 
        {
            get { return ServerURL(sSportplanServer); }
        }

        public List<SportDoc> Documents
        {
            get { return listDocuments; }
            set { listDocuments = value; }
        }

        public string LicenseKey
        {
            get { return _LicenseKey; }
            set { _LicenseKey = value; }
        }

        public string LicenseKeyTrial
        {
            get { return _LicenseKeyTrial; }
            set { _LicenseKeyTrial = value; }
        }

        public string AuthenticateKey
        {
            get { return _AuthenticateKey; }
            set { _AuthenticateKey = value; }
        }

        public string Icon 
        {
            get { return sIcon; }
        }

        public string Image 
        {
            get { return sImage; }
        }

        public string SplashImage 
        {
            // sImage is a pattern with a "<type>" placeholder, so "logo_<type>.png" gives
            // "logo_splash.png". A null sImage throws here.
            get { return sImage.Replace("<type>", "splash"); }
        }

        public string EvalImage 
        {
            get { return sImage.Replace("<type>", "eval"); }
        }

        public string HelpFile 
        {
            get { return sHelpFile; }
        }

        public string BuyNow
        {
            get { return sBuyNow; }
        }

        public string RssFeed
        {
            get { return ServerURL(sRSSFeed); }
        }

        public string Download
        {
            get { return sDownload; }
        }

        public string Parameters 
        { 
            get { return _licenseParameters; }
        } 

        public int MRUMax
        {
            // Fixed cap of 10 entries for the most-recently-used list.
            get { return 10; }
        }

        public string Key { get { return sKey; } }

        public AuthenticatedLicenseProvider LicenseProvider { get { return oLicenseProvider; } }
        public SportController SportCtrl { get { return oSportCtrl; } }
        public FieldSnippet FieldSnippet { get { return oFieldSnippet; } set { oFieldSnippet = value; } }
        public CategoryList CategoryLib { get { return listCatLib; } set { listCatLib = value; } }
        #endregion Public Properties

        #region Methods

        public bool IsEval()
        {
            // Evaluation mode means the stored LicenseKey does not decode to a license whose
            // ProductInfo equals sKey.
            return !CheckLicenseKey();
        }

        // Test 14 day trial
        public bool CheckEval()
        {
            bool boolResult = false;
            int iDays = GetDemoDays();

            // The test is strictly greater, so the last allowed day still passes. For example, day
            // 14 without a trial key returns true and day 15 returns false.
            if( iDays > NumberDays )
            {
                boolResult = false;
            }
            else
            {
                boolResult = true;
            }

            return boolResult;
        }

        public bool CheckActivationTime()
        {
            bool boolResult = false;
            int iDays = GetActivationDays();

            // Same rule as CheckEval, using the activation monitor. For example, 10 days in use
            // with no trial key returns true.
            if (iDays > NumberDays)
            {
                boolResult = false;
            }
            else
            {
                boolResult = true;
            }

            return boolResult;
        }

        public bool CheckLicenseKey()
        {
            return CheckLicenseKey(LicenseKey);
        }

        /// <summary>
        /// Test LicenseKey, it looks to see if the found key is this apps key
        /// </summary>
        /// <returns>true if key matches the apps key, othewise false</returns>
        public bool CheckLicenseKey(string sLicenseKey)
        {            
            // Re-applies this instance's parameters to the provider's static Parameters, which the
            // next line passes into DecryptAuthenticationKey.
            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);
            EncryptedLicense oLicense = oLicenseProvider.DecryptAuthenticationKey(AuthenticatedLicenseProvider.Parameters, sLicenseKey);

            if (oLicense != null)
            {
                // A key that decodes but carries a different ProductInfo is rejected like an
                // undecodable one.
                if (oLicense.ProductInfo != sKey)
                {
                    oLicense = null;
                }
                else
                {
                    // Side effect: a matching key is stored as LicenseKey, so later parameterless
                    // checks use it.
                    LicenseKey = sLicenseKey;
                }

            }

            return oLicense != null;
        }

        public int GetLicenseKeySerial()
        {
            return GetLicenseKeySerial(LicenseKey);
        }

        public int GetLicenseKeySerial(string sLicenseKey)
        {
            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);
            EncryptedLicense oLicense = oLicenseProvider.DecryptAuthenticationKey(AuthenticatedLicenseProvider.Parameters, sLicenseKey);

            if (oLicense != null)
            {
                if (oLicense.ProductInfo != sKey)
                {
                    // -1 marks both an undecodable key and a key for another product, and callers
                    // cannot tell these apart.
                    return -1;
                }

               return oLicense.SerialNo;
            }
         
            return -1;
        }

        public bool IsLicenseKeyTrial()
        {
            return IsLicenseKeyTrial(LicenseKeyTrial);
        }

        public bool IsLicenseKeyTrial(string sLicenseKey)
        {
            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);
            EncryptedLicense oLicense = oLicenseProvider.DecryptAuthenticationKey(AuthenticatedLicenseProvider.Parameters, sLicenseKey);

            if (oLicense != null)
            {
                // Trial keys carry the product key with "Trial" appended. With sKey "ABC", only
                // ProductInfo "ABCTrial" passes, so a full "ABC" key fails here.
                if (oLicense.ProductInfo != sKey + "Trial")
                {
                    oLicense = null;
                }
            }

            return oLicense != null;
        }

        public bool IsLicenseKeyPro()
        {
            return IsLicenseKeyPro(LicenseKey);
        }

        public bool IsLicenseKeyPro(string sLicenseKey)
        {
            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);
            EncryptedLicense oLicense = oLicenseProvider.DecryptAuthenticationKey(AuthenticatedLicenseProvider.Parameters, sLicenseKey);

            if (oLicense != null)
            {
                // Only serial number 0 counts as Pro. ProductInfo is not compared in this method.
                if (oLicense.SerialNo != 0)
                    oLicense = null;
            }

            return oLicense != null;
        }

        /// <summary>
        /// Test AuthenticateKey, it looks to see if the found key is OK
        /// </summary>
        /// <returns>true if key matches the apps key, othewise false</returns>
        public bool CheckActivation()
        {
            return CheckActivation(AuthenticateKey);
        }

        /// <summary>
        /// Test Activation, it looks to see if the found key is OK
        /// </summary>
        /// <returns>true if key matches the apps key, othewise false</returns>
        public bool CheckActivation(string sAuthenticateKey)
        {
            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);
            AuthenticatedLicense oLicense = null;

            // An empty key skips reading and gives false. Otherwise the license must validate and
            // match sKey.
            if (sAuthenticateKey != string.Empty)
            {                
                oLicense = oLicenseProvider.ReadLicenseFromString(sAuthenticateKey);
                // Any status other than Valid discards the license before the product check runs.
                if (oLicenseProvider.ValidateLicense(oLicense) != AuthenticatedLicenseStatus.Valid)
                {
                    oLicense = null;
                }
            }
            if (oLicense != null)
            {
                if(oLicense.ProductInfo != sKey)
                {
                    oLicense = null;
                }
            }
            return oLicense != null;
        }

        public AuthenticatedLicense Activation(string sLicenseKey)
        {
            AuthenticatedLicense oLicense = null;

            // A null key returns null without calling the provider. Otherwise the AuthenticateKey
            // result is kept only if its ProductInfo matches sKey.
            if (sLicenseKey != null)
            {
                oLicense = oLicenseProvider.AuthenticateKey(sLicenseKey);
            }
            if (oLicense != null)
            {
                if (oLicense.ProductInfo != sKey)
                {
                    oLicense = null;
                }
            }

            return oLicense;            
        }

        /// <summary>
        /// Test AuthenticateKey and LicenseKey, it looks to see if the found key is OK, secondary check to ensure that the uninstall/reinstall of the app still allows
        /// the user to use the demo
        /// </summary>
        /// <returns>true if key matches the apps key, othewise false</returns>
        public bool SecondaryLicenseCheck(string sLicenseKey, string sAuthenticateKey)
        {
            bool boolResult = false;

            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);

            // LicenseKey
            EncryptedLicense oLicense = oLicenseProvider.DecryptAuthenticationKey(AuthenticatedLicenseProvider.Parameters, sLicenseKey);

            // AuthenticateKey
            AuthenticatedLicense oActivicationLicense = null;

            // Here the guard tests for null, while CheckActivation tests for an empty string.
            if (sAuthenticateKey != null)
            {
                oActivicationLicense = oLicenseProvider.ReadLicenseFromString(sAuthenticateKey);
                if (oLicenseProvider.ValidateLicense(oActivicationLicense) != AuthenticatedLicenseStatus.Valid)
                {
                    oActivicationLicense = null;
                }
            }

            // There are two separate day counters: the demo monitor, and one keyed with the
            // ".activation" suffix that is used when a license key decodes but no valid activation
            // exists.
            EvaluationMonitor oMonitor = new IsolatedStorageEvaluationMonitor(sDemoPassword);

            EvaluationMonitor oMonitorActivation = new IsolatedStorageEvaluationMonitor(sDemoPassword + ".activation");

            // Outcomes: if the key decodes and the activation validates, the result is true. If
            // the key decodes without a valid activation, the result is true while the activation
            // monitor is valid and within NumberDays. If the key does not decode, the same test is
            // applied to the demo monitor.
            if (oLicense != null)
            {
                if (oLicense.ProductInfo != sKey)
                {
                    oLicense = null;
                    boolResult = false;
                }
                else
                {
                    boolResult =  true;
                }

                // For a decoded key, this branch sets the final result whatever the product match
                // above assigned.
                if (oActivicationLicense == null)
                {
                    boolResult = oMonitorActivation.DaysInUse <= NumberDays && !oMonitorActivation.Invalid;
                }
                else
                    boolResult = true;
            }
            else
            {                
                boolResult = oMonitor.DaysInUse <= NumberDays && !oMonitor.Invalid;
            }

            return boolResult;
        }

        public Stream GetSportDataStream()
        {
            // Looks up sSportData in the entry assembly, not this library.
            // GetManifestResourceStream returns null when the name is missing.
            return Assembly.GetEntryAssembly().GetManifestResourceStream(sSportData);
        }

        public Stream GetFieldStyleStream()
        {
            return Assembly.GetEntryAssembly().GetManifestResourceStream("peltevo.SportPro3.Data.FieldStyles.xml");
        }

        public Stream GetWaterMarkStream()
        {
            // This resource and the next two are read from this library's own assembly, so the
            // host program does not need to embed them.
            return Assembly.GetAssembly(typeof(AppInfoBase)).GetManifestResourceStream("peltevo.SportPro3.Data.Data.sportplanWatermark.svg");
        }

        public Stream GetCreatedWithMarkStream()
        {
            return Assembly.GetAssembly(typeof(AppInfoBase)).GetManifestResourceStream("peltevo.SportPro3.Data.Data.createdwith.svg");
        }

        public Stream GetSVGTemplate()
        {
            return Assembly.GetAssembly(typeof(AppInfoBase)).GetManifestResourceStream("peltevo.SportPro3.Data.Data.ExportTemplate.svg");
        }

        public string CheckForUpdates()
        {
            return CheckForUpdates(sUpdateFile);
        }

        public string CheckForUpdates(string sURL)
        {
            // The address is built from the sUpdateFile field with ".txt" appended.
            string sUpdaterFile = "http://updates.vendor.example/" + sUpdateFile + ".txt";
            string sSerialNo = "";

            // Only a licensed install sends its serial. In evaluation sSerialNo stays empty and no
            // query string is added.
            if (!IsEval())
            {
                sSerialNo = GetLicenseKeySerial().ToString();
            }

            if (sSerialNo != string.Empty)
            {
                // The serial is wrapped in fixed markers, encoded by EncodeSerial and sent as the
                // d query value.
                sUpdaterFile = sUpdaterFile + "?d=" + EncodeSerial("@#!" + sSerialNo + "!#@");
            }
                
           

            // ServerURL reads the ServerBase setting, so the ApplicationSettings document must
            // already be loaded or cleared, or that lookup fails.
            System.Net.WebRequest oRequest = System.Net.HttpWebRequest.Create(new System.Uri(ServerURL(sUpdaterFile)));
            
            WebResponse oResponse;

            Stream dataStream;
            StreamReader reader;
            Version newVersion, CurrentVersion;
            int iCompareValue;

            try
            {
                oResponse = oRequest.GetResponse();

                dataStream = oResponse.GetResponseStream();

                reader = new StreamReader(dataStream, System.Text.Encoding.ASCII);

                // Version Available
                newVersion = new Version(reader.ReadToEnd().Trim());

                // Version Installed
                CurrentVersion = new Version(sProductVersion);
                // Version compares field by field. Installed 3.1.2 against offered 3.2 finds minor
                // 1 < 2, gives a negative value and the new-version text. An equal or newer
                // installed version reports up to date.
                iCompareValue = CurrentVersion.CompareTo(newVersion);
   
                if (iCompareValue < 0)
                {
                    sUpdaterFile = "A new version of " + SportCtrl.Info.Name + " is available. Click Here";
                }
                else
                {
                    sUpdaterFile = SportCtrl.Info.Name + " is up to date.";
                }

                reader.Close();
                dataStream.Close();

                oResponse.Close();

            }
            // An answer that is no version number counts as no answer.
            catch (Exception w) when (w is WebException || w is FormatException || w is ArgumentException || w is OverflowException)
            {
                // Logs the message, then gives the same text for every caught failure, including a
                // malformed sProductVersion.
                Logging.WriteToLog(w.Message);
                sUpdaterFile = "Could not contact server.";
            }
            // Whenever it returns, the value is a status message for the user, because the address
            // built above is overwritten on both paths.
            return sUpdaterFile;
        }

        public bool CheckActivationViaFile(string sFilename)
        {
            AuthenticatedLicenseProvider.SetParameters(_licenseParameters);

            AuthenticatedLicense oLicense = null;

            // Same rules as CheckActivation, but the license is read from the file named by
            // sFilename. An empty name gives false.
            if (sFilename != string.Empty)
            {                
                oLicense = oLicenseProvider.ReadLicense(sFilename);
                if (oLicenseProvider.ValidateLicense(oLicense) != AuthenticatedLicenseStatus.Valid)
                {
                    oLicense = null;
                }
            }

            if (oLicense != null)
            {
                if (oLicense.ProductInfo != sKey)
                {
                    oLicense = null;
                }
            }

            return oLicense != null;            
        }

        public int GetDemoDays()
        {            
            EvaluationMonitor oMonitor = new IsolatedStorageEvaluationMonitor(sDemoPassword);

            // An invalid monitor reports 999 days instead of its count, far above 14 or 44, so
            // CheckEval returns false.
            if (oMonitor.Invalid)
            {
                return 999;
            }
            else
            {
                return oMonitor.DaysInUse;
            }
        }

        public int GetActivationDays()
        {
            EvaluationMonitor oMonitor = new IsolatedStorageEvaluationMonitor(sDemoPassword + ".activation");

            // An invalid activation monitor reports 60 days, beyond both 14 and 44, so
            // CheckActivationTime returns false.
            if (oMonitor.Invalid)
            {
                return 60;
            }
            else
            {
                return oMonitor.DaysInUse;
            }
        }

        public string GetAppName(enAppNameType iType)
        {
            string sResult = "";

            // Any other enAppNameType value leaves the result as an empty string.
            switch (iType)
            {
                case enAppNameType.Full:
                    sResult = SportCtrl.Info.Name;
                    break;
                case enAppNameType.Short:
                    sResult = SportCtrl.Info.ShortName;
                    break;
            }
            return sResult;

        }

        /// <summary>
        /// Looks the resource up in this assembly under the "peltevo.SportPro3.Data." prefix. A
        /// missing name gives a null stream, not an exception.
        /// </summary>
        public Stream GetResource(string sResource)
        {
            Stream oReturn = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro3.Data." + sResource);
            return oReturn;
        }

        /// <summary>
        /// Same prefix as GetResource, but it searches the entry assembly, so it finds resources
        /// embedded in the host program rather than in this library.
        /// </summary>
        public Stream GetResourceFromGetEntryAssembly(string sResource)
        {
            return Assembly.GetEntryAssembly().GetManifestResourceStream("peltevo.SportPro3.Data." + sResource);
        }
        #endregion Methods

        #region Protected Method


        protected void UpdateLicenseParameters(string sProductName)
        {
            // Fills in the product name and derives sDemoPassword. A second call finds no
            // placeholder left, so the first name stays. Key "ABC" with version "3.1.2" gives
            // "ABC_3.1". A version without a dot makes LastIndexOf return -1, and Substring then
            // throws ArgumentOutOfRangeException.
            _licenseParameters = _licenseParameters.Replace("%NAME%", sProductName);
            sDemoPassword = Key + "_" + sProductVersion.Substring(0, sProductVersion.LastIndexOf('.')); 
        }

        #endregion Protected Methods
        /// <summary>
        /// The address a server call goes to: sURL itself, or, when the setting ServerBase
        /// (scheme://host:port) is stored, sURL's path and query on that server.
        /// </summary>
        public static string ServerURL(string sURL)
        {
            string sBase = ApplicationSettings.GetValue("ServerBase", "");
            // A trailing slash on the base is dropped before sURL's path and query are appended,
            // so only the scheme, host and port of sURL change. When a base is set, sURL must be
            // an absolute URI or the Uri constructor throws.
            return sBase == string.Empty ? sURL : sBase.TrimEnd('/') + new Uri(sURL).PathAndQuery;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Text.UTF8Encoding.GetBytes(System.String)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="System.Convert.ToBase64String(System.Byte[])")]
        public static string EncodeSerial(string sSerial)
        {
            UTF8Encoding encoder = new UTF8Encoding();
            // Base64 of the UTF-8 bytes with trailing '=' padding removed. The 7-byte input
            // "@#!5!#@" encodes to 12 characters ending in "==", which are sent as 10.
            return Convert.ToBase64String(encoder.GetBytes(sSerial)).TrimEnd("=".ToCharArray());

        }

    }
}
