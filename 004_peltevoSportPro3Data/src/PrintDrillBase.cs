/*
 * Holds the layout state for drawing a field diagram into a page or window, and computes the
 * scales and positions a renderer needs. One group of methods picks which part of the field to
 * show and stores it in FieldDisplay and FieldOffset: SetFieldSelection, AutoPrintArea and
 * PageUpSetFullField. Another group fits that area onto a page and positions it: PageUpField,
 * CalPercent, SetFieldPagePos, TextPagePos and PageSetup. Field (oFieldInfo) must be set before
 * any method that reads the field size, and FieldDisplay must be set before the fitting methods,
 * which divide by its width and height. GetFileThumbnail chains these steps: choose a field,
 * select the used area, fit it to the page, then call the virtual Render, which this class leaves
 * unimplemented.
 */
using System;
using System.IO;

namespace peltevo.SportPro3.Data
{
	public class PrintDrillBase
	{
	
		protected FieldData							oFieldData;
		protected FieldInfo							oFieldInfo;

		protected FieldSize							sizePage;
		protected FieldPoint						pointPagePos;

		protected FieldSize							sizeFieldDisplay;
		/// <summary>
		/// Public code can only read this; PageUpField is the only method here that sets it.
		/// </summary>
		protected FieldSize							sizeFieldDisplayScaled;
		protected FieldPoint						pointFieldOffset;
		protected FieldPoint						pointFieldPos;

		protected FieldRectangle					rectPageMargins;
		protected FieldSize							sizeWindow;

		protected bool								bShowMargins;
		protected bool								bShowText;
		protected bool								bIsPrinting;

		protected int								colorBG;

		/// <summary>
		/// Scale for current FieldSize
		/// </summary>
		protected float								fPageScale;

		/// <summary>
		/// Scale of current Field
		/// </summary>
		protected float								fFieldScale;

		private Stream								_waterMark;
		public Stream WaterMark
		{
			get
			{
				return this._waterMark;
			}
			set
			{
				this._waterMark = value;
			}
		}
		private Stream								_createdWith;
		public Stream CreatedWith
		{
			get
			{
				return this._createdWith;
			}
			set
			{
				this._createdWith = value;
			}
		}
		public bool IsPrinting
		{
			get
			{
				return this.bIsPrinting;
			}
			set
			{
				this.bIsPrinting = value;
			}
		}
		public FieldInfo Field
		{
			get
			{
				return this.oFieldInfo;
			}
			set
			{
				this.oFieldInfo = value;
			}
		}
		public FieldData Data
		{
			get
			{
				return this.oFieldData;
			}
			set
			{
				this.oFieldData = value;
			}
		}
		public FieldSize PageSize
		{
			get
			{
				return this.sizePage;
			}
			set
			{
				this.sizePage = value;
			}
		}
		public FieldPoint PagePos
		{
			get
			{
				return this.pointPagePos;
			}
			set
			{
				this.pointPagePos = value;
			}
		}
		public FieldSize FieldDisplay
		{
			get
			{
				return this.sizeFieldDisplay;
			}
			set
			{
				this.sizeFieldDisplay = value;
			}
		}
		public FieldSize FieldDisplayScaled
		{
			get
			{
				return this.sizeFieldDisplayScaled;
			}
		}
		public FieldSize WindowSize
		{
			get
			{
				return this.sizeWindow;
			}
			set
			{
				this.sizeWindow = value;
			}
		}
		public FieldPoint FieldOffset
		{
			get
			{
				return this.pointFieldOffset;
			}
			set
			{
				this.pointFieldOffset = value;
			}
		}
		public FieldPoint FieldPos
		{
			get
			{
				return this.pointFieldPos;
			}
			set
			{
				this.pointFieldPos = value;
			}
		}
		public FieldRectangle PageMargins
		{
			get
			{
				return this.rectPageMargins;
			}
			set
			{
				this.rectPageMargins = value;
			}
		}
		public bool ShowMargins
		{
			get
			{
				return this.bShowMargins;
			}
			set
			{
				this.bShowMargins = value;
			}
		}
		public bool ShowText
		{
			get
			{
				return this.bShowText;
			}
			set
			{
				this.bShowText = value;
			}
		}
		public float PageScale
		{
			get
			{
				return this.fPageScale;
			}
			set
			{
				this.fPageScale = value;
			}
		}
		public int ColourBG
		{
			get
			{
				return this.colorBG;
			}
			set
			{
				this.colorBG = value;
			}
		}
		
		protected DrillConfig		oConfig;
		public DrillConfig Config
		{
			get
			{
				return this.oConfig;
			}
			set
			{
				this.oConfig = value;
			}
		}
		public PrintDrillBase()
		{
			this.bShowText = true;
			this.bShowMargins = false;
			this.colorBG = 0xFFFFFF;
			this.fFieldScale = 1.0f;

			this.sizePage = new FieldSize(0,0);
			this.pointPagePos = new FieldPoint(0,0);

			this.sizeFieldDisplay = new FieldSize(0,0);
			this.sizeFieldDisplayScaled = new FieldSize(0,0);
			this.pointFieldOffset = new FieldPoint(0,0);
			this.pointFieldPos = new FieldPoint(0,0);

			this.rectPageMargins = new FieldRectangle(0,0,0,0);
			this.sizeWindow = new FieldSize(0,0);

			this.Config = new DrillConfig();
		}

		/// <summary>
		/// Makes FieldDisplay the whole field size and fits it to the page; FieldOffset is left as
		/// it was.
		/// </summary>
		public void PageUpSetFullField(FieldSize sizeCurrentPage)
		{
			this.FieldDisplay = new FieldSize(this.oFieldInfo.FieldSize.Width, this.oFieldInfo.FieldSize.Height);
			this.PageUpField(sizeCurrentPage);
		}


		/// <summary>
		/// Fits FieldDisplay into the page while keeping its aspect ratio, then centres it.
		/// Example: page 800x600, display 1000x500: landscape, so scale = 600/500 = 1.2; 1000*1.2 =
		/// 1200 &gt; 800, so scale = 800/1000 = 0.8, scaled size 800x400, FieldPos (400-400,
		/// 300-200) = (0,100).
		/// </summary>
		public void PageUpField(FieldSize sizeCurrentPage)
		{
			// A landscape or square page is fitted by height first, a portrait page by width
			// first; if that overflows the other axis, the scale falls back to that axis.
			if (sizeCurrentPage.Width >= sizeCurrentPage.Height)
			{
				this.PageScale = (float)sizeCurrentPage.Height / (float)this.FieldDisplay.Height;
				if (this.FieldDisplay.Width * this.PageScale > sizeCurrentPage.Width)
				{
					this.PageScale = (float)sizeCurrentPage.Width / (float)this.FieldDisplay.Width;
				}
			}
			else
			{
				this.PageScale = (float)sizeCurrentPage.Width / (float)this.FieldDisplay.Width;
				if (this.FieldDisplay.Height * this.PageScale > sizeCurrentPage.Height)
				{
					this.PageScale = (float)sizeCurrentPage.Height / (float)this.FieldDisplay.Height;
				}
			}
			this.sizeFieldDisplayScaled = new FieldSize(
				(float)System.Math.Round((double)(this.FieldDisplay.Width * this.PageScale)),
				(float)System.Math.Round((double)(this.FieldDisplay.Height * this.PageScale)));


			this.FieldPos = new FieldPoint(
				sizeCurrentPage.Width / 2.0f - (int)System.Math.Round((double)(this.FieldDisplay.Width * this.PageScale / 2.0f)),
				sizeCurrentPage.Height / 2.0f - (int)System.Math.Round((double)(this.FieldDisplay.Height * this.PageScale / 2.0f)));
			
			// PagePos is reset to the origin, and fFieldScale copies the page scale, so later
			// drawing uses this fit.
			this.PageSize = sizeCurrentPage;
			this.PagePos = new FieldPoint(0,0);
			this.fFieldScale = this.PageScale;
		}

		/// <summary>
		/// Selects the area holding the drill's points as fractions of the field size, so
		/// SetFieldSelection can turn them back into field units.
		/// </summary>
		public void AutoPrintArea()
		{
			//the bounding rect is used as the margins for the field..
			if (this.Data != null)
			{
				// The used rectangle is read before the count check; it is only used when there
				// are points.
				FieldRectangle FR = this.Data.Points.GetUsedFieldRect();

				if (this.Data.Points.Count > 0)
				{
					// Adds a border of 20 times the field's Scale before dividing each edge by the
					// field width or height.
					FR.Inflate(20.0f * this.oFieldInfo.Scale, 20.0f * this.oFieldInfo.Scale);
					this.SetFieldSelection(new FieldRectangle(FR.Left / oFieldInfo.FieldSize.Width, FR.Top / oFieldInfo.FieldSize.Height, FR.Width / oFieldInfo.FieldSize.Width, FR.Height / oFieldInfo.FieldSize.Height));
				}
				else
				{
					// With no points, or no data at all, the whole field (0,0,1,1) is selected.
					this.SetFieldSelection(new FieldRectangle(0, 0, 1.0f, 1.0f));
				}
			}
			else
			{
				this.SetFieldSelection(new FieldRectangle(0, 0, 1.0f, 1.0f));
			}
		}
		/// <summary>
		/// rectSelection is in fractions of the field. Example: field 1000x600, selection
		/// (0.1,0.2,0.5,0.5) gives FieldDisplay 500x300 and FieldOffset (-100,-120); the offset is
		/// negative so that adding it moves the selection's corner to the origin.
		/// </summary>
		public void SetFieldSelection(FieldRectangle rectSelection)
		{
			this.FieldDisplay = new FieldSize(
					(float)System.Math.Round((double)(rectSelection.Width * this.oFieldInfo.FieldSize.Width)),
					(float)System.Math.Round((double)(rectSelection.Height * this.oFieldInfo.FieldSize.Height)));

			this.FieldOffset = new FieldPoint(
				(float)(-(int)System.Math.Round((double)(rectSelection.Left * this.oFieldInfo.FieldSize.Width))),
				(float)(-(int)System.Math.Round((double)(rectSelection.Top * this.oFieldInfo.FieldSize.Height))));
		}

		/// <summary>
		/// Scales a physical page into WindowSize: by width when landscape, by height less one unit
		/// when portrait. LT holds the left and top insets, RB the right and bottom insets.
		/// Example: page 1000x1400 portrait, window height 701: scale 0.5, PageSize 500x700; LT
		/// (50,60), RB (40,30) give left 25, top 30, right 20+25, bottom 15+30, so PageMargins
		/// (25,30,455,655).
		/// </summary>
		public void PageSetup(FieldSize sizeCurrentPage, FieldPoint pointMarginsLT, FieldPoint pointMarginsRB, bool bLandscape)
		{
			if (bLandscape)
			{
				PageScale = (float)this.WindowSize.Width / (float)sizeCurrentPage.Width;
			}		
			else
			{
				PageScale = (float)(this.WindowSize.Height - 1.0f) / (float)sizeCurrentPage.Height;
			}		

			this.PageSize = new FieldSize(
				(float)System.Math.Round((double)(sizeCurrentPage.Width * this.PageScale)),
				(float)System.Math.Round((double)(sizeCurrentPage.Height * this.PageScale)));

			int iLeft = (int)System.Math.Round((double)(pointMarginsLT.X * this.PageScale));
			int iTop = (int)System.Math.Round((double)(pointMarginsLT.Y * this.PageScale));
			// The far insets have the near ones added so that subtracting them from the page size
			// leaves the usable width and height.
			int iRight = (int)System.Math.Round((double)(pointMarginsRB.X * this.PageScale)) + iLeft;
			int iBottom = (int)System.Math.Round((double)(pointMarginsRB.Y * this.PageScale)) + iTop;

			this.PageMargins = new FieldRectangle(
				(float)iLeft,
				(float)iTop,
				this.PageSize.Width - iRight,
				this.PageSize.Height - iBottom);

			// Centres the scaled page in the window.
			this.PagePos = new FieldPoint(
				(this.WindowSize.Width - this.PageSize.Width) / 2.0f,
				(this.WindowSize.Height - this.PageSize.Height) / 2.0f);
		}

		/// <summary>
		/// The Render methods throw here; GetFileThumbnail calls Render, so it works only with a
		/// type that overrides it.
		/// </summary>
		public virtual Object Render()
		{
			throw (new NotImplementedException());
		}

		public virtual Object RenderPlay(FieldLogicPlay oFieldLogicPlay, bool bShowBG, bool bShowPlay)
		{
			throw (new NotImplementedException());

		}

		public virtual Object RenderField()
		{
			throw (new NotImplementedException());
		}
		public virtual Object RenderLines()
		{
			throw (new NotImplementedException());
		}

		/// <summary>
		/// Fits FieldDisplay into the PageMargins area. Modes 2, 3 and 4 shrink that area to 75%,
		/// 50% or 25%; any other mode uses all of it. The scale goes into fFieldScale and the
		/// scaled size is returned. Example: margins 400x600, mode 3 gives 200x300; portrait with
		/// display 1000x500: scale 0.2, height 100 fits, result 200x100.
		/// </summary>
		public FieldSize CalPercent(int iScaleMode, bool bLandscape)
		{
			float fScale = 0.0f;
			float fMarginWidth = 0.0f;
			float fMarginHeight = 0.0f;
			FieldSize calcSize;

			fMarginWidth = this.PageMargins.Width;
			fMarginHeight = this.PageMargins.Height;

			switch (iScaleMode)
			{
				case 2 :
					fMarginWidth = this.PageMargins.Width * .75f;
					fMarginHeight = this.PageMargins.Height * .75f;
					break;
				case 3 :
					fMarginWidth = this.PageMargins.Width * .5f;
					fMarginHeight = this.PageMargins.Height * .5f;
					break;
				case 4 :
					fMarginWidth = this.PageMargins.Width * .25f;
					fMarginHeight = this.PageMargins.Height * .25f;
					break;

			}

			if (bLandscape)
			{
				fScale = fMarginHeight / (float)this.FieldDisplay.Height;
				if (this.FieldDisplay.Width * fScale > fMarginWidth)
				{
					fScale = fMarginWidth / (float)this.FieldDisplay.Width;
				}
			}
			else
			{
				fScale = fMarginWidth / (float)this.FieldDisplay.Width;
				if (this.FieldDisplay.Height * fScale > fMarginHeight)
				{
					fScale = fMarginHeight / (float)this.FieldDisplay.Height;
				}
			}
			this.fFieldScale = fScale;
			calcSize = new FieldSize(this.FieldDisplay.Width * fScale, this.FieldDisplay.Height * fScale);
			return calcSize;
		}

		/// <summary>
		/// iVert and iHoriz 0, 1 and 2 centre the field in the first half, the whole, or the second
		/// half of the margin box on that axis; any other value leaves the coordinate at 0.
		/// Example: margin X 25, width 455, field width 200, iHoriz 2: half 227.5, X = 25 + 227.5 +
		/// 27.5/2 = 266.25.
		/// </summary>
		public void SetFieldPagePos(int iVert, int iHoriz, int iScaleMode, bool bLandscape)
		{
			FieldSize SizeFieldDisplay = this.CalPercent(iScaleMode, bLandscape);
			float fX = 0.0f;
			float fY = 0.0f;
			float fH = PageMargins.Height / 2.0f;
			float fW = PageMargins.Width / 2.0f;
		
			switch (iVert)
			{
				case 0 :
					fY = PageMargins.Y + (fH - SizeFieldDisplay.Height) / 2.0f;
					break;
				case 1 :
					fY = PageMargins.Y + ((PageMargins.Height - SizeFieldDisplay.Height) / 2.0f);
					break;
				case 2 :
					fY = (this.PageMargins.Y + fH) + (fH - SizeFieldDisplay.Height) / 2.0f;
					break;
			}
			switch (iHoriz)
			{
				case 0 :
					fX = PageMargins.X + (fW - SizeFieldDisplay.Width) / 2.0f;
					break;
				case 1 :
					fX = PageMargins.X + (PageMargins.Width - SizeFieldDisplay.Width) / 2.0f;
					break;
				case 2 :
					fX = (this.PageMargins.X + fW) + (fW - SizeFieldDisplay.Width) / 2.0f;
					break;
			}
			this.FieldPos = new FieldPoint(fX, fY);
		}
		
		/// <summary>
		/// fH is computed from the width and fW from the height, and the result is (fX, fY, fH,
		/// fW), so fH acts as the width and fW as the height. For each value 0 or 2, text takes the
		/// half opposite the one SetFieldPagePos gives the field, with a gap of 50 times
		/// fPageScale; 1 uses the full length.
		/// </summary>
		public FieldRectangle TextPagePos(int iVert, int iHoriz, FieldPoint pageOffset, FieldSize pageSize)
		{
			float fX = pageOffset.X;
			float fY = pageOffset.Y;
			float fH = pageSize.Width / 2.0f;
			float fW = pageSize.Height / 2.0f;
			float fPos = 50.0f * this.fPageScale;
		
			switch (iVert)
			{
				case 2 :
					fY = pageOffset.Y;
					fW = fW - fPos;
					break;
				case 0 :
					fY = (pageOffset.Y + fW) + fPos;
					fW = fW - fPos;
					break;
				case 1 :
					fW += fW;
					break;
			}
			// Example: page width 800, offset X 0, scale 1, iHoriz 0: half 400, X = 450, width
			// 350.
			switch (iHoriz)
			{
				case 1 :
					fH = fH + fH;
					break;
				case 2 :
					fH = fH - fPos;
					fX = pageOffset.X;
					break;
				case 0 :
					fX = (pageOffset.X + fH) + fPos;
					fH = fH - fPos;
					break;
			}
			return (new FieldRectangle(fX, fY, fH, fW));
		}
		/// <summary>
		/// Shrinks the field along its width when Horizontal or its height when Vertical, by 1,
		/// 0.66, 0.5 or 0.33 for index 0 to 3; other indexes or rotations keep the full size.
		/// Example: Horizontal 1000x600, index 2 gives 500x600.
		/// </summary>
		public FieldSize CalClipping(int iIndex)
		{
			FieldSize calcSize = new FieldSize(0,0);
			float fWidth = 1.0f;
			float fHeight = 1.0f;
			switch (this.Field.Rotation)
			{
				case enFieldRotation.Horizontal:
					switch (iIndex)
					{
						case 0 :
							fWidth = 1.0f;
							break;
						case 1 :
							fWidth = 0.66f;
							break;
						case 2 :
							fWidth = 0.5f;
							break;
						case 3 :
							fWidth = 0.33f;
							break;
					}				 
					break;				
				case enFieldRotation.Vertical:
					switch (iIndex)
					{
						case 0 :
							fHeight = 1.0f;
							break;
						case 1 :
							fHeight = 0.66f;
							break;
						case 2 :
							fHeight = 0.5f;
							break;
						case 3 :
							fHeight = 0.33f;
							break;
					}					
					break;
			}
			calcSize = new FieldSize(this.Field.FieldSize.Width * fWidth, this.Field.FieldSize.Height * fHeight);
			return calcSize;
		}
		
		/// <summary>
		/// Offset of the shown part inside the full field: index 1 centres it, index 2 moves it to
		/// the far end, and any other index gives no offset. Example: full width 1000, FieldDisplay
		/// width 500, Horizontal: index 1 gives -250, index 2 gives -500. The int casts truncate
		/// toward zero.
		/// </summary>
		public FieldPoint CalPos(int iIndex)
		{
			int iWidthPos = 0;
			int iHeightPos = 0;
			switch (iIndex)
			{
				case 0 :
					iWidthPos = 0;iHeightPos = 0;
					break;
				case 1 :
					switch (this.Field.Rotation)
					{
						case enFieldRotation.Horizontal:
							iWidthPos = (int)(-(this.Field.FieldSize.Width - this.FieldDisplay.Width) / 2.0f);
							iHeightPos = 0;
							break;
						case enFieldRotation.Vertical :
							iWidthPos = 0;;
							iHeightPos = (int)(-(this.Field.FieldSize.Height - this.FieldDisplay.Height ) / 2.0f);
							break;
					}
					break;
				case 2 :
					switch (this.Field.Rotation)
					{
						case enFieldRotation.Horizontal:
							iWidthPos = (int)(this.FieldDisplay.Width - this.Field.FieldSize.Width);
							iHeightPos = 0;;
							break;
						case enFieldRotation.Vertical :
							iWidthPos = 0;;
							iHeightPos = (int)(this.FieldDisplay.Height- this.Field.FieldSize.Height);
							break;
					}
					break;
			}
			return new FieldPoint(iWidthPos, iHeightPos);
		}
		

		/// <summary>
		/// The same aspect-preserving fit as PageUpField, but it only returns the scale and changes
		/// no state.
		/// </summary>
		public static float PageScaleCal(FieldSize sizePage, FieldSize sizeField)
		{
			float fScale = 1;
			if (sizePage.Width >= sizePage.Height)
			{
				fScale = (float)sizePage.Height / (float)sizeField.Height;
				if (sizeField.Width * fScale > sizePage.Width)
				{
					fScale = (float)sizePage.Width / (float)sizeField.Width;
				}
			}
			else
			{
				fScale = (float)sizePage.Width / (float)sizeField.Width;
				if (sizeField.Height * fScale > sizePage.Height)
				{
					fScale = (float)sizePage.Height / (float)sizeField.Height;
				}
			}
			return fScale;
		}
		/// <summary>
		/// Uses the style list named by the DefaultFieldStyle setting, with a fallback name.
		/// </summary>
		public static Object GetFileThumbnail(SportController oSportCtrl, string sFile, FieldSize pageSize, PrintDrillBase oPrintDrill)
		{
			return (GetFileThumbnail(oSportCtrl, sFile, pageSize, oPrintDrill, oSportCtrl.StyleManager[ApplicationSettings.GetValue("DefaultFieldStyle", "Sportplan")]));
		}
		
		/// <summary>
		/// Sets the display options for a label-free preview with lines. If sFile names an existing
		/// file, the file's field is used, rotated to match the rotation in the file header.
		/// Otherwise sFile is read as a field id. Returns null only when an existing file fails to
		/// open.
		/// </summary>
		public static Object GetFileThumbnail(SportController oSportCtrl, string sFile, FieldSize pageSize, PrintDrillBase oPrintDrill, StyleList styles)
		{
			// PageUpField later overwrites this scale.
			oPrintDrill.PageScale = 1.0f;
			oPrintDrill.ShowText = false;
			oPrintDrill.ShowMargins = false;
			oPrintDrill.Config.ShowLabelPlayers = false;
			oPrintDrill.Config.ShowLabelLines = false;
			oPrintDrill.Config.ShowLabelMakers = false;
			oPrintDrill.Config.ShowFreeLines = true;
			oPrintDrill.Config.ShowLines = true;
			FieldData oFieldData = new FieldData();
			Boolean bShow = false;
			if (File.Exists(sFile))
			{
				if (oFieldData.Open(sFile, oSportCtrl))
				{
					bShow = true;
					oPrintDrill.Field = oSportCtrl.Info.GetFieldByFieldId(oFieldData.FieldHeader.FieldId).Copy();
					if (oFieldData.FieldHeader.Rotation != oPrintDrill.Field.Rotation)
					{
						oPrintDrill.Field.Rotate();
					}
					
					oPrintDrill.Data = oFieldData;
					oFieldData.Scale(1.0f);
					oPrintDrill.Field.ScaleField(1.0f);
				}
			}
			else
			{
				oPrintDrill.Data = null;
				// A failure in parsing or in the id lookup falls back to the first field in
				// Info.Fields.
				try
				{
					oPrintDrill.Field = oSportCtrl.Info.GetFieldByFieldId(int.Parse(sFile)).Copy();
				}
				catch
				{
					oPrintDrill.Field = oSportCtrl.Info.Fields[0].Copy();
				}
				bShow = true;
				// Data is null here, so AutoPrintArea selects the whole field.
				oPrintDrill.Field.ScaleField(0.25f);
			}
			// The order matters: AutoPrintArea sets FieldDisplay, which PageUpField divides by
			// before Render draws with the result.
			if (bShow)
			{
				oPrintDrill.Field.Styles = styles;
				oPrintDrill.PageSize = pageSize;
				oPrintDrill.AutoPrintArea();
				
				oPrintDrill.PageUpField(pageSize);
				return (oPrintDrill.Render());
			}
			return (null);
		}
	}
}
