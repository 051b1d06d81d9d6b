namespace System.Windows.Forms
{
    /// <summary>
    /// An entry of an ImageCombo: its text, the index of its picture in the combo's ImageList,
    /// and Mark for the entry that stands for the current value.
    /// </summary>
    public class ImageComboItem
    {
        public string Text { get; set; }

        public int ImageIndex { get; set; }

        public object Tag { get; set; }

        public bool Mark { get; set; }

        public ImageComboItem()
        {
            ImageIndex = -1;
            Text = "";
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
