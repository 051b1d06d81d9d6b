using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// The points of a drill, kept by PointId. Hands out ids like FieldData.ItemList: iCurrentId
    /// always holds the highest id added through Add(obj, bool). The filter methods fill their
    /// result lists with the plain List Add, which neither counts ids nor watches the points.
    /// </summary>
    public class PointList : List<FieldPoint>
    {
        #region Variables

        private int iCurrentId;

        #endregion

        #region Properties

        public int NextId
        {
            get { return iCurrentId + 1; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a new point is added or a point of the list moves or resizes.
        /// </summary>
        public event EventHandler OnChanged;

        #endregion

        #region Constructors

        public PointList()
        {
            iCurrentId = 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// With bIncId set, assigns the next id starting at 1. Otherwise the point keeps its own
        /// id and the counter only moves up, so later generated ids never collide with it.
        /// Returns the point's index.
        /// </summary>
        public int Add(FieldPoint obj, bool bIncId)
        {
            // A point already held (the player's and the ball's he holds) is not added again.
            int iHeld = IndexOf(obj.PointId);
            if (!bIncId && iHeld != -1)
                return iHeld;

            if (bIncId)
            {
                iCurrentId++;
                obj.PointId = iCurrentId;
            }
            else
                iCurrentId = Math.Max(obj.PointId, iCurrentId);

            obj.OnChanged += new EventHandler(Point_OnChanged);
            base.Add(obj);

            // Only points the user adds are a change; points added while loading are not.
            if (bIncId && OnChanged != null)
                OnChanged(this, new EventArgs());

            return Count - 1;
        }

        private void Point_OnChanged(object sender, EventArgs e)
        {
            if (OnChanged != null)
                OnChanged(sender, e);
        }

        /// <summary>
        /// Linear scan by PointId. Returns the first match, or -1 when none is found.
        /// </summary>
        public int IndexOf(int iPointId)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].PointId == iPointId)
                    return i;
            }
            return -1;
        }

        public FieldPoint GetById(int iPointId)
        {
            int iIndex = IndexOf(iPointId);

            if (iIndex > -1)
                return this[iIndex];

            return null;
        }

        /// <summary>
        /// Brings every point from the old zoom to the new one.
        /// </summary>
        public void Scale(float fOldScale, float fNewScale)
        {
            foreach (FieldPoint oPoint in this)
            {
                oPoint.CurrentScale = fOldScale;
                oPoint.Scale(fNewScale);
            }
        }

        public void Rotate(enFieldRotation iRotation, float fSize)
        {
            foreach (FieldPoint oPoint in this)
                oPoint.Rotate(iRotation, fSize);
        }

        /// <summary>
        /// Copies every point with its id, so items can be bound to the copies by PointId.
        /// </summary>
        public PointList Copy()
        {
            PointList oCopy = new PointList();
            foreach (FieldPoint oPoint in this)
                oCopy.Add(oPoint.Copy(), false);
            return oCopy;
        }

        /// <summary>
        /// All matches every mode.
        /// </summary>
        private static bool IsMode(FieldPoint oPoint, enPointMode iMode)
        {
            return (iMode == enPointMode.All) || (oPoint.Mode == iMode);
        }

        private static bool IsHit(FieldPoint oPoint, float X, float Y, enPointMode iMode, int iLayerId)
        {
            return IsMode(oPoint, iMode) && (oPoint.LayerId == iLayerId) && oPoint.HitTest(X, Y);
        }

        public FieldPoint GetPointByXY(float X, float Y, int iLayerId)
        {
            return GetPointByXY(X, Y, enPointMode.Normal, iLayerId);
        }

        /// <summary>
        /// Returns the first point in list order under X, Y, or null.
        /// </summary>
        public FieldPoint GetPointByXY(float X, float Y, enPointMode iMode, int iLayerId)
        {
            foreach (FieldPoint oPoint in this)
            {
                if (IsHit(oPoint, X, Y, iMode, iLayerId))
                    return oPoint;
            }
            return null;
        }

        public FieldPoint GetPointByXYIsSelected(float X, float Y, enPointMode iMode, bool bIsSelected, int iLayerId)
        {
            foreach (FieldPoint oPoint in this)
            {
                if (oPoint.IsSelected == bIsSelected && IsHit(oPoint, X, Y, iMode, iLayerId))
                    return oPoint;
            }
            return null;
        }

        public FieldPoint GetPointByIsSelected(int iLayerId)
        {
            foreach (FieldPoint oPoint in this)
            {
                if (oPoint.IsSelected && oPoint.LayerId == iLayerId)
                    return oPoint;
            }
            return null;
        }

        public SelectableList GetAllByIsSelected(enPointMode iMode, int iLayerId)
        {
            SelectableList list = new SelectableList();
            list.AddRange(GetPointsByIsSelected(iMode, iLayerId));
            return list;
        }

        /// <summary>
        /// Every point under X, Y in list order.
        /// </summary>
        public PointList GetPointsByXY(float X, float Y, enPointMode iMode, int iLayerId)
        {
            PointList list = new PointList();
            foreach (FieldPoint oPoint in this)
            {
                if (IsHit(oPoint, X, Y, iMode, iLayerId))
                    list.Add(oPoint);
            }
            return list;
        }

        public PointList GetAllPointByXY(float X, float Y, enPointMode iMode, int iLayerId)
        {
            return GetPointsByXY(X, Y, iMode, iLayerId);
        }

        public PointList GetPointsByIsSelected(enPointMode iMode, int iLayerId)
        {
            PointList list = new PointList();
            foreach (FieldPoint oPoint in this)
            {
                if (oPoint.IsSelected && IsMode(oPoint, iMode) && oPoint.LayerId == iLayerId)
                    list.Add(oPoint);
            }
            return list;
        }

        public PointList GetPointsByLayer(int iLayerId)
        {
            PointList list = new PointList();
            foreach (FieldPoint oPoint in this)
            {
                if (oPoint.LayerId == iLayerId)
                    list.Add(oPoint);
            }
            return list;
        }

        public int PointsSelectedCount(enPointMode iMode, int iLayerId)
        {
            return GetPointsByIsSelected(iMode, iLayerId).Count;
        }

        public bool HasPointsSelected()
        {
            foreach (FieldPoint oPoint in this)
            {
                if (oPoint.IsSelected)
                    return true;
            }
            return false;
        }

        public void ClearSelected()
        {
            foreach (FieldPoint oPoint in this)
                oPoint.IsSelected = false;
        }

        /// <summary>
        /// Selects the points of the layer whose position lies inside rect (edges included) and
        /// clears every other point.
        /// </summary>
        public void SetPointSelected(FieldRectangle rect, int iLayerId)
        {
            foreach (FieldPoint oPoint in this)
            {
                oPoint.IsSelected = (oPoint.LayerId == iLayerId)
                    && (oPoint.PointX >= rect.Left) && (oPoint.PointX <= rect.Right)
                    && (oPoint.PointY >= rect.Top) && (oPoint.PointY <= rect.Bottom);
            }
        }

        /// <summary>
        /// The rectangle covers every point and its size, as ItemList.GetUsedFieldRect does for
        /// items. For an empty list the rectangle is (-1, -1, 1, 1).
        /// </summary>
        public FieldRectangle GetUsedFieldRect()
        {
            float fLeft = -1;
            float fTop = -1;
            float fRight = 0;
            float fBottom = 0;

            foreach (FieldPoint oPoint in this)
            {
                if (fLeft != -1)
                {
                    fLeft = Math.Min(fLeft, oPoint.PointX);
                    fTop = Math.Min(fTop, oPoint.PointY);
                }
                else
                {
                    fLeft = oPoint.PointX;
                    fTop = oPoint.PointY;
                }

                fRight = Math.Max(fRight, oPoint.PointX + oPoint.PointW);
                fBottom = Math.Max(fBottom, oPoint.PointY + oPoint.PointH);
            }

            return new FieldRectangle(fLeft, fTop, fRight - fLeft, fBottom - fTop);
        }

        #endregion
    }
}
