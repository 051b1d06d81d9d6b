using System;

namespace peltevo.SportPro3.Data
{
	#region Klasse FieldPoint

    /// <summary>
    /// Beinhaltet die Informationen einer Figur auf dem Spielfeld
    /// </summary>
    public class FieldPoint : IComparable<FieldPoint>, ISelectable
    {
        #region Variablen

        private Int32 iPointId;             // Identifizierungsnummer der Figur
        private float iPointX;             // X-Position der Figur
		private float iPointY;             // Y-Position der Figur
		private float iPointW;             // Breite der Figur (muss angegeben werden, da Figuren gedreht werden können)
		private float iPointH;             // Höhe der Figur (muss angegeben werden, da Figuren gedreht werden können)
        private Int32 iLayerId;            // Ebene auf der sich die Figur befindet
		private bool bIsSelected;          // Gibt an, ob die Figur selektiert wurde
        private enPointMode iMode;         // Charakteristik des Punktes
        private float fCurrentScale = 1f;  // Zoomgröße
		private float _angle;

        #endregion

        #region Eigenschaften

        #region SelectableType

        /// <summary>
        /// Gibt die Art der Selektierbarkeit an 
        /// </summary>
        public enSelectableType SelectableType
        {
            get
            {
                return enSelectableType.Point;
            }
        }

        #endregion

        #region PointId

        /// <summary>
        /// Identifizierungsnummer der Figur
        /// </summary>
        public Int32 PointId
        {
            get
            {
                return iPointId;
            }
            set
            {
                iPointId = value;
            }
        }

        #endregion

        #region PointX

        /// <summary>
        /// X-Position der Figur
        /// </summary>
        public float PointX
        {
            get
            {
                return iPointX;
            }
            set
            {
                iPointX = value;
            }
        }
		public float X
		{
			get
			{
				return iPointX;
			}
			set
			{
				iPointX = value;
			}
		}
        public int Xi
        {
            get
			{
                // Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4.
                return (int) Math.Round( iPointX );
            }
        }

        #endregion

        #region PointY

        /// <summary>
        /// Y-Position der Figur
        /// </summary>
        public float PointY
        {
            get
            {
                return iPointY;
            }
            set
            {
                iPointY = value;
            }
        }
		public float Y
		{
			get
			{
				return iPointY;
			}
			set
			{
				iPointY = value;
			}
		}
        public int Yi
        {
            get
			{
                return (int) Math.Round( iPointY );
            }
        }

        #endregion

        #region PointW

        /// <summary>
        /// Breite der Figur (muss angegeben werden, da Figuren gedreht werden können)
        /// </summary>
        public float PointW
        {
            get
            {
                return iPointW;
            }
            set
            {
                iPointW = value;
            }
        }
        public int Wi
        {
            get
			{
                return (int) Math.Round( iPointW );
            }
        }

        #endregion

        #region PointH

        /// <summary>
        /// Höhe der Figur (muss angegeben werden, da Figuren gedreht werden können)
        /// </summary>
        public float PointH
        {
            get
            {
                return iPointH;
            }
            set
            {
                iPointH = value;
            }
        }
        public int Hi
        {
            get
			{
                return (int) Math.Round( iPointH );
            }
        }

        #endregion

        #region LayerId

        /// <summary>
        /// Ebene auf der sich die Figur befindet
        /// </summary>
        public Int32 LayerId
        {
            get
            {
                return iLayerId;
            }
            set
            {
                iLayerId = value;
            }
        }
        #endregion

        #region IsSelected

        /// <summary>
        /// Gibt an, ob die Figur selektiert wurde
        /// </summary>
        public Boolean IsSelected
        {
            get
            {
                return bIsSelected;
            }
            set
            {
                bIsSelected = value;
				if( OnIsSelectedChanged != null )
				{
					OnIsSelectedChanged( this, new EventArgs() );
				}
            }
        }

		public event EventHandler OnIsSelectedChanged;

        #endregion

        #region Mode

        /// <summary>
        /// Charakteristik des Punktes
        /// </summary>
        public enPointMode Mode
        {
            get
            {
                return iMode;
            }
            set
            {
                iMode = value;
            }
        }

        #endregion

        #region CurrentScale

        /// <summary>
        /// ZoomGröße
        /// </summary>
		public float CurrentScale
        {
            get
            {
                return fCurrentScale;
            }
            set
            {
                fCurrentScale = value;
            }
        }

        #endregion

        #region Angle

        public float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
            }
        }

        #endregion

        #region Empty

        /// <summary>
        /// Liefert einen leeren FieldPoint zurück
        /// </summary>
        public static FieldPoint Empty
        {
            // Builds a new instance on each call, so changing the result never affects other
            // callers.
            get
            {
                FieldPoint oPoint = new FieldPoint( 0, 0 );

                return oPoint;
            }
        } 

        #endregion

        #endregion

        #region Events

		public event EventHandler OnChanged;

        #endregion
		
		#region Konstruktoren (5)

        /// <summary>
        /// Konstruktor
        /// </summary>
        public FieldPoint()
        {
            // Every constructor without a size starts a figure at 12 x 12, unselected, in Normal mode.
            this.iPointId = 0;
            this.iPointX = 0;
            this.iPointY = 0;
            this.iPointW = 12;
            this.iPointH = 12;
            this.iLayerId = 0;
			this.bIsSelected = false;
            this.Mode = enPointMode.Normal;
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Konstruktor
        /// </summary>
        public FieldPoint( float iX, float iY )
        {
            this.iPointX = iX;
            this.iPointY = iY;
            this.iPointW = 12;
            this.iPointH = 12;
			this.bIsSelected = false;
            this.Mode = enPointMode.Normal;
            this.iLayerId = 0;
        }
		//-------------------------------------------------------------------------------
		/// <summary>
		/// Konstruktor
		/// </summary>
		public FieldPoint( double iX, double iY )
		{
			this.iPointX = (float)iX;
			this.iPointY = (float)iY;
			this.iPointW = 12;
			this.iPointH = 12;
			this.bIsSelected = false;
			this.Mode = enPointMode.Normal;
			this.iLayerId = 0;
		}
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Konstruktor
        /// </summary>
        public FieldPoint( float iX, float iY, Int32 iLayer )
        {
            this.iPointX = iX;
            this.iPointY = iY;
            this.iPointW = 12;
            this.iPointH = 12;
			this.bIsSelected = false;
            this.Mode = enPointMode.Normal;
            this.iLayerId = iLayer;
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Konstruktor
        /// </summary>
        public FieldPoint( float   iX, float iY, 
                           float iW, float iH, Int32 iLayer )
        {
            // Size is taken from iW and iH.
            this.iPointX = iX;
            this.iPointY = iY;
            this.iPointW = iW;
            this.iPointH = iH;
			this.bIsSelected = false;
            this.Mode = enPointMode.Normal;
            this.iLayerId = iLayer;
        }

        #endregion

        #region Methoden (15)

        // Öffentliche Methoden (15) 

		public void SetXY( float fX, float fY )
		{
			PointX = fX;
			PointY = fY;
			// Raised only after both coordinates are set, so handlers never see a half-moved
			// figure.
			if( OnChanged != null )
				OnChanged( this, new EventArgs() );
		}

		public void SetXYWH( float fX, float fY, float fW, float fH )
		{
			PointX = fX;
			PointY = fY;
			PointW = fW;
			PointH = fH;
			if( OnChanged != null )
				OnChanged( this, new EventArgs() );
		}

		/// <summary>
		/// Takes over the position only; size, layer and mode stay as they are, and OnChanged is
		/// not raised.
		/// </summary>
		public void FromFieldPoint(FieldPoint oPoint)
		{
			PointX = oPoint.X;
			PointY = oPoint.Y;
		}

        /// <summary>
        /// Erstellt eine Kopie dieser Instanz und gibt den neuen FieldPoint zurück
        /// </summary>
        public FieldPoint Copy()
        {
            // IsSelected, Angle and event subscribers are not copied, so the copy starts
            // unselected with no handlers.
            FieldPoint oCopy = new FieldPoint();

            oCopy.PointId = this.PointId;

            oCopy.PointX = this.PointX;
            oCopy.PointY = this.PointY;
            oCopy.PointW = this.PointW;
            oCopy.PointH = this.PointH;

            oCopy.Mode = this.Mode;
            oCopy.CurrentScale = this.CurrentScale;

            oCopy.LayerId = this.LayerId;

            return oCopy;
        }

        /// <summary>
        /// Rechnet Position und Größe von CurrentScale auf die neue Zoomgröße um.
        /// </summary>
        /// <param name="fNewScale">Neue Zoomgröße</param>
        public void Scale( float fNewScale )
        {
            // Undoes the old zoom before applying the new one: at CurrentScale 1.0 and fNewScale
            // 2.0, X 50 becomes 100 and W 12 becomes 24.
            float fX = this.PointX / fCurrentScale;
            float fY = this.PointY / fCurrentScale;
            float fW = 0;
            float fH = 0;

            this.PointX = fX * fNewScale;
            this.PointY = fY * fNewScale;

            fW = this.PointW / fCurrentScale;
            fH = this.PointH / fCurrentScale;

            this.PointW = fW * fNewScale;
            this.PointH = fH * fNewScale;

            // Must be stored last, because every step above divides by the old scale.
            fCurrentScale = fNewScale;
        }

        /// <summary>
        /// Turns the figure by a quarter turn inside a field of edge length fSize and swaps width
        /// and height.
        /// </summary>
        public void Rotate(enFieldRotation iRotation, float fSize)
        {
            float fX = 0, fY = 0;

            // Example with fSize 600 and a figure at (100, 40): the result is (40, 500).
            if (iRotation == enFieldRotation.Horizontal)
            {
                fX = this.PointY;
                // Zones are anchored at their top-left corner, so their width is subtracted as
                // well: with W 80 the new Y is 600 - 100 - 80 = 420.
                if (Mode == enPointMode.Zone)
                    fY = fSize - this.PointX - this.PointW;
                else
                    fY = fSize - this.PointX;
            }

            else if (iRotation == enFieldRotation.Vertical)
            {
                // A zone also loses its height here, because after the turn its old bottom edge
                // becomes the left edge.
                if (Mode == enPointMode.Zone)
                    fX = fSize - this.PointY - this.PointH;
                else
                    fX = fSize - this.PointY;
                fY = this.PointX;
            }

            // Width and height trade places, because the figure now lies across the other axis.
            float w = this.PointH;
            float h = this.PointW;

            // Only non-zone figures raise OnChanged; zones are updated without notifying
            // subscribers.
            if (Mode != enPointMode.Zone)
            {
                SetXYWH(fX, fY, w, h);
            }
            else
            {
                this.PointX = fX;
                this.PointY = fY;
                this.PointW = w;
                this.PointH = h;
            }
        }

        /// <summary>
        /// Überprüft ob sich ein Punkt innerhalb eines gewissen Bereiches
        /// des definierten Punktes befindet
        /// </summary>
        /// <param name="X">X-Position des zu überprüfenden Punktes</param>
        /// <param name="Y">Y-Position des zu überprüfenden Punktes</param>
        /// <param name="iMode">Charakteristik des Punktes</param>
        /// <param name="iLayerId">Layer-Id des Punktes</param>
        /// <returns>True falls der Punkt innerhalb des gegebenen Bereiches liegt</returns>
        public Boolean CheckPoint( float X, float Y, 
                                   enPointMode iMode, Int32 iLayerId )
        {
            Boolean bResult = false;

            // Only figures of the requested mode and layer can be hit; for all others the result
            // is false.
            if ( (this.Mode == iMode) && (this.LayerId == iLayerId) )
            {
                Int32 iW;
                Int32 iH;

                // Non-zone figures are placed by their centre, so half their size is the tolerance
                // on each side. With W 12 the hit range is X - 6 to X + 6.
                if ( this.Mode != enPointMode.Zone )
                {
                    // Rounding is to even, so W 13 gives 6.5 and rounds to 6, not 7.
                    iW = (Int32) Math.Round( this.PointW / 2 );
                    iH = (Int32) Math.Round( this.PointH / 2 );
                    bResult = IsOnPoint( X, Y, this.PointX, this.PointY, 
                                         iW, iH );
                }
                else
                {
                    // Zones pass their full size, and only points right of and below the anchor
                    // count, so the tested range reaches W to the right of the anchor.
                    iW = (Int32) Math.Round( this.PointW );
                    iH = (Int32) Math.Round( this.PointH );
                    bResult = ( X >= this.PointX ) && ( Y >= this.PointY )
                              && IsOnPoint( X, Y, this.PointX, this.PointY, 
                                         iW, iH );
                }
            }
        
            return bResult;
        }

        /// <summary>
        /// Überprüft ob sich ein Punkt innerhalb eines gewissen Bereiches
        /// des definierten Punktes befindet
        /// </summary>
        /// <param name="X">X-Position des zu überprüfenden Punktes</param>
        /// <param name="Y">Y-Position des zu überprüfenden Punktes</param>
        /// <returns>True falls der Punkt innerhalb des gegebenen Bereiches liegt</returns>
        public Boolean HitTest( float X, float Y )
        {
            // Same test as CheckPoint, but mode and layer are not checked.
            Boolean bResult = false;

            Int32 iW;
            Int32 iH;

            if( this.Mode != enPointMode.Zone )
            {
                iW = (Int32) Math.Round( this.PointW / 2 );
                iH = (Int32) Math.Round( this.PointH / 2 );
                bResult = IsOnPoint( X, Y, this.PointX, this.PointY,
                                     iW, iH );
            }
            else
            {
                iW = (Int32) Math.Round( this.PointW );
                iH = (Int32) Math.Round( this.PointH );
                bResult = ( X >= this.PointX ) && ( Y >= this.PointY )
                          && IsOnPoint( X, Y, this.PointX, this.PointY,
                                     iW, iH );
            }
        
            return bResult;
        }

        /// <summary>
        /// Gibt an, ob sich der übergebene Punkt innerhalb der Toleranzgrenzen
        /// dieser Figur befindet
        /// </summary>
        /// <param name="X">X-Position der Punktes</param>
        /// <param name="Y">Y-Position der Punktes</param>
        /// <param name="fX">X-Position der Figur</param>
        /// <param name="fy">Y-Position der Figur</param>
        /// <param name="W">Breite der Figur (halbiert übergeben!)</param>
        /// <param name="H">Höhe der Figur (halbiert übergeben!)</param>
        /// <returns>True falls der Punkt innerhalb der Toleranzgrenzen liegt</returns>
        public static Boolean IsOnPoint( float X, float Y, 
                                         float fX, float  fy,
                                         Int32 W, Int32 H )
        {
            Boolean bResult = false;

            // The bounds are inclusive, so a point exactly on the edge counts as a hit.
            if ( ( ( X >= (fX - W) ) 
                 && ( X <= (fX + W) ) )
                 && ( ( Y >= (fy - H) ) 
                 && ( Y <= (fy + H) ) ) )
            {
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// Vergleicht zwei Punkte anhand ihrer ID
        /// </summary>
        public Int32 CompareTo( FieldPoint obj )
        { 
            // Sorting is by id, while Equals compares position, so two figures can sort as equal
            // without being equal, and the other way round.
            return PointId.CompareTo(obj.PointId);
        }

        /// <summary>
        /// Setzt die Breite und die Höhe nur falls die übergebenen
        /// Werte größer sind als die vorhandenen
        /// </summary>
        public void SetSize( float fW, float fH )
        {
            // Width and height can only grow here; smaller values are ignored.
            if ( fW > this.PointW )
                this.PointW = fW;
            if ( fH > this.PointH )
                this.PointH = fH;
        }

        /// <summary>
        /// Prüft ob der übergebene Punkt innerhalb des Rechteckes dieses
        /// FieldPoints befindet
        /// </summary>
        public Boolean InRect( float X, float Y )
        {
            Boolean bRet = false;

            float iX = 0;
            float iY = 0;

            // Non-zone figures are centred on their position; zones start at it. With centre (50,
            // 50) and size 12 the rectangle is 44 to 56.
            if ( Mode != enPointMode.Zone )
            {
                iX = PointX - (PointW / 2);
                iY = PointY - (PointH / 2);
            }
            else
            {
                iX = PointX;
                iY = PointY;
            }

            // The lower edges count as inside and the upper edges do not, so neighbouring
            // rectangles never share a point.
            if ( ( X >= iX ) && ( X < ( iX + PointW ) ) 
                 && ( Y >= iY ) && ( Y < ( iY + PointH ) ) )
                bRet = true;

            return bRet;
        }

        /// <summary>
        /// Prüft, ob dieser FieldPoint die selben Positionswerte besitzt
        /// wie der übergebene
        /// </summary>
        public Boolean Equals( FieldPoint oPoint )
        {
            Boolean bRet = false;
            
            // The floats are compared exactly, with no tolerance, so values that differ only by
            // rounding are not equal.
            if ( (this.PointX == oPoint.PointX) && (this.PointY == oPoint.PointY) )
                bRet = true;

            return bRet;
        }

        /// <summary>
        /// Gibt die Koordinaten dieses Punktes als String zurück
        /// </summary>
        public override string ToString()
        {
            // Uses the current culture, so the decimal separator can be a comma, which makes the
            // separator ambiguous.
            return this.PointX.ToString() + ", " + this.PointY.ToString();
        }

        public FieldPoint GetPoint()
        {
            // Returns this same instance, not a copy; changes to the result change this figure.
            return this;
        }

        #endregion
    }

    #endregion
} // Ende des Namespace "peltevo.SportPro3.Data".
