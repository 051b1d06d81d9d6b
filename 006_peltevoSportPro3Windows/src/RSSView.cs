/*
 * Setting URL clears the list and, if the URL is not empty, starts a BackgroundWorker that
 * downloads and parses the feed away from the UI thread. When the worker finishes, the completed
 * handler fills the list with one row per feed item, or logs the error and shows a single message
 * row. Each row's Tag holds the item's link, which a double click passes to ProcessURL.OpenURL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Lists the items of the RSS feed at URL. The feed is read in the background each time URL
    /// is set; a double click opens an item's link.
    /// </summary>
    public class RSSView : UserControl
    {
        /// <summary>
        /// Backing field for URL; it is only read when a load starts.
        /// </summary>
        private string sURL;
        private ListView listViewNews;
        private ColumnHeader columnHeaderTitle;

        public RSSView()
        {
            InitializeComponent();
        }

        public string URL
        {
            get { return sURL; }
            set
            {
                sURL = value;
                // Every set starts a load, even if the URL is unchanged; a null or empty value
                // just leaves the list empty.
                LoadFeed();
            }
        }

        private void LoadFeed()
        {
            // Clearing first means the old items are gone while the new feed loads.
            listViewNews.Items.Clear();
            if (string.IsNullOrEmpty(sURL))
            {
                return;
            }
            BackgroundWorker oWorker = new BackgroundWorker();
            oWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            oWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // The URL is passed as the worker argument, so DoWork does not read the field from
            // another thread.
            oWorker.RunWorkerAsync(sURL);
        }

        /// <summary>
        /// Reads the title and link of every channel item; a document type declaration is refused.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            XmlReaderSettings oSettings = new XmlReaderSettings();
            // With Prohibit, a document type declaration makes the reader throw, and the completed
            // handler receives that exception as e.Error.
            oSettings.DtdProcessing = DtdProcessing.Prohibit;
            XmlDocument oDoc = new XmlDocument();
            using (XmlReader oReader = XmlReader.Create((string)e.Argument, oSettings))
            {
                oDoc.Load(oReader);
            }
            List<ListViewItem> alItems = new List<ListViewItem>();
            // Only items directly under /rss/channel are read, so a document with another root
            // gives an empty list rather than an error.
            foreach (XmlNode oNode in oDoc.SelectNodes("/rss/channel/item"))
            {
                XmlNode oTitle = oNode.SelectSingleNode("title");
                XmlNode oLink = oNode.SelectSingleNode("link");
                ListViewItem li = new ListViewItem(oTitle == null ? "" : oTitle.InnerText.Trim());
                // An item without a link keeps a null Tag, so the double-click handler ignores it.
                li.Tag = oLink == null ? null : oLink.InnerText.Trim();
                alItems.Add(li);
            }
            e.Result = alItems;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            listViewNews.Items.Clear();
            // e.Error is set by any exception from DoWork, such as a network or XML failure;
            // reading e.Result then would throw, so only this branch runs.
            if (e.Error != null)
            {
                Logging.WriteToLog("RSSView: " + e.Error.Message);
                listViewNews.Items.Add("The news could not be loaded.");
            }
            else
            {
                listViewNews.Items.AddRange(((List<ListViewItem>)e.Result).ToArray());
            }
        }

        private void listViewNews_DoubleClick(object sender, EventArgs e)
        {
            // The message row has a null Tag, so double-clicking it opens nothing.
            if (listViewNews.SelectedItems.Count == 1 && listViewNews.SelectedItems[0].Tag != null)
            {
                ProcessURL.OpenURL(listViewNews.SelectedItems[0].Tag.ToString());
            }
        }

        private void listViewNews_Resize(object sender, EventArgs e)
        {
            // The header is hidden, so the single column is stretched to the full client width.
            columnHeaderTitle.Width = listViewNews.ClientSize.Width;
        }

        private void InitializeComponent()
        {
            this.listViewNews = new System.Windows.Forms.ListView();
            this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewNews
            // 
            this.listViewNews.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewNews.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTitle});
            this.listViewNews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewNews.FullRowSelect = true;
            this.listViewNews.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewNews.MultiSelect = false;
            this.listViewNews.Name = "listViewNews";
            this.listViewNews.TabIndex = 0;
            this.listViewNews.UseCompatibleStateImageBehavior = false;
            this.listViewNews.View = System.Windows.Forms.View.Details;
            this.listViewNews.DoubleClick += new System.EventHandler(this.listViewNews_DoubleClick);
            this.listViewNews.Resize += new System.EventHandler(this.listViewNews_Resize);
            // 
            // RSSView
            // 
            this.Controls.Add(this.listViewNews);
            this.Name = "RSSView";
            this.ResumeLayout(false);
        }
    }
}
