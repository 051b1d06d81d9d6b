/*
 * Zooms the field out by one step at each mouse release and keeps the released spot near the
 * middle of the display where the offset allows it. Presses and moves change nothing, and
 * MouseMove reports false.
 */
using System;

namespace peltevo.SportPro3.Data
{
    public class FieldLogicZoomOut : FieldLogicBase
    {
        public FieldLogicZoomOut(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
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
            // GetZoomByList is called with false here, where the zoom-in click passes true.
            fScale = GetZoomByList(Data.FieldHeader.Scale, false);

            // The click is converted to unscaled units, placed at the new scale and moved back by
            // half the display size so it lands near the centre.
            int iOffsetX = (int)Math.Round((e.X / Data.FieldHeader.Scale) * fScale - (ViewCtrl.View_GetDisplaySize().Width / 2));
            int iOffsetY = (int)Math.Round(e.Y / Data.FieldHeader.Scale * fScale - (ViewCtrl.View_GetDisplaySize().Height / 2));

            // Clamping to 0 keeps the offset sent to the view from being positive.
            if (iOffsetX < 0)
                iOffsetX = 0;
            if (iOffsetY < 0)
                iOffsetY = 0;

            ViewCtrl.View_UpdateOffset(0 - iOffsetX, 0 - iOffsetY);
            ViewCtrl.View_ScaleField(fScale);

            return bReturn;
        }

        public override bool MouseDown(FieldPoint e)
        {
            bool bReturn = true;

            switch (MouseState)
            {
            }

            return bReturn;
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool bReturn = false;

            switch (MouseState)
            {
            }

            return bReturn;
        }
    }
}
