/*
 * Builds a four-player drill scene on the base document and exports it as an SVG field image, a
 * PNG still, an SWF frame sequence and, when its target folder exists, an XML file. RunTest first
 * calls base.RunTest and Init(0), then adds players, markers, typed lines, zones and free lines.
 * oVerifier.Verify runs once after the scene is built and again after the SWF export. PrintDrill's
 * Config is set up for the PNG, then switched to playing mode and handed to the SWF and XML
 * exporters.
 */
using System;
using System.IO;
using System.Drawing;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  public class FieldTestGDI1 : FieldTestBase
  {
    public FieldTestGDI1(AppInfoBase _AppInfo, SportController _SportCtrl)
      : base(_AppInfo, _SportCtrl)
    {
      this.sName = "Test GDI 1";
    }

    public override void RunTest()
    {
      base.RunTest();

      base.Init(0);

      //
      // Test scene v1.0

      FieldPoint fAto = new FieldPoint(50, 100);
      FieldPoint fBto = new FieldPoint(300, 100);
      FieldPoint fCto = new FieldPoint(300, 300);
      FieldPoint fEto = new FieldPoint(50, 300);

      // fBC sits 50 left of B on the y=100 row, and fAWB lies between A and fBC at x=150.
      FieldPoint fBC = new FieldPoint(250, 100);

      FieldPoint fAWB = new FieldPoint(150, 100);
      FieldPoint fCWB = new FieldPoint(300, 200);
      FieldPoint fEWB = new FieldPoint(50, 400);

      AddFourPlayersWithBall(fAto, fBto, fCto, fEto);

      // Marker 2
      AddItem("Marker Orange", new FieldPoint(40, 100));

      AddItem("Marker Orange", new FieldPoint(40, 300));

      // These typed lines chain B to fBC (Hit), fBC to fAWB (MoveWithBall), then fAWB to fCWB
      // (Move).
      DrawLine(fBto, fBC, enBaseLineType.Hit);
      DrawLine(fAto, fAWB, enBaseLineType.Move);

      DrawLine(fBC, fAWB, enBaseLineType.MoveWithBall);

      DrawLine(fAWB, fCWB, enBaseLineType.Move);
      DrawLine(fCto, fCWB, enBaseLineType.MoveWithBall);

      DrawLine(fEto, fEWB, enBaseLineType.Hit);
      // The only line drawn with the explicit button and the extra true flag, from B across to the
      // point below E.
      DrawLine(fBto, fEWB, enBaseLineType.Hit, FieldTools.enButtonType.DrawLine, true);

      AddItem("Zone Ellipse", new FieldPoint(200, 200));
      AddItem("Zone Rectangle", new FieldPoint(100, 100));

      // Each free line below retraces a segment already drawn above; arrow and style are set
      // afterwards on the ItemLine that DrawFreeLine returns.
      FieldData.ItemLine iLine;

      // Line generica 1
      iLine = DrawFreeLine(fAto, fAWB, false);

      iLine.ArrowHeadEnd = enLineCap.Arrow;
      iLine.FreeLineType = enBaseLineStyles.Dash;

      // Line generica 2
      iLine = DrawFreeLine(fBto, fBC, false);

      iLine.ArrowHeadEnd = enLineCap.Arrow;
      iLine.FreeLineType = enBaseLineStyles.Dash;

      // Line generica 3
      iLine = DrawFreeLine(fBC, fAWB, false);

      iLine.ArrowHeadEnd = enLineCap.Arrow;
      iLine.FreeLineType = enBaseLineStyles.Dash;

      // Line generica 3
      iLine = DrawFreeLine(fAWB, fCWB, false);

      iLine.ArrowHeadEnd = enLineCap.Arrow;
      iLine.FreeLineType = enBaseLineStyles.Dash;

      // Line generica 3
      iLine = DrawFreeLine(fEto, fEWB, false);

      iLine.ArrowHeadEnd = enLineCap.Arrow;
      iLine.FreeLineType = enBaseLineStyles.ShapeDashLine;
      // Only this free line uses ShapeDashLine, which is paired with the "Wave" shape.
      iLine.LineType.Shape = "Wave";

      // Verifiy the export
      oVerifier.Verify();

      // ---------------------
      string sPath = "testGDI1.swf";
      PrintDrill myDrill = new PrintDrill();

      // Only the field is rendered here, with an empty offset and the field's own size; the SVG
      // file is named after the sport's ShortName.
      RenderFieldSVG f = new RenderFieldSVG();
      f.Init(oDoc.FieldInfo, FieldPoint.Empty);
      f.DisplaySize = oDoc.FieldInfo.FieldSize;
      f.Render();
      string xml = f.FieldDC.WriteSVGString(false, true);
      System.IO.StreamWriter writer =
        new System.IO.StreamWriter(SportCtrl.Info.ShortName + ".svg");
      writer.Write(xml);
      // Close writes out the buffered SVG text to the file.
      writer.Close();
      myDrill.ShowText = false;
      myDrill.ShowMargins = false;

      myDrill.Config.ShowLabelPlayers = true;
      myDrill.Config.ShowLabelLines = false;
      myDrill.Config.ShowLabelMakers = false;
      myDrill.Config.ShowLabelLines = false;

      myDrill.Config.ShowFreeLines = true;
      myDrill.Config.ShowLines = false;

      myDrill.Config.ShowAsIntro = true;
      myDrill.Config.ShowDelay = false;
      myDrill.Config.ShowTags = false;

      myDrill.Config.IsPlaying = false;
      myDrill.Config.ShowLabelPlayersPlay = true;
      myDrill.Config.ShowLabelMakersPlay = false;
      myDrill.Config.ShowLabelLinesPlay = true;
      myDrill.Config.ShowFreeLinesPlay = true;
      myDrill.Config.ShowLinesPlay = false;

      // Scaling is applied to myDrill.Data, while the SWF and XML exports each call Copy on oDoc's
      // data again.
      myDrill.Data = oDoc.Data.Copy();
      myDrill.Field = oDoc.FieldInfo.Copy();

      // Data should be scaled to drill size
      myDrill.Data.Scale(1f, oDoc.FieldInfo.PixelScale * myDrill.Config.ImageScale);

      // Field should be tranlsated to blow area
      myDrill.Field.ScaleField(1f);

      // AutoPrintArea and PageUpField set FieldOffset and FieldDisplay, which ExportSWF reads
      // below.
      myDrill.AutoPrintArea();
      myDrill.PageUpField(myDrill.FieldDisplay);

      myDrill.WaterMark = base.AppInfo.GetWaterMarkStream();
      myDrill.CreatedWith = base.AppInfo.GetCreatedWithMarkStream();
      
      myDrill.Render().Save("testGDI1.png", System.Drawing.Imaging.ImageFormat.Png);

      // Config is the same object passed to ExportSWF and ExportXML, so both see IsPlaying true
      // and the *Play flags set above.
      myDrill.Config.IsPlaying = true;

      // BMP Sequence RenderDrill
      ExportSWF seqBMP = new ExportSWF(sPath,
                      oDoc.Data.Copy(), oDoc.FieldInfo.Copy(), 10,
                      FieldGeo.FieldPointToPoint(myDrill.FieldOffset),
                      FieldGeo.FieldSizeToSize(myDrill.FieldDisplay),
                      myDrill.Config, 5.0f);

      seqBMP.WaterMark = base.AppInfo.GetWaterMarkStream();
      seqBMP.CreatedWithMark = base.AppInfo.GetCreatedWithMarkStream();
      Logging.StartTimer();
      Logging.StartTimer();
      // The exporter takes its labels as SVG rendered by myDrill; the time is logged as "SVG
      // Labels".
      seqBMP.SVGLabels = myDrill.RenderLabelsSVG();
      Logging.LogTime("SVG Labels");

      // NextScreen returns false while frames remain, and each false adds one to the counter.
      int iBMPFrame = 1;

      while (!seqBMP.NextScreen())
        iBMPFrame += 1;

      // Verifiy the export
      oVerifier.Verify();

      ExportXML exp = new ExportXML();
      exp.Data = oDoc.Data.Copy();
      exp.Info = oDoc.FieldInfo.Copy();
      exp.Config = myDrill.Config;
      exp.SportCtrl = SportCtrl;

      // The file name is the test name with spaces removed, giving TestGDI1.xml.
      sPath = "E:\\Projects\\Sport Pro\\SportPro3\\spPlayerJS\\" + sName.Replace(" ", "") + ".xml";

      // When the folder does not exist, the XML export is skipped without an error.
      if (Directory.Exists(Path.GetDirectoryName(sPath)))
        exp.Export(sPath);
    }
  }
}
