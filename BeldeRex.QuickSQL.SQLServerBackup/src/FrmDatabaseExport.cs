/*
 * Backs up a chosen database to a server folder and restores a database from a backup file by
 * sending T-SQL BACKUP and RESTORE commands through the shared connection. The constructor fills
 * both database lists and sets up the sprite whose Repaint event animates a button while it is
 * disabled. Both operation handlers follow the same pattern: validate, lock the controls, start
 * the sprite, subscribe to QueryException, run the command asynchronously, then undo each step and
 * report success. Picking a backup file reads its header to set backupSet, which the restore
 * command then uses.
 */
using BeldeRex.Events;
using BeldeRex.Imaging;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Shared.Connection;
using System.Data.Common;
using System.Threading.Tasks;
using System.Windows.Forms;
using SIO = System.IO;

namespace BeldeRex.QuickSQL.SQLServerBackup
{
    public partial class FrmDatabaseExport : Form
    {
        readonly DatabaseConnectBase connection;
        readonly Languages lng;
        readonly AnimSprite animSprite;
        /// <summary>
        /// Position of the backup set to restore within the chosen file. It is reset to 1 on each
        /// file pick and is then taken from the last header row, so a header with no rows leaves it
        /// at 1.
        /// </summary>
        int backupSet = 1;

        /// <summary>
        /// NOINIT appends to an existing file instead of overwriting it, so one file can hold
        /// several backup sets; this is why a restore must pick a FILE position. The placeholders
        /// are the bracket-escaped name, the quote-escaped path and the quote-escaped name.
        /// </summary>
        const string BackupQuery = "BACKUP DATABASE [{0}] TO  DISK = N'{1}' WITH NOFORMAT, NOINIT,  NAME = N'{2}-Full Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
        /// <summary>
        /// Returns one row per backup set in the file; the DatabaseName and Position columns are
        /// read in sBOpenFile_Click.
        /// </summary>
        const string RestoreHeaderQuery = "RESTORE HEADERONLY FROM DISK = N'{0}'";
        /// <summary>
        /// USE [master] keeps the session off the target database so it can be restored. REPLACE
        /// overwrites an existing database of that name. FILE is the position of the backup set in
        /// the file.
        /// </summary>
        const string RestoreQuery = "USE [master] RESTORE DATABASE [{0}] FROM  DISK = N'{1}' WITH  FILE = {2},  NOUNLOAD, REPLACE,  STATS = 5";

        /// <summary>
        /// Initialize the database export form
        /// </summary>
        /// <param name="lng">Language object</param>
        /// <param name="connection">Connection object</param>
        public FrmDatabaseExport(Languages lng, DatabaseConnectBase connection)
        {
            InitializeComponent();
            this.lng = lng;
            this.connection = connection;
            // Registers NewLanguageFile, which replaces the %-placeholder texts set by the
            // designer with strings from the language file.
            lng.AddNewFileMethod(NewLanguageFile, true);
            lblActiveServer.Text = connection.DataSource;
            cmbDatabases.Items.AddRange(connection.Databases);

            if (cmbDatabases.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which proposes a file name. With
                // no databases the name stays empty, and a backup attempt then shows the nofile
                // warning.
                cmbDatabases.SelectedIndex = 0;
            }

            cmbDBRestore.Items.AddRange(connection.Databases);
            animSprite = new(Properties.Resources.simpleani, 16)
            {
                Style = SpriteStyle.BackAndForth
            };
            // Repaint updates the button images while an operation runs; see AnimSprite_Repaint.
            animSprite.Repaint += AnimSprite_Repaint;
        }

        
        void NewLanguageFile()
        {
            Text = lng["dbbackup"];
            lblDBBackup.Text = lng["dbbackup"];
            lblSubtitle.Text = lng["subtitle"];
            lblServer.Text = lng["server"];
            tPBackup.Text = lng["backup"];
            tPResote.Text = lng["restore"];
            lblDatabase.Text = lng["db"];
            lblFolder.Text = lng["folder"];
            label1.Text = lng["filename"];
            btnBackup.Text = lng["backup"];
            lblOpen.Text = lng["open"];
            btnRestore.Text = lng["restore"];
            lblDBRestore.Text = lng["db"];
        }
        void sBBrowse_Click(object sender, System.EventArgs e)
        {
            FrmServerBrowser browser = new(connection, lng, BrowserSelectionType.FolderSelect);
            if (browser.ShowDialog(this) == DialogResult.OK)
            {
                txtFolder.Text = browser.SelectedPath;
            }
        }
        void cmbDatabases_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string filename = cmbDatabases.Text;
            // For a database named Sales this gives Sales_, then today's year, month and day
            // joined by underscores, then .bak.
            filename += $"_{System.DateTime.Today:yyyy_MM_dd}.bak";
            txtFilename.Text = filename;
        }
        async void btnBackup_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtFolder.Text))
            {
                MessageBox.Show(this, lng["nofolder"], Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(txtFilename.Text))
            {
                MessageBox.Show(this, lng["nofile"], Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            btnBackup.Enabled = false;
            txtFilename.ReadOnly = true;
            sBBrowse.Enabled = false;
            cmbDatabases.Enabled = false;
            // Disabling the whole tab control also stops a switch to the restore tab while the
            // backup runs.
            tabControl1.Enabled = false;
            animSprite.Start(80);
            connection.QueryException += Connection_QueryException;
            // SQL Server opens this path itself, so it names a location as seen from the server.
            string filePath = string.Join("\\", txtFolder.Text, txtFilename.Text);
            string database = cmbDatabases.Text;
            bool backedUp = false;
            try
            {
                // Inside brackets a ] is escaped by doubling it, and inside N'...' literals a
                // quote is escaped by doubling it; without this a name or path containing those
                // characters would break the statement.
                await connection.CreateCommand(string.Format(BackupQuery, database.Replace("]", "]]"), filePath.Replace("'", "''"), database.Replace("'", "''"))).ExecuteNonQueryAsync();
                backedUp = true;
            }
            catch (DbException ex)
            {
                // The command's own failure is not raised on the connection, so it is shown here.
                Connection_QueryException(connection, new ExceptionEventArgs(ex));
            }
            // Each click subscribes once, so removing the handler here keeps later runs from
            // showing every error message more than once.
            connection.QueryException -= Connection_QueryException;
            tabControl1.Enabled = true;
            btnBackup.Enabled = true;
            txtFilename.ReadOnly = false;
            sBBrowse.Enabled = true;
            cmbDatabases.Enabled = true;
            animSprite.Stop();
            // Reset after Stop returns the sprite to its starting frame for the next run.
            animSprite.Reset();
            if (backedUp)
            {
                MessageBox.Show(this, lng["backupcompl"], Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        void AnimSprite_Repaint(object sender, System.EventArgs e)
        {
            // A disabled button shows the current sprite frame and an enabled one shows the static
            // image. Both buttons are set on every repaint, whichever operation is running.
            btnBackup.Image = btnBackup.Enabled ? Properties.Resources.opslaan : animSprite[animSprite.ActiveImageIndex, animSprite.ActiveFrameIndex];
            btnRestore.Image = btnRestore.Enabled ? Properties.Resources.opslaan : animSprite[animSprite.ActiveImageIndex, animSprite.ActiveFrameIndex];
        }
        /// <summary>
        /// Shows the error with no owner window, using the form's title as the caption.
        /// </summary>
        void Connection_QueryException(object sender, ExceptionEventArgs e) => MessageBox.Show(e.Exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        async void sBOpenFile_Click(object sender, System.EventArgs e)
        {
            FrmServerBrowser browser = new(connection, lng, BrowserSelectionType.FileOpen);
            if(browser.ShowDialog(this) == DialogResult.OK)
            {
                txtBackupFile.Text = browser.SelectedPath;
                // Resetting here makes a header that yields no rows fall back to the first backup
                // set rather than one from a previous file.
                backupSet = 1;
                try
                {
                    // The reader runs on a worker thread so the dialog stays responsive while the
                    // header is read; the path is taken from the browser, not from the text box.
                    using var reader = await Task.Run(()=> connection.ExecuteReader(string.Format(RestoreHeaderQuery, browser.SelectedPath.Replace("'", "''"))));
                    // Backups appended to the file follow each other, so the last set, the newest, is
                    // restored and proposes the target name. The combo stays editable, so the user can
                    // change it.
                    while(reader.HasRows && await reader.ReadAsync())
                    {
                        cmbDBRestore.Text = reader["DatabaseName"].ToString();
                        backupSet = System.Convert.ToInt32(reader["Position"]);
                    }
                    reader.Close();
                }
                catch (DbException ex)
                {
                    // A file that is not a backup fails here; its error is shown as a backup's is.
                    Connection_QueryException(connection, new ExceptionEventArgs(ex));
                }
            }
        }
        async void btnRestore_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtBackupFile.Text))
            {
                MessageBox.Show(this, lng["nobackup"], Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
         
            // The combo is editable, so the target name may be one typed by the user rather than
            // one read from the header.
            if (string.IsNullOrWhiteSpace(cmbDBRestore.Text))
            {
                MessageBox.Show(this, lng["nodatabase"], Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string database = cmbDBRestore.Text;
            string file = txtBackupFile.Text;
            // Only the tab control and the button are locked, which also leaves the backup tab
            // unreachable until the restore finishes.
            tabControl1.Enabled = false;
            btnRestore.Enabled = false;
            animSprite.Start(80);
            connection.QueryException += Connection_QueryException;
            bool restored = false;
            try
            {
                // backupSet comes from the last file pick. txtBackupFile is read-only and is
                // filled only together with that pick, so the file and the position stay in step.
                await connection.CreateCommand(string.Format(RestoreQuery, database.Replace("]", "]]"), file.Replace("'", "''"), backupSet)).ExecuteNonQueryAsync();
                restored = true;
            }
            catch (DbException ex)
            {
                Connection_QueryException(connection, new ExceptionEventArgs(ex));
            }
            btnRestore.Enabled = true;
            tabControl1.Enabled = true;
            animSprite.Stop();
            animSprite.Reset();
            // As in the backup handler, the handler is removed so that repeated restores do not
            // pile up subscriptions.
            connection.QueryException -= Connection_QueryException;
            if (restored)
            {
                MessageBox.Show(this, lng["restorecompl"], Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
