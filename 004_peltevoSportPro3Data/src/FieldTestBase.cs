/*
 * Shared harness for field drill tests: it builds a fresh drill document on a test view, drives it
 * through the logic controller with simulated mouse moves, clicks and tool actions, and asserts on
 * the resulting items and associations. Subclasses override RunTest, call the base to log the test
 * name, and call Init to create the document, controller and verifier. They then use the Add
 * helpers to drop players and balls and the DrawLine helpers to connect them before calling the
 * verifier. Every helper reads oDoc and oLogicCtrl, so Init must run first.
 */
using System;
using System.Drawing.Imaging;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Summary description for FieldTestBase.
    /// </summary>
    public class FieldTestBase
    {
        /// <summary>
        /// Recreated by each Init call; every helper reads its Data, Images and FieldInfo.
        /// </summary>
        protected SportDocDrill oDoc;
        protected SportController oSportCtrl;
        protected AppInfoBase oAppInfo;
        /// <summary>
        /// Receives the simulated mouse and tool input. It is built in Init from the current
        /// document's data and field info, so it is tied to one document.
        /// </summary>
        protected FieldLogicController oLogicCtrl;
        /// <summary>
        /// Created once in the constructor and kept across Init calls; Init points its Info at the
        /// newest document's field info.
        /// </summary>
        protected TesterViewController oView;
        protected FieldVerifier oVerifier;
        /// <summary>
        /// Text of window commands, rebuilt on each Init with the sport's name as the window title.
        /// </summary>
        private string sAutoItScript;
        /// <summary>
        /// Folder that Save writes into; Init sets it to the user's personal folder.
        /// </summary>
        protected string sPath = "";
        /// <summary>
        /// Test name set by each subclass constructor. RunTest logs it, and Save uses it with its
        /// spaces removed as the file name.
        /// </summary>
        protected string sName;
        /// <summary>
        /// Set to true in the constructor; when false, Save writes nothing and returns an empty
        /// string.
        /// </summary>
        private bool bSaveDrill;
        public AppInfoBase AppInfo
        {
            get { return oAppInfo; }
            set { oAppInfo = value; }
        }
        public SportController SportCtrl
        {
            get { return oSportCtrl; }
            set { oSportCtrl = value; }
        }

        /// <summary>
        /// Protected so that a subclass can switch saving off before Save is called.
        /// </summary>
        protected bool SaveDrill
        {
            get { return bSaveDrill; }
            set { bSaveDrill = value; }
        }


        /// <summary>
        /// Only the view is created here. The document, controller and verifier wait until Init, so
        /// a test must call Init before any helper.
        /// </summary>
        public FieldTestBase(AppInfoBase _AppInfo, SportController _SportCtrl)
        {
            oView = new TesterViewController();
            AppInfo = _AppInfo;
            SportCtrl = _SportCtrl;
            SaveDrill = true;
        }//New

        public void Init(int iFieldIndex)
        {
            // A new document replaces any earlier one, so calling Init again starts the test over
            // on a new document.
            oDoc = new SportDocDrill(AppInfo, oSportCtrl, oView);
            // The field is looked up through GetFieldBySportId with iFieldIndex; every test shown
            // passes 0.
            oDoc.New(oSportCtrl.Info.GetFieldBySportId(iFieldIndex).FieldId);
            // The header's image scale and the document icon size are both set to the same 0.5
            // value.
            oDoc.Data.FieldHeader.Config.ImageScale = 0.5f;
            oDoc.UpdateIconSize(0.5f);

            // Each new document gets a category named Testing with id -1.
            oDoc.Data.Categories.Add(new Category(-1, "Testing"));
            
            // The controller and verifier are built after the document so they bind to this
            // document's data, and the view's Info is pointed at the same field info.
            oLogicCtrl = new FieldLogicController(oDoc.Data, oDoc.FieldInfo, oView);
            oView.Info = oDoc.FieldInfo;
            oVerifier = new FieldVerifier(oDoc, oSportCtrl);
            // AutoIt 3 Scripts
            sAutoItScript = "";
            // Each line ends in a newline. The sport's Info.Name is the window title to activate
            // and wait for, and the last line stores the active window's position in $size.
            sAutoItScript = sAutoItScript + "WinActivate(\"" + oSportCtrl.Info.Name + "\", \"\")" + "\n";
            sAutoItScript = sAutoItScript + "WinWaitActive(\"" + oSportCtrl.Info.Name + "\", \"\")" + "\n";
            sAutoItScript = sAutoItScript + "$size = WinGetPos(\"[active]\")" + "\n";

            // Personal is the user's documents folder on Windows.
            this.sPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }//Init

        /// <summary>
        /// Subclasses call this first, so each run is logged under its sName before Init.
        /// </summary>
        public virtual void RunTest()
        {
            Logging.WriteToLog("Running " + sName);
        }//RunTest

        /// <summary>
        /// Writes the drill to sPath and returns the bare file name; for example, Test 18 is saved
        /// as Test18 with a dot and the sport's field extension, and Test18 is returned. When
        /// saving is off or there is no data, it returns an empty string.
        /// </summary>
        public virtual string Save()
        {
            if (SaveDrill && oDoc.Data != null)
            {
                // The path and name are joined with a separator, so the file lands inside the
                // folder.
                oDoc.Data.Save(System.IO.Path.Combine(this.sPath, sName.Replace(" ", "") + "." + oSportCtrl.Info.FieldExtension));
                return sName.Replace(" ", "");
            }
            else
                return "";
            
        }//Save

        /// <summary>
        /// Copies the field data and compares the copy with the original piece by piece. It checks
        /// image sizes, item, point and association counts, point positions and sizes, each item's
        /// owner and association list counts, and frame totals. It then checks each association's
        /// end points, pass points and frame lists, and finally the largest frame count across all
        /// items. Each mismatch is reported through Assert with a message naming the part that
        /// differs.
        /// </summary>
        private void CheckDataCopy()
        {
            // Verify 
            FieldData oFieldDataCopy = oDoc.Data.Copy();
            foreach (ImageInfo iInfo in oDoc.Data.Images)
            {
                // Copies are looked up by the original's id, so the comparison depends on Copy
                // keeping ids.
                ImageInfo iInfoCopy = oFieldDataCopy.Images.GetById(iInfo.Id);

                FieldSize fs1 = iInfo.GetMainSize();
                FieldSize fs2 = iInfoCopy.GetMainSize();
                Assert.IsTrue(fs1.Width == fs2.Width, "Image ID:" + iInfo.Id.ToString() + " Size Width do not match.");
                Assert.IsTrue(fs1.Height == fs2.Height, "Image ID:" + iInfo.Id.ToString() + " Size Height do not match.");

            }//foreach
            Assert.IsTrue(oDoc.Data.Items.Count == oFieldDataCopy.Items.Count, "Item Count do not match.");
            Assert.IsTrue(oDoc.Data.Points.Count == oFieldDataCopy.Points.Count, "Point Count do not match.");
            foreach (FieldPoint p in oDoc.Data.Points)
            {
                FieldPoint pCopy = oFieldDataCopy.Points.GetById(p.PointId);
                Assert.IsTrue(p.X == pCopy.X, "Point X do not match.");
                Assert.IsTrue(p.Y == pCopy.Y, "Point Y do not match.");
                Assert.IsTrue(p.PointW == pCopy.PointW, "Point PointW do not match.");
                Assert.IsTrue(p.PointH == pCopy.PointH, "Point PointH do not match.");
            }//foreach
            Assert.IsTrue(oDoc.Data.Associations.Count == oFieldDataCopy.Associations.Count, "Associations Count do not match.");
            foreach (FieldData.Item item in oDoc.Data.Items)
            {
                FieldData.Item itemCopy = oFieldDataCopy.Items.GetById(item.ItemId);
                Assert.IsTrue(item.OwnerId == itemCopy.OwnerId, "OwnerId do not match.");
                Assert.IsTrue(item.SourceAssociation.Count == itemCopy.SourceAssociation.Count, "SourceAssociation Count do not match.");
                Assert.IsTrue(item.TargetAssociation.Count == itemCopy.TargetAssociation.Count, "TargetAssociation Count do not match.");
                Assert.IsTrue(item.TagAssociation.Count == itemCopy.TagAssociation.Count, "TagAssociation Count do not match.");
                Assert.IsTrue(item.TraceAssociation.Count == itemCopy.TraceAssociation.Count, "TraceAssociation Count do not match.");
                Assert.IsTrue(item.AllAssociation.Count == itemCopy.AllAssociation.Count, "AllAssociation Count do not match.");
                Assert.IsTrue(item.DelayAssociation.Count == itemCopy.DelayAssociation.Count, "DelayAssociation Count do not match.");
                Assert.IsTrue(item.DelayTargetAssociation.Count == itemCopy.DelayTargetAssociation.Count, "DelayTargetAssociation Count do not match.");
                Assert.IsTrue(item.DirectionAssociation.Count == itemCopy.DirectionAssociation.Count, "DirectionAssociation Count do not match.");
                int iItemFrames = item.GetFrameCount();
                int iItemCopyFrames = itemCopy.GetFrameCount();
                
                foreach (FieldData.ItemAssociation iAssociation in item.TraceAssociation)
                {
                    //We only check mode normal lines (delay lines do not contribute to frame count)
                    if (iAssociation.AssociationMode == enAssociationMode.Normal)
                    {
                        //If is not a hit type line OR is a Hit Type line and a Ball Item Type (Because the ball has two lines, one Hit other Receive
                        if(!iAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit) || (iAssociation.TargetItem.IsBaseLineType(enBaseLineType.Hit) && item.ItemType == enItemType.Ball))
                        {
                            // For an item that is not a ball, a trace line whose target is a Hit
                            // line is skipped, while a ball compares its Hit lines as well. The
                            // copy's association is found by the original's ItemId.
                            FieldData.ItemAssociation iAssociationCopy = itemCopy.TraceAssociation.GetById(iAssociation.ItemId);
                            int iAssFrames = iAssociation.FrameTotal().Frames;
                            int iAssFramesCopy = iAssociationCopy.FrameTotal().Frames;
                            Assert.IsTrue(iAssFrames == iAssFramesCopy, "GetFrameCount Count do not match. " + iAssociation.ToString() + " iAssFrames = " + iAssFrames.ToString() + 
                                                                        " iAssFramesCopy = " + iAssFramesCopy.ToString(), false);
                        }
                    }
                }//foreach

                // The item's own frame count is compared after its trace lines, so a mismatch here
                // can be matched against the per-line messages above.
                Assert.IsTrue(iItemFrames == iItemCopyFrames, "GetFrameCount Count do not match. " + item.ToString() + " iAssFrames = " + iItemFrames.ToString() +
                                                              " iAssFramesCopy = " + iItemCopyFrames.ToString(), false);
            }//foreach
            // Every association in the document, not only trace lines, is compared with the copy
            // by ItemId. The checks cover source and target coordinates, pass points, the frame
            // counts of the delay, depend and parent lists, and the total.
            foreach (FieldData.ItemAssociation iAssociation in oDoc.Data.Associations)
            {
                FieldData.ItemAssociation iAssociationCopy = oFieldDataCopy.Associations.GetById(iAssociation.ItemId);
                Assert.IsTrue(iAssociation.SourceX == iAssociationCopy.SourceX, "Ass SourceX do not match.");
                Assert.IsTrue(iAssociation.SourceY == iAssociationCopy.SourceY, "Ass SourceY do not match.");
                Assert.IsTrue(iAssociation.TargetX == iAssociationCopy.TargetX, "Ass TargetX do not match.");
                Assert.IsTrue(iAssociation.TargetY == iAssociationCopy.TargetY, "Ass TargetY do not match.");
                Assert.IsTrue(iAssociation.PassFromPoint.X == iAssociationCopy.PassFromPoint.X, "Ass PassFromPoint.X do not match.");
                Assert.IsTrue(iAssociation.PassFromPoint.Y == iAssociationCopy.PassFromPoint.Y, "Ass PassFromPoint.Y do not match.");
                Assert.IsTrue(iAssociation.PassToPoint.X == iAssociationCopy.PassToPoint.X, "Ass PassToPoint.X do not match.");
                Assert.IsTrue(iAssociation.PassToPoint.Y == iAssociationCopy.PassToPoint.Y, "Ass PassToPoint.Y do not match.");
                Assert.IsTrue(iAssociation.Frame.Frames == iAssociationCopy.Frame.Frames, "Ass Frames Count do not match.", false);
                Assert.IsTrue(iAssociation.FrameDelay.Count == iAssociationCopy.FrameDelay.Count, "Ass FrameDelay Count do not match.", false);
                Assert.IsTrue(iAssociation.FrameDelay.GetFrameCount() == iAssociationCopy.FrameDelay.GetFrameCount(), "Ass FrameDelay.GetFrameCount do not match. " + iAssociation.ToString(), false);
                Assert.IsTrue(iAssociation.FrameDepend.Count == iAssociationCopy.FrameDepend.Count, "Ass FrameDepend Count do not match.");
                Assert.IsTrue(iAssociation.FrameDepend.GetFrameCount() == iAssociationCopy.FrameDepend.GetFrameCount(), "Ass FrameDepend.GetFrameCount do not match. " + iAssociation.ToString(), false);
                Assert.IsTrue(iAssociation.ParentsList.Count == iAssociationCopy.ParentsList.Count, "Ass ParentsList Count do not match.", false);
                Assert.IsTrue(iAssociation.ParentsList.GetFrameCount() == iAssociationCopy.ParentsList.GetFrameCount(), "Ass ParentsList.GetFrameCount do not match. " + iAssociation.ToString(), false);
                Assert.IsTrue(iAssociation.FrameTotal().Frames == iAssociationCopy.FrameTotal().Frames, "Ass FrameTotal do not match.", false);
            }//foreach
            {
                // The largest frame count over all items must also match after the copy.
                int iFrameCnt = oDoc.Data.Items.GetMaxNumberFrames();
                int iFrameCntCopy = oFieldDataCopy.Items.GetMaxNumberFrames();
                Assert.IsTrue(iFrameCnt == iFrameCntCopy, "GetMaxNumberFrames Count do not match.", false);
            }


        }//CheckDataCopy

        /// <summary>
        /// Finds an image by name, drops it at p1 and returns the last item in the list, which the
        /// test takes to be the one just dropped. An unknown name is logged and null is returned
        /// without touching the document.
        /// </summary>
        protected FieldData.Item AddItem(string sName, FieldPoint p1)
        {
            bool bRes = false;
            ImageInfo img = null;

            img = oDoc.Data.Images.GetByName(sName);
            if (img != null)
            {
                // The pixel scale is copied from the field before the drop, as in every Add
                // helper.
                img.PixelScale = oDoc.FieldInfo.PixelScale;
                bRes = oLogicCtrl.DragDrop(p1, img);
                Assert.IsTrue(bRes, "Adding '" + sName + "' Failed");
                return oDoc.Data.Items[oDoc.Data.Items.Count - 1];
            }
            else
            {
                Logging.WriteToLog("Item '" + sName + "' not found.");
                return null;
            }
        }//AddItem


        /// <summary>
        /// Same as the name overload but looks the image up by id; an unknown id is logged and null
        /// is returned.
        /// </summary>
        protected FieldData.Item AddItem(int id, FieldPoint p1)
        {
            bool bRes = false;
            ImageInfo img = null;

            img = oDoc.Data.Images.GetById(id);
            if (img != null)
            {
                img.PixelScale = oDoc.FieldInfo.PixelScale;
                bRes = oLogicCtrl.DragDrop(p1, img);
                Assert.IsTrue(bRes, "Adding '" + id.ToString() + "' Failed");
                return oDoc.Data.Items[oDoc.Data.Items.Count - 1];
            }
            else
            {
                Logging.WriteToLog("Item '" + id.ToString() + "' not found.");
                return null;
            }
        }//AddItem

        /// <summary>
        /// Drops the yellow dot at p1 and, when bBall is set, a ball at the same point, using a
        /// Puck image when the field has no Ball. Dropping the ball on the dot must make the new
        /// ball's OwnerId equal the dot's ItemId.
        /// </summary>
        protected void AddOnePlayers(bool bBall, FieldPoint p1)
        {
            bool bRes = false;
            ImageInfo imgYd = null;
            FieldData.Item itemOwner = null;

            // The field's images must include Dot Yellow, since the result is used directly.
            imgYd = oDoc.Data.Images.GetByName("Dot Yellow");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Yellow Dot Failed");
            // The dot is read as the last item right after its drop and before the ball is added,
            // so it serves as the expected owner.
            itemOwner = oDoc.Data.Items[oDoc.Data.Items.Count - 1];
            if (bBall)
            {
                imgYd = oDoc.Data.Images.GetByName("Ball");
                if (imgYd == null)
                    imgYd = oDoc.Data.Images.GetByName("Puck");
                imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
                bRes = oLogicCtrl.DragDrop(p1, imgYd);
                Assert.IsTrue(bRes, "Adding Ball to Yellow Dot Failed");
                Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].OwnerId == itemOwner.ItemId, "Ball Does not have an owner");
            }
        }//AddOnePlayers


        /// <summary>
        /// Puts a yellow dot at p1 and a red dot at p2. With bBall, the ball goes on the yellow dot
        /// only, and its owner must be that dot.
        /// </summary>
        protected void AddTwoPlayers(bool bBall, FieldPoint p1, FieldPoint p2)
        {
            bool bRes = false;
            ImageInfo imgYd = null;
            FieldData.Item itemOwner = null;

            imgYd = oDoc.Data.Images.GetByName("Dot Yellow");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Yellow Dot Failed");
            itemOwner = oDoc.Data.Items[oDoc.Data.Items.Count - 1];

            imgYd = oDoc.Data.Images.GetByName("Dot Red");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p2, imgYd);
            Assert.IsTrue(bRes, "Adding Red Dot Failed");

            // The red dot is dropped before the ball, so the ball is the last item when its owner
            // is checked.
            if (bBall)
            {
                imgYd = oDoc.Data.Images.GetByName("Ball");
                if (imgYd == null)
                    imgYd = oDoc.Data.Images.GetByName("Puck");
                imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
                bRes = oLogicCtrl.DragDrop(p1, imgYd);
                Assert.IsTrue(bRes, "Adding Ball to Yellow Dot Failed");
                Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].OwnerId == itemOwner.ItemId, "Ball Does not have an owner");
            }
        }//AddTwoPlayers

        protected void AddTwoPlayersWithBall(FieldPoint p1, FieldPoint p2)
        {
            AddTwoPlayers(true, p1, p2);
        }//AddTwoPlayersWithBall

        /// <summary>
        /// Gives each player a ball. The first comes through AddTwoPlayers with its owner check;
        /// the second is dropped on the red dot at p2, and only the drop result is asserted.
        /// </summary>
        protected void AddTwoPlayersWithTwoBall(FieldPoint p1, FieldPoint p2)
        {
            AddTwoPlayers(true, p1, p2);
            ImageInfo img = null;
            img = oDoc.Data.Images.GetByName("Ball");
            if (img == null)
                img = oDoc.Data.Images.GetByName("Puck");
            img.PixelScale = oDoc.FieldInfo.PixelScale;
            bool bRes = oLogicCtrl.DragDrop(p2, img);
            Assert.IsTrue(bRes, "Adding Ball to P2 Dot Failed");
        }//AddTwoPlayersWithTwoBall

        protected void AddTwoPlayersWithNoBall(FieldPoint p1, FieldPoint p2)
        {
            AddTwoPlayers(false, p1, p2);
        }//AddTwoPlayersWithNoBall

        /// <summary>
        /// Yellow, red and blue dots at p1, p2 and p3 with no ball; all three images must exist on
        /// the field.
        /// </summary>
        protected void AddThreePlayersWithNoBall(FieldPoint p1, FieldPoint p2, FieldPoint p3)
        {

            bool bRes = false;
            ImageInfo imgYd = null;
            FieldData.Item itemOwner = null;
            imgYd = oDoc.Data.Images.GetByName("Dot Yellow");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Yellow Dot Failed");
            itemOwner = oDoc.Data.Items[oDoc.Data.Items.Count - 1];

            imgYd = oDoc.Data.Images.GetByName("Dot Red");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p2, imgYd);
            Assert.IsTrue(bRes, "Adding Red Dot Failed");

            imgYd = oDoc.Data.Images.GetByName("Dot Blue");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p3, imgYd);
            Assert.IsTrue(bRes, "Adding Blue Dot Failed");
        }//AddThreePlayersWithNoBall

        /// <summary>
        /// Same three dots, then a ball or puck on the yellow dot at p1, which must own it.
        /// </summary>
        protected void AddThreePlayersWithBall(FieldPoint p1, FieldPoint p2, FieldPoint p3)
        {

            bool bRes = false;
            ImageInfo imgYd = null;
            FieldData.Item itemOwner = null;
            imgYd = oDoc.Data.Images.GetByName("Dot Yellow");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Yellow Dot Failed");
            itemOwner = oDoc.Data.Items[oDoc.Data.Items.Count - 1];

            imgYd = oDoc.Data.Images.GetByName("Dot Red");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p2, imgYd);
            Assert.IsTrue(bRes, "Adding Red Dot Failed");

            imgYd = oDoc.Data.Images.GetByName("Dot Blue");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p3, imgYd);
            Assert.IsTrue(bRes, "Adding Blue Dot Failed");

            imgYd = oDoc.Data.Images.GetByName("Ball");
            if (imgYd == null)
                imgYd = oDoc.Data.Images.GetByName("Puck");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Ball to Yellow Dot Failed");
            Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].OwnerId == itemOwner.ItemId, "Ball Does not have an owner");
        }//AddThreePlayersWithBall


        /// <summary>
        /// Adds a white dot at p4 to the three-player setup, with the ball again on the yellow dot
        /// at p1 and its owner checked.
        /// </summary>
        protected void AddFourPlayersWithBall(FieldPoint p1, FieldPoint p2, FieldPoint p3, FieldPoint p4)
        {

            bool bRes = false;
            ImageInfo imgYd = null;
            FieldData.Item itemOwner = null;
            imgYd = oDoc.Data.Images.GetByName("Dot Yellow");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Yellow Dot Failed");
            itemOwner = oDoc.Data.Items[oDoc.Data.Items.Count - 1];

            imgYd = oDoc.Data.Images.GetByName("Dot Red");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p2, imgYd);
            Assert.IsTrue(bRes, "Adding Red Dot Failed");

            imgYd = oDoc.Data.Images.GetByName("Dot Blue");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p3, imgYd);
            Assert.IsTrue(bRes, "Adding Blue Dot Failed");
            imgYd = oDoc.Data.Images.GetByName("Dot White");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p4, imgYd);
            Assert.IsTrue(bRes, "Adding White Dot Failed");


            imgYd = oDoc.Data.Images.GetByName("Ball");
            if (imgYd == null)
                imgYd = oDoc.Data.Images.GetByName("Puck");
            imgYd.PixelScale = oDoc.FieldInfo.PixelScale;
            bRes = oLogicCtrl.DragDrop(p1, imgYd);
            Assert.IsTrue(bRes, "Adding Ball to Yellow Dot Failed");
            Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].OwnerId == itemOwner.ItemId, "Ball Does not have an owner");
        }//AddFourPlayersWithBall

        /// <summary>
        /// Shortcut for the plain line tool with assertions on.
        /// </summary>
        protected void DrawLine(FieldPoint p1, FieldPoint p2, enBaseLineType iBaseLineType)
        {
            DrawLine(p1, p2, iBaseLineType, FieldTools.enButtonType.DrawLine, true);
        }//DrawLine
        /// <summary>
        /// Plain line tool with a caller-chosen bAssert, so a test can draw a line without having
        /// its result checked.
        /// </summary>
        protected void DrawLine(FieldPoint p1, FieldPoint p2, enBaseLineType iBaseLineType, bool bAssert)
        {
            DrawLine(p1, p2, iBaseLineType, FieldTools.enButtonType.DrawLine, bAssert);
        }//DrawLine


        /// <summary>
        /// Simulates drawing a line from p1 to p2 with tool iMode. It clicks p1 to select what is
        /// there, asserts that something is selected and the tool button is enabled, starts the
        /// tool, then clicks p2 with iBaseLineType set on the view. With bAssert, it checks the
        /// newest item or association against the requested type.
        /// </summary>
        protected void DrawLine(FieldPoint p1, FieldPoint p2, enBaseLineType iBaseLineType, FieldTools.enButtonType iMode, bool bAssert)
        {
            // Resets the tool state so each line starts with no active tool, whatever the previous
            // call left on.
            oLogicCtrl.ToolsState(FieldTools.enState.Off);
            oLogicCtrl.MouseMove(p1);
            oLogicCtrl.MouseDown(p1);
            oLogicCtrl.MouseUp(p1);

            Assert.IsTrue(oDoc.Data.HasSelected(), "No FieldPoint was selected");
            // TooButtons is indexed by the tool type and must report it as available for the
            // current selection.
            Assert.IsTrue(oLogicCtrl.TooButtons[iMode], "Can not draw " + iMode.ToString());
            // The tool action is given (0,0); the end of the line comes from the later click at
            // p2.
            oLogicCtrl.ProcessToolAction(iMode, new FieldPoint(0, 0));
            oLogicCtrl.MouseMove(p2);
            // The line type is set on the view only around the click at p2 and reset to None right
            // after, so it applies to this line alone.
            oView.SelectedBaseLine = iBaseLineType;
            oLogicCtrl.MouseDown(p2);
            oLogicCtrl.MouseUp(p2);
            oView.SelectedBaseLine = enBaseLineType.None;
            if (bAssert)
            {
                // If the newest item is visible, it must have the requested type and sit exactly
                // at p2. If it is hidden after a Hit, it must be a ReceiveBall line. If it is
                // hidden after a Move, the newest association's PrevAssociation must be a
                // ReceiveBall line with no RefAssociation.
                if (iBaseLineType != enBaseLineType.None)
                {
                    if (!oDoc.Data.Items[oDoc.Data.Items.Count - 1].Hidden)
                    {
                        Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].IsBaseLineType(iBaseLineType), "Is not a " + iBaseLineType.ToString() + " Line");
                        Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].ItemPoint.X == p2.X, "X do not match " + oDoc.Data.Items[oDoc.Data.Items.Count - 1].ItemPoint.ToString() + " - " + p2.ToString());
                        Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].ItemPoint.Y == p2.Y, "Y do not match " + oDoc.Data.Items[oDoc.Data.Items.Count - 1].ItemPoint.ToString() + " - " + p2.ToString());
                    }
                    else
                    {
                        if (iBaseLineType == enBaseLineType.Hit)
                        {
                            Assert.IsTrue(oDoc.Data.Items[oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a ReceiveBall Line");
                        }
                        else
                        {
                            if (iBaseLineType == enBaseLineType.Move)
                            {
                                FieldData.ItemAssociation iAss = oDoc.Data.Associations[oDoc.Data.Associations.Count - 1];
                                Assert.IsTrue(iAss.PrevAssociation != null && iAss.PrevAssociation.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall)
                                                && iAss.PrevAssociation.RefAssociation == null, "Receive line must have a pass");

                            }
                        }
                    }
                }
                else
                {
                    // With no line type, the check depends on the tool. A delay or tag tool must
                    // have produced an association in that mode, and any other tool is not
                    // checked.
                    if (iMode == FieldTools.enButtonType.DrawDelayLine)
                    {
                        Assert.IsTrue(oDoc.Data.Associations[oDoc.Data.Associations.Count - 1].AssociationMode == enAssociationMode.Delay, "Delay Line was not created");
                    }
                    else
                    {
                        if (iMode == FieldTools.enButtonType.DrawTagLine)
                        {
                            Assert.IsTrue(oDoc.Data.Associations[oDoc.Data.Associations.Count - 1].AssociationMode == enAssociationMode.Tag, "Tag Line was not created");
                        }
                    }

                }

            }
        }//DrawLine

        /// <summary>
        /// Draws a free line in zone mode from p1 to p2, switches back to move mode and returns the
        /// newest item cast to ItemLine. The cast throws InvalidCastException if that item is
        /// another kind.
        /// </summary>
        protected FieldData.ItemLine DrawFreeLine(FieldPoint p1, FieldPoint p2, bool bAssert)
        {
            oLogicCtrl.ZoneMode();
            // The free-line tool is started at p1 itself, so unlike DrawLine no click at p1 is
            // made.
            oLogicCtrl.ProcessToolAction(FieldTools.enButtonType.DrawFreeLine, p1);
            oLogicCtrl.MouseMove(p2);
            oLogicCtrl.MouseDown(p2);
            oLogicCtrl.MouseUp(p2);
            oLogicCtrl.MoveMode();

            return (FieldData.ItemLine)oDoc.Data.Items[oDoc.Data.Items.Count - 1];
        }//DrawFreeLine

        /// <summary>
        /// Selects what is at p1 and fires tool iMode, asserting only that something was selected,
        /// not that the tool is enabled.
        /// </summary>
        protected void ToolButtonPress(FieldPoint p1, FieldTools.enButtonType iMode)
        {
            oLogicCtrl.MouseMove(p1);
            oLogicCtrl.MouseDown(p1);
            oLogicCtrl.MouseUp(p1);

            Assert.IsTrue(oDoc.Data.HasSelected(), "No FieldPoint was selected");
            oLogicCtrl.ProcessToolAction(iMode, new FieldPoint(0, 0));
        }//ToolButtonPress


        /// <summary>
        /// Check menu items disable or enable
        /// </summary>
        /// <param name="aItems"></param>
        /// <param name="aIsVisible"></param>
        protected void CheckMenu(enFieldItemMenu[] aItems, bool[] aIsVisible)
        {
            // Each aItems entry is looked up in the controller's menu list, and its Visible flag
            // is compared with aIsVisible at the same index. aIsVisible must be at least as long
            // as aItems, and a menu value missing from the dictionary throws KeyNotFoundException.
            // For example, items {DeleteLine, ChangeLine} with {true, false} assert that
            // DeleteLine is shown and ChangeLine hidden.
            System.Collections.Generic.Dictionary<enFieldItemMenu, MenuStatus> oCMenu = oLogicCtrl.MenuList;
            for (int i = 0; i < aItems.Length; i++)
                Assert.IsTrue(oCMenu[aItems[i]].Visible == aIsVisible[i], "Menu Item " + aItems[i].ToString() + " is not " + aIsVisible[i].ToString());
        }
    }
}
