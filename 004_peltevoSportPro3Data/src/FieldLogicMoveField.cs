/*
 * Implements a hand-tool mode that scrolls the view by dragging. MouseDown records the scroll
 * position and the press point, MouseMove sets the scroll bars so the content follows the cursor,
 * and MouseUp ends the drag.
 */
namespace peltevo.SportPro3.Data
{
    public class FieldLogicMoveField : FieldLogicBase
    {
        private FieldPoint pointCurrent;
        private FieldPoint pointSelectionStart;
        private FieldPoint pointScroll;
        private FieldPoint pointDiff;

        public FieldLogicMoveField(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Data = oData;
            Info = oInfo;
            CanPaint = true;
            ViewCtrl = oCtrl;
        }
        
        public override bool MouseUp(FieldPoint e)
        {
            bool returnValue = true;

            if (MouseState == enMouseState.Moving)
            {
                MouseState = enMouseState.None;
                
            }

            return returnValue;
        }

        public override bool MouseDown(FieldPoint e)
        {
            bool returnValue = true;

            if (MouseState == enMouseState.None)
            {
                MouseState = enMouseState.Moving;
                pointScroll = ViewCtrl.View_GetScrollBarValues();
                pointSelectionStart = new FieldPoint(e.X, e.Y);
                // The negated press-time scroll, used to put the press point on the same basis as
                // later cursor positions.
                pointDiff = new FieldPoint(-pointScroll.X, -pointScroll.Y);
            }

            return returnValue;
        }

        public override bool MouseMove(FieldPoint e)
        {
            bool returnValue = false;
            if (MouseState == enMouseState.Moving)
            {
                FieldPoint newScroll = ViewCtrl.View_GetScrollBarValues();
                newScroll = new FieldPoint(-newScroll.X, -newScroll.Y);
                // Trace: scroll is 100 at the press, the press is at x 300, and the cursor is now
                // at 280 with scroll still 100. Then diffX = 280 - 100 - (300 - 100) = -20, so the
                // scroll becomes 100 - (-20) = 120; dragging left scrolls right by the same
                // amount.
                float diffX = e.X + newScroll.X - (pointSelectionStart.X + pointDiff.X);
                float diffY = e.Y + newScroll.Y - (pointSelectionStart.Y + pointDiff.Y);
                diffX = pointScroll.X - diffX;
                diffY = pointScroll.Y - diffY;
                pointCurrent = new FieldPoint(diffX, diffY);
                ViewCtrl.View_UpdateScrollBar((int)diffX, (int)diffY);

                returnValue = true;
            }

            return returnValue;
        }
    }
}
