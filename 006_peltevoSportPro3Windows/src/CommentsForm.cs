/*
 * Edits the bound document's field-header comments and category in a dockable pane.
 * DocumentChanged fills the text box from FieldHeader.Comments and binds the category combo to a
 * copy of the category library headed by a blank Category. It sets isLoading while it does so, so
 * binding events are not taken as user edits. Typed text is written back at once and marks the
 * document dirty, and a category choice also calls UpdateView. The Edit menu is attached to the
 * text box in the designer; each time it pops up, cut, copy and paste are enabled from the
 * clipboard and the selection.
 */
using System;
using System.Windows.Forms;
using TD.SandDock;
using TD.SandBar;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    public partial class CommentsForm : UserDockableWindow
    {
        /// <summary>
        /// True while DocumentChanged fills the controls, so the SelectedIndexChanged raised by the
        /// DataSource and SelectedValue assignments does not write back or mark the document dirty.
        /// </summary>
        private bool isLoading;

        private SportDocDrill oDocument;

        /// <summary>
        /// The setter only stores the document; call DocumentChanged afterwards to refresh the
        /// controls, as Load does once.
        /// </summary>
        public SportDocDrill Document
        {
            get { return oDocument; }
            set { oDocument = value; }
        }

        public CommentsForm()
            : base()
        {
            InitializeComponent();
        }

        private void CommentsForm_Load(object sender, EventArgs e)
        {
            isLoading = true;
            DocumentChanged();
        }
        public void DocumentChanged()
        {
            isLoading = true;
            if (oDocument != null)
            {
                // Assigning Text raises TextChanged, but the handler then sees equal text and
                // leaves IsDirty alone.
                textBoxComments.Text = oDocument.Data.FieldHeader.Comments;

                // default to a null category
                CategoryList oList = ((SportDoc)Document).AppInfo.CategoryLib.Copy();
                oList.Insert(0, new Category());

                // These are set before DataSource so each item shows and yields its Name;
                // SelectedValue is therefore a Name string, which is what the category handler
                // stores.
                comboBoxCategory.DisplayMember = "Name";
                comboBoxCategory.ValueMember = "Name";
                comboBoxCategory.DataSource = oList;
                // An empty category leaves the selection on the first item, the blank entry.
                if (Document.Data.FieldHeader.Category != string.Empty)
                {
                    comboBoxCategory.SelectedValue = Document.Data.FieldHeader.Category;
                }
            }
            else
            {
                textBoxComments.Text = "";
            }
            isLoading = false;
        }
        private void textBoxComments_TextChanged(object sender, EventArgs e)
        {
            if (oDocument != null && oDocument.Data.FieldHeader.Comments != textBoxComments.Text)
            {
                oDocument.IsDirty = true;
                oDocument.Data.FieldHeader.Comments = textBoxComments.Text;
            }

        }

        public void InsertAutoComments()
        {
            if (oDocument != null)
            {
                // Inserts at the caret, ahead of any selected text, without replacing it;
                // assigning Text fires TextChanged, which stores the result in the document.
                textBoxComments.Text = textBoxComments.Text.Insert(textBoxComments.SelectionStart, oDocument.Data.GetAutoComments());
            }
        }
        private void menuButtonItemAuto_Activate(object sender, EventArgs e)
        {
            InsertAutoComments();
        }

        private void textBoxComments_Enter(object sender, EventArgs e)
        {
            if (oDocument != null)
            {
                oDocument.SetTabbedViewMenu(false);
            }
        }
        private void textBoxComments_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control))
            {
                textBoxComments.SelectAll();
                e.Handled = true;
            }
        }
        private void menuBarItemEdit_BeforePopup(object sender, MenuPopupEventArgs e)
        {
            // ContainsText, because Mono's GetDataObject gives null for an empty clipboard.
            if (Clipboard.ContainsText())
            {
                menuButtonItemPaste.Enabled = true;
            }
            else
            {
                menuButtonItemPaste.Enabled = false;
            }
            // Cut and Copy need a selection; Paste only needs text on the clipboard.
            if (this.textBoxComments.SelectionLength > 0)
            {
                menuButtonItemCopy.Enabled = true;
                menuButtonItemCut.Enabled = true;
            }
            else
            {
                menuButtonItemCopy.Enabled = false;
                menuButtonItemCut.Enabled = false;
            }
        }
        private void menuButtonItemCopy_Activate(object sender, EventArgs e)
        {
            textBoxComments.Copy();
        }

        private void menuButtonItemCut_Activate(object sender, EventArgs e)
        {
            textBoxComments.Cut();
        }

        private void menuButtonItemPaste_Activate(object sender, EventArgs e)
        {
            textBoxComments.Paste();
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored during DocumentChanged, so only a user's choice reaches the document.
            if (!isLoading)
            {
                Document.Data.FieldHeader.Category = comboBoxCategory.SelectedValue.ToString();
                Document.IsDirty = true;
                Document.UpdateView();

            }
        }
    }
}
