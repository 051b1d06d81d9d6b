using System;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    // This is the tag item control. The idea originally was to be a "bubble",
    // but now I'll just do it with a graphic and keep it simple
    // Once removed from the parent is disappears
    public partial class TagItem : UserControl
    {
        // Attributes
        private string sLabel;
        public string Label
        {
            get { return sLabel; }
            // The null check covers a Label set before InitializeComponent has created label1.
            set { sLabel = value; if(label1 != null) label1.Text = sLabel; }
        }

        // Using events to trigger removing this from the panel
        public event EventHandler OnTagRemoved;

        public TagItem()
        {
            InitializeComponent();
        }

        public TagItem(string _label):this()
        {
            Label = _label;
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if(OnTagRemoved != null)
            {
                OnTagRemoved(this, new EventArgs()); 
            }
        }

        // Changing the remove button image on mouse hover, to make is stand out
        private void buttonRemove_MouseEnter(object sender, EventArgs e)
        {
            buttonRemove.Image = Properties.Resources.tag_del_hover;
            // Resetting the back colour keeps the flat button the same colour as the tag while
            // hovered.
            buttonRemove.BackColor = Color.FromArgb(177, 208, 248);
        }

        private void buttonRemove_MouseLeave(object sender, EventArgs e)
        {
            buttonRemove.Image = Properties.Resources.tag_delete;
        }

        private void label1_SizeChanged(object sender, EventArgs e)
        {
            // The extra 28 pixels hold the label's left offset and the 16 pixel remove button,
            // e.g. a 36 pixel label gives the designed width of 64.
            this.Width = label1.Width + 28;
        }
    }
}
