using System;
using System.IO;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;
using Xunit;

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Each edition's sport data is read from that program's own assembly, as AppInfoBase reads it
    /// from the entry assembly, and loaded through SportController.OpenFormStream with the real
    /// ImageLoader (files beside the program). The sport's field is then drawn by RenderFieldGDI.
    /// </summary>
    public class SportDataTests
    {
        [Theory]
        [InlineData("SoccerPro.exe", "Soccer Pro", "Halfway Line")]
        [InlineData("BasketballPro.exe", "Basketball Pro", "Centre Line")]
        [InlineData("IceHockeyPro.exe", "iHockey Pro", "Centre Line")]
        public void SportDataLoadsAndFieldRendersWithMarkings(string sExe, string sSport, string sCentreLine)
        {
            // The program's folder (the test output, where the programs and their Toolbox files are copied).
            string sExeDataPath = AppDomain.CurrentDomain.BaseDirectory;
            System.Reflection.Assembly oExe = System.Reflection.Assembly.LoadFrom(Path.Combine(sExeDataPath, sExe));
            SportController oSportCtrl = new SportController();
            oSportCtrl.ExeDataPath = sExeDataPath;
            oSportCtrl.ImageLoader = new ImageLoader();
            oSportCtrl.StyleManager = StyleManager.FromStream(oExe.GetManifestResourceStream("peltevo.SportPro3.Data.FieldStyles.xml"));

            Assert.True(oSportCtrl.OpenFormStream(oExe.GetManifestResourceStream("peltevo.SportPro3.Data." + sSport + ".spdb")));
            SportInfo oInfo = oSportCtrl.Info;
            Assert.NotEmpty(oInfo.Fields);
            FieldInfo oField = oInfo.Fields[0];
            foreach (enBaseLineType iType in new enBaseLineType[] { enBaseLineType.Move, enBaseLineType.Hit, enBaseLineType.MoveWithBall, enBaseLineType.ReceiveBall })
            {
                Assert.NotEmpty(oField.LineTypes.GetByBaseType(iType));
            }

            // The shared toolbox (free lines and labels) comes from the data library, as MainCtrlBase.Load adds it.
            oInfo.Images.AddRange(oSportCtrl.LoadCustomToolbox(typeof(SportController).Assembly.GetManifestResourceStream("peltevo.SportPro3.Data.Data.Common.spdb"),
                                                                oInfo.ShortName, oSportCtrl.ExeDataPath));
            foreach (enItemType iType in new enItemType[] { enItemType.Player, enItemType.Ball, enItemType.Marker, enItemType.Zone, enItemType.Line, enItemType.Label })
            {
                Assert.NotNull(oInfo.Images.GetFirstOfType(iType));
            }
            foreach (ImageInfo oImage in oInfo.Images)
            {
                Assert.NotNull(oImage.GetToolboxImage());
                if (oImage.ItemType == enItemType.Player || oImage.ItemType == enItemType.Ball || oImage.ItemType == enItemType.Marker)
                {
                    Assert.NotNull(oImage.GetImage());
                }
            }

            RenderFieldGDI oRender = new RenderFieldGDI();
            oRender.Init(oField, new FieldPoint(0, 0));
            Assert.True(oRender.Render(oField.FieldSize));

            // Outside the field, on the centre line a quarter down, and beside it on the playing surface.
            ObjectInfo oLine = oField.GetObjByName(sCentreLine);
            int iX = (int)oLine.BoxLeft;
            int iY = (int)(oLine.BoxTop + oLine.BoxBottom / 4);
            Assert.Equal(oField.GetObjByNameStyle(oField.Objects[0].Name).FillColour, oRender.FieldBMP.GetPixel(2, 2).ToArgb());
            Assert.Equal(oField.GetObjByNameStyle(sCentreLine).LineColour, oRender.FieldBMP.GetPixel(iX, iY).ToArgb());
            Assert.Equal(oField.GetObjByNameStyle(oField.Objects[1].Name).FillColour, oRender.FieldBMP.GetPixel(iX + 20, iY).ToArgb());
        }
    }
}
