/*
 * Exercises the data library with no window. PassLicenceGate builds a TestAppInfo and checks that
 * it starts in evaluation. LoadSport reads the inline SportXml into a SportController, and a
 * SportDocDrill built from both is edited through FieldLogicController, with a
 * TesterViewController in place of the view. The drill test saves to the temp folder, reopens the
 * file into a second document and compares the two item by item. It then edits the saved XML as
 * text and saves again to a folder that is not created. The evaluation test writes its own record
 * into isolated storage and reads the day count back through AppInfoBase; settings, category
 * library and drill files all sit under Path.GetTempPath and are shared by every test here.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using peltevo.SportPro3.Data;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// The data library's jobs: a drill saved and opened again, a sport definition read against
    /// the embedded schema, and the licence gate (evaluation days, refused key).
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// An edition's application information, as 001-003 set it up.
        /// </summary>
        private class TestAppInfo : AppInfoBase
        {
            /// <summary>
            /// AppInfoBase's protected key and version are filled in before UpdateLicenseParameters
            /// runs, and the category library is then read from a file in the temp folder, so every
            /// instance made here shares that library path.
            /// </summary>
            public TestAppInfo(string sProductKey)
            {
                sKey = sProductKey;
                sProductVersion = "3.0.0.0";
                UpdateLicenseParameters("Test");
                CategoryLib = CategoryList.FromFile(Path.Combine(Path.GetTempPath(), "sp3_tests_drill_lib.xml"));
            }

            /// <summary>
            /// Exposes the protected demo password so the day-count test can name the evaluation
            /// record it writes, as the password plus ".eval".
            /// </summary>
            public string DemoPassword { get { return sDemoPassword; } }
        }

        // One field (id 1, 800 x 500), pass and receive line types, a player and a ball.
        private const string SportXml =
            "<SportInfo><SPORT><NAME>Test Pro</NAME><FIELD_EXTENSION>tpf</FIELD_EXTENSION><PLAN_EXTENSION>tpp</PLAN_EXTENSION>" +
            "<RECEIVE_MODE>0</RECEIVE_MODE><SHORT_NAME>Test</SHORT_NAME><BG_COLOUR1>-1</BG_COLOUR1><BG_COLOUR2>-1</BG_COLOUR2>" +
            "<TEXT_COLOUR>-1</TEXT_COLOUR><SELECT_COLOUR>-1</SELECT_COLOUR><BallPosition>2</BallPosition></SPORT>" +
            "<LineType><FIELD_ID>0</FIELD_ID><LineTypeId>1</LineTypeId><TypeName>Run</TypeName><BaseType>1</BaseType><Speed>5</Speed><Color>-1</Color><CanCurve>true</CanCurve></LineType>" +
            "<LineType><FIELD_ID>0</FIELD_ID><LineTypeId>2</LineTypeId><TypeName>Pass</TypeName><BaseType>2</BaseType><Speed>10</Speed><Color>-1</Color><CanCurve>true</CanCurve></LineType>" +
            "<LineType><FIELD_ID>0</FIELD_ID><LineTypeId>3</LineTypeId><TypeName>Dribble</TypeName><BaseType>3</BaseType><Speed>4</Speed><Color>-1</Color><CanCurve>true</CanCurve></LineType>" +
            "<LineType><FIELD_ID>0</FIELD_ID><LineTypeId>4</LineTypeId><TypeName>Receive</TypeName><BaseType>4</BaseType><Speed>5</Speed><Color>-1</Color><CanCurve>false</CanCurve></LineType>" +
            "<FIELD><FIELD_BASE>Pitch</FIELD_BASE><FIELD_ID>1</FIELD_ID><SPORT_ID>1</SPORT_ID><NAME>Full Pitch</NAME><CanExtendHitLine>true</CanExtendHitLine>" +
            "<PixelScale>1</PixelScale><ReplacedId>-1</ReplacedId></FIELD>" +
            "<OBJECT><FIELD_ID>1</FIELD_ID><NAME>Out Field</NAME><TYPE>0</TYPE><LEFT>0</LEFT><TOP>0</TOP><RIGHT>800</RIGHT><BOTTOM>500</BOTTOM>" +
            "<START_ANG>0</START_ANG><END_ANG>0</END_ANG><FILL_COLOUR>-1</FILL_COLOUR><LINE_COLOUR>-1</LINE_COLOUR><LINE_STYLE>0</LINE_STYLE><LINE_WIDTH>1</LINE_WIDTH><Alpha>255</Alpha></OBJECT>" +
            "<ImageList><Title>Red Player</Title><ItemType>1</ItemType><ImageType>3</ImageType><MainFile>Toolbox\\red.png</MainFile><ToolboxFile>Toolbox\\red.png</ToolboxFile><Id>1</Id><ZOrder>3</ZOrder></ImageList>" +
            "<ImageList><Title>Ball</Title><ItemType>3</ItemType><ImageType>3</ImageType><MainFile>Toolbox\\ball.png</MainFile><ToolboxFile>Toolbox\\ball.png</ToolboxFile><Id>2</Id><ZOrder>4</ZOrder></ImageList>" +
            "</SportInfo>";

        /// <summary>
        /// Builds a SportController from SportXml. Settings are opened from a temp-folder file
        /// first, an empty StyleList is registered under the key shown, and OpenFormStream must
        /// report success, so a definition the reader rejects fails the calling test here rather
        /// than at a later assertion.
        /// </summary>
        private static SportController LoadSport()
        {
            ApplicationSettings.OpenDocument(Path.Combine(Path.GetTempPath(), "sp3_tests_settings.xml"));
            SportController oCtrl = new SportController();
            oCtrl.StyleManager["Fenbetro"] = new StyleList();
            // OpenFormStream takes a stream, so the XML string is wrapped as UTF-8 bytes in a
            // MemoryStream.
            Assert.True(oCtrl.OpenFormStream(new MemoryStream(Encoding.UTF8.GetBytes(SportXml))));
            return oCtrl;
        }

        /// <summary>
        /// The program starts behind the licence gate: with no key it runs in its evaluation days.
        /// </summary>
        private static TestAppInfo PassLicenceGate()
        {
            // With no key accepted, the application must report evaluation and CheckEval must
            // allow the run; a stored record like the one in the day-count test's second half
            // makes CheckEval false, which would stop every test using this helper here.
            TestAppInfo oApp = new TestAppInfo("TestProCC2");
            Assert.True(oApp.IsEval());
            Assert.True(oApp.CheckEval());
            return oApp;
        }

        [Fact]
        public void DrillSavedAndOpenedAgainKeepsItemsLineAndComment()
        {
            TestAppInfo oApp = PassLicenceGate();
            SportController oCtrl = LoadSport();

            TesterViewController oView = new TesterViewController();
            SportDocDrill oDoc = new SportDocDrill(oApp, oCtrl, oView);
            // New(1) opens the drill on field id 1, the Full Pitch of SportXml; the logic
            // controller works on the document's data and field info, and the view is given the
            // same field info.
            Assert.True(oDoc.New(1));
            FieldLogicController oLogic = new FieldLogicController(oDoc.Data, oDoc.FieldInfo, oView);
            oView.Info = oDoc.FieldInfo;

            // Two players, the ball with the first one, then a pass from the first to the second.
            FieldPoint p1 = new FieldPoint(100, 100);
            FieldPoint p2 = new FieldPoint(300, 200);
            // Image id 1 is the Red Player and id 2 the Ball in SportXml; the ball is dropped on
            // p1, where the first player already stands.
            Assert.True(oLogic.DragDrop(p1, oDoc.Data.Images.GetById(1)));
            Assert.True(oLogic.DragDrop(p2, oDoc.Data.Images.GetById(1)));
            Assert.True(oLogic.DragDrop(p1, oDoc.Data.Images.GetById(2)));
            // Move, down and up at p1 pick the items there, so the DrawLine tool that follows
            // starts its line from them.
            oLogic.MouseMove(p1);
            oLogic.MouseDown(p1);
            oLogic.MouseUp(p1);
            oLogic.ProcessToolAction(FieldTools.enButtonType.DrawLine, new FieldPoint(0, 0));
            oLogic.MouseMove(p2);
            // Set before the mouse goes down at p2, so the line ended there gets the Hit base
            // type, which is the base type of line type 2 (Pass) as the definition test asserts,
            // and which the Find below looks for.
            oView.SelectedBaseLine = enBaseLineType.Hit;
            oLogic.MouseDown(p2);
            oLogic.MouseUp(p2);
            oDoc.Data.FieldHeader.Comments = "Pass to the right";

            // The same temp file is overwritten on every run.
            string sFile = Path.Combine(Path.GetTempPath(), "sp3_test_drill.tpf");
            oDoc.FilePath = sFile;
            Assert.True(oDoc.Save(SportDoc.enSaveType.Save, false));

            SportDocDrill oOpened = new SportDocDrill(oApp, oCtrl, new TesterViewController());
            Assert.True(oOpened.Open(sFile));

            // Items are matched by ItemId rather than by position, so the reopened list may be in
            // another order; only type, position and owner are compared.
            Assert.Equal(oDoc.Data.Items.Count, oOpened.Data.Items.Count);
            foreach (FieldData.Item oItem in oDoc.Data.Items)
            {
                FieldData.Item oCopy = oOpened.Data.Items.GetById(oItem.ItemId);
                Assert.Equal(oItem.ItemType, oCopy.ItemType);
                Assert.Equal(oItem.ItemPoint.X, oCopy.ItemPoint.X);
                Assert.Equal(oItem.ItemPoint.Y, oCopy.ItemPoint.Y);
                Assert.Equal(oItem.OwnerId, oCopy.OwnerId);
            }
            FieldData.Item oPass = oOpened.Data.Items.Find(o => o.ItemType == enItemType.Line && o.IsBaseLineType(enBaseLineType.Hit));
            Assert.NotNull(oPass);
            // The pass line's point is where it ended, so after reopening its X must equal p2's
            // 300.
            Assert.Equal(p2.X, oPass.ItemPoint.X);
            Assert.Equal(oDoc.Data.Associations.Count, oOpened.Data.Associations.Count);
            Assert.Equal("Pass to the right", oOpened.Data.FieldHeader.Comments);

            // A drill holding the pass line's link to the receive line, with a ref, still opens.
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("<LayerInfo>", "<ItemAssociation><AssociationId>4</AssociationId>"
                + "<SourceItemId>4</SourceItemId><TargetItemId>5</TargetItemId><NotRendered>True</NotRendered><Mode>0</Mode><Delay>false</Delay>"
                + "<DelayPercent>1</DelayPercent><BallId>3</BallId><RefAssId>3</RefAssId><NextAssociationId>-1</NextAssociationId>"
                + "<PrevAssociationId>-1</PrevAssociationId><PassFrom>3</PassFrom><PassTo>3</PassTo></ItemAssociation><LayerInfo>"));
            // The text edit adds an ItemAssociation before each LayerInfo element of the saved
            // file; only that Open still returns true is checked, not what it made of the extra
            // association.
            Assert.True(new SportDocDrill(oApp, oCtrl, new TesterViewController()).Open(sFile));

            // A save that fails leaves the drill marked as changed.
            oDoc.Data.FieldHeader.Comments = "Changed";
            // The comment is changed and IsDirty is set by hand, so the assertion below shows that
            // the failed save kept the flag, not merely that it was never set.
            oDoc.IsDirty = true;
            // The sp3_missing_folder directory is not created here, so writing the file fails and
            // Save returns false.
            oDoc.FilePath = Path.Combine(Path.GetTempPath(), "sp3_missing_folder", "drill.tpf");
            Assert.False(oDoc.Save(SportDoc.enSaveType.Save, false));
            Assert.True(oDoc.IsDirty);
        }

        [Fact]
        public void FigureNeverZoomedScalesFromNoZoom()
        {
            FieldPoint oPoint = new FieldPoint(50f, 40f);
            oPoint.Scale(2f);

            // The three values are compared as one array, so a failure reports X, Y and PointW
            // together: after Scale(2f) the point at 50,40 must be at 100,80 with width 24.
            Assert.Equal(new float[] { 100f, 80f, 24f }, new float[] { oPoint.X, oPoint.Y, oPoint.PointW });
        }

        [Fact]
        public void SportDefinitionLoadsAgainstEmbeddedSchema()
        {
            PassLicenceGate();
            SportController oCtrl = LoadSport();

            // The expected values come from SportXml: the sport name, field 1's name, four
            // LineType entries with id 2 of base type Hit, and two ImageList entries with id 2 the
            // Ball; the width 800 matches the Out Field object's right edge.
            Assert.Equal("Test Pro", oCtrl.Info.Name);
            FieldInfo oField = oCtrl.Info.GetFieldByFieldId(1);
            Assert.Equal("Full Pitch", oField.Name);
            Assert.Equal(800f, oField.FieldSize.Width);
            Assert.Equal(4, oField.LineTypes.Count);
            Assert.Equal(enBaseLineType.Hit, oField.LineTypes.GetById(2).BaseType);
            Assert.Equal(2, oCtrl.Info.Images.Count);
            Assert.Equal(enItemType.Ball, oCtrl.Info.Images.GetById(2).ItemType);
        }

        [Fact]
        public void EvaluationCountsDaysFromStoredFirstUseAndKeyIsRefused()
        {
            TestAppInfo oApp = new TestAppInfo("TestProDays");
            // The record file is named from the demo password with an .eval extension.
            string sFile = oApp.DemoPassword + ".eval";

            // The evaluation record of this product as the monitor keeps it (store of the data
            // library): first used three days ago, last used then too.
            using (IsolatedStorageFile oStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly,
                       null, null, typeof(AppInfoBase).Assembly.Evidence, typeof(System.Security.Policy.Url)))
            {
                // The store is opened with the evidence of AppInfoBase's assembly, not the test
                // assembly, so it is that assembly's user store. With first and last use both
                // three days back, GetDemoDays must give 4, and the second call checks that
                // CheckEval in between leaves the count at 4.
                WriteRecord(oStore, sFile, DateTime.UtcNow.AddDays(-3), DateTime.UtcNow.AddDays(-3));
                Assert.Equal(4, oApp.GetDemoDays());
                Assert.True(oApp.CheckEval());
                Assert.Equal(4, oApp.GetDemoDays());

                // A last use later than now means the clock went back: the record is invalid.
                WriteRecord(oStore, sFile, DateTime.UtcNow.AddDays(-3), DateTime.UtcNow.AddDays(2));
                // For this record the expected result is 999 from GetDemoDays and a refused
                // CheckEval.
                Assert.Equal(999, oApp.GetDemoDays());
                Assert.False(oApp.CheckEval());
                // The invalid record is removed so it does not stay in the user's store after the
                // test.
                oStore.DeleteFile(sFile);
            }

            // A key in the usual grouped shape and an empty activation element are both refused,
            // and the application stays in evaluation afterwards.
            Assert.False(oApp.CheckLicenseKey("TPRO-1234-5678-9ABC-DEF0"));
            Assert.False(oApp.CheckActivation("<AuthenticatedLicense />"));
            Assert.True(oApp.IsEval());
        }

        /// <summary>
        /// Writes first use, then last use, one per line in the round-trip "o" format;
        /// FileMode.Create replaces any earlier record, and UtcNow values keep their UTC marker in
        /// that format.
        /// </summary>
        private static void WriteRecord(IsolatedStorageFile oStore, string sFile, DateTime dtFirstUse, DateTime dtLastUse)
        {
            using (StreamWriter oWriter = new StreamWriter(new IsolatedStorageFileStream(sFile, FileMode.Create, FileAccess.Write, oStore)))
            {
                oWriter.WriteLine(dtFirstUse.ToString("o"));
                oWriter.WriteLine(dtLastUse.ToString("o"));
            }
        }
    }
}
