/*
 * Builds a two-player scene with one dashed free line and renames a label item. It then exports an
 * SWF sequence with item labels shown. Unlike GDI1, FieldDisplay is set straight to the field size
 * with PageScale 1 and does not use AutoPrintArea, and no PNG, SVG file or XML is written.
 */
using System.Drawing;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  public class FieldTestGDI2 : FieldTestBase
  {
    public FieldTestGDI2(AppInfoBase _AppInfo, SportController _SportCtrl)
      : base(_AppInfo, _SportCtrl)
    {
      this.sName = "Test GDI 2";
    }

    public override void RunTest()
    {
      base.RunTest();

      base.Init(0);

      //
      // Test scene v1.0

      FieldPoint fAto = new FieldPoint(50, 100);
      FieldPoint fBto = new FieldPoint(100, 50);
      FieldPoint fBC = new FieldPoint(100, 100);

      FieldPoint fLa = new FieldPoint(130, 130);
      FieldPoint fLb = new FieldPoint(130, 200);

      AddTwoPlayersWithBall(fAto, fBto);

      DrawLine(fAto, fBC, enBaseLineType.Move);
      DrawLine(fBto, fBC, enBaseLineType.MoveWithBall);

      // Lancio free-line
      FieldData.ItemLine la = DrawFreeLine(fLa, fLb, false);

      la.ArrowHeadEnd = enLineCap.Arrow;
      la.FreeLineType = enBaseLineStyles.Dash;

      // Rename the second-to-last label
      FieldData.ItemLabel iLabel = oDoc.Data.Items[oDoc.Data.Items.Count - 2] as FieldData.ItemLabel;

      // If that item is not an ItemLabel, the as cast yields null and nothing is renamed.
      if (iLabel != null)
      {
        iLabel.Name = "Test Label";
      }

      // This marker is added after the rename, so it does not shift which item was renamed.
      AddItem("Marker Rectangle", new FieldPoint(100, 100));

      // Testing Render
      string sPath = "testGDI2.swf";
      PrintDrill myDrill;

      myDrill = new PrintDrill();

      myDrill.ShowText = false;
      myDrill.ShowMargins = false;

      myDrill.Config.ShowLabelPlayers = false;
      myDrill.Config.ShowLabelLines = false;
      myDrill.Config.ShowLabelMakers = false;
      myDrill.Config.ShowLabelItems = true;
      myDrill.Config.ShowLabelItemsPlay = true;

      myDrill.Data = oDoc.Data.Copy();
      myDrill.Field = oDoc.FieldInfo.Copy();

      // Data should be scaled to drill size
      myDrill.Data.Scale(1f, oDoc.FieldInfo.PixelScale * myDrill.Config.ImageScale);

      // Field should be tranlsated to blow area
      myDrill.Field.ScaleField(1f);

      // PageScale 1 and the full field size are set instead of calling AutoPrintArea.
      myDrill.PageScale = 1f;

      myDrill.FieldDisplay.Width = oDoc.FieldInfo.FieldSize.Width;
      myDrill.FieldDisplay.Height = oDoc.FieldInfo.FieldSize.Height;


      // BMP Sequence RenderDrill
      ExportSWF seqBMP = new ExportSWF(sPath,
                      oDoc.Data.Copy(), oDoc.FieldInfo.Copy(), 15,
                      FieldGeo.FieldPointToPoint(myDrill.FieldOffset),
                      FieldGeo.FieldSizeToSize(oDoc.FieldInfo.FieldSize), myDrill.Config,
                      3.0f);

      int iBMPFrame = 1;

      seqBMP.WaterMark = base.AppInfo.GetWaterMarkStream();
      seqBMP.CreatedWithMark = base.AppInfo.GetCreatedWithMarkStream();
      seqBMP.SVGLabels = myDrill.RenderLabelsSVG();

      // The loop keeps calling NextScreen until it returns true.
      while (!seqBMP.NextScreen())
        iBMPFrame += 1;

      // Verifiy the export
      oVerifier.Verify();



    }
  }
}
