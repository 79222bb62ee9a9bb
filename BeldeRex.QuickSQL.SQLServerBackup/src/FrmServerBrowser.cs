using BeldeRex.MLI;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.SQLServerBackup.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.SQLServerBackup
{
    /// <summary>
    /// Browses the disks of the server behind the connection, so the chosen path is one the server
    /// itself can read or write. A folder is read only when its node is opened.
    /// </summary>
    public partial class FrmServerBrowser : Form
    {
        readonly ServerBrowser serverBrowser;
        readonly Languages lng;
        readonly BrowserSelectionType selectionType;

        /// <summary>
        /// Initialize the server browser
        /// </summary>
        /// <param name="connection">Connection object</param>
        /// <param name="lng">Language object</param>
        /// <param name="selectionType">Whether a folder or a file is chosen</param>
        public FrmServerBrowser(DatabaseConnectBase connection, Languages lng, BrowserSelectionType selectionType)
        {
            InitializeComponent();
            this.lng = lng;
            this.selectionType = selectionType;
            serverBrowser = new ServerBrowser(connection);
            lng.AddNewFileMethod(NewLanguageFile, true);
        }

        /// <summary>
        /// The chosen folder for FolderSelect, otherwise the chosen file; set when OK closes the
        /// dialog.
        /// </summary>
        public string SelectedPath { get; private set; }

        void NewLanguageFile()
        {
            Text = lng["browse"];
            btnOK.Text = lng["ok"];
            btnCancel.Text = lng["cancel"];
        }

        /// <summary>
        /// Folders and drives get an empty child so they show an expand sign before they are read.
        /// </summary>
        static TreeNode CreateNode(IXpDirtreeParent item, string text, bool isFile)
        {
            var node = new TreeNode(text) { Tag = item };
            if (!isFile)
            {
                node.Nodes.Add(new TreeNode());
            }
            return node;
        }

        async void FrmServerBrowser_Load(object sender, System.EventArgs e)
        {
            try
            {
                foreach (var drive in await serverBrowser.LoadDrivesAsync())
                {
                    tVServer.Nodes.Add(CreateNode(drive, drive.Path, false));
                }
            }
            catch (DbException ex)
            {
                ShowError(ex);
            }
        }

        async void tVServer_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Only a node still holding its empty child is read, and that child goes first, so a
            // folder is read once.
            if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
            {
                return;
            }
            e.Node.Nodes.Clear();
            try
            {
                foreach (var item in await serverBrowser.LoadDirTreeAsync((IXpDirtreeParent)e.Node.Tag))
                {
                    if (!item.File || selectionType != BrowserSelectionType.FolderSelect)
                    {
                        e.Node.Nodes.Add(CreateNode(item, item.Name, item.File));
                    }
                }
                e.Node.Expand();
            }
            catch (DbException ex)
            {
                e.Node.Nodes.Add(new TreeNode());
                ShowError(ex);
            }
        }

        void btnOK_Click(object sender, System.EventArgs e)
        {
            // A drive or folder answers FolderSelect, a file the other two.
            if (tVServer.SelectedNode?.Tag is IXpDirtreeParent item
                && (item is XpDirtree { File: true }) != (selectionType == BrowserSelectionType.FolderSelect))
            {
                SelectedPath = item.Path;
                DialogResult = DialogResult.OK;
            }
        }

        void ShowError(DbException ex) => MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
