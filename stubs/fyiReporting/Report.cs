// Stand-in for fyiReporting.RDL (the RDL report engine of fyiReporting). It reads the RDL that
// SportPro3's PrintDrillCtrl builds and lays out plainly the part of RDL 2005 that such a report
// uses: page size and margins, page header and footer, body columns, Textbox (constant or
// =Fields!Name.Value / =Globals!PageNumber expressions joined with & or +, style, CanGrow),
// Image (Database, Embedded or External source; Fit, FitProportional, Clip, AutoSize),
// Rectangle, List (one instance per row, or per group of a Grouping) and Table (header, detail
// and footer rows by columns). Rows come from DataSet.SetData; fields are read by property name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace fyiReporting.RDL
{
	public class SubreportDataRetrievalEventArgs : EventArgs
	{
	}

	/// <summary>
	/// A data set of the report, named in the RDL; its rows are set by the caller.
	/// </summary>
	public class DataSet
	{
		internal List<object> alRows = new List<object>();

		public void SetData(IEnumerable ie)
		{
			alRows.Clear();
			if (ie != null)
			{
				foreach (object o in ie)
				{
					alRows.Add(o);
				}
			}
		}
	}

	public class DataSets
	{
		internal Dictionary<string, DataSet> dictSets = new Dictionary<string, DataSet>();

		/// <summary>
		/// The data set of that name, or null when the RDL defines none by that name.
		/// </summary>
		public DataSet this[string name]
		{
			get
			{
				DataSet oSet;
				dictSets.TryGetValue(name, out oSet);
				return oSet;
			}
		}
	}

	/// <summary>
	/// One laid out report item on a page; rectangles are in points from the page's top left.
	/// </summary>
	internal class PageItem
	{
		internal XmlNode oNode;
		internal RectangleF rc;
		internal object oRow;
		internal Image oImage;
	}

	public class Report
	{
		XmlElement oRoot;
		DataSets oDataSets = new DataSets();
		Dictionary<string, string> dictFields = new Dictionary<string, string>();
		DateTime dtExecution;

		internal List<List<PageItem>> alPages = new List<List<PageItem>>();
		internal float fPageWidth;
		internal float fPageHeight;

		// Layout state: the position where the next item goes.
		int iPage;
		int iCol;
		float fY;
		float fBodyTop;
		float fBodyBottom;
		float fLeftMargin;
		float fColWidth;
		float fColSpacing;
		int iColumns;

		static Graphics gMeasure = Graphics.FromImage(new Bitmap(1, 1));

		internal Report(string sRdl)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.LoadXml(sRdl);
			oRoot = oDoc.DocumentElement;
			foreach (XmlNode oSet in Elements(Child(oRoot, "DataSets")))
			{
				oDataSets.dictSets[oSet.Attributes["Name"].Value] = new DataSet();
				foreach (XmlNode oField in Elements(Child(oSet, "Fields")))
				{
					dictFields[oField.Attributes["Name"].Value] = Text(oField, "DataField") ?? oField.Attributes["Name"].Value;
				}
			}
			fPageWidth = Size(Text(oRoot, "PageWidth"), 612f);
			fPageHeight = Size(Text(oRoot, "PageHeight"), 792f);
		}

		public DataSets DataSets
		{
			get { return oDataSets; }
		}

		#region "layout"
		/// <summary>
		/// Lays out the body with the current data, then the page header and footer on each page.
		/// </summary>
		internal void BuildPages()
		{
			DisposeImages();
			alPages.Clear();
			dtExecution = DateTime.Now;

			XmlNode oBody = Child(oRoot, "Body");
			XmlNode oHeader = Child(oRoot, "PageHeader");
			XmlNode oFooter = Child(oRoot, "PageFooter");
			float fTopMargin = Size(Text(oRoot, "TopMargin"), 0f);
			float fFooterTop = fPageHeight - Size(Text(oRoot, "BottomMargin"), 0f) - Size(Text(oFooter, "Height"), 0f);
			fLeftMargin = Size(Text(oRoot, "LeftMargin"), 0f);
			fBodyTop = fTopMargin + Size(Text(oHeader, "Height"), 0f);
			fBodyBottom = fFooterTop;
			iColumns = Math.Max(1, int.Parse(Text(oBody, "Columns") ?? "1", CultureInfo.InvariantCulture));
			fColSpacing = Size(Text(oBody, "ColumnSpacing"), 36f);
			fColWidth = (fPageWidth - fLeftMargin - Size(Text(oRoot, "RightMargin"), 0f) - fColSpacing * (iColumns - 1)) / iColumns;

			iPage = 0;
			iCol = 0;
			fY = fBodyTop;
			LayoutItems(Child(oBody, "ReportItems"), 0f, null, null);

			if (alPages.Count == 0)
			{
				alPages.Add(new List<PageItem>());
			}
			for (int i = 0; i < alPages.Count; i++)
			{
				iPage = i;
				iCol = 0;
				foreach (XmlNode oItem in Elements(Child(oHeader, "ReportItems")))
				{
					PlaceStatic(oItem, Size(Text(oItem, "Left"), 0f), fTopMargin + Size(Text(oItem, "Top"), 0f), Size(Text(oItem, "Width"), 0f), Size(Text(oItem, "Height"), 0f), null);
				}
				foreach (XmlNode oItem in Elements(Child(oFooter, "ReportItems")))
				{
					PlaceStatic(oItem, Size(Text(oItem, "Left"), 0f), fFooterTop + Size(Text(oItem, "Top"), 0f), Size(Text(oItem, "Width"), 0f), Size(Text(oItem, "Height"), 0f), null);
				}
			}
		}

		/// <summary>
		/// Lays out a container's items from the current position. Items that overlap vertically
		/// keep their offsets to each other; items below keep their gap to the items above, after
		/// those have grown or flowed onto further columns and pages.
		/// </summary>
		void LayoutItems(XmlNode oItems, float fLeft, IList<object> alScope, object oRow)
		{
			int[] aiEnd = { iPage, iCol };
			float fEndY = fY;
			int[] aiBand = null;
			float fBandY = 0f;
			float fBandTop = 0f;
			float fDeclBottom = 0f;

			foreach (XmlNode oItem in Elements(oItems).OrderBy(n => Size(Text(n, "Top"), 0f)))
			{
				float fTop = Size(Text(oItem, "Top"), 0f);
				bool bNewBand = aiBand == null || fTop >= fDeclBottom;
				if (bNewBand)
				{
					iPage = aiEnd[0];
					iCol = aiEnd[1];
					fY = fEndY + fTop - fDeclBottom;
				}
				else
				{
					iPage = aiBand[0];
					iCol = aiBand[1];
					fY = fBandY + fTop - fBandTop;
				}

				int iStartPage, iStartCol;
				float fStart;
				LayoutItem(oItem, fLeft + Size(Text(oItem, "Left"), 0f), alScope, oRow, out iStartPage, out iStartCol, out fStart);
				if (bNewBand)
				{
					aiBand = new int[] { iStartPage, iStartCol };
					fBandY = fStart;
					fBandTop = fTop;
				}
				if (iPage > aiEnd[0] || (iPage == aiEnd[0] && (iCol > aiEnd[1] || (iCol == aiEnd[1] && fY > fEndY))))
				{
					aiEnd = new int[] { iPage, iCol };
					fEndY = fY;
				}
				fDeclBottom = Math.Max(fDeclBottom, fTop + Size(Text(oItem, "Height"), 0f));
			}
			iPage = aiEnd[0];
			iCol = aiEnd[1];
			fY = fEndY;
		}

		/// <summary>
		/// Lays out one item at the current position and moves the position below it. The start
		/// is where it began, on the first column and page it used.
		/// </summary>
		void LayoutItem(XmlNode oItem, float fX, IList<object> alScope, object oRow, out int iStartPage, out int iStartCol, out float fStart)
		{
			float fW = Size(Text(oItem, "Width"), 0f);
			float fH = Size(Text(oItem, "Height"), 0f);
			if (Text(oItem, "PageBreakAtStart") == "true")
			{
				NextPage();
			}

			if (oItem.LocalName == "List" || oItem.LocalName == "Table")
			{
				IList<object> alRows = alScope;
				if (alRows == null)
				{
					string sSet = Text(oItem, "DataSetName");
					DataSet oSet = sSet != null ? oDataSets[sSet] : oDataSets.dictSets.Values.FirstOrDefault();
					alRows = oSet != null ? oSet.alRows : new List<object>();
				}
				Fit(oItem.LocalName == "List" ? fH : 0f);
				iStartPage = iPage;
				iStartCol = iCol;
				fStart = fY;
				if (oItem.LocalName == "List")
				{
					LayoutList(oItem, fX, fH, alRows);
				}
				else
				{
					LayoutTable(oItem, fX, alRows);
				}
			}
			else
			{
				if (oItem.LocalName != "Rectangle")
				{
					fH = Grown(oItem, fW, fH, oRow);
				}
				Fit(fH);
				iStartPage = iPage;
				iStartCol = iCol;
				fStart = fY;
				AddItem(oItem, fX, fY, fW, fH, oRow);
				// A rectangle's items flow inside it; it ends below them or at its own height.
				LayoutItems(Child(oItem, "ReportItems"), fX, alScope, oRow);
				if (iPage == iStartPage && iCol == iStartCol)
				{
					fY = Math.Max(fY, fStart + fH);
				}
			}

			if (Text(oItem, "PageBreakAtEnd") == "true")
			{
				NextPage();
			}
		}

		/// <summary>
		/// One instance of the list's items per row, or per group of rows when the list has a
		/// Grouping (consecutive rows with the same group expression values).
		/// </summary>
		void LayoutList(XmlNode oList, float fX, float fH, IList<object> alRows)
		{
			XmlNode oGrouping = Child(oList, "Grouping");
			List<List<object>> alInstances = new List<List<object>>();
			string sLastKey = null;
			foreach (object oRow in alRows)
			{
				string sKey = null;
				if (oGrouping != null)
				{
					sKey = string.Join("\u0001", Elements(Child(oGrouping, "GroupExpressions")).Select(n => Convert.ToString(Eval(n.InnerText, oRow, 0), CultureInfo.InvariantCulture)).ToArray());
				}
				if (oGrouping == null || alInstances.Count == 0 || sKey != sLastKey)
				{
					alInstances.Add(new List<object>());
				}
				alInstances[alInstances.Count - 1].Add(oRow);
				sLastKey = sKey;
			}

			for (int i = 0; i < alInstances.Count; i++)
			{
				Fit(fH);
				int iStartPage = iPage, iStartCol = iCol;
				float fStart = fY;
				LayoutItems(Child(oList, "ReportItems"), fX, alInstances[i], alInstances[i][0]);
				if (iPage == iStartPage && iCol == iStartCol)
				{
					fY = Math.Max(fY, fStart + fH);
				}
				if (oGrouping != null && Text(oGrouping, "PageBreakAtEnd") == "true" && i < alInstances.Count - 1)
				{
					NextPage();
				}
			}
		}

		/// <summary>
		/// Header rows, the detail rows once per data row, then footer rows; each row's cells sit
		/// side by side by the table's column widths. A row that does not fit goes on to the next
		/// column or page, after the header again when it repeats on new pages.
		/// </summary>
		void LayoutTable(XmlNode oTable, float fX, IList<object> alRows)
		{
			float[] afCols = Elements(Child(oTable, "TableColumns")).Select(n => Size(Text(n, "Width"), 0f)).ToArray();
			XmlNode oHeader = Child(oTable, "Header");
			List<XmlNode> alHeader = Elements(Child(oHeader, "TableRows"));
			List<XmlNode> alDetail = Elements(Child(Child(oTable, "Details"), "TableRows"));
			List<XmlNode> alFooter = Elements(Child(Child(oTable, "Footer"), "TableRows"));
			object oFirst = alRows.Count > 0 ? alRows[0] : null;

			foreach (XmlNode oRowNode in alHeader)
			{
				PlaceRow(oRowNode, fX, afCols, oFirst, null);
			}
			foreach (object oRow in alRows)
			{
				foreach (XmlNode oRowNode in alDetail)
				{
					PlaceRow(oRowNode, fX, afCols, oRow, Text(oHeader, "RepeatOnNewPage") == "true" ? alHeader : null);
				}
			}
			foreach (XmlNode oRowNode in alFooter)
			{
				PlaceRow(oRowNode, fX, afCols, alRows.Count > 0 ? alRows[alRows.Count - 1] : null, null);
			}
		}

		void PlaceRow(XmlNode oRowNode, float fX, float[] afCols, object oRow, List<XmlNode> alRepeat)
		{
			List<XmlNode> alCells = Elements(Child(oRowNode, "TableCells"));
			float fH = Size(Text(oRowNode, "Height"), 0f);
			float[] afWidths = new float[alCells.Count];
			int iColumn = 0;
			for (int i = 0; i < alCells.Count; i++)
			{
				int iSpan = int.Parse(Text(alCells[i], "ColSpan") ?? "1", CultureInfo.InvariantCulture);
				for (int j = iColumn; j < iColumn + iSpan && j < afCols.Length; j++)
				{
					afWidths[i] += afCols[j];
				}
				iColumn += iSpan;
				XmlNode oItem = Elements(Child(alCells[i], "ReportItems")).FirstOrDefault();
				if (oItem != null)
				{
					fH = Math.Max(fH, Grown(oItem, afWidths[i], fH, oRow));
				}
			}

			int iOldPage = iPage, iOldCol = iCol;
			Fit(fH);
			if (alRepeat != null && (iPage != iOldPage || iCol != iOldCol))
			{
				foreach (XmlNode oHeaderRow in alRepeat)
				{
					PlaceRow(oHeaderRow, fX, afCols, oRow, null);
				}
			}
			for (int i = 0; i < alCells.Count; i++)
			{
				XmlNode oItem = Elements(Child(alCells[i], "ReportItems")).FirstOrDefault();
				if (oItem != null)
				{
					PlaceStatic(oItem, fX, fY, afWidths[i], fH, oRow);
				}
				fX += afWidths[i];
			}
			fY += fH;
		}

		/// <summary>
		/// Places an item at a fixed place on the current page and column; a rectangle's items
		/// go inside it by their own offsets.
		/// </summary>
		void PlaceStatic(XmlNode oItem, float fX, float fTop, float fW, float fH, object oRow)
		{
			AddItem(oItem, fX, fTop, fW, fH, oRow);
			foreach (XmlNode oChild in Elements(Child(oItem, "ReportItems")))
			{
				PlaceStatic(oChild, fX + Size(Text(oChild, "Left"), 0f), fTop + Size(Text(oChild, "Top"), 0f), Size(Text(oChild, "Width"), 0f), Size(Text(oChild, "Height"), 0f), oRow);
			}
		}

		void AddItem(XmlNode oItem, float fX, float fTop, float fW, float fH, object oRow)
		{
			while (alPages.Count <= iPage)
			{
				alPages.Add(new List<PageItem>());
			}
			PageItem oPageItem = new PageItem();
			oPageItem.oNode = oItem;
			oPageItem.oRow = oRow;
			oPageItem.rc = new RectangleF(fLeftMargin + iCol * (fColWidth + fColSpacing) + fX, fTop, fW, fH);
			if (oItem.LocalName == "Image")
			{
				oPageItem.oImage = LoadImage(oItem, oRow);
			}
			alPages[iPage].Add(oPageItem);
		}

		/// <summary>
		/// Moves to the next column, or the next page after the last column, unless the item
		/// fits or already starts at the top.
		/// </summary>
		void Fit(float fH)
		{
			if (fY + fH > fBodyBottom + 0.01f && fY > fBodyTop + 0.01f)
			{
				if (++iCol >= iColumns)
				{
					iCol = 0;
					iPage++;
				}
				fY = fBodyTop;
			}
		}

		void NextPage()
		{
			if (iCol > 0 || fY > fBodyTop + 0.01f)
			{
				iPage++;
				iCol = 0;
				fY = fBodyTop;
			}
		}

		/// <summary>
		/// The height of a text box that can grow is at least that of its text.
		/// </summary>
		float Grown(XmlNode oItem, float fW, float fH, object oRow)
		{
			if (oItem.LocalName != "Textbox" || Text(oItem, "CanGrow") != "true")
			{
				return fH;
			}
			using (Font oFont = MakeFont(oItem, oRow))
			{
				SizeF size = gMeasure.MeasureString(TextOf(oItem, oRow, 0), oFont, (int)Math.Max(1f, fW - Padding(oItem, "Left", oRow) - Padding(oItem, "Right", oRow)));
				return Math.Max(fH, size.Height + Padding(oItem, "Top", oRow) + Padding(oItem, "Bottom", oRow));
			}
		}

		Image LoadImage(XmlNode oItem, object oRow)
		{
			object oValue = Eval(Text(oItem, "Value"), oRow, 0);
			byte[] abData = oValue as byte[];
			string sValue = oValue as string;
			switch (Text(oItem, "Source"))
			{
				case "Embedded":
					XmlNode oEmbedded = Elements(Child(oRoot, "EmbeddedImages")).FirstOrDefault(n => n.Attributes["Name"].Value == sValue);
					abData = oEmbedded == null ? null : Convert.FromBase64String(Text(oEmbedded, "ImageData"));
					break;
				case "External":
					abData = File.Exists(sValue) ? File.ReadAllBytes(sValue) : null;
					break;
				default:
					if (abData == null && !string.IsNullOrEmpty(sValue))
					{
						abData = Convert.FromBase64String(sValue);
					}
					break;
			}
			return abData == null || abData.Length == 0 ? null : new Bitmap(new MemoryStream(abData));
		}

		internal void DisposeImages()
		{
			foreach (PageItem oItem in alPages.SelectMany(p => p).Where(p => p.oImage != null))
			{
				oItem.oImage.Dispose();
			}
		}
		#endregion

		#region "drawing"
		/// <summary>
		/// Draws a page on a Graphics whose world unit is one point, from the page's top left: a
		/// Point page unit (fonts in points), or a Pixel page scaled to points (fonts in pixels).
		/// </summary>
		internal void DrawPage(Graphics g, int iPageIndex)
		{
			GraphicsUnit unitFont = g.PageUnit == GraphicsUnit.Point ? GraphicsUnit.Point : GraphicsUnit.Pixel;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			foreach (PageItem oItem in alPages[iPageIndex])
			{
				Color colBack = ParseColor(StyleValue(oItem.oNode, "BackgroundColor", oItem.oRow), Color.Transparent);
				if (colBack.A > 0)
				{
					using (Brush br = new SolidBrush(colBack))
					{
						g.FillRectangle(br, oItem.rc);
					}
				}

				if (oItem.oImage != null)
				{
					Region oClip = g.Clip;
					if (Text(oItem.oNode, "Sizing") == "Clip")
					{
						g.IntersectClip(oItem.rc);
					}
					g.DrawImage(oItem.oImage, ImageRect(oItem));
					g.Clip = oClip;
				}
				else if (oItem.oNode.LocalName == "Textbox")
				{
					RectangleF rcText = TextRect(oItem);
					using (Font oFont = MakeFont(oItem.oNode, oItem.oRow, unitFont))
					using (Brush br = new SolidBrush(ParseColor(StyleValue(oItem.oNode, "Color", oItem.oRow), Color.Black)))
					using (StringFormat sf = new StringFormat())
					{
						sf.Alignment = Align(StyleValue(oItem.oNode, "TextAlign", oItem.oRow));
						sf.LineAlignment = Align(StyleValue(oItem.oNode, "VerticalAlign", oItem.oRow));
						g.DrawString(TextOf(oItem.oNode, oItem.oRow, iPageIndex), oFont, br, rcText, sf);
					}
				}

				string sBorder = BorderValue(oItem.oNode, "BorderStyle", oItem.oRow);
				if (sBorder != null && sBorder != "None")
				{
					using (Pen pen = new Pen(ParseColor(BorderValue(oItem.oNode, "BorderColor", oItem.oRow), Color.Black), Size(BorderValue(oItem.oNode, "BorderWidth", oItem.oRow), 1f)))
					{
						g.DrawRectangle(pen, oItem.rc.X, oItem.rc.Y, oItem.rc.Width, oItem.rc.Height);
					}
				}
			}
		}

		/// <summary>
		/// Where the image goes in its item by the item's Sizing (AutoSize and Clip: its own size
		/// at its resolution, Clip cut to the item; Fit: stretched; FitProportional: scaled to
		/// fit, centred).
		/// </summary>
		internal RectangleF ImageRect(PageItem oItem)
		{
			Image oImage = oItem.oImage;
			RectangleF rc = oItem.rc;
			switch (Text(oItem.oNode, "Sizing"))
			{
				case "Fit":
					return rc;
				case "FitProportional":
					float fScale = Math.Min(rc.Width / oImage.Width, rc.Height / oImage.Height);
					return new RectangleF(rc.X + (rc.Width - oImage.Width * fScale) / 2f, rc.Y + (rc.Height - oImage.Height * fScale) / 2f, oImage.Width * fScale, oImage.Height * fScale);
				default:
					return new RectangleF(rc.X, rc.Y, oImage.Width * 72f / oImage.HorizontalResolution, oImage.Height * 72f / oImage.VerticalResolution);
			}
		}

		internal RectangleF TextRect(PageItem oItem)
		{
			float fLeft = Padding(oItem.oNode, "Left", oItem.oRow);
			float fTop = Padding(oItem.oNode, "Top", oItem.oRow);
			return new RectangleF(oItem.rc.X + fLeft, oItem.rc.Y + fTop, Math.Max(0f, oItem.rc.Width - fLeft - Padding(oItem.oNode, "Right", oItem.oRow)), Math.Max(0f, oItem.rc.Height - fTop - Padding(oItem.oNode, "Bottom", oItem.oRow)));
		}

		static StringAlignment Align(string sAlign)
		{
			switch (sAlign)
			{
				case "Center":
				case "Middle":
					return StringAlignment.Center;
				case "Right":
				case "Bottom":
					return StringAlignment.Far;
				default:
					return StringAlignment.Near;
			}
		}

		/// <summary>
		/// The text box's font, its size in the given unit (pixels where the page's scale turns
		/// pixels into points).
		/// </summary>
		internal Font MakeFont(XmlNode oItem, object oRow, GraphicsUnit unitFont = GraphicsUnit.Pixel)
		{
			FontStyle fs = FontStyle.Regular;
			string sWeight = StyleValue(oItem, "FontWeight", oRow) ?? "";
			int iWeight;
			if (sWeight.Contains("Bold") || sWeight == "Heavy" || (int.TryParse(sWeight, out iWeight) && iWeight >= 600))
			{
				fs |= FontStyle.Bold;
			}
			if (StyleValue(oItem, "FontStyle", oRow) == "Italic")
			{
				fs |= FontStyle.Italic;
			}
			if (StyleValue(oItem, "TextDecoration", oRow) == "Underline")
			{
				fs |= FontStyle.Underline;
			}
			return new Font(StyleValue(oItem, "FontFamily", oRow) ?? "Arial", Size(StyleValue(oItem, "FontSize", oRow), 10f), fs, unitFont);
		}

		internal float Padding(XmlNode oItem, string sSide, object oRow)
		{
			return Size(StyleValue(oItem, "Padding" + sSide, oRow), 0f);
		}

		internal string StyleValue(XmlNode oItem, string sName, object oRow)
		{
			string sValue = Text(Child(oItem, "Style"), sName);
			return sValue == null ? null : Convert.ToString(Eval(sValue, oRow, 0), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A border value: its Default side (the stand-in draws the same border on all sides).
		/// </summary>
		string BorderValue(XmlNode oItem, string sName, object oRow)
		{
			string sValue = Text(Child(Child(oItem, "Style"), sName), "Default");
			return sValue == null ? null : Convert.ToString(Eval(sValue, oRow, 0), CultureInfo.InvariantCulture);
		}

		internal static Color ParseColor(string sColor, Color colDefault)
		{
			return string.IsNullOrEmpty(sColor) ? colDefault : ColorTranslator.FromHtml(sColor);
		}
		#endregion

		#region "expressions"
		internal string TextOf(XmlNode oItem, object oRow, int iPageIndex)
		{
			return Convert.ToString(Eval(Text(oItem, "Value"), oRow, iPageIndex), CultureInfo.CurrentCulture);
		}

		static Regex rxTerms = new Regex("\"(?:[^\"]|\"\")*\"|[^&+]+");

		/// <summary>
		/// A value: plain text as it is; after "=", terms joined with &amp; or +: "text",
		/// Fields!Name.Value, Globals!PageNumber, Globals!TotalPages, Globals!ExecutionTime,
		/// vbCrLf. A single term keeps its type (an image field stays a byte array).
		/// </summary>
		internal object Eval(string sExpr, object oRow, int iPageIndex)
		{
			if (sExpr == null || !sExpr.StartsWith("="))
			{
				return sExpr ?? "";
			}
			List<object> alValues = new List<object>();
			foreach (Match m in rxTerms.Matches(sExpr.Substring(1)))
			{
				string sTerm = m.Value.Trim();
				Match mField = Regex.Match(sTerm, @"Fields!(\w+)\.Value");
				if (sTerm.StartsWith("\""))
				{
					alValues.Add(sTerm.Substring(1, sTerm.Length - 2).Replace("\"\"", "\""));
				}
				else if (mField.Success)
				{
					alValues.Add(FieldValue(oRow, mField.Groups[1].Value));
				}
				else if (sTerm == "Globals!PageNumber")
				{
					alValues.Add(iPageIndex + 1);
				}
				else if (sTerm == "Globals!TotalPages")
				{
					alValues.Add(alPages.Count);
				}
				else if (sTerm == "Globals!ExecutionTime")
				{
					alValues.Add(dtExecution);
				}
				else if (sTerm == "vbCrLf")
				{
					alValues.Add("\r\n");
				}
				else if (sTerm.Length > 0)
				{
					alValues.Add(sTerm);
				}
			}
			return alValues.Count == 1 ? alValues[0] : string.Concat(alValues);
		}

		object FieldValue(object oRow, string sField)
		{
			string sDataField;
			if (oRow == null)
			{
				return null;
			}
			if (!dictFields.TryGetValue(sField, out sDataField))
			{
				sDataField = sField;
			}
			PropertyInfo pi = oRow.GetType().GetProperty(sDataField);
			if (pi != null)
			{
				return pi.GetValue(oRow, null);
			}
			IDictionary dict = oRow as IDictionary;
			return dict != null ? dict[sDataField] : null;
		}
		#endregion

		#region "RDL helpers"
		internal static XmlNode Child(XmlNode oNode, string sName)
		{
			return oNode == null ? null : oNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.LocalName == sName);
		}

		internal static string Text(XmlNode oNode, string sName)
		{
			XmlNode oChild = Child(oNode, sName);
			return oChild == null ? null : oChild.InnerText.Trim();
		}

		static List<XmlNode> Elements(XmlNode oNode)
		{
			return oNode == null ? new List<XmlNode>() : oNode.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element).ToList();
		}

		/// <summary>
		/// An RDL size ("8.5in", "2cm", "10mm", "12pt", "1pc") in points.
		/// </summary>
		internal static float Size(string sSize, float fDefault)
		{
			if (string.IsNullOrEmpty(sSize))
			{
				return fDefault;
			}
			string[] asUnits = { "in", "cm", "mm", "pt", "pc" };
			float[] afPoints = { 72f, 72f / 2.54f, 72f / 25.4f, 1f, 12f };
			for (int i = 0; i < asUnits.Length; i++)
			{
				if (sSize.EndsWith(asUnits[i]))
				{
					return float.Parse(sSize.Substring(0, sSize.Length - 2), CultureInfo.InvariantCulture) * afPoints[i];
				}
			}
			return float.Parse(sSize, CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
