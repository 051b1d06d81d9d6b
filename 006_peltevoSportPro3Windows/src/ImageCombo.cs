/*
 * Owner-draws each row in order: background, the item's image scaled to a square as tall as the
 * row when its index lies inside ImageList, the text to the right of it, and the focus rectangle.
 * OnDrawItem is only raised when DrawMode is set to an owner-draw value.
 */
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// A combo box that draws each ImageComboItem with its picture from ImageList before its text.
    /// A marked item is drawn in bold.
    /// </summary>
    public class ImageCombo : ComboBox
    {
        public ImageList ImageList { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when the edit area is drawn with nothing selected, so only the
            // background and focus rectangle are painted.
            if (e.Index >= 0)
            {
                ImageComboItem oItem = Items[e.Index] as ImageComboItem;
                // Items that are not ImageComboItem are still drawn from their ToString, with no
                // image and no bold.
                string sText = Items[e.Index].ToString();
                int iLeft = e.Bounds.Left;
                if (oItem != null && ImageList != null && oItem.ImageIndex >= 0 && oItem.ImageIndex < ImageList.Images.Count)
                {
                    Rectangle r = new Rectangle(iLeft, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height);
                    e.Graphics.DrawImage(ImageList.Images[oItem.ImageIndex], r);
                    // With a left edge of 0 and a row height of 16, the image fills 0 to 16 and
                    // the text starts at 18.
                    iLeft = r.Right + 2;
                }
                Rectangle textRect = new Rectangle(iLeft, e.Bounds.Top, e.Bounds.Right - iLeft, e.Bounds.Height);
                // A new font is made and disposed for each draw, bold only for a marked item.
                using (Font oFont = new Font(e.Font, (oItem != null && oItem.Mark) ? FontStyle.Bold : FontStyle.Regular))
                {
                    TextRenderer.DrawText(e.Graphics, sText, oFont, textRect, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                }
            }
            e.DrawFocusRectangle();
        }
    }
}
