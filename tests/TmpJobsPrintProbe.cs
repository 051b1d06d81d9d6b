using System;
using System.IO;
using System.Windows.Forms;
using peltevo.SportPro3.Data;
using peltevo.SportPro3.Windows;
using peltevo.SportPro3.SysDrawing;
using Xunit;
namespace peltevo.SportPro3.Tests
{
    public class TmpJobsPrintProbe
    {
        public static string Probe(MainWindow oMain)
        {
            oMain.ProcessFileOpen("/tmp/jp/drill1.spf");
            DockDocument oDockDoc = oMain.DockingPanel.ActiveTabbedDocument as DockDocument;
            SportDocDrill oDoc = oDockDoc.Document as SportDocDrill;
            PrintDrillCtrl oCtrl = new PrintDrillCtrl();
            oCtrl.AppInfo = oMain.AppInfo;
            oCtrl.Docs.Add(oDoc);
            oCtrl.CreateReport();
            File.WriteAllBytes("/tmp/jp/probe/img0.png", oCtrl.ReportData[0].ImageData);
            File.WriteAllText("/tmp/jp/probe/rdl.xml", oCtrl.ReportDef);
            System.Drawing.Printing.PrintDocument oPd = new System.Drawing.Printing.PrintDocument();
            PrintPreviewForm frm = new PrintPreviewForm();
            frm.FieldTitle = "drill1"; frm.DocumentPrint = oPd; frm.Document = oDoc; frm.MainWindow = oMain;
            frm.Export("/tmp/jp/probe/a.pdf", "pdf");
            oPd.DefaultPageSettings.Landscape = true;
            oPd.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(254, 254, 254, 254);
            frm.Export("/tmp/jp/probe/b.pdf", "pdf");
            PrintDrillCtrl oC2 = (PrintDrillCtrl)typeof(PrintPreviewForm).GetField("oPrintCtrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frm);
            File.WriteAllBytes("/tmp/jp/probe/img2.png", oC2.ReportData[0].ImageData);
            File.WriteAllText("/tmp/jp/probe/rdl2.xml", oC2.ReportDef);
            oCtrl = new PrintDrillCtrl();
            oCtrl.AppInfo = oMain.AppInfo;
            oCtrl.Docs.Add(oDoc);
            oCtrl.Landscape = true; oCtrl.PageSize = new System.Drawing.SizeF(1100, 850); oCtrl.MarginsLT = new System.Drawing.PointF(254, 254); oCtrl.MarginsRB = new System.Drawing.PointF(254, 254);
            oCtrl.Layout = oDoc.Data.FieldHeader.HorizPos; oCtrl.AutoSize = false;
            oCtrl.CreateReport();
            File.WriteAllBytes("/tmp/jp/probe/img1.png", oCtrl.ReportData[0].ImageData);
            File.WriteAllText("/tmp/jp/probe/rdl1.xml", oCtrl.ReportDef);
            return oDoc.Data.FieldHeader.SectionLeft + " " + oDoc.Data.FieldHeader.SectionWidth + " pts " + oDoc.Data.Points.Count + " scale " + oDoc.FieldInfo.Scale + " size " + oDoc.FieldInfo.FieldSize.Width + "x" + oDoc.FieldInfo.FieldSize.Height + " used " + oDoc.Data.Points.GetUsedFieldRect().Left + "," + oDoc.Data.Points.GetUsedFieldRect().Width;
        }
        [Fact]
        public void TmpJobsPrint()
        {
            string s = ProgramHarness.Run<string>("SoccerPro.exe", typeof(TmpJobsPrintProbe), "Probe");
            throw new Exception(s);
        }
    }
}
