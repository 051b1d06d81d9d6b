/*
 * Converts a sport definition between XML and an in-memory SportInfo object graph, using ADO.NET
 * DataSets shaped by an XSD schema embedded in this assembly. The Open methods read XML from a
 * file, an embedded resource or a stream into a new DataSet in oDataSet and then call LoadData,
 * which builds a fresh SportInfo from the SPORT, LineType, FIELD, OBJECT, ImageList, SkillInfo and
 * SkillFrame tables. Save goes the other way: UpdateData fills a schema-shaped DataSet that is
 * then written to a file. Image rows from both sport and toolbox files pass through LoadImageInfo
 * and SaveImageInfo, and LoadImageInfo may hand each record to a pluggable image loader. A second
 * embedded schema drives loading and saving custom toolbox image lists. Several operations catch
 * exceptions, log them through Logging.ProcessExpetion and report failure as a false result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Resources;
using System.Reflection;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Info stays null until New or a load has run, so NewField, CreateBlankField and Save all need
    /// one of those called first.
    /// </summary>
    public class SportController
    {
        /// <summary>
        /// Exposed through UserImageId and also passed to the custom toolbox list's constructor.
        /// </summary>
        private const int iUserImageId = 10000;
        private const int iOfficalImageId = 1000;

        /// <summary>
        /// Scratch DataSet for the current load or save. Each Open variant and Save assigns a new
        /// one before LoadData or UpdateData reads it, and Open, OpenFormStream and Save dispose it
        /// afterwards.
        /// </summary>
        private DataSet oDataSet;
        /// <summary>
        /// Replaced by New and at the start of every LoadData call, so a failed load still leaves a
        /// new, partly filled SportInfo here rather than the previous sport.
        /// </summary>
        private SportInfo oSportInfo;
        /// <summary>
        /// Created once in the constructor and written out by SaveCustomToolbox; the
        /// LoadCustomToolbox methods return separate lists and do not fill this one.
        /// </summary>
        private ImageInfoList alCustomToolbox;
        /// <summary>
        /// Optional. When it is null, LoadImageInfo returns bare image records without loading any
        /// image.
        /// </summary>
        private ImageLoaderBase oImageLoader;
        /// <summary>
        /// Base path that LoadData passes to the image loader for every image listed in a sport
        /// file, so set it before opening.
        /// </summary>
        private string sExeDataPath;
        private string sUserDataPath;
        /// <summary>
        /// Source of the Default style set that LoadData gives each field; it can be replaced
        /// through the StyleManager property before opening.
        /// </summary>
        private StyleManager oStyleManager;

        public SportInfo Info
        {
            get { return oSportInfo; }
        }

        public ImageInfoList CustomToolbox
        {
            get { return alCustomToolbox; }
        }

        public int UserImageId
        {
            get { return iUserImageId; }
        }

        public int OfficalImageId
        {
            get { return iOfficalImageId; }
        }

        public string ExeDataPath
        {
            get { return sExeDataPath; }
            set { sExeDataPath = value; }
        }

        public string UserDataPath
        {
            get { return sUserDataPath; }
            set { sUserDataPath = value; }
        }

        /// <summary>
        /// Set this before opening a sport or toolbox if images should be loaded. Leaving it null
        /// keeps only the record data.
        /// </summary>
        public ImageLoaderBase ImageLoader
        {
            get { return oImageLoader; }
            set { oImageLoader = value; }
        }

        public StyleManager StyleManager
        {
            get { return oStyleManager; }
            set { oStyleManager = value; }
        }

        //**********************************************************
        //* Structors
        //**********************************************************

        public SportController()
        {
            alCustomToolbox = new ImageInfoList(iUserImageId);
            // Set before any load so that LoadData can look up the Default styles on its first
            // run.
            this.StyleManager = new StyleManager();
        }

        //**********************************************************
        //* Loading and Saving
        //**********************************************************

        public bool New(string sName)
        {
            bool bLoaded = true;

            try
            {
                // Starts a sport that has only a name. oDataSet is not touched, and no default
                // line types, fields, images or skills are created.
                oSportInfo = new SportInfo();
                oSportInfo.Name = sName;
            }
            catch (Exception objException)
            {
                bLoaded = false;
                Logging.ProcessExpetion(objException);
            }

            return bLoaded;
        }

        public bool Open(string sFilename)
        {
            bool bLoaded = true;

            System.IO.Stream xsdStream;
            // Unlike the other loaders, this method has no try block, so XML or IO exceptions from
            // ReadXml reach the caller instead of producing false.
            xsdStream = System.Reflection.Assembly.GetExecutingAssembly().
                                     GetManifestResourceStream("peltevo.SportPro3.Data.XML.SportInfo.xsd");

            if (xsdStream != null)
            {
                oDataSet = new DataSet();
                oDataSet.ReadXmlSchema(xsdStream);
                // Constraints are switched off before reading, so rows that break schema keys or
                // relations, such as duplicates or child rows without a parent, still load instead
                // of making ReadXml throw.
                oDataSet.EnforceConstraints = false;
                oDataSet.ReadXml(sFilename);
                // LoadData reads oDataSet, so it must run after ReadXml and before Dispose.
                bLoaded = LoadData();
                // The DataSet is no longer needed once LoadData has copied everything into
                // oSportInfo.
                oDataSet.Dispose();
            }

            return bLoaded;
        }

        /// <summary>
        /// sAssembly is the name of a manifest resource inside this assembly that holds sport XML.
        /// It is not the name of an assembly.
        /// </summary>
        public bool OpenFormAssembly(string sAssembly)
        {
            bool bLoaded = true;

            try
            {
                System.IO.Stream xmlStream;

                xmlStream = System.Reflection.Assembly.GetExecutingAssembly().
                                              GetManifestResourceStream(sAssembly);

                // The schema types the numeric columns that LoadData casts directly, such as
                // PixelScale, as the other Open methods read it.
                oDataSet = new DataSet();
                oDataSet.ReadXmlSchema(System.Reflection.Assembly.GetExecutingAssembly().
                                         GetManifestResourceStream("peltevo.SportPro3.Data.XML.SportInfo.xsd"));
                oDataSet.EnforceConstraints = false;
                oDataSet.ReadXml(xmlStream);
                bLoaded = LoadData();
            }
            catch (Exception objException) {

                bLoaded = false;
                Logging.ProcessExpetion(objException);
            }

            return bLoaded;
        }

        /// <summary>
        /// Reads sport XML from a stream supplied by the caller, with the same schema and
        /// constraint settings as Open. Everything is inside a try block, so a read or parse
        /// failure is logged and returns false.
        /// </summary>
        public bool OpenFormStream(System.IO.Stream oStream)
        {
            bool bLoaded = true;

            try
            {
                oDataSet = new DataSet();
                System.IO.Stream streamSchema = System.Reflection.Assembly.GetExecutingAssembly().
                                         GetManifestResourceStream("peltevo.SportPro3.Data.XML.SportInfo.xsd");

                if (streamSchema != null)
                {
                    oDataSet.ReadXmlSchema(streamSchema);
                    oDataSet.EnforceConstraints = false;
                    oDataSet.ReadXml(oStream);
                    bLoaded = LoadData();
                    oDataSet.Dispose();
                }
            }
            catch (Exception objException)
            {
                bLoaded = false;
                Logging.ProcessExpetion(objException);
            }

            return bLoaded;
        }

        /// <summary>
        /// Returns false when the schema is missing, filling the rows fails or writing fails.
        /// Failures are logged.
        /// </summary>
        public bool Save(string sFilename)
        {
            bool bSaved = true;

            try
            {
                // A new, empty DataSet shaped only by the schema, so the written file holds
                // exactly the rows that UpdateData adds.
                oDataSet = new DataSet();
                System.IO.Stream xsdStream;
                xsdStream = System.Reflection.Assembly.GetExecutingAssembly().
                                         GetManifestResourceStream("peltevo.SportPro3.Data.XML.SportInfo.xsd");
                if (xsdStream != null)
                {
                    oDataSet.ReadXmlSchema(xsdStream);
                    // Constraints stay enabled here, unlike the Open methods. A row that breaks a
                    // schema key or relation makes Rows.Add throw inside UpdateData, which then
                    // returns false.
                    bSaved = UpdateData();
                    // Writing is skipped when UpdateData failed, so an existing file at sFilename
                    // is left as it was.
                    if (bSaved)
                    {
                        oDataSet.WriteXml(sFilename);
                    }
                    oDataSet.Dispose();
                }
                else
                {
                    bSaved = false;
                }
            }
            catch (Exception objException)
            {
                bSaved = false;
                Logging.ProcessExpetion(objException);
            }

            return bSaved;
        }

        //**********************************************************
        //* Private methods
        //**********************************************************

        private bool LoadData()
        {
            bool bLoaded = true;

            // Replaced before any reading, so the previous sport is gone even if this load fails.
            oSportInfo = new SportInfo();
            // Only the first SPORT row is used. This lookup sits before the try block, so a
            // missing SPORT table or an empty one throws out of LoadData instead of being logged.
            DataRow drSport = oDataSet.Tables["SPORT"].Rows[0];

            try
            {
                //******************************************************
                // Sport Data
                //******************************************************

                oSportInfo.Name = drSport["NAME"].ToString();
                oSportInfo.FieldExtension = drSport["FIELD_EXTENSION"].ToString();
                oSportInfo.PlanExtension = drSport["PLAN_EXTENSION"].ToString();
                // Integer columns are read as text and parsed. The enum cast accepts any integer,
                // so a code that matches no enReceiveModeDefault member is stored as it is.
                oSportInfo.RecevieModeDefault = (enReceiveModeDefault)int.Parse(drSport["RECEIVE_MODE"].ToString());
                oSportInfo.ShortName = drSport["SHORT_NAME"].ToString();
                oSportInfo.BGColour1 = int.Parse(drSport["BG_COLOUR1"].ToString());
                oSportInfo.BGColour2 = int.Parse(drSport["BG_COLOUR2"].ToString());
                oSportInfo.TextColour = int.Parse(drSport["TEXT_COLOUR"].ToString());
                oSportInfo.SelectColour = int.Parse(drSport["SELECT_COLOUR"].ToString());
                oSportInfo.BallPosition = (enBallPosition)int.Parse(drSport["BallPosition"].ToString());

                // Optional columns are checked for DBNull so that files written before the column
                // existed still load. Each one gets a fixed fallback value.
                if (drSport["CanShowStick"] != System.DBNull.Value)
                {
                    oSportInfo.CanShowStick = bool.Parse(drSport["CanShowStick"].ToString());
                }
                else
                {
                    //backwards compatiblity
                    oSportInfo.CanShowStick = false;
                }

                if (drSport["HasAdvanceMode"] != System.DBNull.Value)
                {
                    oSportInfo.HasAdvanceMode = bool.Parse(drSport["HasAdvanceMode"].ToString());
                }
                else
                {
                    //backwards compatiblity
                    oSportInfo.HasAdvanceMode = false;
                }

                if (drSport["PlayerRotationSpeed"] != System.DBNull.Value)
                {
                    // Parsed with the current culture, unlike the skill frame numbers further
                    // down, which use ApplicationSettings.NumInfo.
                    oSportInfo.PlayerRotationSpeed = float.Parse(drSport["PlayerRotationSpeed"].ToString());
                }
                else
                {
                    //backwards compatiblity
                    oSportInfo.PlayerRotationSpeed = 3.0f;
                }

                if (drSport["FieldStyle"] != System.DBNull.Value)
                {
                    oSportInfo.DefaultFieldStyle = drSport["FieldStyle"].ToString();
                }
                else
                {
                    //backwards compatiblity
                    oSportInfo.DefaultFieldStyle = "Fenbetro";
                }


                //******************************************************
                // Line Types - default
                //******************************************************

                foreach (DataRow drLineType in oDataSet.Tables["LineType"].Select("FIELD_ID = 0"))
                {
                    // Rows with FIELD_ID 0 are the sport-wide default line types. They are loaded
                    // before the fields because each field copies this list.
                    LineTypeInfo oLineType = LoadLineTypes(drLineType);
                    oSportInfo.DefaultLineTypes.Add(oLineType);
                }

                //******************************************************
                // Fields
                //******************************************************

                foreach (DataRow drField in oDataSet.Tables["FIELD"].Rows)
                {
                    // Each FIELD row becomes one FieldInfo. SPORT_ID, FIELD_BASE and FenbetroId
                    // are optional and keep FieldInfo's own defaults when they are null.
                    FieldInfo objField = new FieldInfo();
                    // FIELD_ID is required and is the key that the child OBJECT and LineType rows
                    // refer to.
                    objField.FieldId = int.Parse(drField["FIELD_ID"].ToString());
                    if (drField["SPORT_ID"] != System.DBNull.Value)
                    {
                        objField.SportId = int.Parse(drField["SPORT_ID"].ToString());
                    }

                    if (drField["FIELD_BASE"] != System.DBNull.Value)
                    {
                        objField.Base = drField["FIELD_BASE"].ToString();
                    }

                    if (drField["FenbetroId"] != System.DBNull.Value)
                    {
                        objField.SportplanId = drField["FenbetroId"].ToString();
                    }

                    objField.Name = drField["NAME"].ToString();
                    // This column is required: DBNull becomes an empty string, bool.Parse rejects
                    // it, and the whole load fails from this field on.
                    objField.CanExtendHitLine = bool.Parse(drField["CanExtendHitLine"].ToString());
                    // Unboxing needs the column to hold a float exactly. A double or string value
                    // throws InvalidCastException.
                    objField.PixelScale = (float)drField["PixelScale"];
                    objField.PassFromLeft = drField["PassFromLeft"].ToString();
                    objField.PassFromMiddle = drField["PassFromMiddle"].ToString();
                    objField.PassFromRight = drField["PassFromRight"].ToString();
                    objField.ReceiveLeft = drField["ReceiveLeft"].ToString();
                    objField.ReceiveMiddle = drField["ReceiveMiddle"].ToString();
                    objField.ReceiveRight = drField["ReceiveRight"].ToString();

                    //setup the default styles
                    if (this.StyleManager.ContainsKey("Default"))
                    {
                        // Each field gets the StyleManager's Default entry. If there is no Default
                        // entry, the field keeps its own Styles value.
                        objField.Styles = this.StyleManager["Default"];
                    }

                    // -1 is used when no ReplacedId is stored, and only fields with -1 get their
                    // objects and line types loaded below.
                    if (drField["ReplacedId"] != null && drField["ReplacedId"] != System.DBNull.Value)
                    {
                        objField.ReplacedId = int.Parse(drField["ReplacedId"].ToString());
                    }
                    else
                    {
                        objField.ReplacedId = -1;
                    }

                    //if this field has a ReplaceId, then the other details for the objects and lines do not get loaded yet
                    //This is becuase the CommonDefaultInfo.LoadField, will do this for us later on
                    if (objField.ReplacedId == -1)
                    {
                        // Child OBJECT rows are found through DataTable.Select with a filter built
                        // from the id. For example, field 3 selects with the filter FIELD_ID = 3.
                        foreach (DataRow drObject in oDataSet.Tables["OBJECT"].Select("FIELD_ID = " + objField.FieldId.ToString()))
                        {
                            ObjectInfo objObject = new ObjectInfo();

                            // A DataRow indexer never returns null, so these checks always pass. A
                            // DBNull column becomes an empty string, so Alpha is also checked for
                            // DBNull before int.Parse.
                            if (drObject["Text"] != null)
                            {
                                objObject.Text = drObject["Text"].ToString();
                            }

                            if (drObject["FontName"] != null)
                            {
                                objObject.FontName = drObject["FontName"].ToString();
                            }

                            if (drObject["Alpha"] != null && drObject["Alpha"] != System.DBNull.Value)
                            {
                                objObject.Alpha = int.Parse(drObject["Alpha"].ToString());
                            }

                            if (drObject["Style"] != null)
                            {
                                objObject.Style = drObject["Style"].ToString();
                            }
                            else
                            {
                                objObject.Style = "";
                            }

                            // Geometry columns are unboxed directly, so they must be non-null and
                            // typed float by the schema.
                            objObject.BoxLeft = (float)drObject["LEFT"];
                            objObject.BoxTop = (float)drObject["TOP"];
                            objObject.BoxRight = (float)drObject["RIGHT"];
                            objObject.BoxBottom = (float)drObject["BOTTOM"];
                            objObject.StartAngle = (float)drObject["START_ANG"];
                            objObject.EndAngle = (float)drObject["END_ANG"];
                            objObject.LineStyle = (enLineStyle)int.Parse(drObject["LINE_STYLE"].ToString());
                            objObject.LineWidth = int.Parse(drObject["LINE_WIDTH"].ToString());
                            objObject.Name = drObject["NAME"].ToString();
                            objObject.Type = (enObjectType)int.Parse(drObject["TYPE"].ToString());
                            objObject.FillColour = int.Parse(drObject["FILL_COLOUR"].ToString());
                            objObject.LineColour = int.Parse(drObject["LINE_COLOUR"].ToString());
                            objField.Objects.Add(objObject);
                        }

                        //Line Types
                        //==========

                        //Alway add the default line types
                        objField.LineTypes.AddRange(oSportInfo.DefaultLineTypes);

                        //Extended with any that are specific for this field
                        foreach (DataRow drLineInfo in oDataSet.Tables["LineType"].Select("FIELD_ID = " + objField.FieldId.ToString()))
                        {
                            // Field-specific line types come after the copied defaults, so a
                            // field's list holds the defaults first. UpdateData uses a FieldId of
                            // 0 to tell the copied defaults apart when saving.
                            LineTypeInfo oLineInfo = LoadLineTypes(drLineInfo);
                            objField.LineTypes.Add(oLineInfo);
                        }
                    }

                    //Finish up on for both
                    //---------------------
                    oSportInfo.Fields.Add(objField);
                }

                //******************************************************
                // Images
                //******************************************************

                foreach (DataRow drImageList in oDataSet.Tables["ImageList"].Rows)
                {
                    // Images from the sport file are resolved against ExeDataPath. A null result
                    // from LoadImageInfo is dropped rather than added.
                    ImageInfo objImageInfo = LoadImageInfo(drImageList, ExeDataPath);
                    if (objImageInfo != null)
                    {
                        oSportInfo.Images.Add(objImageInfo, false);
                    }
                }

                //******************************************************
                // Skill Info
                //******************************************************
                foreach (DataRow drSkillInfo in oDataSet.Tables["SkillInfo"].Rows)
                {
                    // SkillId, SkillName, LineType and Type are all required. Any parse failure
                    // stops the rest of the load, including all skill frames.
                    SkillInfo objInfo = new SkillInfo();

                    // Skills are loaded before the frames because each frame looks up its skill by
                    // this id.
                    objInfo.SkillId = int.Parse(drSkillInfo["SkillId"].ToString());
                    objInfo.SkillName = drSkillInfo["SkillName"].ToString();
                    objInfo.LineType = (enBaseLineType)int.Parse(drSkillInfo["LineType"].ToString());
                    objInfo.Type = (SkillInfo.enType)int.Parse(drSkillInfo["Type"].ToString());
                    oSportInfo.Skills.Add(objInfo);
                }

                //******************************************************
                // Skill Frames
                //******************************************************

                foreach (DataRow drSkillFrame in oDataSet.Tables["SkillFrame"].Rows)
                {
                    SkillFrame objFrame = new SkillFrame();   //no unique ID for this
                    // A frame is attached to the skill whose SkillId it carries. Frames keep the
                    // order of their rows within each skill.
                    int iSkillId = int.Parse(drSkillFrame["SkillId"].ToString());

                    // Coordinates and the angle use ApplicationSettings.NumInfo as the format
                    // provider, so parsing follows that format rather than the machine's current
                    // culture.
                    objFrame.BallPoint = new FieldPoint(
                                        float.Parse(drSkillFrame["BallX"].ToString(), ApplicationSettings.NumInfo),
                                        float.Parse(drSkillFrame["BallY"].ToString(), ApplicationSettings.NumInfo));

                    objFrame.PlayerPoint = new FieldPoint(
                                        float.Parse(drSkillFrame["PlayerX"].ToString(), ApplicationSettings.NumInfo),
                                        float.Parse(drSkillFrame["PlayerY"].ToString(), ApplicationSettings.NumInfo));

                    objFrame.Angle = float.Parse(drSkillFrame["Angle"].ToString(), ApplicationSettings.NumInfo);

                    objFrame.FrameDelay = int.Parse(drSkillFrame["Delay"].ToString());

                    objFrame.MoveBallWithAngle = bool.Parse(drSkillFrame["MoveBallWithAngle"].ToString());

                    oSportInfo.Skills.GetById(iSkillId).SkillFrames.Add(objFrame);
                }
            }
            catch (Exception objException)
            {
                // Any failure stops the load at the current row, and oSportInfo keeps whatever was
                // filled in before the exception.
                bLoaded = false;
                Logging.ProcessExpetion(objException);
            }

            return bLoaded;
        }

        /// <summary>
        /// Builds one LineTypeInfo from a LineType row. The integer and boolean columns read first
        /// must be present, because parsing an empty string throws. Every later column is optional
        /// and falls back to a fixed value when it is DBNull.
        /// </summary>
        private LineTypeInfo LoadLineTypes(DataRow drLineType)
        {
            //Load the line types
            //---------------------

            LineTypeInfo oLineInfo = new LineTypeInfo();
            oLineInfo.Id = int.Parse(drLineType["LineTypeId"].ToString());
            oLineInfo.Name = drLineType["TypeName"].ToString();
            oLineInfo.Label = drLineType["Label"].ToString();
            oLineInfo.LineColour = int.Parse(drLineType["Color"].ToString());
            oLineInfo.Speed = int.Parse(drLineType["Speed"].ToString());
            oLineInfo.BaseType = (enBaseLineType)int.Parse(drLineType["BaseType"].ToString());
            oLineInfo.CanCurve = bool.Parse(drLineType["CanCurve"].ToString());
            oLineInfo.FieldId = int.Parse(drLineType["FIELD_ID"].ToString());

            if (drLineType["PassMode"] != System.DBNull.Value)
            {
                // The value is unboxed and then cast, so the column must hold a value of the
                // enum's underlying type exactly.
                oLineInfo.LinePassMode = (enLinePassMode)drLineType["PassMode"];
            }
            else
            {
                oLineInfo.LinePassMode = enLinePassMode.Normal;  //Backwards compatable with Netball Coach Ver 3
            }

            if (drLineType["PlayerAngle"] != System.DBNull.Value)
            {
                // Unboxed directly, so the schema must type PlayerAngle as float.
                oLineInfo.PlayerAngle = (float)drLineType["PlayerAngle"];
            }
            else
            {
                oLineInfo.PlayerAngle = 0f;  //Backwards compatable with Netball Coach Ver 3
            }

            if (drLineType["CanCurve2nd"] != System.DBNull.Value)
            {
                oLineInfo.CanCurve2nd = bool.Parse(drLineType["CanCurve2nd"].ToString());
            }
            else
            {
                oLineInfo.CanCurve2nd = false;  //Backwards compatable with Netball Coach Ver 3
            }

            if (drLineType["LineStyleId"] != System.DBNull.Value)
            {
                oLineInfo.LineStyleId = (enBaseLineStyles)int.Parse(drLineType["LineStyleId"].ToString());
            }
            else
            {
                //Backwards compatable with Netball Coach Ver 3
                oLineInfo.LineStyleId = enBaseLineStyles.Solid;
            }

            if (drLineType["ReplacedId"] != System.DBNull.Value)
            {
                oLineInfo.ReplacedId = int.Parse(drLineType["ReplacedId"].ToString());
            }
            else
            {
                // -1 stands for no stored ReplacedId, the same convention LoadData uses for fields
                // and LoadImageInfo uses for images.
                oLineInfo.ReplacedId = -1;
            }

            if (drLineType["Mode"] != System.DBNull.Value)
            {
                oLineInfo.Mode = (enBaseLineMode)int.Parse(drLineType["Mode"].ToString());
            }
            else
            {
                oLineInfo.Mode = enBaseLineMode.Both;
            }

            if (drLineType["LineStyleObj"] != System.DBNull.Value)
            {
                oLineInfo.Shape = drLineType["LineStyleObj"].ToString();
            }
            else
            {
                oLineInfo.Shape = "";
            }

            if (drLineType["LineCapStart"] != System.DBNull.Value)
            {
                oLineInfo.StartLineCap = (enLineCap)int.Parse(drLineType["LineCapStart"].ToString()); ;
            }
            else
            {
                 // Without stored caps, a line gets no start cap and an Arrow end cap.
                 oLineInfo.StartLineCap = enLineCap.None;
            }

            if (drLineType["LineCapEnd"] != System.DBNull.Value)
            {
                oLineInfo.EndLineCap = (enLineCap)int.Parse(drLineType["LineCapEnd"].ToString()); ;
                }
            else
            {
                    oLineInfo.EndLineCap = enLineCap.Arrow;
            }

            return oLineInfo;
        }

        /// <summary>
        /// Fills the schema-shaped oDataSet from oSportInfo, with one row per sport, line type,
        /// field, object, image, skill and frame. LoadData reads columns by name, but this method
        /// fills rows by position through ItemArray. Only these arrays therefore depend on the
        /// schema's column order, and a reordered or added column means changing them.
        /// </summary>
        private bool UpdateData()
        {
            bool bSaved = true;

            try
            {
                //Sport
                //-------
                DataRow dr = oDataSet.Tables["SPORT"].NewRow();

                // Values are placed by position and must match the SPORT column order in the
                // schema. FieldStyle is set by name after the array is assigned.
                object[] values = new object[13];
                values[0] = oSportInfo.Name;
                values[1] = oSportInfo.FieldExtension;
                values[2] = oSportInfo.PlanExtension;
                values[3] = (int)oSportInfo.RecevieModeDefault;
                values[4] = oSportInfo.ShortName;
                values[5] = oSportInfo.BGColour1;
                values[6] = oSportInfo.BGColour2;
                values[7] = oSportInfo.TextColour;
                values[8] = oSportInfo.SelectColour;
                values[9] = oSportInfo.BallPosition;
                values[10] = oSportInfo.CanShowStick;
                values[11] = oSportInfo.HasAdvanceMode;
                values[12] = oSportInfo.PlayerRotationSpeed;

                dr.ItemArray = values;
                dr["FieldStyle"] = oSportInfo.DefaultFieldStyle;
                oDataSet.Tables["SPORT"].Rows.Add(dr);

                //
                //Line Types (defaults)
                //=====================

                foreach (LineTypeInfo objLineType in oSportInfo.DefaultLineTypes)
                {
                    // Defaults are written once here from DefaultLineTypes. The copies held in
                    // each field are skipped further down because their FieldId is 0, so a reload
                    // does not produce duplicate default rows.
                    DataRow drLineInfo = oDataSet.Tables["LineType"].NewRow();

                    // The order here is FIELD_ID, LineTypeId, name and label, with BaseType placed
                    // before Speed, unlike the order LoadLineTypes reads them in.
                    drLineInfo.ItemArray = new object[] { 
                                                    objLineType.FieldId,
                                                    objLineType.Id,
                                                    objLineType.Name, 
                                                    objLineType.Label, 
                                                    (int)objLineType.BaseType, 
                                                    objLineType.Speed, 
                                                    objLineType.LineColour, 
                                                    objLineType.CanCurve, 
                                                    objLineType.PlayerAngle,
                                                    objLineType.CanCurve2nd,
                                                    objLineType.LineStyleId,
                                                    objLineType.ReplacedId,
                                                    objLineType.Shape,
                                                    (int)objLineType.Mode,
                                                    (int)objLineType.LinePassMode,
                                                    (int)objLineType.StartLineCap,
                                                    (int)objLineType.EndLineCap
                    };

                    oDataSet.Tables["LineType"].Rows.Add(drLineInfo);
                }

                //
                //Fields
                //======

                foreach (FieldInfo objField in oSportInfo.Fields)
                {
                    //Fields
                    //------
                    DataRow drField = oDataSet.Tables["FIELD"].NewRow();

                    // The SPORT values array is replaced by a 14-slot one whose order starts with
                    // FIELD_BASE, not FIELD_ID.
                    values = new object[14];
                    values[0] = objField.Base;
                    values[1] = objField.FieldId;
                    values[2] = objField.SportId;
                    values[3] = objField.SportplanId;
                    values[4] = objField.Name;
                    values[5] = objField.CanExtendHitLine;
                    values[6] = objField.PixelScale;
                    values[7] = objField.ReplacedId;
                    values[8] = objField.PassFromLeft;
                    values[9] = objField.PassFromMiddle;
                    values[10] = objField.PassFromRight;
                    values[11] = objField.ReceiveLeft;
                    values[12] = objField.ReceiveMiddle;
                    values[13] = objField.ReceiveRight;

                    drField.ItemArray = values;
                    oDataSet.Tables["FIELD"].Rows.Add(drField);

                    //Objects
                    //-------
                    foreach (ObjectInfo objObject in objField.Objects)
                    {
                        DataRow drObject = oDataSet.Tables["OBJECT"].NewRow();

                        // Each OBJECT row starts with its field's FieldId, which LoadData's
                        // FIELD_ID filter uses to attach the objects to the field again.
                        drObject.ItemArray = new object[] { 
                                            objField.FieldId,
                                            objObject.Name, (int)objObject.Type, 
                                            objObject.BoxLeft, 
                                            objObject.BoxTop, 
                                            objObject.BoxRight, 
                                            objObject.BoxBottom, 
                                            (int)objObject.StartAngle, 
                                            objObject.EndAngle, 
                                            objObject.FillColour, 
                                            objObject.LineColour, 
                                            (int)objObject.LineStyle, 
                                            objObject.LineWidth, 
                                            objObject.FontName, 
                                            objObject.Text,
                                            objObject.Alpha,
                                            objObject.Style
                        };

                        oDataSet.Tables["OBJECT"].Rows.Add(drObject);
                    }

                    //Line Types
                    //----------
                    foreach (LineTypeInfo objLineType in objField.LineTypes)
                    {
                        //Don't save the default line types
                        if (objLineType.FieldId != 0)
                        {
                            DataRow drLineInfo = oDataSet.Tables["LineType"].NewRow();

                            // Same column order as the default line type rows above, so the two
                            // arrays must be changed together.
                            drLineInfo.ItemArray = new object[] {
                                                    objLineType.FieldId,
                                                    objLineType.Id,
                                                    objLineType.Name, 
                                                    objLineType.Label, 
                                                    (int)objLineType.BaseType, 
                                                    objLineType.Speed, 
                                                    objLineType.LineColour, 
                                                    objLineType.CanCurve, 
                                                    objLineType.PlayerAngle,
                                                    objLineType.CanCurve2nd,
                                                    objLineType.LineStyleId,
                                                    objLineType.ReplacedId,
                                                    objLineType.Shape,
                                                    (int)objLineType.Mode,
                                                    (int)objLineType.LinePassMode,
                                                    (int)objLineType.StartLineCap,
                                                    (int)objLineType.EndLineCap,
                            };

                            oDataSet.Tables["LineType"].Rows.Add(drLineInfo);
                        }
                    }
                }

                //
                //Images
                //======

                foreach (ImageInfo objImageInfo in oSportInfo.Images)
                {
                    // SaveImageInfo is shared with SaveCustomToolbox, so the ImageList tables in
                    // both schemas need the same column order.
                    DataRow drImageList = oDataSet.Tables["ImageList"].NewRow();
                    SaveImageInfo(objImageInfo, drImageList);

                    oDataSet.Tables["ImageList"].Rows.Add(drImageList);
                }

                //
                //Skill Info
                //=====================

                foreach (SkillInfo objSkillInfo in oSportInfo.Skills)
                {
                    DataRow drSkillInfo = oDataSet.Tables["SkillInfo"].NewRow();

                    // Each SkillInfo row is added before its frames, the same parent-first order
                    // LoadData needs when it attaches frames.
                    drSkillInfo.ItemArray = new object[] { 
                                                    objSkillInfo.SkillId,
                                                    objSkillInfo.SkillName, 
                                                    (int)objSkillInfo.LineType,
                                                    (int)objSkillInfo.Type
                                                    };
                    oDataSet.Tables["SkillInfo"].Rows.Add(drSkillInfo);

                    //
                    //Skill Frames
                    //======================

                    foreach (SkillFrame objSkillFrame in objSkillInfo.SkillFrames)
                    {
                        // Frames carry their parent SkillId in the first column, which LoadData
                        // uses to find the skill again. Frames are written in list order.
                        DataRow drSkillFrame = oDataSet.Tables["SkillFrame"].NewRow();
                        drSkillFrame.ItemArray = new object[] { 
                                                    objSkillInfo.SkillId,
                                                    objSkillFrame.BallPoint.X,
                                                    objSkillFrame.BallPoint.Y,
                                                    objSkillFrame.PlayerPoint.X,
                                                    objSkillFrame.PlayerPoint.Y,
                                                    objSkillFrame.Angle,
                                                    objSkillFrame.FrameDelay,
                                                    objSkillFrame.MoveBallWithAngle
                                                    };
                        oDataSet.Tables["SkillFrame"].Rows.Add(drSkillFrame);
                    }
                }
            }
            catch (Exception objException)
            {
                // A failure leaves oDataSet partly filled, and Save then skips writing because
                // this method returns false.
                bSaved = false;
                Logging.ProcessExpetion(objException);
            }

            return bSaved;
        }

        //**********************************************************
        //* Image Lists
        //**********************************************************

        private ImageInfo LoadImageInfo(DataRow drImageList, string sPath)
        {
            ImageInfo objImageInfo = new ImageInfo();

            //Load the Image list
            //---------------------
            objImageInfo.Id = int.Parse(drImageList["Id"].ToString());
            objImageInfo.Title = drImageList["Title"].ToString();
            objImageInfo.ItemType = (enItemType)int.Parse(drImageList["ItemType"].ToString());
            objImageInfo.ImageType = (enImageType)int.Parse(drImageList["ImageType"].ToString());
            // Stored paths are rewritten to the platform separator. For example, images\p1.png
            // becomes images/p1.png on Unix.
            objImageInfo.MainFile = drImageList["MainFile"].ToString().Replace("\\", Path.DirectorySeparatorChar.ToString());
            objImageInfo.ToolboxFile = drImageList["ToolboxFile"].ToString().Replace("\\", Path.DirectorySeparatorChar.ToString());
            objImageInfo.ZOrder = int.Parse(drImageList["ZOrder"].ToString());

            // Ball anchor points and DrawStick apply only to players, so other item types skip
            // these columns even when values are present.
            if (objImageInfo.ItemType == enItemType.Player)
            {
                // Only BallLeftX is checked for DBNull. When it is present, the other five ball
                // columns are parsed too and must hold number text.
                if (drImageList["BallLeftX"] != System.DBNull.Value)
                {
                    objImageInfo.BallLeft = new FieldPoint(
                                            float.Parse(drImageList["BallLeftX"].ToString(), ApplicationSettings.NumInfo),
                                            float.Parse(drImageList["BallLeftY"].ToString(), ApplicationSettings.NumInfo));

                    objImageInfo.BallMiddle = new FieldPoint(
                                            float.Parse(drImageList["BallMiddleX"].ToString(), ApplicationSettings.NumInfo),
                                            float.Parse(drImageList["BallMiddleY"].ToString(), ApplicationSettings.NumInfo));

                    objImageInfo.BallRight = new FieldPoint(
                                            float.Parse(drImageList["BallRightX"].ToString(), ApplicationSettings.NumInfo),
                                            float.Parse(drImageList["BallRightY"].ToString(), ApplicationSettings.NumInfo));
                }
                else
                {
                    // Without stored ball points, all three anchors sit at (0,0).
                    objImageInfo.BallLeft = new FieldPoint(0.0f, 0.0f);
                    objImageInfo.BallMiddle = new FieldPoint(0.0f, 0.0f);
                    objImageInfo.BallRight = new FieldPoint(0.0f, 0.0f);
                }

                if (drImageList["DrawStick"] != System.DBNull.Value)
                {
                    objImageInfo.DrawStick = bool.Parse(drImageList["DrawStick"].ToString());
                }

                //no else because default value is FALSE

            }
            else if (objImageInfo.ItemType == enItemType.Zone)
            {
                if (drImageList["ZoneType"] != System.DBNull.Value)
                {
                    objImageInfo.ZoneType = (enZoneType)int.Parse(drImageList["ZoneType"].ToString());
                }
                else
                {
                    // A zone without a stored type is a rectangle.
                    objImageInfo.ZoneType = enZoneType.Rectangle;
                }
            }

            if (drImageList["Defaults"] != System.DBNull.Value)
            {
                // Defaults is copied as text when present. Otherwise ImageInfo's own value stays.
                objImageInfo.Defaults = drImageList["Defaults"].ToString();
            }

            if (drImageList["ToolboxSection"] != System.DBNull.Value)
            {
                objImageInfo.ToolboxSection = drImageList["ToolboxSection"].ToString();
            }
            else
            {
                //use defaults
                switch (objImageInfo.ItemType)
                {
                    // When no section is stored, it is derived from the item type. For example, a
                    // Ball goes to [BALLS] and a Zone to [MISC]. A type not listed keeps
                    // ImageInfo's own value.
                    case enItemType.Player: { objImageInfo.ToolboxSection = "[PLAYERS]"; break; }
                    case enItemType.Line: { objImageInfo.ToolboxSection = ""; break; }
                    case enItemType.Ball: { objImageInfo.ToolboxSection = "[BALLS]"; break; }
                    case enItemType.Marker: { objImageInfo.ToolboxSection = "[MISC]"; break; }
                    case enItemType.Zone: { objImageInfo.ToolboxSection = "[MISC]"; break; }
                    case enItemType.Delay: { objImageInfo.ToolboxSection = ""; break; }
                    case enItemType.Label: { objImageInfo.ToolboxSection = "[FREE]"; break; }
                }
            }

            if (drImageList["ReplacedId"] != System.DBNull.Value)
            {
                objImageInfo.ReplacedId = int.Parse(drImageList["ReplacedId"].ToString());
            }
            else
            {
                objImageInfo.ReplacedId = -1;
            }

            //Load the image (done after above so that the image loader has access to name, shortname etc.(for linked or calced images)
            if (objImageInfo.ReplacedId == -1 && oImageLoader != null)
            {
                // Only records with ReplacedId -1 are loaded, and only when a loader is set. The
                // loader's return value takes the place of the record, and both callers skip a
                // null result.
                return oImageLoader.LoadImage(sPath, objImageInfo);
            }
            else
            {
                return objImageInfo;
            }
        }

        /// <summary>
        /// Writes an ImageInfo into a row by position. The order puts Title first and Id sixth, and
        /// it must match the ImageList columns of both the sport and the toolbox schema. BallLeft,
        /// BallMiddle and BallRight are read for every item type, not just players.
        /// </summary>
        private void SaveImageInfo(ImageInfo oImageInfo, DataRow dr)
        {
            dr.ItemArray = new object[] { 
                                            oImageInfo.Title, 
                                            (int)oImageInfo.ItemType, 
                                            (int)oImageInfo.ImageType, 
                                            oImageInfo.MainFile, 
                                            oImageInfo.ToolboxFile, 
                                            oImageInfo.Id,
                                            oImageInfo.ZOrder, 
                                            oImageInfo.BallLeft.X,
                                            oImageInfo.BallLeft.Y,
                                            oImageInfo.BallMiddle.X,
                                            oImageInfo.BallMiddle.Y,
                                            oImageInfo.BallRight.X,
                                            oImageInfo.BallRight.Y,
                                            oImageInfo.DrawStick,
                                            (int)oImageInfo.ZoneType,
                                            oImageInfo.ReplacedId,
                                            oImageInfo.Defaults,
                                            oImageInfo.ToolboxSection
                                        };
        }

        //**********************************************************
        //* Fields
        //**********************************************************

        public FieldInfo NewField(FieldInfo oInfo)
        {
            // Info must already be set by New or a load. The same instance is returned, so the
            // string overload can hand back the field it created.
            Info.Fields.Add(oInfo);
            return oInfo;
        }

        public FieldInfo NewField(string sName)
        {
            FieldInfo oNew = new FieldInfo();
            oNew.Name = sName;
            return NewField(oNew);
        }

        /// <summary>
        /// Loads a toolbox file through the separate Toolbox schema into a new list, leaving
        /// alCustomToolbox untouched. Each row goes through LoadImageInfo with sPath as the image
        /// base path.
        /// </summary>
        public ImageInfoList LoadCustomToolbox(string sFilename, string sShortName, string sPath)
        {
            ImageInfoList iiList = new ImageInfoList();

            DataSet dsWork;
            dsWork = new DataSet();

            System.IO.Stream xsdStream;
            xsdStream = System.Reflection.Assembly.GetExecutingAssembly().
                                     GetManifestResourceStream("peltevo.SportPro3.Data.XML.Toolbox.xsd");

            // The schema is read before the try block, so a failure here reaches the caller. A
            // failure while reading rows is logged instead, and the items added so far are
            // returned.
            dsWork.ReadXmlSchema(xsdStream);

            try
            {
                dsWork.ReadXml(sFilename);

                DataTable dtImageList = dsWork.Tables["ImageList"];
                // Select with a null filter and the sort Id returns every row ordered by Id, so
                // the list is built in Id order whatever the order in the file.
                foreach (DataRow drImageList in dtImageList.Select(null, "Id"))
                {
                    //****************************************************************
                    // Toolbox Items
                    //****************************************************************

                    ImageInfo objImageInfo = LoadImageInfo(drImageList, sPath);
                    if (objImageInfo != null)
                    {
                        iiList.Add(objImageInfo, false);
                    }
                }
            }
            catch (Exception objException)
            {
                Logging.ProcessExpetion(objException);
            }

            return iiList;
        }

        /// <summary>
        /// Same as the file overload, but reads the toolbox XML from a stream, with the same schema
        /// handling and error behaviour.
        /// </summary>
        public ImageInfoList LoadCustomToolbox(System.IO.Stream streamData, string sShortName, string sPath)
        {
            ImageInfoList iiList = new ImageInfoList();

            DataSet dsWork;
            dsWork = new DataSet();

            System.IO.Stream xsdStream;
            xsdStream = System.Reflection.Assembly.GetExecutingAssembly().
                                     GetManifestResourceStream("peltevo.SportPro3.Data.XML.Toolbox.xsd");

            dsWork.ReadXmlSchema(xsdStream);

            try
            {
                dsWork.ReadXml(streamData);

                DataTable dtImageList = dsWork.Tables["ImageList"];
                foreach (DataRow drImageList in dtImageList.Select(null, "Id"))
                {
                    //****************************************************************
                    // Toolbox Items
                    //****************************************************************

                    ImageInfo objImageInfo = LoadImageInfo(drImageList, sPath);
                    if (objImageInfo != null)
                    {
                        iiList.Add(objImageInfo, false);
                    }
                }
            }
            catch (Exception objException)
            {
                Logging.ProcessExpetion(objException);
            }

            return iiList;
        }

        /// <summary>
        /// Writes alCustomToolbox to sFilename through the Toolbox schema, one ImageList row per
        /// item in list order. Nothing is caught here, so schema, row or write failures reach the
        /// caller.
        /// </summary>
        public void SaveCustomToolbox(string sFilename)
        {
            DataSet dsWork;
            dsWork = new DataSet();

            System.IO.Stream xsdStream;
            xsdStream = System.Reflection.Assembly.GetExecutingAssembly().
                                     GetManifestResourceStream("peltevo.SportPro3.Data.XML.Toolbox.xsd");
            dsWork.ReadXmlSchema(xsdStream);

            DataTable dtImageList = dsWork.Tables["ImageList"];
            for (int iCnt = 0; iCnt < alCustomToolbox.Count; iCnt++)
            {
                ImageInfo oImageInfo = alCustomToolbox[iCnt];
                DataRow drImageList = dtImageList.NewRow();
                SaveImageInfo(oImageInfo, drImageList);
                dtImageList.Rows.Add(drImageList);
            }

            dsWork.WriteXml(sFilename);
        }

        /// <summary>
        /// Adds one blank field for each field base. Each blank is copied from the first field with
        /// that base so base-level settings carry over, then reduced to a single Out Field object.
        /// </summary>
        public void CreateBlankField()
        {
            // Info must be loaded first, and each base returned here needs at least one field,
            // because the first match is taken with [0].
            List<string> lstBase = Info.GetFieldBaseList();
            int iItemPos = 0;

            foreach (string strFieldBase in lstBase)
            {
                //We pass all the defaults to the constructor. After the defaults have
                //been set, we create the copy.
                FieldInfo copyFrom = (Info.GetFieldsByBase(strFieldBase))[0];
                FieldInfo objInfo = copyFrom.Copy();

                //Clear away the unwanted items
                objInfo.FieldId = 100 + iItemPos;
                // Ids run from 100 by list position. With bases A and B, the blanks get FieldId
                // 100 and 101, names Blank A and Blank B, and are inserted at indexes 0 and 1,
                // ahead of the existing fields.
                objInfo.SportId = -1;
                objInfo.Name = "Blank" + (lstBase.Count > 0 ? " " + strFieldBase : "");
                objInfo.ReplacedId = -1;
                // A fresh list replaces whatever Copy produced, so clearing the objects does not
                // depend on how Copy handled Objects.
                objInfo.Objects = new List<ObjectInfo>();

                // The only object is an Out Field box from (0,0) to (500,500) with no line style.
                objInfo.Objects.Add(new ObjectInfo());
                objInfo.Objects[0].Name = "Out Field";
                objInfo.Objects[0].Style = "Out Field";
                objInfo.Objects[0].LineStyle = enLineStyle.None;
                objInfo.Objects[0].BoxLeft = 0;
                objInfo.Objects[0].BoxTop = 0;
                objInfo.Objects[0].BoxRight = 500;
                objInfo.Objects[0].BoxBottom = 500;

                Info.Fields.Insert(iItemPos, objInfo); ;
                iItemPos++;
            }
        }
    }
}
