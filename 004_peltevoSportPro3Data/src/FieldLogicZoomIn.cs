/*
 * Zooms the field in, either to fit a dragged rectangle or by one step around a clicked spot.
 * MouseDown fixes the anchor and MouseMove keeps Selection as a normalized rectangle while the
 * state is ZoomIn. MouseUp turns the selection or click into a new scale and view offset and sends
 * both to the view controller, and OnPaint draws the rectangle.
 */
using System;

namespace peltevo.SportPro3.Data
{
    public class FieldLogicZoomIn : FieldLogicBase
    {
        private FieldPoint pointSelectionStart = null;

        public FieldLogicZoomIn(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Data = oData;
            Info = oInfo;
            CanPaint = true;
            ViewCtrl = oCtrl;
        }

        public override bool MouseUp(FieldPoint e)
        {
            bool bReturn = true;

            float fScale = 0f;
            MouseState = enMouseState.None;
            // A rectangle of 10 units or less on either side counts as a click and goes to the
            // stepped zoom below.
            if ((Selection.Width > 10) && (Selection.Height > 10)) //enough place to work with
            {
                // Dividing by the current scale turns the rectangle back into unscaled field
                // units, and its wider or taller side is stretched to the field size: with field
                // width 1000, scale 2 and a 200 wide selection, the new scale is 1000 / 100 = 10.
                if (Selection.Width >= Selection.Height)
                    fScale = (float)Info.FieldSize.Width / (float)(Selection.Width / Data.FieldHeader.Scale);
                else
                    fScale = (float)Info.FieldSize.Height / (float)(Selection.Height / Data.FieldHeader.Scale);

                if (fScale > 16)
                    fScale = 16;

                // The offset is the rectangle's top left corner at the new scale, negated so that
                // this corner lands at the view's origin.
                int iOffsetX = (int)Math.Round(Selection.Left / Data.FieldHeader.Scale * fScale);
                int iOffsetY = (int)Math.Round(Selection.Top / Data.FieldHeader.Scale * fScale);

                ViewCtrl.View_UpdateOffset(0 - iOffsetX, 0 - iOffsetY);
                ViewCtrl.View_ScaleField(fScale);
            }
            else
            {
                fScale = GetZoomByList(Data.FieldHeader.Scale, true);

                // Centres the clicked spot: with click X 300 at scale 1, a next scale of 2 and
                // display width 400, the offset is 600 - 200 = 400, sent as -400; negative results
                // are clamped to 0 so the offset sent is never positive.
                int iOffsetX = (int)Math.Round((e.X / Data.FieldHeader.Scale) * fScale - (ViewCtrl.View_GetDisplaySize().Width / 2));
                int iOffsetY = (int)Math.Round(e.Y / Data.FieldHeader.Scale * fScale - (ViewCtrl.View_GetDisplaySize().Height / 2));

                if (iOffsetX < 0)
                    iOffsetX = 0;
                if (iOffsetY < 0)
                    iOffsetY = 0;

                ViewCtrl.View_UpdateOffset(0 - iOffsetX, 0 - iOffsetY);
                ViewCtrl.View_ScaleField(fScale);
            }

            return bReturn;
        }

        public override bool MouseDown(FieldPoint e)
        {
            bool bReturn = true;

            switch (MouseState)
            {
                case enMouseState.None:
                    MouseState = enMouseState.ZoomIn;
                    pointSelectionStart = new FieldPoint(e.X, e.Y);
                    Selection = new FieldRectangle(e.X, e.Y, 0f, 0f);
                    break;
            }

            return bReturn;
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool bReturn = false;

            float fX, fY, fSizeX, fSizeY;
            switch (MouseState)
            {
                case enMouseState.ZoomIn:
                    // Whichever way the drag goes, the smaller coordinate becomes the origin and
                    // the sizes stay non-negative.
                    if (e.X < pointSelectionStart.X)
                    {
                        fX = e.X;
                        fSizeX = pointSelectionStart.X - e.X;
                    }
                    else
                    {
                        fX = pointSelectionStart.X;
                        fSizeX = e.X - pointSelectionStart.X;
                    }
                    if (e.Y < pointSelectionStart.Y)
                    {
                        fY = e.Y;
                        fSizeY = pointSelectionStart.Y - e.Y;
                    }
                    else
                    {
                        fY = pointSelectionStart.Y;
                        fSizeY = e.Y - pointSelectionStart.Y;
                    }
                    Selection = new FieldRectangle(fX, fY, fSizeX, fSizeY);
                    bReturn = true;
                    break;
            }

            return bReturn;
        }

        public override void OnPaint(RenderObjectsBase oRender)
        {
            oRender.RenderZoom(MouseState, Selection);
        }
    }
}
