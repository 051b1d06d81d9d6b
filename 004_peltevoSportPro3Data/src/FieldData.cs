/*
 * Loads and saves a play-diagram field as XML through a DataSet whose tables come from an XSD
 * embedded in the assembly, and builds a dependency graph over the loaded item associations. Open
 * reads the file and resolves the field info through the controller. It then fills points, items,
 * associations, videos, layers, audit entries and categories in that order, because items look up
 * their points by id and associations look up their items by id. Save moves any existing file to a
 * .bak copy, stamps the header version and writes the current state. RebuildItemAssociationDAG
 * links associations through several dependency lists, then walks them depth-first so each
 * association's pass/receive/delay setup runs after the associations it reaches. The
 * per-association WasVisited flag carries traversal state, so every walk resets it first.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Class to read SportPro3.0 XML Field files
    /// </summary>
    public partial class FieldData
    {
        #region Private Class Properties
        /// <summary>
        /// Format version written into the header on every Save; LoadAssociations compares the
        /// loaded header version with it as a string, so a file stamped "2.0" gives a negative
        /// CompareTo and has its line levels recomputed, while "3.0" does not.
        /// </summary>
        private const string sFileVersion = "3.0";

        private ItemAssociationList associationsSorted = null;
        private ImageInfoList alImages = null;
        private LineTypeList alLineTypes = null;

        private ItemAssociationList associationTree = null;
        private ItemList oItems;
        private PointList oPoints;
        private ItemAssociationList oAssociations;
        private VideoList oVideoLibrary;
        private LayerList oLayers;
        private Header oHeader;
        private UndoList oUndoList;
        private List<Audit> oAuditList;

        private enBallPosition iBallPosition;
        #endregion

        /// <summary>
        /// Receives the category names read by LoadCategory; names that are empty or only
        /// whitespace are not added.
        /// </summary>
        CategoryList listCategory = null;

        #region Item Association Dag Helpers
        /// <summary>
        /// Recomputes every association's dependency lists from the current Associations collection
        /// and then runs the ordered pass/receive/delay setup. Call it after associations are
        /// added, removed or relinked, since the lists are only refreshed here.
        /// </summary>
        public void RebuildItemAssociationDAG()
        {
            //Set Dependency List
            foreach (ItemAssociation oAss in this.Associations)
            {
                // Every association is cleared before any link is made, because the second loop
                // adds entries to other associations' lists as well as its own, and a cleared
                // neighbour later in the loop would lose them.
                oAss.ClearDependencies();
            }

            //Associtation Dependecy
            foreach (ItemAssociation oAss in this.Associations)
            {
                // Normal associations depend on their own neighbours; Delay associations link
                // their neighbours to each other; any other mode adds no links.
                if (oAss.AssociationMode == enAssociationMode.Normal)
                {
                    // A Normal association whose target is a Hit line and that has a
                    // RefAssociation records it as a receive dependency, and the referenced one
                    // records this as a pass dependency. For example, if pass P refers to R,
                    // R.DependenciesPass holds P, so walking from R appends P before R.
                    if (oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit) && oAss.RefAssociation != null)
                    {
                        oAss.DependenciesReceive.Add(oAss.RefAssociation);
                        oAss.RefAssociation.DependenciesPass.Add(oAss);
                    }
                    // The previous association is a start dependency when its own target is a Hit
                    // line and an end dependency otherwise; in both cases the previous one lists
                    // this association as a child.
                    if (oAss.PrevAssociation != null)
                    {
                        if (oAss.PrevAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit))
                        {
                            oAss.DependenciesStart.Add(oAss.PrevAssociation);
                        }
                        else
                        {
                            oAss.DependenciesEnd.Add(oAss.PrevAssociation);
                        }
                        oAss.PrevAssociation.DependenciesChildern.Add(oAss);
                    }
                }
                else if (oAss.AssociationMode == enAssociationMode.Delay)
                {
                    // A Delay association gets no lists of its own: the previous association gains
                    // the next one in DependenciesEndDelay, and the next one lists the previous as
                    // a child. Both PrevAssociation and NextAssociation must be set for this
                    // branch.
                    oAss.PrevAssociation.DependenciesEndDelay.Add(oAss.NextAssociation);
                    oAss.NextAssociation.DependenciesChildern.Add(oAss.PrevAssociation);
                }
            }
            // Runs after both loops because the ordering walks the lists that were just filled.
            SetPassReceiveDelay();
        }

        /// <summary>
        /// Resets the traversal flag on every association; the two ordering methods below also
        /// reset it while they collect leaves.
        /// </summary>
        public void ClearVisited()
        {
            foreach (ItemAssociation oAss in this.Associations)
            {
                oAss.WasVisited = false;
            }
        }

        /// <summary>
        /// Orders the associations by depth-first post-order from the childless ones, then calls
        /// SetPassReceiveDelayVisit on each in that order. As a result, each association's call
        /// runs after the calls for every association reachable from it through the pass, start,
        /// end and end-delay lists.
        /// </summary>
        public void SetPassReceiveDelay()
        {
            ItemAssociationList leaves = new ItemAssociationList();
            ItemAssociationList levels = new ItemAssociationList();
            foreach (ItemAssociation oAss in this.Associations)
            {
                // Associations for which HasChildren is false become the starting points of the
                // walk. The flags are reset in the same loop so no association counts as visited
                // from an earlier walk.
                if (!oAss.HasChildren) { leaves.Add(oAss); }
                oAss.WasVisited = false;
            }

            // Iterate through each leaf
            foreach (ItemAssociation leaf in leaves)
            {
                // Post-order collection: if B.DependenciesEnd holds A, visiting B appends A first
                // and then B, so A is set up before B.
                this.TopologicalVisit(leaf, levels);
            }

            // The list order is the setup order; associations not reachable from any starting
            // point are not in the list and get no setup call.
            foreach (ItemAssociation oAss in levels)
            {
                oAss.SetPassReceiveDelayVisit();
            }
        }

        /// <summary>
        /// Algorithm: Depth-First Search Topological Sort
        /// Will produce a linear list. Stops at cycles.
        /// </summary>
        public ItemAssociationList GetItemAssociationTopologicalOrder()
        {
            // Same walk as SetPassReceiveDelay but only returns the order; the elapsed time is
            // logged when the walk ends.
            Logging.StartTimer();
            ItemAssociationList leaves = new ItemAssociationList();
            ItemAssociationList levels = new ItemAssociationList();
            foreach (ItemAssociation oAss in this.Associations)
            {
                // Starting points and flag reset as in SetPassReceiveDelay; an association that
                // can't be reached from any childless association is missing from the result.
                if (!oAss.HasChildren) { leaves.Add(oAss); }
                oAss.WasVisited = false;
            }

            // Iterate through each leaf
            foreach (ItemAssociation leaf in leaves)
            {
                // Each starting point adds the associations it reaches that no earlier walk has
                // visited, so the result holds each association at most once.
                this.TopologicalVisit(leaf, levels);
            }
            Logging.LogTime("Get Item Associations Topological Order Time:");
            return levels;
        }

        /// <summary>
        /// Private Recursive function for the topological sort.
        /// </summary>
        private void TopologicalVisit(ItemAssociation parent, ItemAssociationList list)
        {
            // An association already visited returns at once. This keeps duplicates out of the
            // list and ends the recursion on a cycle, since the association that closes the cycle
            // is already marked.
            if (parent.WasVisited)
            {
                return;
            }

            // Marked before the recursion rather than after, which is what stops a cycle from
            // recursing back into this association.
            parent.WasVisited = true;

            // Follows the pass, start, end and end-delay lists in that order; the receive and
            // children lists are not followed here.
            foreach (ItemAssociation child in parent.DependenciesPass)
            {
                this.TopologicalVisit(child, list);
            }
            foreach (ItemAssociation child in parent.DependenciesStart)
            {
                this.TopologicalVisit(child, list);
            }
            foreach (ItemAssociation child in parent.DependenciesEnd)
            {
                this.TopologicalVisit(child, list);
            }
            foreach (ItemAssociation child in parent.DependenciesEndDelay)
            {
                this.TopologicalVisit(child, list);
            }

            // Appended only after everything it reaches, giving the post-order that callers rely
            // on.
            list.Add(parent);
        }
        #endregion

        #region File loading functions
        /// <summary>
        /// Save the current loaded field
        /// </summary>
        /// <param name="sFileName">filename of the file to save. </param>
        /// <returns>success</returns>
        public bool Save(string sFileName)
        {
            // The audit entry is added before the data is written, so it is part of the state
            // handed to WriteData.
            AddAudit("Save");
            bool bRet = true;
            DataSet dsField = new DataSet();
            // The embedded schema defines the tables and columns before any rows are written. It
            // is read outside the try, so a failure here throws out of Save instead of returning
            // false.
            Stream oXsd = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro3.Data.XML.SportProDB.xsd");
            dsField.ReadXmlSchema(oXsd);

            try
            {
                //Back up
                if (File.Exists(sFileName))
                {
                    try
                    {
                        // An existing file is renamed to .bak, replacing any older backup. A
                        // failure here is only logged, and the save goes on without a backup.
                        if (File.Exists(sFileName + ".bak")) { File.Delete(sFileName + ".bak"); }
                        File.Move(sFileName, sFileName + ".bak");
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteToLog(ex.ToString());

                    }
                }
                // The version is set on the header before UpdateHeader copies header data into the
                // DataSet, so every saved file carries the current format version.
                oHeader.Version = sFileVersion;
                UpdateHeader(dsField);
                WriteData(dsField);
                // WriteXml creates the file fresh, since any earlier file has been moved to the
                // backup name.
                dsField.WriteXml(sFileName);
            }
            catch (Exception ex)
            {
                // Returns false and keeps the exception in LastException; if the backup step
                // succeeded, the previous file is still available as .bak.
                bRet = false;
                Logging.ProcessExpetion(ex);
                LastException = ex;

            }
            return bRet;
        }

        /// <summary>
        /// Open a SportPro File to edit
        /// </summary>
        /// <param name="sFileName">Filename of the file</param>
        /// <returns>success</returns>
        public bool Open(string sFileName, SportController oCtrl)
        {
            bool bRet = true;
            DataSet dsField = new DataSet();
            // Loading uses the same embedded schema as saving, so the columns read below exist
            // even when a file omits them, and their values are DBNull.
            Stream oXsd = Assembly.GetExecutingAssembly().GetManifestResourceStream("peltevo.SportPro3.Data.XML.SportProDB.xsd");
            dsField.ReadXmlSchema(oXsd);
            try
            {
                XmlReaderSettings oReaderSettings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, a document that contains a DTD makes
                // reading throw, which the catch below turns into a false result, and no external
                // resources are fetched.
                oReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
                oReaderSettings.XmlResolver = null;
                using (XmlReader oReader = XmlReader.Create(sFileName, oReaderSettings))
                {
                    dsField.ReadXml(oReader);
                }
                // The header is read first because its field and sport ids choose which field info
                // supplies the line types.
                GetHeader(dsField);
                FieldInfo oFieldInfo = null;
                // A FieldId of -1 means the file names no field, so the sport's field is used
                // instead.
                if (FieldHeader.FieldId != -1)
                {
                    oFieldInfo = oCtrl.Info.GetFieldByFieldId(FieldHeader.FieldId);
                }
                else
                {
                    oFieldInfo = oCtrl.Info.GetFieldBySportId(FieldHeader.SportId);
                }

                // One step of replacement is followed; a replacement that is itself replaced is
                // not followed further. The header is then given the resolved id, so a later Save
                // writes the replacement id.
                if (oFieldInfo.ReplacedId != -1)
                {
                    oFieldInfo = oCtrl.Info.GetFieldByFieldId(oFieldInfo.ReplacedId);
                }
                FieldHeader.FieldId = oFieldInfo.FieldId;
                // The LineTypes and Images properties receive copies, while LoadData is passed the
                // field info's own line type list.
                LineTypes = oFieldInfo.LineTypes.Copy();
                Images = oCtrl.Info.Images.Copy();
                // LoadData returns before the post-processing below, which needs items, points and
                // associations to be in place.
                LoadData(dsField, oFieldInfo.LineTypes, oCtrl.Info.BallPosition, oCtrl.ImageLoader);
                AddAudit("Open");
                // Associations are rebuilt before scaling. Points are then scaled between the
                // header's stored scale and the field's pixel scale times the configured image
                // scale. Point sizes and the undo list follow using the header scale, and frames
                // are refreshed last.
                RebuildItemAssociations();
                Scale(oHeader.Scale, oFieldInfo.PixelScale * FieldHeader.Config.ImageScale);
                SetItemPointSize(oHeader.Scale);
                oUndoList.Scale(oHeader.Scale, oHeader.Scale);
                RefreshFrames();
            }
            catch (Exception ex)
            {
                // Any failure returns false; unlike Save, LastException is not set here, and
                // whatever loaded before the failure remains in the object.
                bRet = false;
                Logging.ProcessExpetion(ex);
            }
            return bRet;
        }


        /// <summary>
        /// Load the DataSet into the object.
        /// </summary>
        /// <param name="dsField">DataSet to load</param>
        /// <param name="oLineTypeList">LineTypes of the loaded file</param>
        /// <param name="iBallPosition">Default ball position</param>
        /// <param name="oImageLoader">an instance of the image loader</param>
        /// <returns>if loaded succesfully</returns>
        private bool LoadData(DataSet dsField, LineTypeList oLineTypeList, enBallPosition iBallPosition, ImageLoaderBase oImageLoader)
        {
            // Always returns true: problems either throw out to Open or are logged and skipped
            // inside the loaders.
            bool bRetVal = true;
            PointList oTempPointList = new PointList();
            // Points go into a temporary list because only points that items or curves actually
            // use are copied into oPoints.
            LoadPoints(dsField, oTempPointList);
            LoadItems(dsField, oLineTypeList, oImageLoader, oTempPointList);
            // Associations must follow items, since each association row resolves its source,
            // target and ball by item id.
            LoadAssociations(dsField, oLineTypeList, iBallPosition);
            LoadVideos(dsField);
            LoadLayers(dsField);
            LoadAudit(dsField);
            LoadCategory(dsField);

            return bRetVal;
        }

        private void LoadCategory(DataSet dsField)
        {
            // Rows are read in table order, and each name is converted from its stored value with
            // ToString.
            DataTable oTable = dsField.Tables["Category"];

            for (int i = 0; i < oTable.Rows.Count; i++)
            {
                DataRow oRowTemp = oTable.Rows[i];
                Category Cat = new Category();
                Cat.Name = oRowTemp["Name"].ToString();
                if (Cat.Name.Trim() != String.Empty)
                {
                    listCategory.Add(Cat);
                }
            }
        }


        private void LoadAudit(DataSet dsField)
        {
            // Entries are appended in table order after any already in the audit list, keeping the
            // stored time and event text as strings.
            DataTable oTable = dsField.Tables["Audit"];

            for (int i = 0; i < oTable.Rows.Count; i++)
            {
                DataRow oRowTemp = oTable.Rows[i];
                Audit oAudit = new Audit();
                oAudit.AuditTime = oRowTemp["AuditTime"].ToString();
                oAudit.EventInfo = oRowTemp["EventInfo"].ToString();
                oAuditList.Add(oAudit);
            }
        }

        private void LoadLayers(DataSet dsField)
        {
            DataTable oTable = dsField.Tables["LayerInfo"];
            // An empty filter selects every row, sorted by SortOrder so layers are added in their
            // saved order. A value that can't be parsed throws out of LoadData to Open.
            DataRow[] oRows = oTable.Select("", "SortOrder");

            foreach (DataRow oRowTemp in oRows)
            {
                LayerItem oLayer = new LayerItem();
                oLayer.LayerId = int.Parse(oRowTemp["LayerId"].ToString());
                oLayer.Name = oRowTemp["Name"].ToString();
                oLayer.IsVisible = bool.Parse(oRowTemp["IsVisible"].ToString());
                oLayers.Add(oLayer, false);
            }

            // A file with no layer rows still gets a visible layer with id 0, so every field has
            // at least one layer.
            if (oLayers.Count == 0)
            {
                LayerItem oLayer = new LayerItem();
                oLayer.LayerId = 0;
                oLayer.Name = "Base Layer";
                oLayer.IsVisible = true;
                oLayers.Add(oLayer, false);
            }
        }

        private void LoadVideos(DataSet dsField)
        {
            DataTable oTable = dsField.Tables["VideoLib"];
            // Videos are added in SortOrder order with their id, file name and comments.
            DataRow[] oRows = oTable.Select("", "SortOrder");
            foreach (DataRow oRowTemp in oRows)
            {
                VideoItem oVideo = new VideoItem();
                oVideo.VideoId = int.Parse(oRowTemp["VideoId"].ToString());
                oVideo.Filename = oRowTemp["Filename"].ToString();
                oVideo.Comments = oRowTemp["Comments"].ToString();
                oVideoLibrary.Add(oVideo, false);
            }
        }


        private void LoadAssociations(DataSet dsField, LineTypeList oLineTypeList, enBallPosition iBallPosition)
        {
            DataTable oTable = dsField.Tables["ItemAssociation"];
            // Rows are processed in ascending AssociationId order.
            DataRow[] oRows = oTable.Select("", "AssociationId");

            // Maps an association id to the id of the association it references. These are
            // resolved after all rows are read, because a referenced association may come later or
            // may be dropped.
            Dictionary<int, int> refAssocationMap = new Dictionary<int, int>();
            // Not-rendered links between a Hit and a ReceiveBall line; they are never added
            // themselves and are used after the loop to pair rendered associations.
            ItemAssociationList HitReceiveRefAssociationToSetAfter = new ItemAssociationList();
            for (int i = 0; i < oRows.Length; i++)
            {
               
                // Each row has its own try, so a row that fails to parse or resolve is logged and
                // skipped while the rest still load.
                try
                {
                    DataRow oRowTemp = oRows[i];

                    ItemAssociation oAssociation = new ItemAssociation();

                    oAssociation.ItemId = int.Parse(oRowTemp["AssociationId"].ToString());
                    // Source and target are looked up by item id in the already loaded items.
                    oAssociation.SourceItem = oItems[oItems.IndexOf(int.Parse(oRowTemp["SourceItemId"].ToString()))];
                    oAssociation.TargetItem = oItems[oItems.IndexOf(int.Parse(oRowTemp["TargetItemId"].ToString()))];

                    oAssociation.NotRendered = bool.Parse(oRowTemp["NotRendered"].ToString());

                    // A Mode column takes precedence; without it, the older Delay boolean chooses
                    // between Normal and Delay.
                    if (oRowTemp["Mode"] != DBNull.Value) // Enum assigning mode
                    {
                        oAssociation.AssociationMode = (enAssociationMode)int.Parse(oRowTemp["Mode"].ToString());
                        if (oAssociation.AssociationMode == enAssociationMode.Tag)
                        {
                            // A Tag association uses a copy of its stored line type. Without one
                            // it takes the first Move line type for the configured base line mode,
                            // and if there is none the lookup throws and the row is skipped.
                            if (oRowTemp["TagLineTypeId"] != DBNull.Value)
                            {
                                oAssociation.TagLineType = oLineTypeList[oLineTypeList.IndexOf(int.Parse(oRowTemp["TagLineTypeId"].ToString()))].Copy();
                            }
                            else
                            {
                                oAssociation.TagLineType = oLineTypeList.GetByBaseType(FieldHeader.Config.BaseLineMode, enBaseLineType.Move)[0];//tag lines are only drawn in 4 point mode 
                            }
                        }
                    }
                    else if (!bool.Parse(oRowTemp["Delay"].ToString()))
                    {
                        oAssociation.AssociationMode = enAssociationMode.Normal;
                    }
                    else
                    {
                        oAssociation.AssociationMode = enAssociationMode.Delay;
                    }

                    //Flag is set if we load with a problem
                    bool bOk = true;

                    // Without a stored value the delay percentage is 1.0.
                    if (oRowTemp["DelayPercent"] != DBNull.Value)
                    {
                        oAssociation.DelayPercentage = float.Parse(oRowTemp["DelayPercent"].ToString());
                    }
                    else
                    {
                        oAssociation.DelayPercentage = 1.0f;
                    }

                    //Ball association (if valid)
                    if (int.Parse(oRowTemp["BallId"].ToString()) != 0)
                    {
                        // A nonzero BallId that matches no loaded item clears the ball and marks
                        // the row as failed, so the association is not added.
                        if (oItems.IndexOf(int.Parse(oRowTemp["BallId"].ToString())) > -1)
                        {
                            oAssociation.Ball = (ItemBall)oItems[oItems.IndexOf(int.Parse(oRowTemp["BallId"].ToString()))];
                        }
                        else
                        {
                            oAssociation.Ball = null;
                            bOk = false;
                        }
                    }
                    else
                    {
                        // A BallId of zero means the association carries no ball.
                        oAssociation.Ball = null;
                    }

                    // For a rendered association with a shared point whose target is a ReceiveBall
                    // line, the target item is hidden.
                    if (oAssociation.HasSharedPoint() && !oAssociation.NotRendered && oAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))
                    {
                        oAssociation.TargetItem.Hidden = true;//hides the target item, so that 4 point lines only show start and end. 
                    }


                    // The associate of the current association 
                    if (oRowTemp["RefAssId"] != DBNull.Value && int.Parse(oRowTemp["RefAssId"].ToString()) != 0)
                    {
                        // Null or zero references are ignored. If two rows share an AssociationId,
                        // Add throws on the second and that row is skipped.
                        refAssocationMap.Add(oAssociation.ItemId, int.Parse(oRowTemp["RefAssId"].ToString()));
                    }
                    // Load next/prev association IDs incase any manual additions to xml files have happened
                    if (oRowTemp["NextAssociationId"] != DBNull.Value && int.Parse(oRowTemp["NextAssociationId"].ToString()) != 0)
                    {
                        // Null or zero keep the property's existing value; the Delay branch below
                        // treats -1 as unset.
                        oAssociation.NextAssociationId = int.Parse(oRowTemp["NextAssociationId"].ToString());
                    }
                    if (oRowTemp["PrevAssociationId"] != DBNull.Value && int.Parse(oRowTemp["PrevAssociationId"].ToString()) != 0)
                    {
                        // Same rule for the previous association id.
                        oAssociation.PrevAssociationId = int.Parse(oRowTemp["PrevAssociationId"].ToString());
                    }

                    if (oRowTemp["PassFrom"] != DBNull.Value)
                    {
                        // A missing PassFrom uses the default ball position passed in; a stored
                        // zero keeps the value the association already had.
                        if (int.Parse(oRowTemp["PassFrom"].ToString()) != 0)
                        {
                            oAssociation.PassFromPosition = (enBallPosition)int.Parse(oRowTemp["PassFrom"].ToString());
                        }
                    }
                    else
                    {
                        // Default ball position passed in from Open via the controller's field
                        // info.
                        oAssociation.PassFromPosition = iBallPosition;
                    }
                    // PassTo follows the same rules as PassFrom.
                    if (oRowTemp["PassTo"] != DBNull.Value)
                    {
                        if (int.Parse(oRowTemp["PassTo"].ToString()) != 0)
                        {
                            oAssociation.PassToPosition = (enBallPosition)int.Parse(oRowTemp["PassTo"].ToString());
                        }
                    }
                    else
                    {
                        oAssociation.PassToPosition = iBallPosition;
                    }

                    if (oAssociation.AssociationMode == enAssociationMode.Delay)
                    {
                        // A Delay association with no previous id takes the first association in
                        // its source item's SourceAssociation list. If that list is empty, the
                        // association is logged and dropped.
                        if (oAssociation.PrevAssociationId == -1)
                        {
                            if (oAssociation.SourceItem.SourceAssociation.Count > 0)
                            {
                                oAssociation.PrevAssociationId = oAssociation.SourceItem.SourceAssociation[0].ItemId;
                            }
                            else
                            {
                                Logging.WriteToLog("oAssociation.SourceItem.SourceAssociation.Count == 0 " + oAssociation.ToString());
                                bOk = false;

                            }
                        }
                        // Likewise, a missing next id is taken from the first association in the
                        // target item's TargetAssociation list, or the row is dropped.
                        if (oAssociation.NextAssociationId == -1)
                        {
                            if (oAssociation.TargetItem.TargetAssociation.Count > 0)
                            {
                                oAssociation.NextAssociationId = oAssociation.TargetItem.TargetAssociation[0].ItemId;
                            }
                            else
                            {
                                Logging.WriteToLog("oAssociation.TargetItem.TargetAssociation.Count == 0 " + oAssociation.ToString());
                                bOk = false;

                            }
                        }

                    }

                    // Rows flagged as failed by the ball or delay checks are not added anywhere.
                    if (bOk)
                    {

                        // Because && binds tighter than ||, this matches either Hit-to-ReceiveBall
                        // or ReceiveBall-to-Hit.
                        if (oAssociation.SourceItem.IsBaseLineType(enBaseLineType.Hit) && oAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall)
                            || oAssociation.SourceItem.IsBaseLineType(enBaseLineType.ReceiveBall) && oAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit))
                        {
                            //Ref associations need to be set after all associations are loaded (dependent on the items when not in order). 
                            if (oAssociation.NotRendered)
                            {
                                // A not-rendered Hit/ReceiveBall link is set aside and never added
                                // to the collections; continue skips the adds below.
                                HitReceiveRefAssociationToSetAfter.Add(oAssociation);
                                continue;//don't add still 
                            }
                        }
                        // Each kept association is added to the oAssociations field and to the
                        // Associations collection, and both are used later.
                        oAssociations.Add(oAssociation, false);
                        Associations.AddItemAssociation(oAssociation);
                    }
                }
                catch (Exception ex)
                {
                    // The row is logged and skipped; loading carries on with the next row.
                    Logging.ProcessExpetion(ex);
                }
            }


            // Match ref association for selected association 
            foreach (int iAssociationId in refAssocationMap.Keys)
            {
                // Both ids are resolved against the associations actually kept, so a link to a
                // dropped or absent association is skipped.
                int iAssociation = this.Associations.IndexOf(iAssociationId);
                int iRef = this.Associations.IndexOf(refAssocationMap[iAssociationId]);
                if (iAssociation < 0 || iRef < 0) { continue; }
                ItemAssociation oRefSource = this.Associations[iAssociation];
                if (refAssocationMap[iAssociationId] != 0)
                {
                    // Entries whose ids were not loaded are skipped above.
                    oRefSource.RefAssociation = this.Associations[iRef];
                }
            }


            // Each set-aside link pairs two rendered associations: the target item's single
            // TargetAssociation and the source item's single TargetAssociation reference each
            // other. The first also takes the second's ball if it has none. This happens only when
            // both lists hold exactly one entry and the first has no reference yet.
            foreach (ItemAssociation firstLineAssociations in HitReceiveRefAssociationToSetAfter)
            {

                var targetAssociation = firstLineAssociations.TargetItem.TargetAssociation;
                var sourceAssociation = firstLineAssociations.SourceItem.TargetAssociation;
                if (targetAssociation.Count == 1 && sourceAssociation.Count == 1 && targetAssociation[0].RefAssociation == null)
                {
                    targetAssociation[0].RefAssociation = sourceAssociation[0];
                    sourceAssociation[0].RefAssociation = targetAssociation[0];
                    if (targetAssociation[0].Ball == null)
                    {
                        targetAssociation[0].Ball = sourceAssociation[0].Ball;
                    }
                }
            }

            //Legacy File compatibility level fix. Will be removed when file version is changed. 
            if (FieldHeader.Version.CompareTo(sFileVersion) < 0)
            {
                // Each owner item's trace is numbered on its own, with the counter starting again
                // at 1.
                foreach (Item oItem in Items.GetItemsByOwner())
                {
                    ItemPlayer oPlayer = oItem as ItemPlayer;
                    int iLevel = 1;
                    if (oPlayer != null)
                    {
                        foreach (ItemAssociation oAss in oPlayer.TraceAssociation)
                        {
                            ItemLine oTempLineSource = oAss.SourceItem as ItemLine;
                            ItemLine oTempLineTarget = oAss.TargetItem as ItemLine;

                            // The source line gets the next level unless it is a ReceiveBall line,
                            // and the target always does. With associations A (line1 to line2) and
                            // B (line2 to line3), line1 gets 1, line2 gets 2 and then 3, and line3
                            // gets 4.
                            if (oTempLineSource != null && !oTempLineSource.IsBaseLineType(enBaseLineType.ReceiveBall))
                            {
                                oTempLineSource.LineLevel = iLevel;
                                iLevel++;
                            }
                            if (oTempLineTarget != null)
                            {
                                oTempLineTarget.LineLevel = iLevel;
                                iLevel++;
                                // A Hit or ReceiveBall target with a reference ends up at the same
                                // level as the reference's target, whichever is larger: levels 3
                                // and 5 both become 5.
                                if ((oTempLineTarget.IsBaseLineType(enBaseLineType.ReceiveBall) || oTempLineTarget.IsBaseLineType(enBaseLineType.Hit)))
                                {
                                    if (oAss.RefAssociation != null)
                                    {
                                        if (((ItemLine)oAss.RefAssociation.TargetItem).LineLevel < oTempLineTarget.LineLevel)
                                        {
                                            ((ItemLine)oAss.RefAssociation.TargetItem).LineLevel = oTempLineTarget.LineLevel;
                                        }
                                        else
                                        {
                                            oTempLineTarget.LineLevel = ((ItemLine)oAss.RefAssociation.TargetItem).LineLevel;
                                        }
                                    }

                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the Items (Players,Lines, Balls, Markers, Labels, Zones) from the data set
        /// </summary>
        /// <param name="dsField">DataSet containing the field</param>
        /// <param name="oLineTypeList">The LineTypes of the field</param>
        /// <param name="oImageLoader">Instance of the Image loader</param>
        private void LoadItems(DataSet dsField, LineTypeList oLineTypeList, ImageLoaderBase oImageLoader, PointList oTempPointList)
        {
            // Item rows are processed in ascending ItemId order.
            DataTable oTable = dsField.Tables["Item"];
            DataRow[] oRows = oTable.Select("", "ItemId");

            // Owners are recorded as item id to owner id and set after the loop, since an owner
            // may have a larger id than the item it owns.
            Hashtable oLoadedOwners = new Hashtable();
            for (int i = 0; i < oRows.Length; i++)
            {
                DataRow oRowTemp = oRows[i];
                Item oItem = null;
                FieldSize oSize;

                // The ItemType column chooses the subclass and which columns are read; a type with
                // no case here leaves oItem null.
                switch ((enItemType)int.Parse(oRowTemp["ItemType"].ToString()))
                {
                    case enItemType.Player:
                        {
                            oItem = new ItemPlayer();
                            ((ItemPlayer)oItem).ImageId = int.Parse(oRowTemp["ImageId"].ToString());
                        }
                        break;
                    case enItemType.Line:
                        {
                            oItem = new ItemLine();
                            float fDefaultSpeedMod = 1;
                            // A LineTypeId of -1 marks a free-drawn line that gets a label line
                            // type and its own styling. Any other id takes type, caps and speed
                            // from the field's line types.
                            if (int.Parse(oRowTemp["LineTypeId"].ToString()) != -1)
                            {
                                //Get the type of line
                                ((ItemLine)oItem).LineType = oLineTypeList.GetById(int.Parse(oRowTemp["LineTypeId"].ToString()));
                                // When the stored type has been replaced, the replacement is used
                                // and the speed ratio is kept. For example, an original speed of
                                // 12 over a replacement speed of 8 gives a SpeedMod of 1.5, which
                                // is also the default if the Speed column is empty.
                                if (((ItemLine)oItem).LineType.ReplacedId != -1)
                                {
                                    int orgSpeed = ((ItemLine)oItem).LineType.Speed;
                                    ((ItemLine)oItem).LineType = oLineTypeList.GetById(((ItemLine)oItem).LineType.ReplacedId);
                                    ((ItemLine)oItem).SpeedMod = fDefaultSpeedMod = (float)orgSpeed / ((ItemLine)oItem).LineType.Speed;

                                }
                                ((ItemLine)oItem).ArrowHeadStart = ((ItemLine)oItem).LineType.StartLineCap;
                                ((ItemLine)oItem).ArrowHeadEnd = ((ItemLine)oItem).LineType.EndLineCap;
                            }
                            else
                            {
                                ((ItemLine)oItem).ImageId = -1;
                                ((ItemLine)oItem).LineType = LineTypeInfo.CreateLabelLine();
                                // Width and colour are read together, and only when a LineWidth
                                // value exists.
                                if (oRowTemp["LineWidth"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).LineWidth = int.Parse(oRowTemp["LineWidth"].ToString());
                                    ((ItemLine)oItem).LineColour = int.Parse(oRowTemp["LineColour"].ToString());
                                }
                                //Type of Freehand line
                                if (oRowTemp["FreeLineType"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).FreeLineType = (enBaseLineStyles)int.Parse(oRowTemp["FreeLineType"].ToString());
                                }
                                else
                                {
                                    ((ItemLine)oItem).FreeLineType = enBaseLineStyles.Solid;
                                }
                                //Arrow Head flags
                                //Legacy arrowheadstart/end
                                if (oRowTemp["ArrowHeadStart"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).ArrowHeadStart = bool.Parse(oRowTemp["ArrowHeadStart"].ToString()) ? enLineCap.Arrow : enLineCap.None;
                                }
                                else
                                {
                                    ((ItemLine)oItem).ArrowHeadStart = enLineCap.None;
                                }
                                // Older files store boolean arrow flags: a missing start flag
                                // means no cap, and a missing end flag means an arrow.
                                if (oRowTemp["ArrowHeadEnd"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).ArrowHeadEnd = bool.Parse(oRowTemp["ArrowHeadEnd"].ToString()) ? enLineCap.Arrow : enLineCap.None;
                                }
                                else
                                {
                                    ((ItemLine)oItem).ArrowHeadEnd = enLineCap.Arrow;
                                }
                                //New Linecap flags 
                                if (oRowTemp["LineCapStart"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).ArrowHeadStart = (enLineCap)int.Parse(oRowTemp["LineCapStart"].ToString());
                                }
                                // Like LineCapStart just above, a stored LineCapEnd replaces the
                                // legacy end flag with an explicit cap value.
                                if (oRowTemp["LineCapEnd"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).ArrowHeadEnd = (enLineCap)int.Parse(oRowTemp["LineCapEnd"].ToString());
                                }


                                //Style - Line Shape 
                                if (oRowTemp["LineStyleId"] != DBNull.Value)
                                {
                                    ((ItemLine)oItem).LineStyleId = int.Parse(oRowTemp["LineStyleId"].ToString());
                                    ((ItemLine)oItem).SetStyle(Images.GetById(((ItemLine)oItem).LineStyleId).Defaults);
                                }
                                else// Set default line and width based n the ine 
                                {
                                    // With no stored style, a fixed style id is chosen from the
                                    // free line type, and that image's defaults are applied. A
                                    // type not listed keeps the LineStyleId the line already had.
                                    switch (((ItemLine)oItem).FreeLineType)
                                    {
                                        case enBaseLineStyles.None:
                                        case enBaseLineStyles.Solid:
                                            ((ItemLine)oItem).LineStyleId = 31;
                                            break;
                                        case enBaseLineStyles.Dash:
                                            ((ItemLine)oItem).LineStyleId = 32;
                                            break;
                                        case enBaseLineStyles.Shape:
                                        case enBaseLineStyles.ShapeSolidLine:
                                        case enBaseLineStyles.ShapeDashLine:
                                            ((ItemLine)oItem).LineStyleId = 33;
                                            break;
                                        case enBaseLineStyles.DoubleLine:
                                            ((ItemLine)oItem).LineStyleId = 34;
                                            break;
                                    }//select based type
                                    ((ItemLine)oItem).SetStyle(Images.GetById(((ItemLine)oItem).LineStyleId).Defaults);
                                }//Line Style 
                            }//Freehand or lineType

                            // Legacy to curve
                            if (oRowTemp["ToCurve"] != DBNull.Value)
                            {
                                // The legacy ToCurve column takes precedence over LineMode; only
                                // the exact text "true" gives a curve, and any other text gives a
                                // normal line.
                                if (oRowTemp["ToCurve"].ToString() == "true")
                                {
                                    ((ItemLine)oItem).LineMode = enLineMode.Curve;
                                }
                                else
                                {
                                    ((ItemLine)oItem).LineMode = enLineMode.Normal;
                                }
                            }
                            else if (oRowTemp["LineMode"] != DBNull.Value)
                            {
                                ((ItemLine)oItem).LineMode = (enLineMode)int.Parse(oRowTemp["LineMode"].ToString());
                            }
                            else
                            {
                                ((ItemLine)oItem).LineMode = enLineMode.Normal;
                            }

                            // A missing rotation speed defaults to 1.
                            if (oRowTemp["RotationSpeed"] != DBNull.Value)
                            {
                                ((ItemLine)oItem).RotationSpeed = float.Parse(oRowTemp["RotationSpeed"].ToString());
                            }
                            else
                            {
                                ((ItemLine)oItem).RotationSpeed = 1f;
                            }
                            // A non-normal line keeps its first control point id in the
                            // ZoneEndPointId column. That point is marked as a curve point and
                            // added to the field's points.
                            if (((ItemLine)oItem).LineMode != enLineMode.Normal)
                            {
                                FieldPoint oCurvePoint = oTempPointList.GetById(int.Parse(oRowTemp["ZoneEndPointId"].ToString()));
                                oCurvePoint.Mode = enPointMode.Curve;
                                ((ItemLine)oItem).CurvePoint = oCurvePoint;
                                oPoints.Add(oCurvePoint, false);
                                // Line types that allow a second bend get a second control point.
                                // It comes from SparePointId when that is nonzero; otherwise it is
                                // a copy of the first control point, added to the temporary list
                                // and to the field's points.
                                if (((ItemLine)oItem).LineType.CanCurve2nd)
                                {
                                    int iSparePointId = 0;
                                    if (oRowTemp["SparePointId"] != DBNull.Value)
                                    {
                                        iSparePointId = int.Parse(oRowTemp["SparePointId"].ToString());
                                    }
                                    if (iSparePointId != 0)
                                    {
                                        oCurvePoint = oTempPointList.GetById(iSparePointId);
                                        oCurvePoint.Mode = enPointMode.Curve;
                                        ((ItemLine)oItem).CurvePoint2 = oCurvePoint;
                                        oPoints.Add(oCurvePoint, false);
                                    }
                                    else
                                    {
                                        ((ItemLine)oItem).CurvePoint2 = oCurvePoint.Copy();
                                        oTempPointList.Add(((ItemLine)oItem).CurvePoint2, true);
                                        oPoints.Add(((ItemLine)oItem).CurvePoint2, false);
                                    }
                                }
                            }

                            //Speed
                            if (oRowTemp["ReceiveMode"] != DBNull.Value)
                            {
                                ((ItemLine)oItem).PassReceiveMode = (enPassReceiveMode)int.Parse(oRowTemp["ReceiveMode"].ToString());
                            }
                            else
                            {
                                ((ItemLine)oItem).PassReceiveMode = enPassReceiveMode.Timed;
                            }

                            // A stored Speed overrides the default, which is 1 or the replacement
                            // ratio worked out above.
                            if (oRowTemp["Speed"] != DBNull.Value)
                            {
                                ((ItemLine)oItem).SpeedMod = float.Parse(oRowTemp["Speed"].ToString());
                            }
                            else
                            {
                                ((ItemLine)oItem).SpeedMod = fDefaultSpeedMod;//default
                            }

                        }
                        break;

                    case enItemType.Ball:
                        {
                            oItem = new ItemBall();
                            ((ItemBall)oItem).ImageId = int.Parse(oRowTemp["ImageId"].ToString());
                            // A ball whose image is not of Ball type is given the first Ball-type
                            // image instead.
                            ImageInfo iITemp = Images.GetById(((ItemBall)oItem).ImageId);
                            //If street sport or back com, replace ball with a standard deflated ball to avoid white ball issue on icon. 
                            if (iITemp.ItemType != enItemType.Ball)
                            {
                                iITemp = Images.GetByType(enItemType.Ball)[0];
                                ((ItemBall)oItem).ImageId = iITemp.Id;
                            }
                        }
                        break;

                    case enItemType.Marker:
                        {
                            oItem = new ItemMarker();
                            ((ItemMarker)oItem).ImageId = int.Parse(oRowTemp["ImageId"].ToString());
                        }
                        break;

                    case enItemType.Label:
                        {
                            // FontSize is parsed with the application's number format, unlike the
                            // other numeric columns in this method.
                            oItem = new ItemLabel();
                            ((ItemLabel)oItem).ImageId = int.Parse(oRowTemp["ImageId"].ToString());
                            ((ItemLabel)oItem).FontFace = oRowTemp["FontFace"].ToString();
                            ((ItemLabel)oItem).FontSize = float.Parse(oRowTemp["FontSize"].ToString(), ApplicationSettings.NumInfo);
                            ((ItemLabel)oItem).ForeColour = int.Parse(oRowTemp["FontColour"].ToString());
                            ((ItemLabel)oItem).BackColour = int.Parse(oRowTemp["BackColour"].ToString());
                            ((ItemLabel)oItem).ShowBackColour = bool.Parse(oRowTemp["ShowBackColour"].ToString());
                            ((ItemLabel)oItem).Alpha = int.Parse(oRowTemp["FontAlpha"].ToString());
                        }
                        break;

                    case enItemType.Zone:
                        {
                            oItem = new ItemZone();
                            ((ItemZone)oItem).ZoneColour = int.Parse(oRowTemp["ZoneColour"].ToString());
                            ((ItemZone)oItem).ImageId = int.Parse(oRowTemp["ImageId"].ToString());

                            // An ImageId of -1 means the zone's image is stored in the row as
                            // base64 and is loaded through the image loader.
                            if (((ItemZone)oItem).ImageId == -1)
                            {
                                ImageInfo oImage = oImageLoader.LoadImageBytes(Convert.FromBase64String(oRowTemp["ImageData"].ToString()));
                                ((ItemZone)oItem).ZoneImage = oImage;
                            }

                            FieldPoint oPntCorner2 = oTempPointList[oTempPointList.IndexOf(int.Parse(oRowTemp["ZoneEndPointId"].ToString()))];
                            FieldPoint oStartPoint = oTempPointList[oTempPointList.IndexOf(int.Parse(oRowTemp["ItemPoint"].ToString()))];

                            // Width and height are the corner offsets: a start at (10,20) with the
                            // end corner at (110,70) gives W 100 and H 50.
                            oStartPoint.PointW = oPntCorner2.PointX - oStartPoint.PointX;
                            oStartPoint.PointH = oPntCorner2.PointY - oStartPoint.PointY;
                            oStartPoint.Mode = enPointMode.Zone;
                            oPoints.Add(oStartPoint, false);

                            // Missing marker count, border and fill flags get the defaults 0,
                            // false and true.
                            if (oRowTemp["ZoneNumMarkers"] != DBNull.Value)
                            {
                                ((ItemZone)oItem).NumMarkers = int.Parse(oRowTemp["ZoneNumMarkers"].ToString());
                            }
                            else
                            {
                                //Force update.
                                ((ItemZone)oItem).NumMarkers = 0;
                            }

                            if (oRowTemp["ZoneShowBorder"] != DBNull.Value)
                            {
                                ((ItemZone)oItem).ShowBorder = bool.Parse(oRowTemp["ZoneShowBorder"].ToString());
                            }
                            else
                            {
                                ((ItemZone)oItem).ShowBorder = false;
                            }
                            if (oRowTemp["ZoneShowFill"] != DBNull.Value)
                            {
                                ((ItemZone)oItem).ShowFill = bool.Parse(oRowTemp["ZoneShowFill"].ToString());
                            }
                            else
                            {
                                ((ItemZone)oItem).ShowFill = true;
                            }
                            if (oRowTemp["ZoneMarkerImageId"] != DBNull.Value)
                            {
                                ((ItemZone)oItem).MarkerId = int.Parse(oRowTemp["ZoneMarkerImageId"].ToString());
                            }
                            else
                            {
                                ((ItemZone)oItem).MarkerId = -1;
                            }


                            // An embedded image is scaled to the zone size: a 200 by 100 image in
                            // a 100 by 50 zone is scaled by 0.5 on both axes.
                            if (((ItemZone)oItem).ImageId == -1)
                            {
                                oSize = ((ItemZone)oItem).ZoneImage.GetMainSize();
                                float xMod = oStartPoint.PointW / oSize.Width;
                                float yMod = oStartPoint.PointH / oSize.Height;
                                ((ItemZone)oItem).ZoneImage.Scale(xMod, yMod);
                                //Zone orignal image image should not be set as an Iamge for this particular case. 
                            }
                        }
                        break;
                }
                if (oItem != null)
                {
                    // Id, type, name and line level are set for every created item, whatever its
                    // subclass.
                    oItem.ItemId = int.Parse(oRowTemp["ItemId"].ToString());
                    oItem.ItemType = (enItemType)int.Parse(oRowTemp["ItemType"].ToString());
                    oItem.Name = oRowTemp["ItemName"].ToString();
                    oItem.LineLevel = int.Parse(oRowTemp["LineLevel"].ToString());
                    // Item Angle / Direction
                    if (oRowTemp["Angle"] != DBNull.Value)
                    {
                        // Use float value
                        oItem.Angle = float.Parse(oRowTemp["Angle"].ToString(), ApplicationSettings.NumInfo);
                    }
                    else
                    {
                        // Previous facing setup compaitibity
                        switch ((FieldData.Item.enFacing)int.Parse(oRowTemp["Facing"].ToString()))
                        {
                            // Older files store a facing instead of an angle; None and Up map to
                            // 270, Right to 0, Down to 90 and Left to 180.
                            case FieldData.Item.enFacing.None:
                            case FieldData.Item.enFacing.Up:
                                oItem.Angle = 270;
                                break;
                            case FieldData.Item.enFacing.Right:
                                oItem.Angle = 0;
                                break;
                            case FieldData.Item.enFacing.Down:
                                oItem.Angle = 90;
                                break;
                            case FieldData.Item.enFacing.Left:
                                oItem.Angle = 180;
                                break;
                        }
                    }

                    ImageInfo oImage = Images.GetById(oItem.ImageId);
                    // A replaced image id is swapped for its replacement, one step only.
                    if (oImage != null && oImage.ReplacedId != -1)
                    {
                        oItem.ImageId = oImage.ReplacedId;
                    }

                    //Save owner, as hashtable, and set up after - will be faster.
                    if (int.Parse(oRowTemp["OwnerId"].ToString()) > 0)
                    {
                        // Only a positive OwnerId records an owner.
                        oLoadedOwners.Add(oItem.ItemId, int.Parse(oRowTemp["OwnerId"].ToString()));
                    }
                    // The item's point is taken from the temporary list by the id in the ItemPoint
                    // column.
                    oItem.ItemPoint = oTempPointList[oTempPointList.IndexOf(int.Parse(oRowTemp["ItemPoint"].ToString()))];
                    if (oItem.ItemPoint.Mode != enPointMode.Zone)
                    {
                        // Points of items other than zones have their width and height reset to
                        // zero. Labels, and lines whose ImageId is -1 such as free-drawn lines,
                        // get their point in label mode.
                        oItem.ItemPoint.PointW = 0;
                        oItem.ItemPoint.PointH = 0;
                        if (oItem.ItemType == enItemType.Label || (oItem.ItemType == enItemType.Line && oItem.ImageId == -1))
                        {
                            oItem.ItemPoint.Mode = enPointMode.Label;//Label on the end fo a line. 
                        }
                    }
                    else // Zone
                    {
                        // A zone point is set again with its own position and size through
                        // SetXYWH.
                        oItem.ItemPoint.SetXYWH(oItem.ItemPoint.PointX, oItem.ItemPoint.PointY, oItem.ItemPoint.PointW, oItem.ItemPoint.PointH);
                        if (((ItemZone)oItem).ImageId != -1)
                        {
                            ImageInfo oTempImage = Images.GetById(((ItemZone)oItem).ImageId);
                            // For marker zone types, the stored marker id is replaced with the
                            // first Marker image, and marker points are created for the zone
                            // shape.
                            if (oTempImage.ZoneType == enZoneType.EllipseMarkers || oTempImage.ZoneType == enZoneType.RectangleMarkers)
                            {
                                //Default Marker ID. List filled (hopefully) by time this is called
                                ((ItemZone)oItem).MarkerId = Images.GetByType(enItemType.Marker)[0].Id;
                                ((ItemZone)oItem).CreateMakerPoints(oTempImage.ZoneType);
                            }
                        }
                    }
                    
                    // Only points that belong to items are copied into the field's point list.
                    oPoints.Add(oItem.ItemPoint, false);
                }

                oItems.Add(oItem, false);

            }

            //Setting owners
            foreach (int iOwnerId in oLoadedOwners.Keys)
            {
                // Each recorded item gets as its Owner the loaded item whose id was stored in its
                // row's OwnerId column.
                int iOwned = oItems.IndexOf((int)oLoadedOwners[iOwnerId]);
                oItems[oItems.IndexOf(iOwnerId)].Owner = oItems[iOwned];
            }
        }
        #endregion
    }
}
