/*
 * Holds the data of one field diagram: a header, points, items, the associations that link items,
 * layers, images, videos, audit entries and an undo list, all created empty or at default values
 * by the constructor. Associations are recorded into per-item lists by RebuildItemAssociations,
 * and RebuildItemAssociationTree then pushes line levels along association chains until a full
 * pass changes nothing. Scale and Rotate pass the new geometry to images, points, items and the
 * undo list before they record an audit entry and call RefreshFrames. Copy builds a new field by
 * copying points first and then reattaching each copied item and association to the copied objects
 * by id. The nested association class keeps dependency lists that the frame walks add up into
 * start-delay totals, and the pass/receive code hands these totals to the per-mode frame setters.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// FieldData
    /// </summary>
    public partial class FieldData
    {
        /// <summary>
        /// Static, so one value is shared by every FieldData instance; SetRotation compares it with
        /// -1f to decide whether rotation frames are computed at all, and otherwise uses it as the
        /// base step (3.0 by default).
        /// </summary>
        private static float defaultRotationSpeed = 3.0f;

        #region Constructor

        /// <summary>
        /// Creates an empty field with a default header
        /// </summary>
        public FieldData()
        {
            // The header starts at scale 1, horizontal on screen and in print, with a section that
            // starts at 0,0 and spans 1 by 1; Scale later reads oHeader.Scale as the old scale, so
            // it must start at the value the points are stored in.
            oHeader = new FieldData.Header();
            oHeader.FieldId = 0;
            oHeader.Scale = 1f;
            oHeader.Version = "2.0";
            oHeader.Rotation = enFieldRotation.Horizontal;
            oHeader.PrintRotation = enFieldRotation.Horizontal;
            oHeader.PrintScale = 0;
            oHeader.VertPos = 1;
            oHeader.HorizPos = 1;
            oHeader.Coloured = true;
            oHeader.SectionLeft = 0f;
            oHeader.SectionTop = 0f;
            oHeader.SectionWidth = 1f;
            oHeader.SectionHeight = 1f;
            // Every collection is created here, so a new field begins with empty lists rather than
            // nulls; Items, Associations, VideoLibrary, UndoList, AuditList and Categories have no
            // public setter, so only code inside the class can replace them.
            listCategory = new CategoryList();
            oItems = new FieldData.ItemList();
            oPoints = new PointList();
            oAssociations = new FieldData.ItemAssociationList();
            oAuditList = new List<FieldData.Audit>();
            oVideoLibrary = new FieldData.VideoList();
            oLayers = new FieldData.LayerList();
            // The undo list gets a reference to this field and is scaled from 1 to 1, which
            // matches the header's starting scale; UndoReset repeats the same two steps.
            oUndoList = new UndoList(this);
            oUndoList.Scale(1f, 1f);
            alImages = new ImageInfoList();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Default rotation speed, -1 disables rotation
        /// </summary>
        public static float DefaultRotationSpeed
        {
            // Setting this affects all fields at once, including SetRotation calls on associations
            // that belong to any field.
            get { return defaultRotationSpeed; }
            set { defaultRotationSpeed = value; }
        }
        /// <summary>
        /// Images
        /// </summary>
        public ImageInfoList Images
        {
            // Copy replaces the copy's image list through this setter after items and associations
            // have already been copied.
            get { return alImages; }
            set { alImages = value; }
        }
        /// <summary>
        /// Line Types
        /// </summary>
        public LineTypeList LineTypes
        {
            get { return alLineTypes; }
            set { alLineTypes = value; }
        }
        /// <summary>
        /// Items
        /// </summary>
        public FieldData.ItemList Items
        {
            // Read-only: items are added through the list itself, for example copy.Items.Add in
            // Copy.
            get { return oItems; }
        }
        /// <summary>
        /// Points
        /// </summary>
        public PointList Points
        {
            // Settable so that Copy can install a copied point list before it reattaches the
            // copied items to it.
            get { return oPoints; }
            set { oPoints = value; }
        }
        /// <summary>
        /// Item Associations
        /// </summary>
        public FieldData.ItemAssociationList Associations
        {
            // Read-only; RebuildItemAssociations walks this list to refill every item's
            // association lists.
            get { return oAssociations; }
        }
        /// <summary>
        /// Video Library
        /// </summary>
        public FieldData.VideoList VideoLibrary
        {
            get { return oVideoLibrary; }
        }
        /// <summary>
        /// Layers
        /// </summary>
        public FieldData.LayerList Layers
        {
            get { return oLayers; }
            // Settable so that Copy can install a copied layer list.
            set { oLayers = value; }
        }
        /// <summary>
        /// Field Header
        /// </summary>
        public FieldData.Header FieldHeader
        {
            get { return oHeader; }
            // Scale and Rotate read and write fields of whatever header is set here, and Copy
            // installs a header copy through this setter.
            set { oHeader = value; }
        }
        /// <summary>
        /// Undo List
        /// </summary>
        public UndoList UndoList
        {
            // UndoReset replaces the object behind this property, so callers that keep a reference
            // to the old undo list do not see the new one.
            get { return oUndoList; }
        }
        /// <summary>
        /// Audit List
        /// </summary>
        public List<FieldData.Audit> AuditList
        {
            get { return oAuditList; }
        }
        /// <summary>
        /// Ball Position
        /// </summary>
        public enBallPosition BallPosition
        {
            get { return iBallPosition; }
            // Copy carries this value across as is.
            set { iBallPosition = value; }
        }
        /// <summary>
        /// Categories
        /// </summary>
        public CategoryList Categories
        {
            get { return listCategory; }
        }
        /// <summary>
        /// Last Exception
        /// </summary>
        public Exception LastException { get; set; }

        #endregion
        #region Associations

        /// <summary>
        /// Clears and rebuilds the associations held by each item
        /// </summary>
        public void RebuildItemAssociations()
        {
            // Runs in three passes: empty each item's eight association lists, empty each
            // association's delay lists, then hand each association back to
            // Associations.AddItemAssociation; the clearing comes first so that what is added is
            // recorded on empty lists.
            Logging.StartTimer();
            foreach (FieldData.Item item in Items)
            {
                item.SourceAssociation.Clear();
                item.TargetAssociation.Clear();
                item.TraceAssociation.Clear();
                item.TagAssociation.Clear();
                item.DelayAssociation.Clear();
                item.DirectionAssociation.Clear();
                item.DelayTargetAssociation.Clear();
                item.AllAssociation.Clear();
            }
            // The delay lists are cleared in a separate pass, before any association is added
            // back, so an early association's add cannot be undone by clearing a later
            // association.
            foreach (FieldData.ItemAssociation association in Associations)
            {
                association.DelaySource.Clear();
                association.DelayTarget.Clear();
            }
            foreach (FieldData.ItemAssociation association in Associations)
            {
                Associations.AddItemAssociation(association);
            }
            // Logs the time elapsed since the StartTimer call at the top of this method.
            Logging.LogTime("Rebuild Item Associations Time:");
        }

        /// <summary>
        /// Rebuilds the line levels until no more changes occur
        /// </summary>
        public void RebuildItemAssociationTree()
        {
            // Fixed-point loop: each pass starts from the first trace association of every Player
            // item that has one, and any change reported by SetAssociationLevel forces another
            // full pass. For example, a player at level 0 with a chain of two lines at level 0
            // gets the lines raised to 1 and 2 in the first pass; the second pass changes nothing
            // and ends the loop.
            Logging.StartTimer();
            bool done = false;
            while (!done)
            {
                done = true;
                foreach (FieldData.Item item in Items)
                {
                    if (item.ItemType == enItemType.Player && item.TraceAssociation.Count > 0 && SetAssociationLevel(item.TraceAssociation[0]))
                        done = false;
                }
            }
            Logging.LogTime("Rebuild Item Associations Tree Time:");
        }

        /// <summary>
        /// Sets the line level of an association and the ones that follow it
        /// </summary>
        /// <param name="ass">Association</param>
        /// <returns>True if a level was changed further down</returns>
        public bool SetAssociationLevel(FieldData.ItemAssociation ass)
        {
            // Keeps the rule that a target item's line level is above its source's: source 2 and
            // target 2 makes the target 3, while source 1 and target 5 leaves the target
            // unchanged.
            bool changed = false;
            FieldData.Item source = ass.SourceItem;
            FieldData.Item target = ass.TargetItem;
            if (source.LineLevel >= target.LineLevel)
            {
                target.LineLevel = source.LineLevel + 1;
                changed = true;
            }
            if (ass.RefAssociation != null)
            {
                // The reference association's target is expected to be a line, because its
                // LineLevel is read right away.
                FieldData.ItemLine refLine = ass.RefAssociation.TargetItem as FieldData.ItemLine;
                if (refLine.LineLevel < target.LineLevel)
                {
                    refLine.LineLevel = target.LineLevel;
                    changed = true;
                    // Once the reference line is raised, the rest of the reference's chain is
                    // walked too, so lines after it move up with it.
                    if (ass.RefAssociation.NextAssociationId != -1 && SetAssociationLevel(ass.RefAssociation.NextAssociation))
                        changed = true;
                }
                else if (refLine.LineLevel > target.LineLevel)
                {
                    target.LineLevel = refLine.LineLevel;
                    changed = true;
                }
            }
            // Walks the next link when NextAssociationId is not -1, but stops in front of
            // Delay-mode associations; the result is true if this call or any nested call changed
            // a level, and that tells RebuildItemAssociationTree to run again.
            if (ass.NextAssociationId != -1 && ass.NextAssociation.AssociationMode != enAssociationMode.Delay && SetAssociationLevel(ass.NextAssociation))
                changed = true;
            return changed;
        }

        #endregion
        #region Scale & Rotation

        /// <summary>
        /// Scale the field
        /// </summary>
        /// <param name="fNewScale">New scale</param>
        public void Scale(float fNewScale)
        {
            // Passes -1f as the pixel scale to the two-argument overload.
            Scale(fNewScale, -1f);
        }

        /// <summary>
        /// Scale the field
        /// </summary>
        /// <param name="fNewScale">New scale</param>
        /// <param name="fPixelScale">Pixel scale</param>
        public void Scale(float fNewScale, float fPixelScale)
        {
            // Images are scaled first so that GetImageSize and GetById below return sizes at the
            // new scale; points and the undo list are given the old scale from oHeader.Scale, so
            // the header must not be updated until after both have been scaled.
            Images.Scale(fNewScale, fPixelScale);
            Points.Scale(oHeader.Scale, fNewScale);
            foreach (FieldData.Item item in Items)
            {
                // Zones that have an image rebuild their marker points from that image's zone
                // type; a zone with ImageId -1 is skipped.
                if (item.ItemType == enItemType.Zone)
                {
                    if (item.ImageId != -1)
                        ((FieldData.ItemZone)item).CreateMakerPoints(Images.GetById(item.ImageId).ZoneType);
                }
                else if (!item.IsLine())
                {
                    // Other non-line items are only ever enlarged to fit their image: image 40x30
                    // on a point of 50x20 gives 50x30.
                    FieldSize size = Images.GetImageSize(item.ImageId);
                    if (size.Width > item.ItemPoint.PointW)
                        item.ItemPoint.PointW = size.Width;
                    if (size.Height > item.ItemPoint.PointH)
                        item.ItemPoint.PointH = size.Height;
                }
            }
            this.UndoList.Scale(oHeader.Scale, fNewScale);
            // The header takes the new scale only here, after every step that needed the old
            // value.
            oHeader.Scale = fNewScale;
            // Records the scale as a percentage, so a scale of 1.5 is logged as 150.
            AddAudit("Scale to " + (fNewScale * 100f).ToString());
            RefreshFrames();
        }

        /// <summary>
        /// Rotate the field between horizontal and vertical
        /// </summary>
        /// <param name="sizeField">Field size</param>
        public void Rotate(FieldSize sizeField)
        {
            // Toggles between the two orientations: going to vertical passes the field width,
            // going to horizontal passes the height. Any other rotation value leaves the header
            // unchanged and passes a size of 0.
            float size = 0f;
            if (oHeader.Rotation == enFieldRotation.Horizontal)
            {
                oHeader.Rotation = enFieldRotation.Vertical;
                size = sizeField.Width;
            }
            else if (oHeader.Rotation == enFieldRotation.Vertical)
            {
                oHeader.Rotation = enFieldRotation.Horizontal;
                size = sizeField.Height;
            }
            // Points and items get the rotation after it has been toggled, that is, the
            // orientation being moved to.
            Points.Rotate(oHeader.Rotation, size);
            Items.Rotate(oHeader.Rotation, size);
            AddAudit("Rotation to " + oHeader.Rotation.ToString());
            RefreshFrames();
        }

        /// <summary>
        /// Reset the undo list
        /// </summary>
        public void UndoReset()
        {
            // Discards all undo history by building a fresh list bound to this field, scaled 1 to
            // 1 just as in the constructor.
            oUndoList = new UndoList(this);
            oUndoList.Scale(1f, 1f);
        }

        /// <summary>
        /// Sets the size of each item point from its image
        /// </summary>
        /// <param name="fScale">Current scale</param>
        public void SetItemPointSize(float fScale)
        {
            // Unlike Scale, this visits every item, lines and zones included, stamps the given
            // scale on each item point and enlarges it to its image size; the header scale is not
            // changed.
            foreach (FieldData.Item item in Items)
            {
                FieldSize size = Images.GetImageSize(item.ImageId);
                item.ItemPoint.CurrentScale = fScale;
                if (size.Width > item.ItemPoint.PointW)
                    item.ItemPoint.PointW = size.Width;
                if (size.Height > item.ItemPoint.PointH)
                    item.ItemPoint.PointH = size.Height;
            }
        }

        #endregion
        #region Copy

        /// <summary>
        /// Creates a deep copy of the field
        /// </summary>
        /// <returns>The copy</returns>
        public FieldData Copy()
        {
            // A new FieldData supplies a fresh default header and empty lists; points are copied
            // before items because each copied item is reattached to the copy's point that has the
            // same PointId.
            FieldData copy = new FieldData();
            copy.Points = Points.Copy();
            foreach (FieldData.Item item in Items)
            {
                try
                {
                    FieldData.Item newItem = item.Copy();
                    // Finds the copied point by id and uses it in place of the original point, so
                    // the copy shares no point objects with this field.
                    newItem.ItemPoint = copy.Points[copy.Points.IndexOf(item.ItemPoint.PointId)];
                    if (newItem.ItemType == enItemType.Line)
                    {
                        FieldData.ItemLine newLine = (FieldData.ItemLine)newItem;
                        // Non-normal lines have a curve point, and a second one only when their
                        // line type allows a second curve; both are looked up by id in the copied
                        // points.
                        if (newLine.LineMode != enLineMode.Normal)
                        {
                            newLine.CurvePoint = copy.Points[copy.Points.IndexOf(((FieldData.ItemLine)item).CurvePoint.PointId)];
                            if (newLine.LineType.CanCurve2nd)
                                newLine.CurvePoint2 = copy.Points[copy.Points.IndexOf(((FieldData.ItemLine)item).CurvePoint2.PointId)];
                        }
                    }
                    else if (newItem.ItemType == enItemType.Zone)
                    {
                        ((FieldData.ItemZone)newItem).CreateMakerPoints(Images.GetById(newItem.ImageId).ZoneType);
                    }
                    copy.Items.Add(newItem, false);
                }
                catch (Exception e)
                {
                    // An item that fails to copy is logged and left out of the copy, and copying
                    // carries on with the next item.
                    Logging.ProcessExpetion(e);
                }
            }
            // Owners are resolved only after every item has been added, because an owner may come
            // later in the list than the item it owns; OwnerId 0 means no owner.
            foreach (FieldData.Item item in copy.Items)
            {
                if (item.OwnerId != 0)
                    item.Owner = copy.Items.GetById(item.OwnerId);
            }
            // Maps a copied association's id to the id of its reference association; references
            // are resolved in a later pass because they may point to associations that have not
            // been copied yet.
            Dictionary<int, int> refIds = new Dictionary<int, int>();
            foreach (FieldData.ItemAssociation association in Associations)
            {
                try
                {
                    FieldData.ItemAssociation newAssociation = association.Copy();
                    if (association.RefAssociation != null)
                        refIds.Add(association.ItemId, association.RefAssociationId);
                    // Source, target and ball are looked up by item id among the copied items, so
                    // the copied association points only at objects in the copy.
                    newAssociation.SourceItem = copy.Items[copy.Items.IndexOf(association.SourceItem.ItemId)];
                    newAssociation.TargetItem = copy.Items[copy.Items.IndexOf(association.TargetItem.ItemId)];
                    if (association.Ball != null)
                        newAssociation.Ball = (FieldData.ItemBall)copy.Items[copy.Items.IndexOf(association.Ball.ItemId)];
                    copy.Associations.Add(newAssociation, false);
                }
                catch (Exception e)
                {
                    Logging.ProcessExpetion(e);
                }
            }
            // A non-zero recorded id is looked up among the copied associations; a recorded 0 (a
            // reference whose own id is 0) instead rebuilds the reference from the target line's
            // own associations.
            foreach (int id in refIds.Keys)
            {
                FieldData.ItemAssociation association = copy.Associations[copy.Associations.IndexOf(id)];
                if (refIds[id] != 0)
                {
                    association.RefAssociation = copy.Associations[copy.Associations.IndexOf(refIds[id])];
                }
                else
                {
                    FieldData.ItemAssociation refAssociation = null;
                    // For a Hit line with exactly one source association, or a ReceiveBall line
                    // with at least one, the reference is that first source association, moved on
                    // to its target's first target association when there is one; other line types
                    // get a null reference.
                    if (association.TargetItem.IsBaseLineType(enBaseLineType.Hit))
                    {
                        if (association.TargetItem.SourceAssociation.Count == 1)
                        {
                            refAssociation = association.TargetItem.SourceAssociation[0];
                            if (refAssociation.TargetItem.TargetAssociation.Count > 0)
                                refAssociation = refAssociation.TargetItem.TargetAssociation[0];
                        }
                    }
                    else if (association.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && association.TargetItem.SourceAssociation.Count > 0)
                    {
                        refAssociation = association.TargetItem.SourceAssociation[0];
                        if (refAssociation.TargetItem.TargetAssociation.Count > 0)
                            refAssociation = refAssociation.TargetItem.TargetAssociation[0];
                    }
                    association.RefAssociation = refAssociation;
                }
            }
            // Header, layers and images are copied last, then the per-item association lists are
            // rebuilt from the copied associations before frames are refreshed.
            copy.FieldHeader = FieldHeader.Copy();
            copy.Layers = Layers.Copy();
            copy.Images = Images.Copy();
            copy.BallPosition = BallPosition;
            copy.RebuildItemAssociations();
            copy.RefreshFrames();
            return copy;
        }

        #endregion
        #region Text

        /// <summary>
        /// Creates the comments describing each player's associations
        /// </summary>
        /// <returns>Comments</returns>
        public string GetAutoComments()
        {
            // Builds one description per player returned by GetItemsByOwnerType and separates them
            // with Environment.NewLine; players that have no description are skipped, so a field
            // with no associations gives an empty string.
            string text = "";
            FieldData.ItemList players = Items.GetItemsByOwnerType(enItemType.Player);
            foreach (FieldData.Item player in players)
            {
                string line = ToStringAssociations(player);
                if (line.Length > 0)
                {
                    text += line;
                    text += Environment.NewLine;
                }
            }
            return text;
        }

        /// <summary>
        /// Describes each player's associations
        /// </summary>
        /// <returns>Description</returns>
        public override string ToString()
        {
            // Produces the same text as GetAutoComments, except that the separator is a fixed
            // "\r\n" rather than Environment.NewLine.
            string text = "";
            FieldData.ItemList players = Items.GetItemsByOwnerType(enItemType.Player);
            foreach (FieldData.Item player in players)
            {
                string line = ToStringAssociations(player);
                if (line.Length > 0)
                {
                    text += line;
                    text += "\r\n";
                }
            }
            return text;
        }

        /// <summary>
        /// Recursive: describes each association of the item and follows chains into the target
        /// item. The name used is the item's owner when OwnerId is non-zero, otherwise the item
        /// itself, so lines owned by a player are described under that player's name.
        /// </summary>
        private string ToStringAssociations(FieldData.Item oItem)
        {
            string text = "";
            FieldData.ItemAssociationList associations = oItem.AllAssociation;
            int count = 1;
            int ownerId;
            if (oItem.OwnerId != 0)
                ownerId = oItem.OwnerId;
            else
                ownerId = oItem.ItemId;
            // Each association of the item is described in turn; the count variable is used to put
            // a line break between descriptions but not after the last one.
            foreach (FieldData.ItemAssociation association in associations)
            {
                bool follow = true;
                if (association.AssociationMode == enAssociationMode.Normal)
                {
                    // The source part: a player gives its own name; a ball gives the owner's name
                    // only when it starts a Move or MoveWithBall line; a ReceiveBall line owned by
                    // someone else gives "to" plus the owner; a Move or MoveWithBall line starts a
                    // new line with the owner's name.
                    switch (association.SourceItem.ItemType)
                    {
                        case enItemType.Player:
                            text += association.SourceItem.ToString();
                            text += " ";
                            break;
                        case enItemType.Ball:
                            if (association.TargetItem.IsBaseLineType(enBaseLineType.Move) || association.TargetItem.IsBaseLineType(enBaseLineType.MoveWithBall))
                            {
                                text += Items[Items.IndexOf(ownerId)].ToString();
                                text += " ";
                            }
                            break;
                        case enItemType.Line:
                            if (association.SourceItem.IsBaseLineType(enBaseLineType.ReceiveBall))
                            {
                                if (association.SourceItem.OwnerId != ownerId)
                                {
                                    text += "to ";
                                    text += Items[Items.IndexOf(ownerId)].ToString();
                                }
                            }
                            else if (association.SourceItem.IsBaseLineType(enBaseLineType.Move) || association.SourceItem.IsBaseLineType(enBaseLineType.MoveWithBall))
                            {
                                text += "\r\n";
                                text += Items[Items.IndexOf(ownerId)].ToString();
                                text += " ";
                            }
                            break;
                    }
                    // The target part: a player target gives " to" plus its name; a non-receive
                    // line of the same owner gives its text in lower case, followed by the ball
                    // name for Hit lines; a ReceiveBall line of another owner gives "to" plus that
                    // owner's Name.
                    switch (association.TargetItem.ItemType)
                    {
                        case enItemType.Player:
                            text += " to ";
                            text += association.TargetItem.ToString();
                            break;
                        case enItemType.Line:
                            if (!association.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))
                            {
                                if (association.TargetItem.OwnerId == ownerId)
                                {
                                    text += association.TargetItem.ToString().ToLower();
                                    text += " ";
                                    if (association.TargetItem.IsBaseLineType(enBaseLineType.Hit))
                                    {
                                        text += association.Ball.Name;
                                        text += " ";
                                    }
                                }
                            }
                            else if (association.TargetItem.OwnerId != ownerId)
                            {
                                text += "to ";
                                text += Items[Items.IndexOf(association.TargetItem.OwnerId)].Name;
                            }
                            break;
                    }
                    // Recursion stops at a player target, and wherever the chain reaches a
                    // ReceiveBall line that belongs to another owner, so a pass is described up to
                    // the receiver and is not continued along the receiver's own moves.
                    if (association.TargetItem.ItemType == enItemType.Player)
                        follow = false;
                    else if (association.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && association.TargetItem.OwnerId != ownerId)
                        follow = false;
                    if (association.SourceItem.IsBaseLineType(enBaseLineType.ReceiveBall) && association.TargetItem.OwnerId != ownerId)
                        follow = false;
                    // The recursive call works out the owner again from the target item, so a line
                    // owned by a different item is named after that item.
                    if (follow)
                        text += ToStringAssociations(association.TargetItem);
                }
                else if (association.AssociationMode == enAssociationMode.Tag)
                {
                    // Tag-mode associations are written as a marking statement; any other mode
                    // adds no text but still advances the count.
                    text += association.SourceItem.ToString();
                    text += " is marking ";
                    text += association.TargetItem.ToString();
                }
                // With three associations and some text already written, line breaks are added
                // after the first and second only; the check on text length stops a leading blank
                // line when nothing has been written yet.
                if (text.Length > 0 && associations.Count > 1 && count < associations.Count)
                    text += Environment.NewLine;
                count++;
            }
            return text;
        }

        #endregion
        #region Selection

        /// <summary>
        /// Gets the point or association at a position
        /// </summary>
        public ISelectable GetByXY(float X, float Y, int iLayerId)
        {
            // Uses Normal modes for both points and associations.
            return GetByXY(X, Y, enPointMode.Normal, enAssociationMode.Normal, iLayerId);
        }

        /// <summary>
        /// Gets the point or association at a position
        /// </summary>
        public ISelectable GetByXY(float X, float Y, enPointMode iMode, enAssociationMode iAssMode, int iLayerId)
        {
            // Points take priority: an association is searched only when no point is found at the
            // position.
            ISelectable selectable = Points.GetPointByXY(X, Y, iMode, iLayerId);
            if (selectable == null)
                selectable = Associations.GetByXY(X, Y, iAssMode, iLayerId);
            return selectable;
        }

        /// <summary>
        /// Gets the point or association at a position that matches the selected state
        /// </summary>
        public ISelectable GetByXYIsSelected(float X, float Y, enPointMode iMode, enAssociationMode iAssMode, bool bIsSelected, int iLayerId)
        {
            // Same priority as GetByXY, limited to objects whose selected state equals
            // bIsSelected.
            ISelectable selectable = Points.GetPointByXYIsSelected(X, Y, iMode, bIsSelected, iLayerId);
            if (selectable == null)
                selectable = Associations.GetByXYIsSelected(X, Y, bIsSelected, iAssMode, iLayerId);
            return selectable;
        }

        /// <summary>
        /// Gets the selected point or association
        /// </summary>
        public ISelectable GetByIsSelected(int iLayerId)
        {
            // The association search uses the fixed NoLabels mode, whatever mode the caller's
            // point search implies.
            ISelectable selectable = Points.GetPointByIsSelected(iLayerId);
            if (selectable == null)
                selectable = Associations.GetByIsSelected(enAssociationMode.NoLabels, iLayerId);
            return selectable;
        }

        /// <summary>
        /// Gets all selected points and associations
        /// </summary>
        public SelectableList GetAllByIsSelected(enPointMode iMode, enAssociationMode iAssMode, int iLayerId)
        {
            // Points come first in the returned list, followed by the selected associations.
            SelectableList list = Points.GetAllByIsSelected(iMode, iLayerId);
            list.AddRange(Associations.GetAllByIsSelected(iAssMode, iLayerId));
            return list;
        }

        /// <summary>
        /// Returns true if any point or association is selected
        /// </summary>
        public bool HasSelected()
        {
            // Short-circuits on points, so associations are only checked when no point is
            // selected.
            if (Points.HasPointsSelected())
                return true;
            return Associations.HasSelected();
        }

        /// <summary>
        /// Clears the selection
        /// </summary>
        public void ClearSelected()
        {
            // Clears the selection on points and on associations, in that order.
            Points.ClearSelected();
            Associations.ClearSelected();
        }

        #endregion
        #region Nested Item Association Class

        /// <summary>
        /// Item Association
        /// </summary>
        public partial class ItemAssociation : IComparable<ItemAssociation>, ISelectable
        {
            #region Dependancies

            /// <summary>
            /// Dependency lists of an association; ClearDependencies empties all seven, and the DAG
            /// frame walks read the start, end and delayed-end lists.
            /// </summary>
            private ItemAssociationList dependenciesChildern;
            /// <summary>
            /// The Associations that surround this one
            /// </summary>
            public ItemAssociationList DependenciesChildern
            {
                get { return dependenciesChildern; }
                set { dependenciesChildern = value; }
            }
            private ItemAssociationList dependenciesReceive;
            /// <summary>
            /// Collection of 'Receive Ball' associations that this point receives the ball from
            /// </summary>
            public ItemAssociationList DependenciesReceive
            {
                get { return dependenciesReceive; }
                set { dependenciesReceive = value; }
            }
            private ItemAssociationList dependenciesPass;
            /// <summary>
            /// Collection of pass associations that this point is the the receiver of
            /// </summary>
            public ItemAssociationList DependenciesPass
            {
                get { return dependenciesPass; }
                set { dependenciesPass = value; }
            }

            /// <summary>
            /// If this point has a pass then return true
            /// </summary>
            public bool HasPass
            {
                // Counts only DependenciesPass, which must have been assigned before this is read.
                get { return DependenciesPass.Count > 0; }
            }
            /// <summary>
            /// If this point has a receive then return true
            /// </summary>
            public bool HasReceive
            {
                get { return DependenciesReceive.Count > 0; }
            }




            private ItemAssociationList dependenciesStart;
            /// <summary>
            /// The associations whose end points this one depends upon
            /// </summary>
            public ItemAssociationList DependenciesStart
            {
                get { return dependenciesStart; }
                set { dependenciesStart = value; }
            }
            private ItemAssociationList dependenciesLine;
            /// <summary>
            /// The normal associations that this one depends upon
            /// </summary>
            public ItemAssociationList DependenciesLine
            {
                get { return dependenciesLine; }
                set { dependenciesLine = value; }
            }
            private ItemAssociationList dependenciesEnd;
            /// <summary>
            /// The associations whose start points this one depends upon
            /// </summary>
            public ItemAssociationList DependenciesEnd
            {
                get { return dependenciesEnd; }
                set { dependenciesEnd = value; }
            }
            private ItemAssociationList dependenciesEndDelay;
            /// <summary>
            /// The associations whose start and delays points this one depends upon
            /// </summary>
            public ItemAssociationList DependenciesEndDelay
            {
                get { return dependenciesEndDelay; }
                set { dependenciesEndDelay = value; }
            }

            /// <summary>
            /// Returns true if this association has dependencies
            /// ie Dependant Condition
            /// </summary>
            public bool HasDependencies
            {
                // Only the start, line, end and delayed-end lists count; children, receive and
                // pass entries do not make an association dependent.
                get { return DependenciesStart.Count > 0 || DependenciesLine.Count > 0 || DependenciesEnd.Count > 0 || DependenciesEndDelay.Count > 0; }
            }

            /// <summary>
            /// Returns true if this association has 'end dependencies'
            /// </summary>
            public bool HasEndDependencies
            {
                get { return DependenciesEnd.Count > 0; }
            }
            /// <summary>
            /// Returns true if this association has delayed end dependencies
            /// </summary>
            public bool HasEndDependenciesDelay
            {
                get { return DependenciesEndDelay.Count > 0; }
            }

            /// <summary>
            /// Returns true if this association has 'child associations'
            /// </summary>
            public bool HasChildren 
            {
                // True when DependenciesChildern holds at least one association.
                get { return DependenciesChildern.Count > 0; }
            }

            /// <summary>
            /// If this association was visited
            /// </summary>
            public bool WasVisited
            {
                // Backed by wasVisited; ClearDependencies does not reset it.
                get { return wasVisited; }
                set { wasVisited = value; }
            }
            /// <summary>
            /// Called to clear any dependencies stored
            /// </summary>
            public void ClearDependencies()
            {
                // Empties every dependency list but keeps the list objects themselves, so
                // references held elsewhere stay valid.
                DependenciesStart.Clear();
                DependenciesLine.Clear();
                DependenciesEnd.Clear();
                DependenciesChildern.Clear();
                DependenciesReceive.Clear();
                DependenciesPass.Clear();
                DependenciesEndDelay.Clear();
            }

            private bool wasVisited;
            #endregion
            #region Getters  
            /// <summary>
            /// Convert the Start Delay Frame to HTML, Used for debugging
            /// </summary>
            /// <returns></returns>
            public string GetStartDelayFramesDAG_HTML()
            {

                // Writes the root line before the tree: S is FramesDelayStart, F FramesLine, E
                // FramesDelayEnd, R RotationFrames, B the ball's item id or 0 when there is no
                // ball, and T Frames.
                var visited = new ItemAssociationList();
                var parent = this;
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("<span>P - {0}  B:{5} - S: {1} F: {2} E: {3} R: {4} T : {6}<span></br></br>",
                    parent.IdToHTML(),
                    parent.Frame.FramesDelayStart,
                    parent.Frame.FramesLine,
                    parent.Frame.FramesDelayEnd,
                    parent.Frame.RotationFrames,
                    parent.Ball != null ? parent.Ball.ItemId : 0,
                    parent.Frame.Frames
                );
                // Starts the recursive walk with a fresh visited list, so each call prints the
                // whole tree again.
                sb.Append(GetStartDelayFramesDAG_HTML(this, visited));
                return sb.ToString();
            }

            /// <summary>
            /// Convert the Start Delay Frame to HTML, Used for debugging
            /// </summary>
            /// <param name="parent">parent association</param>
            /// <param name="list">Temporary or completed list that stores visited</param>
            public static string GetStartDelayFramesDAG_HTML(ItemAssociation parent, ItemAssociationList list)
            {
                // The parent is marked visited before its dependencies are printed, so an
                // association that can be reached along several paths is printed only once, under
                // the first path that reaches it.
                var sb = new StringBuilder();
                list.Add(parent);
                sb.Append("<ul>");
                // Delayed-end dependencies are printed in place of plain end dependencies when
                // there are any, labelled ED instead of DE.
                var type = "DE";
                var deplst = parent.DependenciesEnd;
                if (parent.HasEndDependenciesDelay)
                {
                    type = "ED";
                    deplst = parent.DependenciesEndDelay;
                }
                foreach (var dep in deplst)
                {
                    if (list.Contains(dep)) continue;
                    sb.AppendFormat("<li>{7} - {0}  B:{5} - S: {1} F: {2} E: {3} R: {4} T : {6}",
                        dep.IdToHTML(),
                        dep.Frame.FramesDelayStart,
                        dep.Frame.FramesLine,
                        dep.Frame.FramesDelayEnd,
                        dep.Frame.RotationFrames,
                        dep.Ball != null ? dep.Ball.ItemId : 0, 
                        dep.Frame.Frames,
                        type
                    );
                    sb.Append(GetStartDelayFramesDAG_HTML(dep, list));
                    sb.Append("</li>");
                }

                sb.Append("</ul><ul>");

                // When the delayed list was printed, the plain end dependencies that have not been
                // visited yet follow in italics; a list break is appended after each of them,
                // visited or not.
                if (parent.HasEndDependenciesDelay)
                {
                    type = "DE";
                    foreach (var dep in parent.DependenciesEnd)
                    {
                        if (!list.Contains(dep))
                        {
                            sb.AppendFormat("<li><i>{7} - {0}  B:{5} - S: {1} F: {2} E: {3} R: {4} T : {6}",
                                dep.IdToHTML(),
                                dep.Frame.FramesDelayStart,
                                dep.Frame.FramesLine,
                                dep.Frame.FramesDelayEnd,
                                dep.Frame.RotationFrames,
                                dep.Ball != null ? dep.Ball.ItemId : 0, 
                                dep.Frame.Frames,
                                type
                            );
                            sb.Append(GetStartDelayFramesDAG_HTML(dep, list));
                            sb.Append("</i></li>");
                        }
                        sb.Append("</ul><ul>");
                    }
                }
                // Start dependencies come last, labelled DS, using the same visited list.
                foreach (var dep in parent.DependenciesStart)
                {
                    if (!list.Contains(dep))
                    {
                        sb.AppendFormat("<li>DS - {0}  B:{5} - S: {1} F: {2} E: {3} R: {4} T : {6}",
                            dep.IdToHTML(),
                            dep.Frame.FramesDelayStart,
                            dep.Frame.FramesLine,
                            dep.Frame.FramesDelayEnd,
                            dep.Frame.RotationFrames,
                            dep.Ball != null ? dep.Ball.ItemId : 0, 
                            dep.Frame.Frames
                        );
                        sb.Append(GetStartDelayFramesDAG_HTML(dep, list));
                        sb.Append("</li>");
                    }
                }
                sb.Append("</ul>");
                return sb.ToString();
            }
            #endregion
            #region Frames

            /// <summary>
            /// Frame packets and parent lists of the association; the ItemId setter writes into
            /// oFramePacket, oFrameDelay and oFrameDepend, so those three must exist before an id
            /// is assigned.
            /// </summary>
            private FramePacket oFramePacket;
            private FramePacketList oFrameDelay;
            private FramePacketList oFrameDepend;
            private FramePacketList oFrameDelayExtra;
            private FrameParentList listParents;
            private FramePacket oPacketCount;

            /// <summary>
            /// Gets the Start Delay Frames
            /// </summary>
            /// <returns></returns>
            public int GetStartDelayFramesDAG()
            {
                // Sums the frames that must pass before this association can start, using a fresh
                // visited list.
                var list = new ItemAssociationList();
                var total = GetStartDelayFramesDAG(this, list);
                return total;              
            }
            /// <summary>
            /// Returns an the ordered list of dependancies
            /// </summary>
            /// <returns></returns>
            public ItemAssociationList GetStartDelayListDAG()
            {
                // Returns the visited list from the same walk: this association first, then its
                // dependencies in the order they were counted.
                var list = new ItemAssociationList();
                GetStartDelayFramesDAG(this, list);
                return list;
            }
            /// <summary>
            /// Get All Start Delay frames within a DAG structure
            /// </summary>
            /// <param name="parent">Parent Association</param>
            /// <param name="list">Temporary or completed list that stores visited</param>
            /// <returns>Frame count</returns>
            public static int GetStartDelayFramesDAG(ItemAssociation parent, ItemAssociationList list)
            {
                // Adds up the frames that delay the start of parent. The plain end branch and the
                // delayed end branch are each summed, the larger is taken and its visited
                // associations are merged into list, then each start dependency not yet in list
                // adds its own FramesDelayStart plus its own nested total. Example: one end
                // dependency with Frames 20 and no dependencies of its own, plus one start
                // dependency with FramesDelayStart 10, gives 20 + 10 = 30.
                int total = 0;
                list.Add(parent);
                var subDepLnd = new ItemAssociationList();
                var subDepEnd = new ItemAssociationList();
                // Each branch is summed against its own empty visited list, so neither branch
                // checks the associations already in list.
                var deEnd = GetStartDelayFramesSubDAG(null, parent.DependenciesEnd, subDepLnd);
                int edEnd = 0;

                // The delayed branch passes parent so that its frames can be scaled by parent's
                // delay percentage; without any dependencies it stays 0.
                if (parent.HasDependencies)
                    edEnd = GetStartDelayFramesSubDAG(parent, parent.DependenciesEndDelay, subDepEnd);
                // On a tie the delayed branch wins, because only a strictly larger plain-end total
                // is taken first; for example 30 against 45 takes 45 and merges the delayed
                // branch's visited associations.
                if (deEnd > edEnd)
                {
                    total += deEnd;
                    list.AddRange(subDepLnd);
                }
                else
                {
                    total += edEnd;
                    list.AddRange(subDepEnd);
                }
                // Start dependencies share list with the outer walk, so one already counted
                // through a chosen end branch is not added twice.
                foreach (var dep in parent.DependenciesStart)
                {
                    if (!list.Contains(dep))
                    {
                        total += dep.Frame.FramesDelayStart;
                        total += GetStartDelayFramesDAG(dep, list);
                    }
                }
                return total;
            }

            /// <summary>
            /// For each unvisited dependency, adds its Frames, scaled by the first DelaySource's
            /// DelayPercentage when a parent with delay sources is given, plus everything that
            /// dependency itself waits for.
            /// </summary>
            private static int GetStartDelayFramesSubDAG(ItemAssociation parent, ItemAssociationList list, ItemAssociationList visited)
            {
                int total = 0;
                foreach (var dep in list)
                {
                    if (!visited.Contains(dep))
                    {
                        if (parent != null && parent.DelaySource.Count > 0)
                            total += (int)Math.Round(dep.Frame.Frames * parent.DelaySource[0].DelayPercentage);
                        else
                            total += dep.Frame.Frames;
                        total += GetStartDelayFramesDAG(dep, visited);
                    }
                }
                return total;
            }

            #endregion
            #region Angle & Delay Percentage Joiner Association

            /// <summary>
            /// Sets the Rotation
            /// </summary>
            public void SetRotation()
            {
                // Acts only when the previous association ends on a ReceiveBall line and rotation
                // is not turned off with -1; the result is stored on the previous association's
                // frame, since the receiving player turns before this association starts.
                if (PrevAssociation != null && PrevAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall))
                {
                    if (DefaultRotationSpeed != -1f)
                    {
                        var a1 = PrevAssociation.AngleTo;
                        // The angle is measured from this association's target back to its source
                        // and compared with the angle stored as AngleTo on the previous
                        // association.
                        var a2 = LineUtils.XYToDegrees(TargetXi, TargetYi, SourceXi, SourceYi);
                        var difference = LineUtils.CalculateDifferenceBetweenAngles(a1, a2);
                        // Step is the global speed times the line's own RotationSpeed, and
                        // Rotation is the angle difference divided by that step and rounded: a
                        // difference of 90 with a speed of 3 and a line speed of 1.5 gives a step
                        // of 4.5 and 20 frames.
                        PrevAssociation.Frame.Rotation = (int)(Math.Round(difference / (DefaultRotationSpeed * ((ItemLine)PrevAssociation.TargetItem).RotationSpeed)));
                        PrevAssociation.Frame.RotationStep = DefaultRotationSpeed * ((ItemLine)PrevAssociation.TargetItem).RotationSpeed;
                    }
                }
            }

            /// <summary>
            /// Set Pass Receive Delay Visit
            /// </summary>
            public void SetPassReceiveDelayVisit()
            {
                // Runs the static version on this association.
                SetPassReceiveDelayVisit(this);
            }

            /// <summary>
            /// Set Pass Receive Delay Visit
            /// </summary>
            /// <param name="parent">Parent Association</param>
            public static void SetPassReceiveDelayVisit(ItemAssociation parent)
            {
                // Applies only to an association that ends on a ReceiveBall line and has a
                // reference association. Both start-delay totals are computed first, then each
                // side is set with its own total first and the other side's total as reference.
                if (parent.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall) && parent.RefAssociation != null)
                {
                    var start = parent.GetStartDelayFramesDAG();
                    var end = parent.RefAssociation.GetStartDelayFramesDAG();
                    SetPassReceiveModeDAG(parent, start, end);
                    // The reference association is handled by SetPassReceiveModeDAG as well, which
                    // reads its own RefAssociation, so that must also be set.
                    SetPassReceiveModeDAG(parent.RefAssociation, end, start);
                }
            }
            /// <summary>
            /// Set Pass Receive Mode Delay Visit
            /// </summary>
            /// <param name="parent">Parent Association</param>
            /// <param name="frames">Frames</param>
            /// <param name="refFrames">Reference Frames</param>
            private static void SetPassReceiveModeDAG(ItemAssociation parent, int frames, int refFrames)
            {
                // The mode comes from the line targeted by the reference association; when that
                // line has the same owner as this association's target, NoWait is used whatever
                // the line's mode says.
                ItemLine lineType = parent.RefAssociation.TargetItem as ItemLine;
                if (parent.TargetItem.OwnerId != lineType.OwnerId)
                {
                    // Modes other than Wait, NoWait and Timed fall through the switch and leave
                    // the frames unchanged.
                    switch (lineType.PassReceiveMode)
                    {
                        case enPassReceiveMode.Wait:
                            SetLineFramesModeWait(parent, frames, refFrames);                           
                            break;
                        case enPassReceiveMode.NoWait:
                            SetLineFramesModeNoWait(parent, frames, refFrames);
                            break;
                        case enPassReceiveMode.Timed:
                            SetLineFramesModeTimed(parent, frames, refFrames);
                            break;
                    }
                }
                else
                {
                    SetLineFramesModeNoWait(parent, frames, refFrames);
                }
            }

            private FramePacketList listFramePackets;
            private SkillInfoList listSkillsStart;
            private SkillInfoList listSkillsLine;
            private SkillInfoList listSkillsEnd;


            #endregion
            #region ISelectable Members

            /// <summary>
            /// Getter for the selectable type
            /// </summary>
            public enSelectableType SelectableType
            {
                // Constant, so selection callers can tell an association from a point.
                get { return enSelectableType.Association; }
            }

            /// <summary>
            /// Get the Level
            /// </summary>
            public int Level
            {
                // Reads the target item's line level, the value that SetAssociationLevel keeps
                // above the source level.
                get { return TargetItem.LineLevel; }
            }
            #endregion
            private FieldData.Item oSourceItem;
            private FieldData.Item oTargetItem;
            /// <summary>
            /// If the item source item is selected
            /// </summary>
            public bool IsSelected
            {
                // Backed by bSelected, which ClearSelected and the selection queries on the
                // association list work with.
                get { return bSelected; }
                set { bSelected = value; }
            }

            private int iItemId;
            /// <summary>
            /// Getter and Setter for the Item Association Id
            /// </summary>
            public int ItemId
            {
                // Assigning an id also writes that id and a back-reference to this association
                // into the frame packet, the delay packets and the dependency packets, so they
                // stay matched to the association.
                get { return iItemId; }
                set {
                    iItemId = value;
                    oFramePacket.AssociationId = iItemId;
                    oFramePacket.Association = this;
                    oFrameDelay.AssociationId = iItemId;
                    oFrameDepend.AssociationId = iItemId;
                    oFrameDelay.Association = this;
                    oFrameDepend.Association = this;
                }
            }

            private bool bNotRendered;
            private FieldData.ItemBall oBall;
            private enAssociationMode iAssMode;
            private LineTypeInfo oTagLineType;
            private float fDistPlayed;

            private int iNextAssociationId;
            private int iPrevAssociationId;

            private FieldData.ItemAssociation oNextAss;
            /// <summary>
            /// Next Association
            /// </summary>
            public FieldData.ItemAssociation NextAssociation
            {
                // A Normal association refuses a next association of any other mode: the reference
                // becomes null and NextAssociationId becomes -1, which SetAssociationLevel treats
                // as the end of the chain. Accepting a next association leaves NextAssociationId
                // as it was.
                get { return oNextAss; }
                set
                {
                    oNextAss = value;
                    if (oNextAss != null)
                    {
                        if (AssociationMode == enAssociationMode.Normal && oNextAss.AssociationMode != enAssociationMode.Normal)
                        {
                            oNextAss = null;
                            iNextAssociationId = -1;
                        }
                    }
                }
            }
            private FieldData.ItemAssociation oPrevAss;
            /// <summary>
            /// Previous Association
            /// </summary>
            public FieldData.ItemAssociation PrevAssociation
            {
                get { return oPrevAss; }
                set { oPrevAss = value; }
            }
            /// <summary>
            /// Next Association id
            /// </summary>
            public int NextAssociationId
            {
                // Changing the id drops the linked next association, so it has to be set again
                // before the chain is walked through NextAssociation.
                get { return iNextAssociationId; }
                set
                {
                    iNextAssociationId = value;
                    oNextAss = null;
                }
            }
            /// <summary>
            /// Previous Association Id
            /// </summary>
            public int PrevAssociationId
            {
                // Same as NextAssociationId: changing the id drops the linked previous
                // association.
                get { return iPrevAssociationId; }
                set
                {
                    iPrevAssociationId = value;
                    oPrevAss = null;
                }
            }
            private int iOrderId;
            private FieldData.ItemAssociation oRefAss;
            /// <summary>
            /// Reference Association
            /// </summary>
            public FieldData.ItemAssociation RefAssociation
            {
                // SetAssociationLevel, SetPassReceiveDelayVisit and Copy all read this link; Copy
                // rebuilds it for the copied associations.
                get { return oRefAss; }
                set { oRefAss = value; }
            }
            /// <summary>
            /// Reference association Id
            /// </summary>
            public int RefAssociationId
            {
                get
                {
                    // Gives 0 when there is no reference; Copy treats a recorded 0 as a reference
                    // to be rebuilt from the target line.
                    if (oRefAss != null) return oRefAss.ItemId;
                    return 0;
                }
            }
            private enBallPosition iPassFromPosition;
            /// <summary>
            /// Pass from position
            /// </summary>
            public enBallPosition PassFromPosition
            {
                get { return iPassFromPosition; }
                set { iPassFromPosition = value; }
            }

            private enBallPosition iPassToPosition;
            /// <summary>
            /// Pass to position
            /// </summary>
            public enBallPosition PassToPosition
            {
                get { return iPassToPosition; }
                set { iPassToPosition = value; }
            }

            private FieldPoint pointPassFrom;
            /// <summary>
            /// the Pass fement point
            /// </summary>
            public FieldPoint PassFromPoint
            {
                get { return pointPassFrom; }
                set { pointPassFrom = value; }
            }
            private FieldPoint pointPassTo;
            /// <summary>
            /// The Pass to point
            /// </summary>
            public FieldPoint PassToPoint
            {
                get { return pointPassTo; }
                set { pointPassTo = value; }
            }
            /// <summary>
            /// The Pass from x x position
            /// </summary>
            public float SourceX
            {
                // Absolute position of the pass start: the source item's point plus the
                // PassFromPoint offset, which must be set before this is read.
                get { return SourceItem.ItemPoint.PointX + PassFromPoint.X; }
            }
            /// <summary>
            /// The Pass from y position
            /// </summary>
            public float SourceY
            {
                get { return SourceItem.ItemPoint.PointY + PassFromPoint.Y; }
            }
            /// <summary>
            /// The Pass to y position
            /// </summary>
            public float TargetX
            {
                // Absolute position of the pass end: the target item's point plus the PassToPoint
                // offset; TargetX adds the X parts and TargetY the Y parts.
                get { return TargetItem.ItemPoint.PointX + PassToPoint.X; }
            }
            /// <summary>
            /// The Pass to X position
            /// </summary>
            public float TargetY
            {
                get { return TargetItem.ItemPoint.PointY + PassToPoint.Y; }
            }
            // A start to end direction mode
            private enDirectionMode iDirectionMode;
            private float fDelayPercentage;
            private bool bSelected;

           

            #region Parents
            private FieldData.ItemAssociation oParentAss;
            /// <summary>
            /// Parent Association
            /// </summary>
            public FieldData.ItemAssociation Parent
            {
                // Parent association link, set and read through this property only.
                get { return oParentAss; }
                set { oParentAss = value; }
            }
            #endregion
            #region Delay Source and Target

            private FieldData.ItemAssociationList listDelaySource;
            private FieldData.ItemAssociationList listDelayTarget;
            /// <summary>
            /// Source Delays
            /// </summary>
            public FieldData.ItemAssociationList DelaySource
            {
                // Cleared by RebuildItemAssociations before associations are added back; the
                // start-delay walk uses the DelayPercentage of the first entry to scale delayed
                // dependencies.
                get { return listDelaySource; }
                set { listDelaySource = value; }
            }
            /// <summary>
            /// Target Delays
            /// </summary>
            public FieldData.ItemAssociationList DelayTarget
            {
                // Cleared together with DelaySource by RebuildItemAssociations.
                get { return listDelayTarget; }
                set { listDelayTarget = value; }
            }
            #endregion
            #region Angle
            private float angleFrom;
            private float angleTo;
            /// <summary>
            /// The angle of the associations from position
            /// </summary>
            public float AngleFrom
            {
                get { return angleFrom; }
                set { angleFrom = value; }
            }
            /// <summary>
            /// The angle of the associations from position
            /// </summary>
            public float AngleTo
            {
                // SetRotation reads AngleTo on the previous association when it works out how far
                // the receiving player has to turn.
                get { return angleTo; }
                set { angleTo = value; }
            }
            #endregion
        }
        #endregion
    }
}
