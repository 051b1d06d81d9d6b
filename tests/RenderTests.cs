/*
 * Builds a throwaway host exe that carries the Soccer edition's data as manifest resources and
 * starts it in a new AppDomain. A Runner in that domain loads the data, places two players, a ball
 * and a pass line, and renders the drill to a PNG. It then counts the playback steps and exports
 * the drill to SVG and SWF. The fact checks pixels of the PNG, the SVG frame groups and the SWF
 * header and tags against the returned positions, colour and step count.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// The rendering part as the program joins it: the Soccer edition's data loaded by
    /// MainCtrlSD/MainCtrlBase.Load with the ImageLoader, a drill of two players and a pass, drawn
    /// by PrintDrill and exported as SVG and SWF animations.
    /// </summary>
    public class RenderTests
    {
        /// <summary>
        /// Results of the drill drawn and exported in the edition's AppDomain.
        /// </summary>
        [Serializable]
        public class Result
        {
            /// <summary>
            /// Player positions as x,y pairs in field units: red at 0 and 1, blue at 2 and 3. The
            /// picture check doubles them.
            /// </summary>
            public float[] afPlayers;
            /// <summary>
            /// ARGB value of the pass line's colour, read back with Color.FromArgb(int).
            /// </summary>
            public int iLineColour;
            public string sImageFile;
            /// <summary>
            /// Number of NextScreen calls that returned false before playback reported its end.
            /// </summary>
            public int iSteps;
            public string sSvgFile;
            public string sSwfFile;
        }

        /// <summary>
        /// Runs in an AppDomain whose entry assembly holds the Soccer edition's resources, as
        /// SoccerPro.exe does, so that MainCtrlBase.Load reads them from there.
        /// </summary>
        public class Runner : MarshalByRefObject
        {
            /// <summary>
            /// sSportData must equal the name of the first manifest resource that RunSoccerDrill
            /// puts into the host exe.
            /// </summary>
            private class TestAppInfo : AppInfoBase
            {
                public TestAppInfo()
                {
                    sKey = "SoccProCC2";
                    sProductVersion = "3.0.0.0";
                    sSportData = "peltevo.SportPro3.Data.Soccer Pro.spdb";
                    UpdateLicenseParameters("Soccer");
                }
            }

            /// <summary>
            /// sDataPath is the program folder holding the copied Toolbox pictures. sOutPath
            /// receives drill.png, drill.svg and drill.swf.
            /// </summary>
            public Result Run(string sDataPath, string sOutPath)
            {
                TestAppInfo oApp = new TestAppInfo();
                MainCtrlSD oMain = new MainCtrlSD();
                oMain.Init(oApp, new string[0]);
                // Load must succeed before any document is made, since the document below uses
                // oApp.SportCtrl.
                Assert.True(oMain.Load(sDataPath, "SportPro3Tests", new ImageLoader()));

                TesterViewController oView = new TesterViewController();
                SportDocDrill oDoc = new SportDocDrill(oApp, oApp.SportCtrl, oView);
                Assert.True(oDoc.New(1));
                FieldLogicController oLogic = new FieldLogicController(oDoc.Data, oDoc.FieldInfo, oView);
                oView.Info = oDoc.FieldInfo;

                // A red and a blue player, the ball with the red one, a pass from red to blue.
                FieldPoint p1 = new FieldPoint(150, 200);
                FieldPoint p2 = new FieldPoint(450, 200);
                // Dropping the ball on p1, the red player's place, puts it with that player.
                Assert.True(oLogic.DragDrop(p1, oDoc.Data.Images.GetByName("Red Player")));
                Assert.True(oLogic.DragDrop(p2, oDoc.Data.Images.GetByName("Blue Player")));
                Assert.True(oLogic.DragDrop(p1, oDoc.Data.Images.GetByName("Ball")));
                // The move, down and up at p1 start the line at the red player. The DrawLine tool
                // then waits for the second point, which the move, down and up at p2 give with the
                // Hit line type selected.
                oLogic.MouseMove(p1);
                oLogic.MouseDown(p1);
                oLogic.MouseUp(p1);
                oLogic.ProcessToolAction(FieldTools.enButtonType.DrawLine, new FieldPoint(0, 0));
                oLogic.MouseMove(p2);
                oView.SelectedBaseLine = enBaseLineType.Hit;
                oLogic.MouseDown(p2);
                oLogic.MouseUp(p2);
                // The pass is looked up by its Hit line type, not by position.
                FieldData.ItemLine oPass = (FieldData.ItemLine)oDoc.Data.Items.Find(o => o.ItemType == enItemType.Line && o.IsBaseLineType(enBaseLineType.Hit));

                Result oResult = new Result();
                FieldData.ItemList oPlayers = oDoc.Data.Items.GetItemsByType(enItemType.Player);
                // The picture check takes index 0 as red and 1 as blue.
                oResult.afPlayers = new float[] { oPlayers[0].ItemPoint.X, oPlayers[0].ItemPoint.Y, oPlayers[1].ItemPoint.X, oPlayers[1].ItemPoint.Y };
                oResult.iLineColour = oPass.LineType.LineColour;

                // The whole field at twice its size, as the image export draws a drill.
                PrintDrill oPrint = new PrintDrill();
                oPrint.ShowText = false;
                // Data and field are copies, so scaling them by 2 leaves oDoc's data at field size
                // for the exports below.
                oPrint.Data = oDoc.Data.Copy();
                oPrint.Field = oDoc.FieldInfo.Copy();
                oPrint.Data.Scale(2f, oDoc.FieldInfo.PixelScale * oPrint.Config.ImageScale);
                oPrint.Field.ScaleField(2f);
                // A selection of 0,0 to 1,1 with a page equal to FieldDisplay renders the whole
                // scaled field one to one.
                oPrint.SetFieldSelection(new FieldRectangle(0, 0, 1, 1));
                oPrint.PageScale = 1f;
                oPrint.PageSize = oPrint.FieldDisplay;
                using (Bitmap bmp = oPrint.Render())
                {
                    oResult.sImageFile = Path.Combine(sOutPath, "drill.png");
                    bmp.Save(oResult.sImageFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // The steps of the animation, as playback counts them.
                FieldLogicPlay oPlay = new FieldLogicPlay(oDoc.Data.Copy(), oDoc.FieldInfo.Copy(), null);
                oPlay.UpdateData();
                // NextScreen returns true once playback has ended, so iSteps counts only the
                // screens before that.
                while (!oPlay.NextScreen())
                    oResult.iSteps++;

                oResult.sSvgFile = Path.Combine(sOutPath, "drill.svg");
                // Each exporter gets its own copies of data and field. The arguments are 10 frames
                // a second, the top left origin, the field's size and a 0.5 s intro and outro.
                ExportSVG oSvg = new ExportSVG(oResult.sSvgFile, oDoc.Data.Copy(), oDoc.FieldInfo.Copy(), 10,
                    new Point(0, 0), FieldGeo.FieldSizeToSize(oDoc.FieldInfo.FieldSize), oPrint.Config, 0.5f);
                oSvg.SVGTemplate = oApp.GetSVGTemplate();
                oSvg.CreatedWithMark = oApp.GetCreatedWithMarkStream();
                oSvg.SVGLabels = oPrint.RenderLabelsSVG();
                // The export advances one screen per call until it reports the end.
                while (!oSvg.NextScreen())
                {
                }

                oResult.sSwfFile = Path.Combine(sOutPath, "drill.swf");
                IExport oSwf = new ExportSWF(oResult.sSwfFile, oDoc.Data.Copy(), oDoc.FieldInfo.Copy(), 10,
                    new Point(0, 0), FieldGeo.FieldSizeToSize(oDoc.FieldInfo.FieldSize), oPrint.Config, 0.5f);
                oSwf.CreatedWithMark = oApp.GetCreatedWithMarkStream();
                while (!oSwf.NextScreen())
                {
                }
                return oResult;
            }
        }

        private static string RepoRoot()
        {
            // Walks up from the test output folder until a folder holds SportPro3.sln. TrimEnd
            // makes GetDirectoryName drop the last folder even when the path ends with a
            // separator.
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(sDir, "SportPro3.sln")))
                sDir = Path.GetDirectoryName(sDir.TrimEnd(Path.DirectorySeparatorChar));
            return sDir;
        }

        /// <summary>
        /// A program folder laid out as the Soccer edition's build lays it out (its Toolbox
        /// pictures) and an exe holding the edition's resources; the drill is made and exported in
        /// an AppDomain started from that exe.
        /// </summary>
        private static Result RunSoccerDrill()
        {
            string sRoot = RepoRoot();
            string sDir = Path.Combine(Path.GetTempPath(), "sp3_render_tests");
            Directory.CreateDirectory(Path.Combine(sDir, "Toolbox"));
            foreach (string sToolbox in new string[] { Path.Combine(sRoot, "resources", "Toolbox"), Path.Combine(sRoot, "001_peltevoSportPro3", "Toolbox") })
                foreach (string sFile in Directory.GetFiles(sToolbox, "*.png"))
                    File.Copy(sFile, Path.Combine(sDir, "Toolbox", Path.GetFileName(sFile)), true);

            // A new name each run, so no earlier host exe in the shared temp folder is
            // overwritten.
            string sHost = "SportPro3RenderHost" + Guid.NewGuid().ToString("N") + ".exe";
            AssemblyBuilder oAsm = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(Path.GetFileNameWithoutExtension(sHost)), AssemblyBuilderAccess.Save, sDir);
            ModuleBuilder oModule = oAsm.DefineDynamicModule(sHost, sHost);
            TypeBuilder oType = oModule.DefineType("Program", TypeAttributes.Public);
            MethodBuilder oMain = oType.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            // Main only returns. Executing the exe makes it the domain's entry assembly without
            // running any program code.
            oMain.GetILGenerator().Emit(OpCodes.Ret);
            oType.CreateType();
            oAsm.SetEntryPoint(oMain, PEFileKinds.ConsoleApplication);
            oModule.DefineManifestResource("peltevo.SportPro3.Data.Soccer Pro.spdb", File.OpenRead(Path.Combine(sRoot, "001_peltevoSportPro3", "Data", "Soccer Pro.spdb")), ResourceAttributes.Public);
            oModule.DefineManifestResource("peltevo.SportPro3.Data.FieldStyles.xml", File.OpenRead(Path.Combine(sRoot, "resources", "Data", "FieldStyles.xml")), ResourceAttributes.Public);
            oModule.DefineManifestResource("peltevo.SportPro3.Data.drill_lib.xml", File.OpenRead(Path.Combine(sRoot, "resources", "Data", "drill_lib.xml")), ResourceAttributes.Public);
            oAsm.Save(sHost);

            // ApplicationBase is the test output folder, so the new domain can load the test
            // assembly that holds Runner.
            AppDomain oDomain = AppDomain.CreateDomain("Soccer", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                // The host must run before the Runner is made, so its entry assembly is already
                // set when Load reads resources.
                oDomain.ExecuteAssembly(Path.Combine(sDir, sHost));
                Runner oRunner = (Runner)oDomain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                return oRunner.Run(sDir, sDir);
            }
            finally
            {
                // The domain is unloaded before the exe is deleted.
                AppDomain.Unload(oDomain);
                File.Delete(Path.Combine(sDir, sHost));
            }
        }

        private static bool Near(Color c, Color target, int iTolerance)
        {
            // Sum of the absolute RGB differences, alpha ignored. For example, (255,0,0) against
            // (200,30,30) gives 55+30+30=115, which passes at 150 but fails at 40.
            return Math.Abs(c.R - target.R) + Math.Abs(c.G - target.G) + Math.Abs(c.B - target.B) <= iTolerance;
        }

        [Fact]
        public void DrillRendersPlayersAndPassLineAndExportsAnimation()
        {
            Result oResult = RunSoccerDrill();

            // (a) The picture (twice the field's size): each player's colour around its place,
            // the pass line's colour half way between them, the pitch's green beside the line.
            using (Bitmap bmp = new Bitmap(oResult.sImageFile))
            {
                Color[] aColours = { Color.FromArgb(200, 30, 30), Color.FromArgb(30, 60, 200) };
                for (int i = 0; i < 2; i++)
                {
                    // The picture is twice the field's size, so a player at (150,200) is looked
                    // for around (300,400).
                    int x = (int)(oResult.afPlayers[2 * i] * 2), y = (int)(oResult.afPlayers[2 * i + 1] * 2);
                    // The 21 by 21 window has 441 pixels. More than 100 of them must be near the
                    // player's colour.
                    int iHits = 0;
                    for (int dx = -10; dx <= 10; dx++)
                        for (int dy = -10; dy <= 10; dy++)
                            if (Near(bmp.GetPixel(x + dx, y + dy), aColours[i], 150))
                                iHits++;
                    Assert.True(iHits > 100, "player " + i + " not drawn at " + x + "," + y + ": " + iHits);
                }
                Color colLine = Color.FromArgb(oResult.iLineColour);
                // The sum of the two field positions is their midpoint at double scale. For
                // example, 150+450 gives 600, which is 2×300.
                int xMid = (int)(oResult.afPlayers[0] + oResult.afPlayers[2]);
                int yMid = (int)(oResult.afPlayers[1] + oResult.afPlayers[3]);
                bool bLine = false;
                for (int dy = -3; dy <= 3; dy++)
                    bLine |= Near(bmp.GetPixel(xMid, yMid + dy), colLine, 40);
                Assert.True(bLine, "no pass line at " + xMid + "," + yMid);
                // Thirty pixels below the midpoint, off the line, the colour must differ from the
                // line colour by more than 150.
                Assert.False(Near(bmp.GetPixel(xMid, yMid + 30), colLine, 150));
            }

            // (b) The SVG: valid, one frame group per step of the animation (the start frame and
            // one per playback step).
            Assert.True(oResult.iSteps > 0);
            XmlDocument oSvg = new XmlDocument();
            oSvg.Load(oResult.sSvgFile);
            Assert.Equal("svg", oSvg.DocumentElement.LocalName);
            XmlNamespaceManager oNs = new XmlNamespaceManager(oSvg.NameTable);
            oNs.AddNamespace("svg", "http://www.w3.org/2000/svg");
            Assert.Equal(oResult.iSteps + 1, oSvg.SelectNodes("/svg:svg/svg:g[@class='frame']", oNs).Count);

            // The SWF: its header (signature, length) and frame count match the file: intro and
            // outro of 0.5 s at 10 frames a second around the start frame and the steps.
            byte[] aSwf = File.ReadAllBytes(oResult.sSwfFile);
            Assert.Equal("FWS", System.Text.Encoding.ASCII.GetString(aSwf, 0, 3));
            // Bytes 4 to 7 hold the file length, little endian.
            Assert.Equal(aSwf.Length, BitConverter.ToInt32(aSwf, 4));
            // The top five bits of byte 8 give the bit width of each of the frame rectangle's four
            // fields. With 15, the rectangle takes (5+60+7)/8 = 9 bytes and iPos becomes 17.
            int iRectBits = aSwf[8] >> 3;
            int iPos = 8 + (5 + 4 * iRectBits + 7) / 8;
            // The frame rate is 8.8 fixed point: fraction byte first, then the whole frames a
            // second.
            Assert.Equal(10, aSwf[iPos + 1]);
            int iHeaderFrames = BitConverter.ToUInt16(aSwf, iPos + 2);
            int iShown = 0;
            // Skips the two rate bytes and the two frame count bytes to reach the first tag.
            iPos += 4;
            while (true)
            {
                // Each tag header keeps the tag code in its upper ten bits and a length in its
                // lower six. A length of 63 means a 32-bit length follows.
                int iTag = BitConverter.ToUInt16(aSwf, iPos);
                int iLength = iTag & 0x3F;
                iPos += 2;
                if (iLength == 0x3F)
                {
                    iLength = BitConverter.ToInt32(aSwf, iPos);
                    iPos += 4;
                }
                // Tag 0 ends the tag list and tag 1 shows a frame. After the loop, the end tag
                // must be the file's last bytes and the counted frames must match the header.
                if (iTag >> 6 == 0)
                    break;
                if (iTag >> 6 == 1)
                    iShown++;
                iPos += iLength;
            }
            Assert.Equal(aSwf.Length, iPos);
            Assert.Equal(iShown, iHeaderFrames);
            Assert.Equal(5 + oResult.iSteps + 5, iShown);
        }
    }
}
