/*
 * Lets the user build a tag list: a flow panel shows one TagItem chip per string in Tags, followed
 * by a text box whose autocomplete comes from AllTags. Pressing Enter appends the typed text as a
 * new chip and list entry, and a chip's remove event deletes the list entry at the chip's panel
 * index. Both paths rely on the chips sitting in list order with the text box last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
    // This is a tag picker control, to allow you to type in new tags, but auto-complete to use
    // existing tags
    // The label becomes a nicely formatted tag that can be deleted
    public partial class TagsControl : UserControl
    {
        /// <summary>
        /// Holds the caller's list by reference, so adding and removing tags changes that same
        /// list.
        /// </summary>
        private List<string> listTags;
        public List<string> Tags
        {
            get { return listTags; }
            // Assigning rebuilds the chips at once; assigning null leaves the panel as it was.
            set { listTags = value; UpdateTags(); }
        }

        private List<string> listAllTags;
        public List<string> AllTags
        {
            get { return listAllTags; }
            set { listAllTags = value; UpdateAutoComplete(); }
        }

        public event EventHandler OnTagAdded;
        public event EventHandler OnTagRemoved;        

        public TagsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the control first loads and starts an empty list if none was assigned
        /// to Tags before then.
        /// </summary>
        private void TagsControl_Load(object sender, EventArgs e)
        {
            if (listTags == null)
                listTags = new List<string>();
            UpdateTags();
        }

        /// <summary>
        /// Clears the panel, text box included, adds one chip per string in list order, duplicates
        /// too, then re-adds the text box so it stays last.
        /// </summary>
        public void UpdateTags()
        {
            if(listTags != null)
            {
                flowLayoutPanel1.Controls.Clear();

                TagItem oItem;

                foreach(string item in listTags)
                {
                    oItem = new TagItem(item);
                    oItem.OnTagRemoved += new EventHandler(oItem_OnTagRemoved);
                    flowLayoutPanel1.Controls.Add(oItem);
                }

                flowLayoutPanel1.Controls.Add(textBoxNewTag);
            }
        }

        public void UpdateAutoComplete()
        {
            if(listAllTags != null && textBoxNewTag != null)
            {
                // A fresh collection on each call, so suggestions are replaced rather than
                // appended.
                textBoxNewTag.AutoCompleteCustomSource = new AutoCompleteStringCollection();

                foreach(string item in listAllTags)
                {
                    textBoxNewTag.AutoCompleteCustomSource.Add(item);
                }
            }
        }

        /// <summary>
        /// Ignored while Tags is null. The text is added unchecked, so an empty box or an existing
        /// tag still makes a new chip and entry.
        /// </summary>
        private void textBoxNewTag_KeyUp(object sender, KeyEventArgs e)
        {
            if (Tags != null)
            {
                if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    flowLayoutPanel1.SuspendLayout();

                    // Remove the text box
                    flowLayoutPanel1.Controls.Remove(textBoxNewTag);

                    TagItem oItem = new TagItem(textBoxNewTag.Text);
                    oItem.OnTagRemoved += new EventHandler(oItem_OnTagRemoved);

                    Tags.Add(textBoxNewTag.Text);

                    flowLayoutPanel1.Controls.Add(oItem);                 
                    flowLayoutPanel1.Controls.Add(textBoxNewTag);

                    flowLayoutPanel1.ResumeLayout(true);

                    textBoxNewTag.Text = "";
                    textBoxNewTag.Focus();

                    if(OnTagAdded != null)
                    {
                        // The sender is the new TagItem, not this control.
                        OnTagAdded(oItem, new EventArgs());
                    }

                    e.Handled = true;
                }
            }
        }

        private void oItem_OnTagRemoved(object sender, EventArgs e)
        {
            // Tag items sit in the panel in the same order as the Tags list.
            int index = flowLayoutPanel1.Controls.IndexOf((Control)sender);
            // Removal is by position, not value: with tags a, b, a, clicking the third chip gives
            // index 2 and removes the second a. If the chip is not found, the index is -1 and the
            // list is left alone.
            if (listTags != null && index >= 0 && index < listTags.Count)
                listTags.RemoveAt(index);

            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.Controls.Remove((Control)sender);
            flowLayoutPanel1.ResumeLayout(true);

            if(OnTagRemoved != null)
            {
                OnTagRemoved(sender, new EventArgs());
            }
        }
    }
}
