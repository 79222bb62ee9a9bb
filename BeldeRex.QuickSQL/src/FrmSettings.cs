/*
 * Fills a settings dialog from a QuickSQLSettings object in the constructor and hands the edited
 * values back through read-only properties that read the controls at the moment they are called. A
 * left-hand button bar switches between four panels that are all docked to fill the form. The
 * plugins panel is rebuilt from the PluginZipLoader each time its button is clicked, and selecting
 * a plugin there shows its recorded load exception. Control texts are set by SetLanguage, which is
 * registered with the Languages object, and a timer keeps redrawing a preview of the date format.
 */
using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Properties;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.Windows.Imaging;

namespace BeldeRex.QuickSQL
{
    /// <summary>
    /// Settings form.
    /// </summary>
    internal sealed partial class FrmSettings : Form
    {
        internal bool UseSystemLanguage => chkUseSysLng.Checked;

        internal string Language => cmbLng.Text;

        internal bool MainWindowTopMost => chkMWAlwaysOnTop.Checked;

        internal bool UseWindowsAuthentication => chkWindowsAuth.Checked;

        internal bool AlwaysAllowQueryEdit => chkResAlwaysAllowEditQuery.Checked;

        internal bool ResultDefaultOnTop => chkResultDefaultOnTop.Checked;

        internal bool ShowSystemDatabase => chkShowSystemDatabases.Checked;

        internal bool ShowNullValueAsNull => chkSnanv.Checked;

        internal string DateFormat => txtDateFormat.Text;

        internal bool EnableHistory => chkEnableHistory.Checked;

        internal bool AllowClosingLastDocument => chkCloseLastDocument.Checked;

        /// <summary>
        /// Checks Login first, then MainWindow, and falls back to StartScreen when neither of those
        /// buttons is checked, including when no button is checked at all.
        /// </summary>
        internal StartUpMode StartUpMode
        {
            get
            {
                if (rdbLoginScreen.Checked)
                {
                    return StartUpMode.Login;
                }
                else if (rdbMainScreen.Checked)
                {
                    return StartUpMode.MainWindow;
                }
                else
                {
                    return StartUpMode.StartScreen;
                }
            }
        }

        public bool TableQueryNewTab => chkTableQueryNewTab.Checked;

        private readonly Languages lng;
        private readonly PluginZipLoader pluginZipLoader;

        internal FrmSettings(Languages lng, QuickSQLSettings settings, PluginZipLoader pluginZipLoader)
        {
            InitializeComponent();
            // Set Small ListView Images For Use With Plugins Tab
            lvPlugins.SmallImageList = new ImageList();
            // Add Icon Images For : Active, Inactive And Error
            ImageListHelper.AddImage(lvPlugins.SmallImageList, "inactiveIcon", Resources.inactive_icon);
            // These keys must match the ImageKey values that LoadPlugins assigns, or list items
            // show no icon.
            ImageListHelper.AddImage(lvPlugins.SmallImageList, "activeIcon", Resources.active_icon);
            ImageListHelper.AddImage(lvPlugins.SmallImageList, "errorIcon", Resources.error_icon);
            // Set Language
            this.lng = lng;
            cmbLng.Items.Clear();
            cmbLng.Items.AddRange(lng.GetLanguages().ToArray());
            // In a DropDownList combo, setting Text selects the matching item, which raises
            // SelectedIndexChanged and loads the flag image for it.
            cmbLng.Text = lng.Current;
            // Set Settings
            chkMWAlwaysOnTop.Checked = settings.MainFormAlwaysOnTop;
            // The checkbox starts unchecked, so CheckedChanged fires only when the stored value is
            // true, which disables the language combo.
            chkUseSysLng.Checked = settings.UseSystemCulture;
            chkWindowsAuth.Checked = settings.AlwaysUseWindowsAuthentication;
            chkResAlwaysAllowEditQuery.Checked = settings.AlwaysAllowQueryEdit;
            chkResultDefaultOnTop.Checked = settings.ResultDefaultOnTop;
            chkShowSystemDatabases.Checked = settings.ShowSystemDatabases;
            txtDateFormat.Text = settings.DateTimeFormat;
            chkSnanv.Checked = settings.ShowNullValueAsNull;
            chkEnableHistory.Checked = settings.EnableHistory;
            chkCloseLastDocument.Checked = settings.AllowClosingLastDocument;
            chkTableQueryNewTab.Checked = settings.OpenTableQueryInNewTab;
            // Add Menubar
            settingsMenuBar.BringToFrontActiveButtonControl = true;
            lng.AddLanguagesObject(sBOk, sBAnnuleren, settingsMenuBar);
            settingsMenuBar.AddButton("%gen", null, Resources.quickSqlMiniIcon, true, pnlGeneral);
            // The plugins handler reloads the list on every click, so it reflects the loader's
            // state at that moment rather than when the form was built.
            settingsMenuBar.AddButton("%pins", (s, e) => LoadPlugins(), Resources.puzzlepiece, false, pnlPlugins);
            settingsMenuBar.AddButton("MS SQL Server", null, null, false, pnlMSSql);
            settingsMenuBar.AddButton("%adv", null, null, false, pnlAdvanced);
            // Each radio button is set from its own comparison. For MainWindow this gives false,
            // true, false. For a value outside the three, all are cleared, and the StartUpMode
            // getter then reports StartScreen.
            rdbLoginScreen.Checked = settings.StartUpMode == StartUpMode.Login;
            rdbMainScreen.Checked = settings.StartUpMode == StartUpMode.MainWindow;
            rdbStartscreen.Checked = settings.StartUpMode == StartUpMode.StartScreen;
            this.pluginZipLoader = pluginZipLoader;
            // Language Extender
            lng.AddLanguagesObject(lExSettings);
            // Hands SetLanguage to the Languages object, which is the only place in this class
            // where most control texts are replaced.
            lng.AddNewFileMethod(SetLanguage, true);
            timerClockPreview.Tick += (s, e) =>
            {
                try
                {
                    // Formats the current time with whatever the user has typed, so the preview
                    // changes on each tick as they edit the format.
                    lblPreview.Text = lng["prew"] + ": " + DateTime.Now.ToString(txtDateFormat.Text);
                }
                catch (FormatException)
                {
                    // A format string that DateTime cannot parse (a lone "%", for example) throws
                    // FormatException, and the preview then shows only the label. Other exception
                    // types are not caught here.
                    lblPreview.Text = lng["prew"] + ": ";
                }
            };
            timerClockPreview.Start();
            // Set Active Panel
            pnlGeneral.BringToFront();
        }

        /// <summary>
        /// Rebuilds the list from scratch. Each item's Tag holds its ZipPluginInfo for the
        /// selection handler, and sub-items follow the column order: company, version, then file
        /// path.
        /// </summary>
        private void LoadPlugins()
        {
            var plugins = pluginZipLoader.GetPlugins();
            lvPlugins.Items.Clear();
            foreach (ZipPluginInfo<QuickSqlPluginBase> pl in plugins)
            {
                var lvi = new ListViewItem(pl.Title) { Tag = pl };
                lvi.SubItems.Add(pl.Company);
                lvi.SubItems.Add(pl.Version.ToString());
                lvi.SubItems.Add(pl.File.FullName);
                // Icon choice: active when the plugin is loaded and reports IsActive; otherwise
                // error if a load exception is recorded under the file's full path, else inactive.
                if (pl.IsLoaded && pl.Plugin.IsActive)
                {
                    lvi.ImageKey = "activeIcon";
                }
                else
                {
                    if (!pluginZipLoader.LoadExceptions.ContainsKey(pl.File.FullName))
                    {
                        lvi.ImageKey = "inactiveIcon";
                    }
                    else
                    {
                        lvi.ImageKey = "errorIcon";
                    }
                }
                lvPlugins.Items.Add(lvi);
            }
            lvPlugins.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        private void SetLanguage()
        {
            chkMWAlwaysOnTop.Text = lng["mwaot"];
            chkWindowsAuth.Text = lng["auwa"];
            chkUseSysLng.Text = lng["usd"];
            lblLng.Text = lng["lng"];
            chkResAlwaysAllowEditQuery.Text = lng["daesq"];
            chkResultDefaultOnTop.Text = lng["rdaot"];
            chkShowSystemDatabases.Text = lng["ssd"];
            // The title gets an ellipsis appended after the translated text.
            Text = lng["set", "%e", ""] + "…";
            cmhNaam.Text = lng["nm"];
            cmhBedrijf.Text = lng["comp"];
            cmhVersie.Text = lng["ver"];
            cmhFileName.Text = lng["fnm"];
            lblDFmt.Text = lng["dfrmt"];
            // Passes "%nl" together with Environment.NewLine as a placeholder and replacement pair
            // for the tooltip text.
            toolTipSettings.SetToolTip(lblInfo, lng["dfrmti", "%nl", Environment.NewLine]);
            chkSnanv.Text = lng["snanv"];
            chkEnableHistory.Text = lng["enbhist"];
            chkCloseLastDocument.Text = lng["aclstq"];
            chkTableQueryNewTab.Text = lng["tqnt"];
            rdbLoginScreen.Text = lng.GetEnumString(StartUpMode.Login);
            rdbMainScreen.Text = lng.GetEnumString(StartUpMode.MainWindow);
            rdbStartscreen.Text = lng.GetEnumString(StartUpMode.StartScreen);
            settingsMenuBar.SetLanguage();
        }

        private void ChkUseSysLng_CheckedChanged(object sender, EventArgs e)
        {
            // Only the combo's enabled state changes. The Language property still returns the
            // combo's text while the checkbox is checked.
            cmbLng.Enabled = !chkUseSysLng.Checked;
        }

        private void CmbLng_SelectedIndexChanged(object sender, EventArgs e)
        {
            pcbFlag.Image = ImageTools.LanguageImageFlag(lng.GetFlagImageBytes(cmbLng.Text));
        }

        private void LvPlugins_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Hiding first keeps the panel hidden when the selection is empty or the chosen plugin
            // has no recorded exception.
            pnlPluginExc.Hide();
            if (lvPlugins.SelectedItems.Count > 0)
            {
                if (lvPlugins.SelectedItems[0].Tag is ZipPluginInfo<QuickSqlPluginBase> pluginInfo)
                {
                    // The lookup uses the same File.FullName key that LoadPlugins used to choose
                    // the error icon.
                    if (pluginZipLoader.LoadExceptions.ContainsKey(pluginInfo.File.FullName))
                    {
                        Exception ex = pluginZipLoader.LoadExceptions[pluginInfo.File.FullName];
                        lblPluginException.Text = ex.Message;
                        // The error bitmap is created only on the first failure shown and reused
                        // after that.
                        pcbErrorIcon.Image ??= SystemIcons.Error.ToBitmap();
                        pnlPluginExc.Show();
                    }
                }
            }
        }
    }
}
