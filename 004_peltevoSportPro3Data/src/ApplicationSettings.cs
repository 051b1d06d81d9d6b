using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Globalization;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// ApplicationSettings is a helper class for handling application settings. The preferences are stored
    /// in a xml structure. The class contains methods for setting, getting and removing settings. The class is
    /// used on every level of the framework and the methods are therefore static. This is easiest way to access the
    /// settings.
    /// </summary>
    public class ApplicationSettings
    {
        #region Static settings
        /// <summary>
        /// Numbering info for exporting floating point data
        /// </summary>
        private static NumberFormatInfo oNumInfo = CultureInfo.InvariantCulture.NumberFormat;

        /// <summary>
        /// Numbering info for exporting floating point data
        /// </summary>
        public static NumberFormatInfo NumInfo { get { return oNumInfo; } }
        #endregion

        #region Constants
        /// <summary>
        /// The root element in the xml document
        /// </summary>
        private const string RootElement = "ApplicationSettings";
        /// <summary>
        /// The setting element in the xml document
        /// </summary>
        private const string SettingElement = "Setting";
        /// <summary>
        /// The path seperator
        /// </summary>
        private const string PathSeperator = "/";
        #endregion
        #region Static variables
        /// <summary>
        /// The document to the application settings
        /// </summary>
        private static XmlDocument Document;
        #endregion
        #region Static methods
        #region Set methods
        /// <summary>
        /// Updates the serttings variable. If the setting doesn't exist
        /// it creates a new setting. Do not use the setting element.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="Value">The value of the setting</param>
        public static void SetValue(string Name, string Value)
        {

            // Find all Setting elements
            XmlNodeList oSettingNodes = Document.SelectNodes(PathSeperator + RootElement + PathSeperator + SettingElement);

            // Search for the Setting node with the correct name
            bool bDone = false;
            // Stops at the first element whose name matches, so if names are duplicated only the
            // earliest one is updated. Every Setting element needs a Name attribute, or the lookup
            // throws.
            for (int i = 0; !bDone && i < oSettingNodes.Count; i++)
            {
                XmlNode oSettingNode = oSettingNodes[i];
                // Names are compared ordinally and case-sensitively.
                if (oSettingNode.Attributes["Name"].Value.Equals(Name))
                {
                    oSettingNode.Attributes["Value"].Value = Value;
                    bDone = true;
                }
            }
            // If the name wasn't found, create a new setting and insert it into document
            if (!bDone)
            {
                // Document must already be loaded by OpenDocument or ClearSettings. A null
                // Document makes every method here throw.
                XmlNode oRootNode = Document.SelectSingleNode(PathSeperator + RootElement);
                XmlNode oNode = Document.CreateElement(SettingElement);
                oNode.Attributes.Append(Document.CreateAttribute("Name"));
                oNode.Attributes.Append(Document.CreateAttribute("Value"));
                oNode.Attributes["Name"].Value = Name;
                oNode.Attributes["Value"].Value = Value;
                oRootNode.AppendChild(oNode);
            }
        }
        /// <summary>
        /// Updates the serttings variable. If the setting doesn't exist
        /// it creates a new setting. Do not use the setting element.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="Value">The int value of the setting</param>
        public static void SetValue(string Name, int Value)
        {
            // Numbers are written with the invariant culture so that GetValue can parse them on
            // any machine locale.
            ApplicationSettings.SetValue(Name, Value.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Updates the serttings variable. If the setting doesn't exist
        /// it creates a new setting. Do not use the setting element.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="Value">The bool value of the setting</param>
        public static void SetValue(string Name, bool Value)
        {
            ApplicationSettings.SetValue(Name, Value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetValue(string Name, float Value)
        {
            ApplicationSettings.SetValue(Name, Value.ToString(CultureInfo.InvariantCulture));
        }
        #endregion
        #region Remove method
        /// <summary>
        /// Removes a setting from the settings defined by he name. This method
        /// is used to remove obsolete settings.
        /// </summary>
        /// <param name="Name">The name of the setting that should be removed</param>
        /// <returns>true if the setting was found and removed, otherwise false</returns>
        public static bool RemoveValue(string Name)
        {
            // Find all Setting elements
            XmlNodeList oSettingNodes = Document.SelectNodes(PathSeperator + RootElement + PathSeperator + SettingElement);

            // Search for the Setting node with the correct name
            foreach (XmlNode oSettingNode in oSettingNodes)
            {
                // Only the first matching element is removed. Returning right after the removal
                // keeps the loop from running over a list it has just changed.
                if (oSettingNode.Attributes["Name"].Value.Equals(Name))
                {
                    oSettingNode.ParentNode.RemoveChild(oSettingNode);
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region Get methods
        /// <summary>
        /// Returns the correct setting. If it is not possible to find the setting
        /// the method will return null.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <returns>Returns the correct setting of the type of application settings. If it is not 
        /// possible to find the setting the method will return null</returns>
        public static string GetValue(string Name)
        {
            // Find all Setting elements
            XmlNodeList oSettingNodes = Document.SelectNodes(PathSeperator + RootElement + PathSeperator + SettingElement);

            // Search for the Setting node with correct name and return the value
            foreach (XmlNode oSettingNode in oSettingNodes)
            {
                if (oSettingNode.Attributes["Name"].Value.Equals(Name))
                {
                    return oSettingNode.Attributes["Value"].Value;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the correct setting. If it is not possible to find the setting
        /// the method will return a default value.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="sDefault">The default value</param>
        /// <returns>Returns the correct setting of the type of application settings. If it is not 
        /// possible to find the setting the method will return a default value</returns>
        public static string GetValue(string Name, string sDefault)
        {
            // Find all Setting elements
            XmlNodeList oSettingNodes = Document.SelectNodes(PathSeperator + RootElement + PathSeperator +
                SettingElement);
            // Search for the Setting node with correct name and return the value
            foreach (XmlNode oSettingNode in oSettingNodes)
            {
                if (oSettingNode.Attributes["Name"].Value.Equals(Name))
                {
                    // An empty stored value counts as missing and gives the default, whereas the
                    // one-argument overload returns the empty string.
                    return (oSettingNode.Attributes["Value"].Value != string.Empty) ? oSettingNode.Attributes["Value"].Value : sDefault;
                }
            }
            return sDefault;
        }
        /// <summary>
        /// Returns the correct setting. If it is not possible to find the setting
        /// the method will return a default value.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="iDefault">The default value</param>
        /// <returns>Returns the correct setting of the type of application settings. If it is not 
        /// possible to find the setting the method will return a default value</returns>
        public static int GetValue(string Name, int iDefault)
        {
            // A stored value that is not a valid integer throws FormatException rather than
            // falling back to the default.
            return int.Parse(ApplicationSettings.GetValue(Name, iDefault.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Returns the correct setting. If it is not possible to find the setting
        /// the method will return a default value.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="fDefault">The default value</param>
        /// <returns>Returns the correct setting of the type of application settings. If it is not 
        /// possible to find the setting the method will return a default value</returns>
        public static float GetValue(string Name, float fDefault)
        {
            return float.Parse(ApplicationSettings.GetValue(Name, fDefault.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Returns the correct setting. If it is not possible to find the setting
        /// the method will return a default value.
        /// </summary>
        /// <param name="Name">The name of the setting</param>
        /// <param name="bDefault">The default value</param>
        /// <returns>Returns the correct setting of the type of application settings. If it is not 
        /// possible to find the setting the method will return a default value</returns>
        public static bool GetValue(string Name, bool bDefault)
        {
            // bool.ToString gives "True" or "False", and bool.Parse accepts either case. Any other
            // stored text throws.
            return bool.Parse(ApplicationSettings.GetValue(Name, bDefault.ToString()));
        }
        #endregion
        #region Clear methods
        /// <summary>
        /// Clear the correct type of settings. Removes all settings and create a
        /// new settings document.
        /// </summary>
        public static void ClearSettings()
        {
                // Replaces the whole document. The file on disk is unchanged until
                // SaveConfiguration runs.
                Document = CreateDocument();
        }
        #endregion
        #region Get specific settings methods
        /// <summary>
        /// Returns the settings variables for the correct type of settings. Should be used at startup
        /// to initialize the internal settings variable.
        /// </summary>
        /// <returns>Returns the settings variable for the correct type of settings.</returns>
        public static Hashtable GetSettings()
        {
            // Find all Setting elements
            XmlNodeList oSettingNodes = Document.SelectNodes(PathSeperator + RootElement + PathSeperator + SettingElement);

            // Add the names and values to the parameter
            Hashtable oSettings = new Hashtable(oSettingNodes.Count);
            foreach (XmlNode oSettingNode in oSettingNodes)
            {
                // Hashtable.Add throws on a duplicate key, so two Setting elements with the same
                // name make this method fail.
                oSettings.Add(oSettingNode.Attributes["Name"].Value, oSettingNode.Attributes["Value"].Value);
            }
            return oSettings;
        }
        #endregion
        #region Open and save settings file methods
        /// <summary>
        /// Opens and reads a settings file for the correct type of settings
        /// </summary>
        /// <param name="filename">The filename of the settings file</param>
        public static void OpenDocument(string filename)
        {
            // Check if file exists
            string oSettingsFilename = filename;
            FileStream aSettingsFile = null;
            // A missing file is not an error. The settings start empty and the file is created on
            // the first save.
            if (File.Exists(oSettingsFilename))
            {
                // Load settings xml document
                aSettingsFile = new FileStream(oSettingsFilename, FileMode.Open, FileAccess.Read);
                Document = new XmlDocument();
                XmlTextReader reader = new XmlTextReader(aSettingsFile);
                // With no resolver, DTDs and external entities in the settings file are not
                // fetched.
                reader.XmlResolver = null;
                try
                {
                    Document.Load(reader);
                }
                catch (Exception e)
                {
                    // Could not load document. Create empty document
                    Logging.ProcessExpetion(e);
                    // Any load failure discards the file's contents, and the next save overwrites
                    // it with the remaining settings.
                    Document = CreateDocument();
                }
                // Close files
                reader.Close();
                aSettingsFile.Close();
            }
            else
            {
                Document = CreateDocument();
            }
        }
        /// <summary>
        /// Saves the settings for the correct type of settings
        /// </summary>
        public static void SaveConfiguration(string sPath)
        {
            SaveDocument(Document, sPath);
        }
        #endregion
        #endregion
        #region Static methods with default parameteres
        /// <summary>
        /// Creates an empty xml document for settings
        /// </summary>
        /// <returns>Returns an empty xml document for settings</returns>
        private static XmlDocument CreateDocument()
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.CreateXmlDeclaration("1.0", null, "yes");
            XmlElement oRootElement = oDoc.CreateElement(RootElement);
            oDoc.AppendChild(oRootElement);
            return oDoc;
        }
        /// <summary>
        /// Saves the xml settings document on file for use next time the application
        /// is opened.
        /// </summary>
        /// <param name="document">The xml document containing the settings</param>
        /// <param name="filename">The filename where to save the xml document</param>
        private static void SaveDocument(XmlDocument document, string filename)
        {
            // OpenOrCreate keeps the existing bytes, so the length is cut to zero first. Otherwise
            // a shorter document would leave old bytes at the end of the file.
            FileStream oFile = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write);
            oFile.SetLength(0);
            // The file is written in UTF-16, and XmlDocument.Load detects that encoding when
            // OpenDocument reads it back.
            XmlTextWriter oWriter = new XmlTextWriter(oFile, new UnicodeEncoding());
            document.Save(oWriter);
            oWriter.Close();
            oFile.Close();
        }
        #endregion
    }
}
