/*
 * Holds the settings of one sport: names, file extensions, display colours, default line types,
 * images, skills and its list of FieldInfo fields. It saves and loads all of it as XML through
 * XmlSerializer. Fields are found by FieldId or SportId through index lookups that fall back to
 * position 0, and can be grouped by their Base string. ToFile writes ToXML's output, and FromFile
 * reads a file and passes the text to FromXML, turning a missing file or a parse failure into
 * null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace peltevo.SportPro3.Data
{
    public class SportInfo
    {
        /// <summary>
        /// Private members
        /// </summary>
        private string sName;
        private string sShortName;
        private string sFieldExtension;
        private string sPlanExtension;
        private List<FieldInfo> alFields;
        private ImageInfoList alImages;
        private enReceiveModeDefault iRecevieMode;
        private enBallPosition iBallPosition;
        private bool _hasAdvanceMode;
        private float _playerRotationSpeed;
        private string _defaultFieldStyle;

        private SkillInfoList listSkills;

        private int iBGColour1;
        private int iBGColour2;
        private int iTextColour;
        private int iSelectColour;
        private LineTypeList alDefaultLineTypes;
        private bool bCanShowStick;

        /// <summary>
        /// Getters/Setters
        /// </summary>
        public string DefaultFieldStyle
        {
            get { return _defaultFieldStyle; }
            set { _defaultFieldStyle = value; }
        }

        public float PlayerRotationSpeed
        {
            get { return _playerRotationSpeed; }
            set { _playerRotationSpeed = value; }
        }

        public bool HasAdvanceMode
        {
            get { return _hasAdvanceMode; }
            set { _hasAdvanceMode = value; }
        }

        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }

        public string ShortName
        {
            get { return sShortName; }
            set { sShortName = value; }
        }

        public string FieldExtension
        {
            get { return sFieldExtension; }
            set { sFieldExtension = value; }
        }

        public string PlanExtension
        {
            get { return sPlanExtension; }
            set { sPlanExtension = value; }
        }

        public List<FieldInfo> Fields
        {
            get { return alFields;}
            set { alFields = value; }
        }

        public ImageInfoList Images
        {
            get { return alImages;}
            set { alImages = value; }
        }

        public enReceiveModeDefault RecevieModeDefault
        {
            get { return iRecevieMode; }
            set { iRecevieMode = value; }
        }

        public enBallPosition BallPosition
        {
            get { return iBallPosition; }
            set { iBallPosition = value; }
        }

        public SkillInfoList Skills
        {
            // Only a getter is exposed. The list is created once in the constructor, and callers
            // add to it rather than replace it.
            get { return listSkills; }
        }

        public int BGColour1
        {
            get { return iBGColour1; }
            set { iBGColour1 = value; }
        }

        public int BGColour2
        {
            get { return iBGColour2; }
            set { iBGColour2 = value; }
        }

        public int TextColour
        {
            get { return iTextColour; }
            set { iTextColour = value; }
        }

        public int SelectColour
        {
            get { return iSelectColour; }
            set { iSelectColour = value; }
        }

        public LineTypeList DefaultLineTypes
        {
            get { return alDefaultLineTypes; }
            set { alDefaultLineTypes = value; }
        }

        public bool CanShowStick
        {
            get { return bCanShowStick; }
            set { bCanShowStick = value; }
        }

        #region Constructor
        public SportInfo()
        {
            // Every collection is created up front, so the getters do not return null on a fresh
            // instance. BallPosition defaults to Middle, while the other enums take their zero
            // value.
            alFields = new List<FieldInfo>();
            alImages = new ImageInfoList();
            listSkills = new SkillInfoList();
            alDefaultLineTypes = new LineTypeList();
            iBallPosition = enBallPosition.Middle;
        }
        #endregion

        /// <summary>
        /// Return the index of a given fieldid 
        /// </summary>
        /// <param name="iId"></param>
        /// <returns></returns>
        public int GetFieldIndex(int iId)
        {
            // Returns the position of the first field with a matching FieldId, or 0 when none
            // matches, so a miss cannot be told apart from a match in the first slot.
            int iPos = 0;
            bool bFound = false;

            while (!bFound && iPos < Fields.Count)
            {
                if (Fields[iPos].FieldId == iId)
                {
                    bFound = true;
                }
                else
                {
                    iPos++;
                }
            }

            if (!bFound) { return 0; }

            return iPos;
        }

        /// <summary>
        /// Return the index of a given SportId
        /// </summary>
        /// <param name="iId"></param>
        /// <returns></returns>
        public int GetFieldSportId(int iId)
        {
            // Same scan as GetFieldIndex but matching SportId, again returning 0 on a miss.
            int iPos = 0;
            bool bFound = false;

            while (!bFound && iPos < Fields.Count)
            {
                if (Fields[iPos].SportId == iId)
                {
                    bFound = true;
                }
                else
                {
                    iPos++;
                }
            }

            if (!bFound) { return 0; }

            return iPos;
        }

        /// <summary>
        /// Get Field By FieldId
        /// </summary>
        /// <param name="iId"></param>
        /// <returns></returns>
        public FieldInfo GetFieldByFieldId(int iId)
        {
            // A missing id returns the first field. With an empty Fields list, index 0 throws
            // ArgumentOutOfRangeException.
            return Fields[GetFieldIndex(iId)];
        }

        /// <summary>
        /// Gets Field By Sport ID
        /// </summary>
        /// <param name="iId"></param>
        /// <returns></returns>
        public FieldInfo GetFieldBySportId(int iId)
        {
            
			// Returns the first field with the given SportId, or the first field on a miss. Throws
			// ArgumentOutOfRangeException when Fields is empty.
			return Fields[GetFieldSportId(iId)];
        }

		/// <summary>
		/// Get fields by base
		/// </summary>
		/// <param name="_base"></param>
		/// <returns></returns>
		public List<FieldInfo> GetFieldsByBase(string _base)
		{
			// Matches Base exactly and case-sensitively, keeping the order of Fields. The returned
			// list is new but holds the same FieldInfo instances.
			List<FieldInfo> infos = new List<FieldInfo>();
			foreach(FieldInfo info in Fields)
			{
				if(info.Base == _base)
				{
					infos.Add(info);
				}
			}
			return infos;
		}

		/// <summary>
		/// Get Field bases
		/// </summary>
		/// <returns></returns>
		public List<string> GetFieldBaseList()
		{
			// Returns the distinct Base values in order of first appearance, skipping duplicates
			// through Contains. A null Base is collected like any other value.
			List<string> strs = new List<string>();
			foreach (FieldInfo info in Fields)
			{
				if(! strs.Contains(info.Base))
				{
					strs.Add(info.Base);
				}
			}
			return strs;
		}

        /// <summary>
        /// Save to file
        /// </summary>
        /// <param name="sFile"></param>
        public void ToFile(string sFile)
        {
            // Overwrites any existing file rather than appending.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(sFile, false);
            sw.Write(ToXML());
            sw.Close();
        }

        /// <summary>
        /// Toss to XML
        /// </summary>
        /// <returns></returns>
        public string ToXML()
        {
            // Init stuff
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            // Write to string
            XmlSerializer xs = new XmlSerializer(this.GetType());
            // XmlSerializer writes every public read/write property. Because a StringWriter
            // reports UTF-16, the XML declaration in the result names utf-16.
            xs.Serialize(sw, this);
            sw.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Toss to object
        /// </summary>
        /// <param name="sXML"></param>
        /// <returns></returns>
        public static SportInfo FromXML(string sXML)
        {
            // Read from string
            StringReader sr = new StringReader(sXML);
            // DTD processing is prohibited and no resolver is set, so input with a DTD is rejected
            // and no external entities are fetched. Deserialisation errors propagate to the
            // caller.
            XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            XmlSerializer xs = new XmlSerializer(typeof(SportInfo));
            SportInfo oInfo = (SportInfo)xs.Deserialize(xr);
            xr.Close();
            sr.Close();
            return oInfo;
        }

        /// <summary>
        /// Read XML
        /// </summary>
        /// <param name="sFile"></param>
        public static SportInfo FromFile(string sFile)
        {
            SportInfo fInfo = null;
            // Returns null when the file is absent or FromXML throws, logging only the exception
            // message. Errors while reading the file itself happen outside the try and propagate.
            if (File.Exists(sFile))
            {
                StreamReader sr = new StreamReader(sFile);
                string sData = sr.ReadToEnd();
                sr.Close();
                try
                {
                    fInfo = SportInfo.FromXML(sData);
                }
                catch (Exception ex)
                {
                    Logging.WriteToLog(ex.Message);
                    fInfo = null;
                }
            }

            return fInfo;
        }
    }
    
}
