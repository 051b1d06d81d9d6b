using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// Builds the print report of one or more drills: each drill drawn to a picture with its
  /// comments, Rows x Cols drills a page, as an RDL report definition and its data rows.
  /// </summary>
  public class PrintDrillCtrl
  {
    #region Variables

    /// <summary>
    /// Resolution of the drill pictures, in dots per inch.
    /// </summary>
    private const float fDpi = 150f;

    /// <summary>
    /// Name of the data set in the report; the print preview sets its rows by this name.
    /// </summary>
    private const string sDataSetName = "peltevo_SportPro3_Data_DrillPrint";

    private AppInfoBase oAppInfo;
    private List<SportDocDrill> listDocs = new List<SportDocDrill>();
    private DrillConfig oConfig = new DrillConfig();
    private bool bLandscape;
    private SizeF sizePage = new SizeF(850, 1100);
    private PointF pointMarginsLT = new PointF(50, 50);
    private PointF pointMarginsRB = new PointF(50, 50);
    private int iRows = 2;
    private int iCols = 1;
    private bool bAutoSize = true;
    private string sFieldStyle = "Default";
    private int iLayout;
    private string sReportDef;
    private List<DrillPrint> listData = new List<DrillPrint>();

    #endregion

    #region Properties

    public AppInfoBase AppInfo
    {
      get { return oAppInfo; }
      set { oAppInfo = value; }
    }

    public List<SportDocDrill> Docs
    {
      get { return listDocs; }
    }

    public DrillConfig Config
    {
      get { return oConfig; }
    }

    public bool Landscape
    {
      get { return bLandscape; }
      set { bLandscape = value; }
    }

    /// <summary>
    /// Page size in hundredths of an inch.
    /// </summary>
    public SizeF PageSize
    {
      get { return sizePage; }
      set { sizePage = value; }
    }

    /// <summary>
    /// Left and top margins in hundredths of an inch.
    /// </summary>
    public PointF MarginsLT
    {
      get { return pointMarginsLT; }
      set { pointMarginsLT = value; }
    }

    /// <summary>
    /// Right and bottom margins in hundredths of an inch.
    /// </summary>
    public PointF MarginsRB
    {
      get { return pointMarginsRB; }
      set { pointMarginsRB = value; }
    }

    public int Rows
    {
      get { return iRows; }
      set { iRows = value; }
    }

    public int Cols
    {
      get { return iCols; }
      set { iCols = value; }
    }

    /// <summary>
    /// True: each drill shows its used area; false: the section saved with it.
    /// </summary>
    public bool AutoSize
    {
      get { return bAutoSize; }
      set { bAutoSize = value; }
    }

    public string FieldStyle
    {
      get { return sFieldStyle; }
      set { sFieldStyle = value; }
    }

    /// <summary>
    /// Picture and comments in a cell: 0 picture left, comments right; 1 picture above,
    /// comments below; 2 comments left, picture right; 3 picture only; 4 comments above,
    /// picture below. With one drill, its page position from Page Setup: the picture in the
    /// first (0) or second (2) half of the page's long side, the comments in the other; 1 the
    /// whole page, no comments.
    /// </summary>
    public int Layout
    {
      get { return iLayout; }
      set { iLayout = value; }
    }

    public string ReportDef
    {
      get { return sReportDef; }
    }

    public List<DrillPrint> ReportData
    {
      get { return listData; }
    }

    #endregion

    public PrintDrillCtrl()
    {
    }

    #region Report

    /// <summary>
    /// Draws every drill into its cell picture and writes the report definition.
    /// </summary>
    public void CreateReport()
    {
      // One drill has the page to itself (the preview hides Rows and Cols then).
      if (listDocs.Count == 1)
        iRows = iCols = 1;
      float fCellWidth = (sizePage.Width - pointMarginsLT.X - pointMarginsRB.X) / Math.Max(1, iCols);
      float fCellHeight = (sizePage.Height - pointMarginsLT.Y - pointMarginsRB.Y) / Math.Max(1, iRows) - 1;
      RectangleF rectImage, rectText;
      CellLayout(fCellWidth, fCellHeight, out rectImage, out rectText);

      listData = new List<DrillPrint>();
      foreach (SportDocDrill oDoc in listDocs)
      {
        DrillPrint oRow = new DrillPrint();
        oRow.File = oDoc.FileName;
        oRow.Comments = oDoc.Data.FieldHeader.Comments;
        oRow.ImageSize = new FieldSize(rectImage.Width, rectImage.Height);
        using (Bitmap bmp = RenderDrill(oDoc, new FieldSize(rectImage.Width * fDpi / 100f, rectImage.Height * fDpi / 100f)))
        using (MemoryStream ms = new MemoryStream())
        {
          bmp.Save(ms, ImageFormat.Png);
          oRow.LoadImageData(ms);
        }
        listData.Add(oRow);
      }
      sReportDef = CreateReportDef(fCellWidth, fCellHeight, rectImage, rectText);
    }

    /// <summary>
    /// The picture and comment places in a cell (hundredths of an inch) by Layout.
    /// </summary>
    private void CellLayout(float fWidth, float fHeight, out RectangleF rectImage, out RectangleF rectText)
    {
      float fGap = 10;
      if (listDocs.Count == 1)
      {
        // As PrintWithPreview places them: the field by PrintDrillBase.SetFieldPagePos, the
        // text by TextPagePos (page units, PageScale 1).
        PrintDrill oPage = new PrintDrill();
        oPage.PageScale = 1f;
        rectImage = new RectangleF(0, 0, fWidth, fHeight);
        rectText = RectangleF.Empty;
        if (iLayout == 0 || iLayout == 2)
        {
          FieldRectangle rect = oPage.TextPagePos(bLandscape ? 1 : iLayout, bLandscape ? iLayout : 1, new FieldPoint(0, 0), new FieldSize(fWidth, fHeight));
          rectText = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
          if (bLandscape)
            rectImage = new RectangleF(iLayout * fWidth / 4, 0, fWidth / 2, fHeight);
          else
            rectImage = new RectangleF(0, iLayout * fHeight / 4, fWidth, fHeight / 2);
        }
        return;
      }
      switch (iLayout)
      {
        case 0:
          rectImage = new RectangleF(0, 0, fWidth / 2 - fGap, fHeight - fGap);
          rectText = new RectangleF(fWidth / 2, 0, fWidth / 2 - fGap, fHeight - fGap);
          break;
        case 2:
          rectText = new RectangleF(0, 0, fWidth / 2 - fGap, fHeight - fGap);
          rectImage = new RectangleF(fWidth / 2, 0, fWidth / 2 - fGap, fHeight - fGap);
          break;
        case 3:
          rectImage = new RectangleF(0, 0, fWidth - fGap, fHeight - fGap);
          rectText = RectangleF.Empty;
          break;
        case 4:
          rectText = new RectangleF(0, 0, fWidth - fGap, fHeight * 0.3f - fGap);
          rectImage = new RectangleF(0, fHeight * 0.3f, fWidth - fGap, fHeight * 0.7f - fGap);
          break;
        default:
          rectImage = new RectangleF(0, 0, fWidth - fGap, fHeight * 0.7f - fGap);
          rectText = new RectangleF(0, fHeight * 0.7f, fWidth - fGap, fHeight * 0.3f - fGap);
          break;
      }
    }

    /// <summary>
    /// One drill in the print style, turned to its print rotation, fitted into sizePixels.
    /// </summary>
    private Bitmap RenderDrill(SportDocDrill oDoc, FieldSize sizePixels)
    {
      PrintDrill oPrint = new PrintDrill();
      oPrint.Config = new DrillConfig(oConfig);
      oPrint.ShowText = false;
      oPrint.ShowMargins = false;
      oPrint.IsPrinting = true;
      oPrint.Field = oDoc.FieldInfo.Copy();
      StyleManager oStyles = oAppInfo.SportCtrl.StyleManager;
      if (oStyles.ContainsKey(sFieldStyle))
        oPrint.Field.Styles = oStyles[sFieldStyle];
      else if (oStyles.ContainsKey("Default"))
        oPrint.Field.Styles = oStyles["Default"];
      oPrint.Data = oDoc.Data.Copy();
      oPrint.Data.Scale(1f, oDoc.FieldInfo.PixelScale * oPrint.Config.ImageScale);
      oPrint.Field.ScaleField(1f);
      FieldData.Header oHeader = oDoc.Data.FieldHeader;
      if (oPrint.Field.Rotation != oHeader.PrintRotation)
        oPrint.Field.Rotate();
      if (oPrint.Data.FieldHeader.Rotation != oHeader.PrintRotation)
        oPrint.Data.Rotate(oPrint.Field.FieldSize);
      if (!bAutoSize && oHeader.SectionWidth > 0 && oHeader.SectionHeight > 0)
        oPrint.SetFieldSelection(new FieldRectangle(oHeader.SectionLeft, oHeader.SectionTop, oHeader.SectionWidth, oHeader.SectionHeight));
      else
        oPrint.AutoPrintArea();
      oPrint.PageUpField(new FieldSize(Math.Max(1f, sizePixels.Width), Math.Max(1f, sizePixels.Height)));
      if (oAppInfo.IsEval())
        oPrint.WaterMark = oAppInfo.GetWaterMarkStream();
      return oPrint.Render();
    }

    private static string In(float fHundredths)
    {
      return (fHundredths / 100f).ToString("0.###", CultureInfo.InvariantCulture) + "in";
    }

    /// <summary>
    /// RDL: the page, the data set of DrillPrint rows, and a list (one cell a drill) flowing
    /// down Rows cells and across Cols columns a page.
    /// </summary>
    private string CreateReportDef(float fCellWidth, float fCellHeight, RectangleF rectImage, RectangleF rectText)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
      sb.Append("<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition\">\n");
      sb.AppendFormat("<PageWidth>{0}</PageWidth><PageHeight>{1}</PageHeight>\n", In(sizePage.Width), In(sizePage.Height));
      sb.AppendFormat("<LeftMargin>{0}</LeftMargin><TopMargin>{1}</TopMargin><RightMargin>{2}</RightMargin><BottomMargin>{3}</BottomMargin>\n",
        In(pointMarginsLT.X), In(pointMarginsLT.Y), In(pointMarginsRB.X), In(pointMarginsRB.Y));
      sb.Append("<DataSources><DataSource Name=\"DS1\"><ConnectionProperties><DataProvider>Object</DataProvider><ConnectString></ConnectString></ConnectionProperties></DataSource></DataSources>\n");
      sb.AppendFormat("<DataSets><DataSet Name=\"{0}\"><Query><DataSourceName>DS1</DataSourceName><CommandText></CommandText></Query><Fields>", sDataSetName);
      foreach (string sField in new string[] { "File", "Comments", "ImageData" })
        sb.AppendFormat("<Field Name=\"{0}\"><DataField>{0}</DataField></Field>", sField);
      sb.Append("</Fields></DataSet></DataSets>\n");
      sb.AppendFormat("<Body><Height>{0}</Height><Columns>{1}</Columns><ColumnSpacing>0in</ColumnSpacing><ReportItems>\n", In(fCellHeight), Math.Max(1, iCols));
      sb.AppendFormat("<List Name=\"ListDrills\"><DataSetName>{0}</DataSetName><Top>0in</Top><Left>0in</Left><Width>{1}</Width><Height>{2}</Height><ReportItems>\n",
        sDataSetName, In(fCellWidth), In(fCellHeight));
      sb.AppendFormat("<Image Name=\"ImageDrill\"><Source>Database</Source><Value>=Fields!ImageData.Value</Value><MIMEType>image/png</MIMEType><Sizing>FitProportional</Sizing><Left>{0}</Left><Top>{1}</Top><Width>{2}</Width><Height>{3}</Height></Image>\n",
        In(rectImage.X), In(rectImage.Y), In(rectImage.Width), In(rectImage.Height));
      if (!rectText.IsEmpty)
        sb.AppendFormat("<Textbox Name=\"TextComments\"><Value>=Fields!Comments.Value</Value><Left>{0}</Left><Top>{1}</Top><Width>{2}</Width><Height>{3}</Height><Style><FontFamily>Arial</FontFamily><FontSize>9pt</FontSize><VerticalAlign>Top</VerticalAlign></Style></Textbox>\n",
          In(rectText.X), In(rectText.Y), In(rectText.Width), In(rectText.Height));
      sb.Append("</ReportItems></List>\n</ReportItems></Body>\n</Report>\n");
      return sb.ToString();
    }

    #endregion
  }
}
