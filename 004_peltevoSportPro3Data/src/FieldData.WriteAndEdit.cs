/*
 * Moves a field drawing between an ADO.NET DataSet and its in-memory model, and edits that model.
 * GetHeader and LoadPoints read the Header and Point tables into the header and a point list.
 * UpdateHeader and WriteData go the other way, filling the Header row and appending rows for
 * points, items, associations, videos, layers, audit entries and categories. AddItem and
 * AddAssociation build new objects, size or measure them and add audit text, while DeleteItem
 * dispatches by item type to helpers that unlink associations, remove items and points, and push
 * undo records. State is shared through the point, item and association lists, UndoList and the
 * audit list, and every DeleteItem call ends with RefreshFrames recomputing all associations.
 */
using System.Collections.Generic;
using System.Data;

namespace peltevo.SportPro3.Data
{
    public partial class FieldData
    {
        //--------------------Data Management----------------------------
        private void LoadPoints(DataSet dsField, PointList oTempPointList)
        {
            // Copies every Point row into oTempPointList in ascending PointId order, because
            // Select with an empty filter and a PointId sort returns all rows sorted that way.
            // Coordinates are parsed with ApplicationSettings.NumInfo, the same format WriteData
            // uses when it stores them as strings.
            DataTable dtPoints = dsField.Tables["Point"];
            foreach (DataRow tmpRow in dtPoints.Select("", "PointId"))
            {
                FieldPoint oPoint = new FieldPoint();
                oPoint.PointId = int.Parse(tmpRow["PointId"].ToString());
                oPoint.PointX = float.Parse(tmpRow["PointX"].ToString(), ApplicationSettings.NumInfo);
                oPoint.PointY = float.Parse(tmpRow["PointY"].ToString(), ApplicationSettings.NumInfo);
                // Each point takes oHeader.Scale as it stands when this method runs; a scale set
                // later is not picked up here.
                oPoint.CurrentScale = oHeader.Scale;
                // Rows with a null LayerId land on layer 0.
                if (tmpRow["LayerId"] != System.DBNull.Value)
                {
                    oPoint.LayerId = int.Parse(tmpRow["LayerId"].ToString());
                }
                else
                {
                    oPoint.LayerId = 0;
                }
                oTempPointList.Add(oPoint, false);
            }

        }

        /// <summary>
        /// Reads the first Header row into FieldHeader, so the table must hold at least one row, as
        /// Rows[0] is taken without a count check. SportId, FieldScale and Rotation have no null
        /// test and must be present and parseable.
        /// </summary>
        private void GetHeader(DataSet dsField)
        {
            DataRow tmpRow = dsField.Tables["Header"].Rows[0];
            FieldHeader.SportId = int.Parse(tmpRow["SportId"].ToString());
            if (tmpRow["FieldId"] != System.DBNull.Value)
            {
                FieldHeader.FieldId = int.Parse(tmpRow["FieldId"].ToString());
            }
            else
            {
                FieldHeader.FieldId = -1; // default is global file
            }
            // A scale string longer than one character with no '.' is divided by 100: "150" gives
            // 1.5 and "75" gives 0.75, while "1" and "1.5" are used as written.
            if ((tmpRow["FieldScale"].ToString().Length > 1) && (!tmpRow["FieldScale"].ToString().Contains(".")))
            {
                FieldHeader.Scale = float.Parse(tmpRow["FieldScale"].ToString(), ApplicationSettings.NumInfo) / 100f;
            }
            else
            {
                FieldHeader.Scale = float.Parse(tmpRow["FieldScale"].ToString(), ApplicationSettings.NumInfo);
            }
            FieldHeader.Version = tmpRow["Version"].ToString();
            // When Category or Comments is null, the value already in FieldHeader is kept rather
            // than cleared.
            if (tmpRow["Category"] != System.DBNull.Value)
            {
                FieldHeader.Category = tmpRow["Category"].ToString();
            }
            FieldHeader.Rotation = (enFieldRotation)int.Parse(tmpRow["Rotation"].ToString());

            // Following fields not always in DB
            if (tmpRow["PrintRotation"] != System.DBNull.Value)
            {
                // A non-null PrintRotation is taken to mean that all the print columns are filled,
                // because PrintScale, PrintVertPos, PrintHorizPos and PrintColour are parsed
                // without their own null checks. PrintColour must hold text that bool.Parse
                // accepts, such as "True" or "False".
                FieldHeader.PrintRotation = (enFieldRotation)int.Parse(tmpRow["PrintRotation"].ToString());
                FieldHeader.PrintScale = int.Parse(tmpRow["PrintScale"].ToString());
                FieldHeader.VertPos = int.Parse(tmpRow["PrintVertPos"].ToString());
                FieldHeader.HorizPos = int.Parse(tmpRow["PrintHorizPos"].ToString());
                FieldHeader.Coloured = bool.Parse(tmpRow["PrintColour"].ToString());
            }
            if (tmpRow["Comments"] != System.DBNull.Value)
            {
                FieldHeader.Comments = tmpRow["Comments"].ToString();
            }
            if (tmpRow["PrintSectionLeft"] != System.DBNull.Value)
            {
                // Only PrintSectionLeft is tested, so when it is present the other three section
                // columns must be present and parseable too.
                FieldHeader.SectionLeft = float.Parse(tmpRow["PrintSectionLeft"].ToString(), ApplicationSettings.NumInfo);
                FieldHeader.SectionTop = float.Parse(tmpRow["PrintSectionTop"].ToString(), ApplicationSettings.NumInfo);
                FieldHeader.SectionWidth = float.Parse(tmpRow["PrintSectionWidth"].ToString(), ApplicationSettings.NumInfo);
                FieldHeader.SectionHeight = float.Parse(tmpRow["PrintSectionHeight"].ToString(), ApplicationSettings.NumInfo);
            }
            else
            {
                FieldHeader.SectionLeft = 0;
                FieldHeader.SectionTop = 0;
                FieldHeader.SectionWidth = 1;
                FieldHeader.SectionHeight = 1;
            }
            if(tmpRow["Config"]!=System.DBNull.Value)
            {
                // Stored XML replaces the Config object with one built by DrillConfig.FromXML.
                // Otherwise the existing Config instance is refilled through FromSettings, so
                // FieldHeader.Config must not be null on that path.
                FieldHeader.Config = DrillConfig.FromXML(tmpRow["Config"].ToString());
            }
            else
            {
                FieldHeader.Config.FromSettings();
            }

        }
        /// <summary>
        /// Update the Header rows with the current Header ready to add rows to the database
        /// </summary>
        /// <param name="dsField"></param>
        private void UpdateHeader(DataSet dsField)
        {
            // Writes FieldHeader back into the first Header row, creating a row only when the
            // table is empty.
            DataRow tmpRow;
            // Test for no header - not sure why this would go wrong but we have had bug reports!
            if (dsField.Tables["Header"].Rows.Count == 0)
            {
                // A row from NewRow stays detached until it is added below. It is filled first and
                // attached at the end, and the second count check still sees an empty table, so it
                // is added exactly once.
                tmpRow = dsField.Tables["Header"].NewRow();
            }
            else
            {
                tmpRow = dsField.Tables["Header"].Rows[0];
            }

            tmpRow["SportId"] = FieldHeader.SportId;
            // FieldId is written as it stands, so the -1 that GetHeader uses for a null FieldId
            // goes back as -1 rather than null.
            tmpRow["FieldId"] = FieldHeader.FieldId;

            // Floats are stored as strings in ApplicationSettings.NumInfo format, the format
            // GetHeader parses them with.
            tmpRow["FieldScale"] = FieldHeader.Scale.ToString(ApplicationSettings.NumInfo);
            tmpRow["Version"] = FieldHeader.Version;
            tmpRow["Category"] = FieldHeader.Category;
            tmpRow["Rotation"] = (int)FieldHeader.Rotation;
            tmpRow["PrintRotation"] = (int)FieldHeader.PrintRotation;
            tmpRow["PrintScale"] = FieldHeader.PrintScale;
            tmpRow["PrintVertPos"] = FieldHeader.VertPos;
            tmpRow["PrintHorizPos"] = FieldHeader.HorizPos;
            tmpRow["PrintColour"] = FieldHeader.Coloured;
            tmpRow["Comments"] = FieldHeader.Comments;
            tmpRow["PrintSectionLeft"] = FieldHeader.SectionLeft.ToString(ApplicationSettings.NumInfo);
            tmpRow["PrintSectionTop"] = FieldHeader.SectionTop.ToString(ApplicationSettings.NumInfo);
            tmpRow["PrintSectionWidth"] = FieldHeader.SectionWidth.ToString(ApplicationSettings.NumInfo);
            tmpRow["PrintSectionHeight"] = FieldHeader.SectionHeight.ToString(ApplicationSettings.NumInfo);
            tmpRow["Config"] = FieldHeader.Config.ToXML();
            if(dsField.Tables["Header"].Rows.Count==0)
            {
                dsField.Tables["Header"].Rows.Add(tmpRow);
            }
        }

        /// <summary>
        /// Appends one row per point, item, association, video, layer, audit entry and category to
        /// the matching tables of dsField; rows already in those tables are left in place. It
        /// returns true whenever it returns, and problems such as a missing table or column surface
        /// as exceptions instead.
        /// </summary>
        private bool WriteData(DataSet dsField)
        {
            bool bWrite = true;
            int i;
            FieldPoint oTempPoint;
            DataRow tempRow;

            // Zone items need an extra end-corner point that is not in oPoints, so fresh ids are
            // handed out from Points.NextId onwards. This counter is local and is not written back
            // to Points.
            int nextPointId = this.Points.NextId;

            //Point
            DataTable dtPoint = dsField.Tables["Point"];
            // Each point is written with its id, coordinates in NumInfo format and layer only;
            // width, height and CurrentScale are not stored.
            for (i = 0; i < oPoints.Count; i++)
            {
                FieldPoint oPoint = oPoints[i];
                tempRow = dtPoint.NewRow();
                tempRow["PointId"] = oPoint.PointId.ToString();
                tempRow["PointX"] = oPoint.PointX.ToString(ApplicationSettings.NumInfo);
                tempRow["PointY"] = oPoint.PointY.ToString(ApplicationSettings.NumInfo);
                tempRow["LayerId"] = oPoint.LayerId.ToString();
                dtPoint.Rows.Add(tempRow);
            }

            //Item
            DataTable dtItem = dsField.Tables["Item"];
            for (i = 0; i < oItems.Count; i++)
            {
                Item oItem = oItems[i];
                tempRow = dtItem.NewRow();
                // LineTypeId defaults to 0 and is overwritten only in the Line case, so every
                // other item type is stored with line type 0.
                tempRow["LineTypeId"] = 0;
                tempRow["LineLevel"] = oItem.LineLevel.ToString();
                tempRow["Angle"] = oItem.Angle.ToString(ApplicationSettings.NumInfo);
                tempRow["ImageId"] = oItem.ImageId.ToString();
                // Each case fills only the columns of its own type; columns it does not set keep
                // the new row's defaults.
                switch (oItem.ItemType)
                {
                    case enItemType.Line:
                        tempRow["LineTypeId"] = ((ItemLine)oItem).LineType.Id.ToString();
                        tempRow["ToCurve"] = System.DBNull.Value;
                        tempRow["LineMode"] = ((ItemLine)oItem).LineMode;
                        // ZoneEndPointId is shared between types. For a line in a non-Normal mode
                        // it holds the first curve point's id, and SparePointId holds the second
                        // only when the line type can curve twice; a Normal line leaves both
                        // unset.
                        if (((ItemLine)oItem).LineMode != enLineMode.Normal)
                        {
                            tempRow["ZoneEndPointId"] = ((ItemLine)oItem).CurvePoint.PointId;
                            if (((ItemLine)oItem).LineType.CanCurve2nd)
                            {
                                tempRow["SparePointId"] = ((ItemLine)oItem).CurvePoint2.PointId;
                            }
                        }
                        tempRow["ReceiveMode"] = ((int)((ItemLine)oItem).PassReceiveMode).ToString();
                        tempRow["Speed"] = ((ItemLine)oItem).SpeedMod.ToString();
                        tempRow["FreeLineType"] = (int)((ItemLine)oItem).FreeLineType;
                        tempRow["LineCapStart"] = (int)((ItemLine)oItem).ArrowHeadStart;
                        tempRow["LineCapEnd"] = (int)((ItemLine)oItem).ArrowHeadEnd;
                        tempRow["LineWidth"] = ((ItemLine)oItem).LineWidth;
                        tempRow["LineColour"] = ((ItemLine)oItem).LineColour;
                        tempRow["RotationSpeed"] = ((ItemLine)oItem).RotationSpeed;
                        break;

                    case enItemType.Label:
                        tempRow["FontFace"] = ((ItemLabel)oItem).FontFace.ToString();
                        tempRow["FontSize"] = ((ItemLabel)oItem).FontSize.ToString(ApplicationSettings.NumInfo);
                        tempRow["FontColour"] = ((ItemLabel)oItem).ForeColour.ToString();
                        tempRow["BackColour"] = ((ItemLabel)oItem).BackColour.ToString();
                        tempRow["ShowBackColour"] = ((ItemLabel)oItem).ShowBackColour.ToString();
                        tempRow["FontAlpha"] = ((ItemLabel)oItem).Alpha.ToString();
                        break;

                    // Point rows hold no width or height, so a zone's size is kept as a second
                    // point at its far corner. For example, a zone at (10, 20) with width 30 and
                    // height 40 gets an end point at (40, 60), and that point's id goes into
                    // ZoneEndPointId.
                    case enItemType.Zone:
                        tempRow["ZoneColour"] = ((ItemZone)oItem).ZoneColour.ToString();
                        tempRow["ImageId"] = (((ItemZone)oItem).ImageId).ToString();
                        // With ImageId -1, the zone's own image bytes are embedded as Base64 in
                        // ImageData; any other id stores an empty ImageData and only the id.
                        if (((ItemZone)oItem).ImageId == -1)
                        {
                            tempRow["ImageData"] = System.Convert.ToBase64String(((ItemZone)oItem).ZoneImage.GetImageData());
                        }
                        else
                        {
                            tempRow["ImageData"] = "";
                        }
                        tempRow["ZoneNumMarkers"] = ((ItemZone)oItem).NumMarkers.ToString();
                        tempRow["ZoneShowBorder"] = ((ItemZone)oItem).ShowBorder.ToString();
                        tempRow["ZoneShowFill"] = ((ItemZone)oItem).ShowFill.ToString();
                        tempRow["ZoneMarkerImageId"] = ((ItemZone)oItem).MarkerId.ToString();
                        oTempPoint = new FieldPoint();
                        oTempPoint.PointX = oItem.ItemPoint.PointX + oItem.ItemPoint.PointW;
                        oTempPoint.PointY = oItem.ItemPoint.PointY + oItem.ItemPoint.PointH;
                        oTempPoint.PointId = nextPointId;
                        nextPointId++;
                        tempRow["ZoneEndPointId"] = oTempPoint.PointId;
                        // The end-point row gets no LayerId, so LoadPoints reads it back with
                        // layer 0.
                        DataRow tempPointRow = dtPoint.NewRow();
                        tempPointRow["PointId"] = oTempPoint.PointId.ToString();
                        tempPointRow["PointX"] = oTempPoint.PointX.ToString(ApplicationSettings.NumInfo);
                        tempPointRow["PointY"] = oTempPoint.PointY.ToString(ApplicationSettings.NumInfo);
                        dtPoint.Rows.Add(tempPointRow);
                        break;

                    // Delay items take no type-specific columns; only the common ones below are
                    // written.
                    case enItemType.Delay:
                        break;
                }
                // Columns common to all item types are set after the switch; ItemPoint stores only
                // the point id, linking the item to its Point row.
                tempRow["ItemId"] = oItem.ItemId.ToString();
                tempRow["ItemType"] = (int)oItem.ItemType;
                tempRow["ItemName"] = oItem.Name;
                tempRow["OwnerId"] = oItem.OwnerId.ToString();
                tempRow["ItemPoint"] = oItem.ItemPoint.PointId;
                dtItem.Rows.Add(tempRow);
            }

            //Item Association
            DataTable dtAssociation = dsField.Tables["ItemAssociation"];
            for (i = 0; i < oAssociations.Count; i++)
            {
                ItemAssociation oItem = oAssociations[i];
                tempRow = dtAssociation.NewRow();

                // Associations are written by id: the association's ItemId becomes AssociationId,
                // and source, target, reference, next and previous links are stored as ids, so
                // SourceItem and TargetItem must be set.
                tempRow["AssociationId"] = oItem.ItemId.ToString();
                tempRow["SourceItemId"] = oItem.SourceItem.ItemId.ToString();
                tempRow["TargetItemId"] = oItem.TargetItem.ItemId.ToString();
                tempRow["NotRendered"] = oItem.NotRendered.ToString();
                // Delay is written as the string "false" for every association, whatever the
                // association holds.
                tempRow["Delay"] = "false";
                tempRow["Mode"] = oItem.AssociationMode;
                tempRow["RefAssId"] = oItem.RefAssociationId;
                tempRow["NextAssociationId"] = oItem.NextAssociationId;
                tempRow["PrevAssociationId"] = oItem.PrevAssociationId;
                tempRow["PassFrom"] = (int)oItem.PassFromPosition;
                tempRow["PassTo"] = (int)oItem.PassToPosition;
                tempRow["DelayPercent"] = oItem.DelayPercentage;
                // TagLineTypeId is filled only for Tag associations, and BallId falls back to 0
                // when no ball is attached.
                if (oItem.AssociationMode == enAssociationMode.Tag)
                {
                    tempRow["TagLineTypeId"] = oItem.TagLineType.Id;
                }
                if (oItem.Ball != null)
                {
                    tempRow["BallId"] = oItem.Ball.ItemId.ToString();
                }
                else
                {
                    tempRow["BallId"] = 0;
                }
                dtAssociation.Rows.Add(tempRow);
            }

            //VideoLib
            DataTable dtVideoLib = dsField.Tables["VideoLib"];
            // SortOrder records each video's list position, starting at 0, so count equals i at
            // each step.
            int count = 0;
            for (i = 0; i < oVideoLibrary.Count; i++)
            {
                VideoItem oItem = oVideoLibrary[i];
                tempRow = dtVideoLib.NewRow();
                tempRow["VideoId"] = oItem.VideoId.ToString();
                tempRow["Filename"] = oItem.Filename.ToString();
                tempRow["Comments"] = oItem.Comments.ToString();
                tempRow["SortOrder"] = count.ToString();
                count++;
                dtVideoLib.Rows.Add(tempRow);
            }

            //Layers
            dtVideoLib = dsField.Tables["LayerInfo"];
            // The dtVideoLib variable now holds the LayerInfo table, and layers get the same
            // 0-based SortOrder from their list position.
            count = 0;
            for (i = 0; i < oLayers.Count; i++)
            {
                LayerItem oItem = oLayers[i];
                tempRow = dtVideoLib.NewRow();
                tempRow["LayerId"] = oItem.LayerId.ToString();
                tempRow["Name"] = oItem.Name.ToString();
                tempRow["IsVisible"] = oItem.IsVisible.ToString();
                tempRow["SortOrder"] = count.ToString();
                count++;
                dtVideoLib.Rows.Add(tempRow);
            }
            
            // AuditList
            DataTable dtAudit = dsField.Tables["Audit"];
            for (i = 0; i < oAuditList.Count; i++)
            {
                Audit oItem = oAuditList[i];
                tempRow = dtAudit.NewRow();
                tempRow["AuditTIme"] = oItem.AuditTime;
                tempRow["EventInfo"] = oItem.EventInfo;
                dtAudit.Rows.Add(tempRow);
            }

            //Categories
            DataTable dtCategories = dsField.Tables["Category"];
            // Only the category names are stored.
            for (i = 0; i < listCategory.Count; i++)
            {
                Category oItem = listCategory[i];
                tempRow = dtCategories.NewRow();
                tempRow["Name"] = oItem.Name;
                dtCategories.Rows.Add(tempRow);
            }
            return bWrite;
        }

        /// <summary>
        /// Creates a zero-sized point at (X, Y) on the given layer and adds it to oPoints. It then
        /// hands the point to the other overload, which creates the item and enlarges the point to
        /// the item's size.
        /// </summary>
        public Item AddItem(enItemType iType, string sName, int iImageId, float X, float Y, int iLayerId)
        {
            FieldPoint oPoint = new FieldPoint();
            oPoint.LayerId = iLayerId;
            oPoint.PointX = X;
            oPoint.PointY = Y;
            oPoint.PointW = 0;
            oPoint.PointH = 0;
            oPoint.CurrentScale = oHeader.Scale;
            // Zones and labels get matching point modes, and so does a line with image id -1,
            // which the other overload turns into a label line. Every other type keeps the point's
            // default mode.
            if (iType == enItemType.Zone)
            {
                oPoint.Mode = enPointMode.Zone;
            }
            else if (iType == enItemType.Label)
            {
                oPoint.Mode = enPointMode.Label;
            }
            else if ((iType == enItemType.Line) && (iImageId == -1))
            {
                oPoint.Mode = enPointMode.Label;
            }
            oPoints.Add(oPoint, true);
            return AddItem(iType, sName, iImageId, oPoint);
        }
        /// <summary>
        /// Builds an item of the given type on oPoint, sets type defaults and a size, grows the
        /// point to that size, adds the item to oItems and records an audit entry. iImageId is an
        /// image id for most types but a line type id for lines, and -1 selects a type-specific
        /// fallback.
        /// </summary>
        public Item AddItem(enItemType iType, string sName, int iImageId, FieldPoint oPoint)
        {
            Item oItem = null;
            FieldSize oSize = new FieldSize(0,0);
            // Unkown and Delay items are not created here; callers get null and nothing is added
            // or audited.
            if ((iType == enItemType.Unkown) || (iType == enItemType.Delay))
            {
                return oItem; //NOTE: This should never happen
            }

            switch (iType)
            {
                case enItemType.Player:
                    oItem = new ItemPlayer();
                    // Players take their size from the image, and their ball point is computed
                    // from that image and the field's BallPosition with UseBallPoint cleared.
                    oSize = Images.GetImageSize(iImageId);
                    oItem.UseBallPoint = false;
                    ((ItemPlayer)oItem).BallPoint = ((ItemPlayer)oItem).GetBallPoint(Images.GetById(iImageId), BallPosition);
                    break;

                case enItemType.Line:
                    oItem = new ItemLine();
                    // For lines, iImageId is looked up in LineTypes, and -1 creates a label line
                    // type instead. The size comes from the line type at the header scale, and the
                    // arrow heads come from the type's start and end caps.
                    if (iImageId != -1)
                    {
                        ((ItemLine)oItem).LineType = LineTypes.GetById(iImageId).Copy();
                    }
                    else
                    {
                        ((ItemLine)oItem).LineType = LineTypeInfo.CreateLabelLine();
                    }
                    ((ItemLine)oItem).LineLevel = 1;
                    oSize = ((ItemLine)oItem).LineType.GetSize(oHeader.Scale);
                    ((ItemLine)oItem).SpeedMod = 1f;
                    ((ItemLine)oItem).ArrowHeadStart = ((ItemLine)oItem).LineType.StartLineCap;
                    ((ItemLine)oItem).ArrowHeadEnd = ((ItemLine)oItem).LineType.EndLineCap;

                    break;
                case enItemType.Ball:
                    oItem = new ItemBall();
                    oSize = Images.GetImageSize(iImageId);
                    break;
                case enItemType.Marker:
                    oItem = new ItemMarker();
                    // Markers without an image get a fixed 12 by 12 size, the same size that
                    // labels get.
                    if (iImageId != -1)
                    {
                        oSize = Images.GetImageSize(iImageId);
                    }
                    else
                    {
                        oSize = new FieldSize(12, 12);
                    }
                    break;
                case enItemType.Zone:
                    oItem = new ItemZone();
                    ImageInfo oImage = Images.GetById(iImageId);
                    ((ItemZone)oItem).ShowBorder = false;
                    ((ItemZone)oItem).ShowFill = true;
                    ((ItemZone)oItem).ForeColour = 0;
                    ((ItemZone)oItem).ZoneColour = 0xFF0000;
                    ((ItemZone)oItem).MarkerId = -1;
                    // A zone with an image takes the image's size. For the two marker zone types
                    // it switches from fill to border and uses the first Marker image, which
                    // requires at least one to exist, with 6 markers for ellipses and 4 for
                    // rectangles. A zone without an image ends up with both fill and border off.
                    if (iImageId != -1)
                    {
                        oSize = Images.GetImageSize(iImageId);
                        if ((oImage.ZoneType == enZoneType.EllipseMarkers) || (oImage.ZoneType == enZoneType.RectangleMarkers))
                        {
                            ((ItemZone)oItem).MarkerId = Images.GetByType(enItemType.Marker)[0].Id;
                            ((ItemZone)oItem).NumMarkers = oImage.ZoneType == enZoneType.EllipseMarkers ? 6 : 4;
                            ((ItemZone)oItem).ShowBorder = true;
                            ((ItemZone)oItem).ShowFill = false;
                        }
                    }
                    else
                    {
                        ((ItemZone)oItem).ShowFill = false;
                    }

                    break;
                case enItemType.Label:
                    oItem = new ItemLabel();
                    ((ItemLabel)oItem).FontFace = "arial";
                    ((ItemLabel)oItem).FontSize = 12;
                    ((ItemLabel)oItem).ForeColour = -16777216;
                    ((ItemLabel)oItem).BackColour = -1;
                    ((ItemLabel)oItem).ShowBackColour = false;
                    ((ItemLabel)oItem).Alpha = 255;
                    oSize = new FieldSize(12, 12);
                    break;
            }
            // Every created item starts at angle 0 and visible, whatever its type.
            oItem.ItemType = iType;
            oItem.ItemPoint = oPoint;
            oItem.ImageId = iImageId;
            oItem.Name = sName;
            oItem.Angle = 0;
            oItem.Hidden = false;
            // The point only grows to fit. A new 0 by 0 point with a 40 by 30 image becomes 40 by
            // 30, while a caller-supplied point that is already 50 wide keeps its width of 50.
            if (oSize.Width > oPoint.PointW)
            {
                oPoint.PointW = oSize.Width;
            }
            if (oSize.Height > oPoint.PointH)
            {
                oPoint.PointH = oSize.Height;
            }
            // Marker points are created after the size step above. The test uses the point's mode
            // rather than iType, so it depends on the mode that the first AddItem overload or the
            // caller gave the point.
            if (oPoint.Mode == enPointMode.Zone)
            {
                ImageInfo oImage = Images.GetById(iImageId);
                if (iImageId != -1)
                {
                    if ((oImage.ZoneType == enZoneType.EllipseMarkers) || (oImage.ZoneType == enZoneType.RectangleMarkers))
                    {
                        ((ItemZone)oItem).CreateMakerPoints(oImage.ZoneType);
                    }
                }
            }


            // The audit text is built after oItems.Add, so it shows the ItemId the item has once
            // it has been added.
            oItems.Add(oItem, true);
            AddAudit("Add Item - " + oItem.ItemType.ToString() + "  " + oItem.ToString() + "  Id:" + oItem.ItemId.ToString());
            return oItem;
        }
        /// <summary>
        /// Each call appends one entry to oAuditList, which WriteData later stores in the Audit
        /// table.
        /// </summary>
        public void AddAudit(string sInfo)
        {
            oAuditList.Add(new Audit(sInfo));
        }
        /// <summary>
        /// Logs the deletion, dispatches to the helper for the item's type and then recomputes all
        /// association frames. The audit entry is written before the attempt, so it is recorded
        /// even when the helper refuses. Types without a case, such as Delay, leave the result
        /// false but still trigger RefreshFrames.
        /// </summary>
        public bool DeleteItem(Item oItem)
        {
            bool bOK = false;
            this.AddAudit("Delete Item - " + oItem.ItemType.ToString() + "  " + oItem.ToString() + "  Id:" + oItem.ItemId.ToString());
            switch (oItem.ItemType)
            {
                case enItemType.Player:
                    bOK = DeletePlayer((ItemPlayer)oItem);
                    break;
                case enItemType.Marker:
                    bOK = DeleteOwner(oItem);
                    break;
                case enItemType.Label:
                    bOK = DeleteOwner(oItem);
                    break;
                case enItemType.Zone:
                    bOK = DeleteOwner(oItem);
                    break;
                case enItemType.Ball:
                    bOK = DeleteBall((ItemBall)oItem);
                    break;
                case enItemType.Line:
                    bOK = DeleteLine((ItemLine)oItem);
                    break;
            }
            this.RefreshFrames();
            return bOK;
        }
        /// <summary>
        /// Pushes an undo entry holding just this association, then removes it through both
        /// Associations.Remove and RemoveItemAssociation. It returns true without checking whether
        /// the association was present, and unlike DeleteItem it calls no RefreshFrames.
        /// </summary>
        public bool DeleteAssociation(ItemAssociation oAssociation)
        {
            UndoItem oUndo = new UndoItem();
            oUndo.Action = enUndoAction.Remove;
            oUndo.Item = null;
            oUndo.Point = null;
            oUndo.Associations.Add(oAssociation);
            this.UndoList.Add(oUndo);
            Associations.Remove(oAssociation);
            Associations.RemoveItemAssociation(oAssociation);
            AddAudit("Delete Association - " + oAssociation.ToString() + " | " + oAssociation.SourceItem.ItemId.ToString() + " -> " + oAssociation.TargetItem.ItemId.ToString());
            return true;
        }

        /// <summary>
        /// A ball with exactly one target association and no source associations is removed
        /// together with that association. With one target but outgoing links, nothing is deleted
        /// and false is returned. With zero or several target associations, the ball is removed
        /// directly through DeleteOwner.
        /// </summary>
        private bool DeleteBall(ItemBall oItem)
        {
            bool bOK = false;
            if (oItem.TargetAssociation.Count == 1)
            {
                ItemAssociation oAss = oItem.TargetAssociation[0];
                if (oItem.SourceAssociation.Count == 0)
                {
                    bOK = true;
                    UndoItem oUndo = new UndoItem();
                    oUndo.Action = enUndoAction.Remove;
                    oUndo.Item = oItem;
                    oUndo.Associations.Add(oAss);
                    Items.Remove(oItem);
                    Associations.Remove(oAss);
                    this.UndoList.Add(oUndo);
                    Associations.RemoveItemAssociation(oAss);

                    // When the incoming association came from a line, that line is deleted through
                    // DeleteBaseLine as well. DeleteOwner then also removes the ball's point and
                    // pushes a second undo entry for the ball.
                    if (oAss.SourceItem.ItemType == enItemType.Line)
                    {
                        DeleteBaseLine((ItemLine)oAss.SourceItem);
                        DeleteOwner(oItem);
                    }
                }
            }
            else
            {
                bOK = true;
                DeleteOwner(oItem);
            }

            return bOK;
        }
        /// <summary>
        /// Removes all of the player's tag and delay associations with one undo entry each, then
        /// deletes the player only if it has neither source nor target associations. The result is
        /// true if anything was removed, so a player that stays but has lost its tags still reports
        /// true.
        /// </summary>
        private bool DeletePlayer(ItemPlayer oItem)
        {
            bool bOK = false;
            UndoItem oUndo;

            foreach (ItemAssociation oAss in oItem.TagAssociation)
            {
                bOK = true;
                Associations.Remove(oAss);
                oUndo = new UndoItem();
                oUndo.Action = enUndoAction.Remove;
                oUndo.Item = null;
                oUndo.Point = null;
                oUndo.Associations.Add(oAss);
                this.UndoList.Add(oUndo);
            }
            Associations.RemoveItemAssociation(oItem.TagAssociation);

            foreach (ItemAssociation oAss in oItem.DelayAssociation)
            {
                bOK = true;
                Associations.Remove(oAss);
                oUndo = new UndoItem();
                oUndo.Action = enUndoAction.Remove;
                oUndo.Item = null;
                oUndo.Point = null;
                oUndo.Associations.Add(oAss);
                this.UndoList.Add(oUndo);
            }
            Associations.RemoveItemAssociation(oItem.DelayAssociation);

            // Only remove if no associations so drawing tags
            // can of been aborted
            if ((oItem.SourceAssociation.Count == 0) && (oItem.TargetAssociation.Count == 0))
            {
                bOK = true;
                DeleteOwner(oItem);
            }
            return bOK;
        }
        /// <summary>
        /// First removes every delay association attached to the line as one undo step, then
        /// decides by base line type whether the line itself goes. A DeleteBaseLine result
        /// overwrites the delay step's true; when no branch deletes, the result says whether any
        /// delay links were removed.
        /// </summary>
        private bool DeleteLine(ItemLine oItem)
        {
            bool bOK = false;
            ItemAssociationList oAssList = Associations.GetDelayByAssociation(oItem);
            if (oAssList.Count > 0)
            {
                UndoItem oUndo = new UndoItem();
                oUndo.Action = enUndoAction.Remove;
                oUndo.Item = null;
                oUndo.Point = null;
                // One undo step holds all the delay links.
                foreach (ItemAssociation oTempAss in oAssList)
                {
                    Associations.Remove(oTempAss);
                    oUndo.Associations.Add(oTempAss);
                }
                this.UndoList.Add(oUndo);
                Associations.RemoveItemAssociation(oUndo.Associations);
                bOK = true;
            }

            switch (oItem.LineType.BaseType)
            {
                case enBaseLineType.Move:
                    // Move, MoveWithBall and ReceiveBall lines are deleted only when no
                    // association starts at them. For example, a Move line with two delay links
                    // and one source association loses the delay links, stays in place and returns
                    // true.
                    if (oItem.SourceAssociation.Count == 0)
                    {
                        bOK = DeleteBaseLine(oItem);
                    }
                    break;

                case enBaseLineType.MoveWithBall:
                    if (oItem.SourceAssociation.Count == 0)
                    {
                        bOK = DeleteBaseLine(oItem);
                    }

                    break;

                case enBaseLineType.ReceiveBall:
                    if (oItem.SourceAssociation.Count == 0)
                    {
                        bOK = DeleteBaseLine(oItem);
                    }
                    break;

                case enBaseLineType.Hit:
                    if (oItem.SourceAssociation.Count == 0)
                    {
                        bOK = DeleteBaseLine(oItem);
                    }
                    else if (oItem.SourceAssociation.Count == 1)
                    {
                        // A Hit line with one outgoing association can also be deleted when that
                        // association leads to a player with no outgoing associations of its own.
                        ItemAssociation oAss = oItem.SourceAssociation[0];
                        if ((oAss.TargetItem.ItemType == enItemType.Player) && (oAss.TargetItem.SourceAssociation.Count == 0))
                        {
                            bOK = DeleteBaseLine(oItem);
                        }
                    }
                    break;
                // Label lines are always passed to DeleteBaseLine, whatever their associations.
                case enBaseLineType.LabelLine:
                    bOK = DeleteBaseLine(oItem);
                    break;
            }
            return bOK;
        }
        /// <summary>
        /// Removes a line's incoming associations, then the line and, when no other item uses it,
        /// its point, all in one undo entry. The line is removed only when bOK ends up true;
        /// otherwise nothing is pushed to UndoList and false is returned.
        /// </summary>
        private bool DeleteBaseLine(ItemLine oItem)
        {
            bool bOK = false;
            UndoItem oUndo = new UndoItem();
            oUndo.Action = enUndoAction.Remove;
            Item empty = null;
            if (!oItem.IsBaseLineType(enBaseLineType.LabelLine))
            {
                foreach (ItemAssociation oAss in oItem.TargetAssociation)
                {
                    // Only the last association in a chain, with NextAssociationId -1, is removed;
                    // associations that continue to a next one are left in place.
                    if (oAss.NextAssociationId == -1)
                    {
                        Associations.Remove(oAss);
                        if (oAss.RefAssociation != null)
                        {
                            // For a Hit line, the referenced association goes too, and its target
                            // item is stored in the undo entry as the receiving item and deleted
                            // after the loop. For other line types, only the back link on the
                            // referenced association is cleared.
                            if (oItem.IsBaseLineType(enBaseLineType.Hit))
                            {
                                Associations.Remove(oAss.RefAssociation);
                                oUndo.Associations.Add(oAss.RefAssociation);
                                AddAudit("Delete Ref Association - " + oAss.RefAssociation.ToString());
                                oUndo.ReceiveItem = oAss.RefAssociation.TargetItem;
                                empty = oAss.RefAssociation.TargetItem;
                            }
                            else
                            {
                                oAss.RefAssociation.RefAssociation = null;
                            }
                        }
                        oUndo.Associations.Add(oAss);
                        AddAudit("Delete Association - " + oAss.ToString() + " | " + oAss.SourceItem.ItemId.ToString() + " -> " + oAss.TargetItem.ItemId.ToString());
                        bOK = true;
                    }
                }
                // A line with no incoming associations counts as deletable.
                if (oItem.TargetAssociation.Count == 0)
                {
                    bOK = true;
                }
            }
            else
            {
                // A label line is handled only when it has exactly one incoming association. If
                // that association's source is a Label and no other item shares the label's point,
                // the label and its point are removed with the line.
                if (oItem.TargetAssociation.Count == 1)
                {
                    ItemAssociation oAss = oItem.TargetAssociation[0];
                    if ((Items.GetItemsByPoint(oAss.SourceItem.ItemPoint).Count == 1) && (oAss.SourceItem.ItemType == enItemType.Label))
                    {
                        Points.Remove(oAss.SourceItem.ItemPoint);
                        Items.Remove(oAss.SourceItem);
                    }
                    Associations.Remove(oAss);
                    oUndo.Associations.Add(oAss);
                    AddAudit("Delete Association - " + oAss.ToString() + " | " + oAss.SourceItem.ItemId.ToString() + " -> " + oAss.TargetItem.ItemId.ToString());
                    bOK = true;
                }
            }

            if (bOK)
            {
                Associations.RemoveItemAssociation(oUndo.Associations);
                // The receiving item is deleted through DeleteItem, which adds its own audit entry
                // and RefreshFrames pass.
                if (empty != null)
                {
                    this.DeleteItem(empty);
                }
            }
            else
            {
                // When nothing was removed, the line is still deletable if it has no incoming
                // associations, for example a label line with none.
                bOK = oItem.TargetAssociation.Count == 0;
            }

            if (bOK)
            {
                // The point stays while other items still sit on it; only the last item on a point
                // removes it.
                if (Items.GetItemsByPoint(oItem.ItemPoint).Count == 1)
                {
                    Points.Remove(oItem.ItemPoint);
                    oUndo.Point = oItem.ItemPoint;
                }
                Items.Remove(oItem);
                oUndo.Item = oItem;
                this.UndoList.Add(oUndo);
            }
            return bOK;
        }

        /// <summary>
        /// Removes the item and its point and pushes an UndoItemOwner record; it returns true in
        /// every case.
        /// </summary>
        private bool DeleteOwner(Item oItem)
        {
            bool bOK = false;
            {
                bOK = true;
                UndoItemOwner oUndo = new UndoItemOwner();
                oUndo.Action = enUndoAction.Remove;
                oUndo.Item = oItem;
                Items.Remove(oItem);
                Points.Remove(oItem.ItemPoint);
                this.UndoList.Add(oUndo);
            }
            return bOK;
        }
        /// <summary>
        /// Recomputes an association's geometry according to its mode. Normal associations may also
        /// update pass positions and ball points, Tag and Direction ones only get SetLineDistance,
        /// and any other mode is left untouched.
        /// </summary>
        public void SetLineDistance(ItemAssociation oAss)
        {
            if (oAss.AssociationMode == enAssociationMode.Normal)
            {
                // Handle a line to a player
                if (oAss.TargetItem.IsBaseLineType(enBaseLineType.Hit))
                {
                    // For a pass into a Hit line, the start position comes from the image of the
                    // source item's owner, using the image named by ReplacedId when that is not
                    // -1. The end position comes from the owner image of the referenced
                    // association's source, without the ReplacedId step.
                    ImageInfo oImage = Images.GetById(oAss.SourceItem.Owner.ImageId);
                    if (oImage.ReplacedId != -1)
                    {
                        oImage = Images.GetById(oImage.ReplacedId);
                    }
                    oAss.SetPassFromPosition(oImage);
                    if (oAss.RefAssociation != null)
                    {
                        oImage = Images.GetById(oAss.RefAssociation.SourceItem.Owner.ImageId);
                        oAss.SetPassToPosition(oImage);
                    }
                }
                oAss.SetLineDistance();
                // A player that starts a chain, with PrevAssociationId -1, gets its ball point
                // from the pass-from position, rotated about the origin by the player's angle, and
                // a ball target shares that same point.
                if ((oAss.SourceItem.ItemType == enItemType.Player) && (oAss.PrevAssociationId == -1))
                {
                    oAss.SourceItem.UseBallPoint = false;
                    oAss.SourceItem.BallPoint = ((ItemPlayer)oAss.SourceItem).GetBallPoint(Images.GetById(oAss.SourceItem.ImageId), oAss.PassFromPosition);
                    oAss.SourceItem.BallPoint = LineUtils.rotatePoint(FieldPoint.Empty, oAss.SourceItem.BallPoint, oAss.SourceItem.Angle);
                    if (oAss.TargetItem.ItemType == enItemType.Ball)
                    {
                        oAss.TargetItem.BallPoint = oAss.SourceItem.BallPoint;
                    }
                }
                else if ((oAss.SourceItem.ItemType == enItemType.Ball) && (oAss.PrevAssociationId != -1))
                {
                    // For a ball partway along a chain, the previous association is looked up by
                    // id and must exist. If that association runs from a player and is not
                    // rendered, the player's ball point is set from this association's pass-from
                    // position, here without the rotation step.
                    ItemAssociation oTempAss = Associations.GetById(oAss.PrevAssociationId);
                    if ((oTempAss.SourceItem.ItemType == enItemType.Player) && (oTempAss.NotRendered))
                    {
                        oTempAss.SourceItem.UseBallPoint = false;
                        oTempAss.SourceItem.BallPoint = ((ItemPlayer)oTempAss.SourceItem).GetBallPoint(Images.GetById(oTempAss.SourceItem.ImageId), oAss.PassFromPosition);
                    }
                }
            }
            else if (oAss.AssociationMode == enAssociationMode.Tag)
            {
                oAss.SetLineDistance();
            }
            else if (oAss.AssociationMode == enAssociationMode.Direction)
            {
                oAss.SetLineDistance();
            }
        }

        /// <summary>
        /// Creates an association with no previous or next link by passing -1 for both.
        /// </summary>
        public ItemAssociation AddAssociation(Item oSourceItem, Item oTargetItem, ItemBall oBall, bool bNotRendered, enAssociationMode iMode)
        {
            return AddAssociation(oSourceItem, oTargetItem, -1, -1, oBall, bNotRendered, iMode);
        }
        /// <summary>
        /// Builds the association and measures it with SetLineDistance before adding it to
        /// oAssociations and registering it with Associations.AddItemAssociation. Both items must
        /// be non-null, since their ids go into the audit text.
        /// </summary>
        public ItemAssociation AddAssociation(Item oSourceItem, Item oTargetItem, int iPrev, int iNext, ItemBall oBall, bool bNotRendered, enAssociationMode iMode)
        {
            ItemAssociation oAssociation = new ItemAssociation();
            oAssociation.SourceItem = oSourceItem;
            oAssociation.TargetItem = oTargetItem;
            oAssociation.NotRendered = bNotRendered;
            oAssociation.AssociationMode = iMode;
            oAssociation.PrevAssociationId = iPrev;
            oAssociation.NextAssociationId = iNext;
            oAssociation.Ball = oBall;
            SetLineDistance(oAssociation);
            oAssociations.Add(oAssociation, true);
            Associations.AddItemAssociation(oAssociation);
            AddAudit("Add Association - " + oAssociation.ToString() + " | " + oSourceItem.ItemId.ToString() + " -> " + oTargetItem.ItemId.ToString());
            return oAssociation;
        }
        /// <summary>
        /// Resets frames and recomputes distance and rotation for every association in list order,
        /// then rebuilds the item association graph once at the end.
        /// </summary>
        public void RefreshFrames()
        {
            foreach (ItemAssociation oAssociation in oAssociations)
            {
                oAssociation.ResetFrames();
                SetLineDistance(oAssociation);
                oAssociation.SetRotation();
            }

            // The Items may have changed angle so need to rebuild the topo graph
            this.RebuildItemAssociationDAG();
        }
    }
}
