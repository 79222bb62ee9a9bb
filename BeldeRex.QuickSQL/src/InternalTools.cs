/*
 * Extension helpers that build the SQL editor's right-click menus, keep their item texts in step
 * with the active language, fill a server-type combo box from connection plugins, and list the
 * icons found in a file. Each menu builder creates items through AddMenuItem and refreshes their
 * state in the Opening event. It then hands item-to-key pairs to AddNewFile for translated texts
 * and finally attaches the menu to the control. Icon loading falls back to the registry's icon
 * entry for the target file's extension when the given icon file holds no icons.
 */
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.Windows.Imaging;
using BeldeRex.Windows.Settings;

namespace BeldeRex.QuickSQL
{
    internal static class InternalTools
    {
        /// <summary>
        /// Builds the full edit menu for an ISqlTextBox; showReadOnly decides whether the item that
        /// toggles read-only mode is shown.
        /// </summary>
        internal static void SetContextMenu(this ISqlTextBox sqlTextBox, Languages lng, bool showReadOnly)
        {
            ContextMenuStrip contextMenu = new();

            ToolStripMenuItem undo = contextMenu.AddMenuItem(Properties.Resources.OM, (s, e) =>
            {
                if (sqlTextBox.CanUndo)
                {
                    sqlTextBox.Undo();
                }
            }, Keys.Control | Keys.Z);
            contextMenu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem cut = contextMenu.AddMenuItem(Properties.Resources.knippen, (s, e) => { sqlTextBox.Cut(); }, Keys.Control | Keys.X);
            ToolStripMenuItem copy = contextMenu.AddMenuItem(Properties.Resources.kopieren, (s, e) => { sqlTextBox.Copy(); }, Keys.Control | Keys.C);
            ToolStripMenuItem paste = contextMenu.AddMenuItem(Properties.Resources.Plakken, (s, e) => { sqlTextBox.Paste(); }, Keys.Control | Keys.V);
            contextMenu.Items.Add(new ToolStripSeparator());
            // Passing text: null by name selects the string overload; this item gets its text only
            // from the language callback registered below.
            ToolStripMenuItem selall = contextMenu.AddMenuItem(text: null, shortcutKeys: Keys.Control | Keys.A, onClick: (s, e) => { sqlTextBox.SelectAll(); });
            // Flips ReadOnly; the Opening handler then shows the editable state as the check mark.
            ToolStripMenuItem edit = contextMenu.AddMenuItem(Properties.Resources.edit, (s, e) => { sqlTextBox.ReadOnly = !sqlTextBox.ReadOnly; }, Keys.Control | Keys.E);

            // States are recomputed on every open, so they match the selection, clipboard and
            // read-only flag at that moment; in read-only mode the editing items are disabled
            // while copy stays available.
            contextMenu.Opening += (s, e) =>
            {
                undo.Enabled = sqlTextBox.CanUndo && !sqlTextBox.ReadOnly;
                cut.Enabled = sqlTextBox.HasTextSelected && !sqlTextBox.ReadOnly;
                copy.Enabled = sqlTextBox.HasTextSelected;
                paste.Enabled = Clipboard.ContainsText() && !sqlTextBox.ReadOnly;
                edit.Visible = showReadOnly;
                edit.Checked = !sqlTextBox.ReadOnly;
                selall.Enabled = sqlTextBox.HasText;
            };

            // Each key is looked up in the language data, and its translation replaces the
            // resource text whenever the registered callback runs.
            lng.AddNewFile(new()
            {
                { undo, "undo" },
                { cut, "cut" },
                { copy, "copy" },
                { paste, "paste" },
                { selall, "selall" },
                { edit, "edit" },
            });

            sqlTextBox.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Builds the same menu as the ISqlTextBox overload, here for a UCSqlDocument; the two
        /// bodies are identical.
        /// </summary>
        internal static void SetContextMenu(this UCSqlDocument sqlTextBox, Languages lng, bool showReadOnly)
        {
            ContextMenuStrip contextMenu = new();

            ToolStripMenuItem undo = contextMenu.AddMenuItem(Properties.Resources.OM, (s, e) =>
            {
                if (sqlTextBox.CanUndo)
                {
                    sqlTextBox.Undo();
                }
            }, Keys.Control | Keys.Z);
            contextMenu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem cut = contextMenu.AddMenuItem(Properties.Resources.knippen, (s, e) => { sqlTextBox.Cut(); }, Keys.Control | Keys.X);
            ToolStripMenuItem copy = contextMenu.AddMenuItem(Properties.Resources.kopieren, (s, e) => { sqlTextBox.Copy(); }, Keys.Control | Keys.C);
            ToolStripMenuItem paste = contextMenu.AddMenuItem(Properties.Resources.Plakken, (s, e) => { sqlTextBox.Paste(); }, Keys.Control | Keys.V);
            contextMenu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem selall = contextMenu.AddMenuItem(text: null, shortcutKeys: Keys.Control | Keys.A, onClick: (s, e) => { sqlTextBox.SelectAll(); });
            ToolStripMenuItem edit = contextMenu.AddMenuItem(Properties.Resources.edit, (s, e) => { sqlTextBox.ReadOnly = !sqlTextBox.ReadOnly; }, Keys.Control | Keys.E);

            contextMenu.Opening += (s, e) =>
            {
                undo.Enabled = sqlTextBox.CanUndo && !sqlTextBox.ReadOnly;
                cut.Enabled = sqlTextBox.HasTextSelected && !sqlTextBox.ReadOnly;
                copy.Enabled = sqlTextBox.HasTextSelected;
                paste.Enabled = Clipboard.ContainsText() && !sqlTextBox.ReadOnly;
                edit.Visible = showReadOnly;
                edit.Checked = !sqlTextBox.ReadOnly;
                selall.Enabled = sqlTextBox.HasText;
            };

            lng.AddNewFile(new()
            {
                { undo, "undo" },
                { cut, "cut" },
                { copy, "copy" },
                { paste, "paste" },
                { selall, "selall" },
                { edit, "edit" },
            });

            sqlTextBox.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Offers only copy and select-all, with no editing items and no read-only toggle.
        /// </summary>
        internal static void SetReadOnlyContextMenu(this ISqlTextBox sqlTextBox, Languages lng)
        {
            ContextMenuStrip contextMenu = new();

            ToolStripMenuItem copy = contextMenu.AddMenuItem(Properties.Resources.kopieren, (s, e) => { sqlTextBox.Copy(); }, Keys.Control | Keys.C);
            contextMenu.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem selall = contextMenu.AddMenuItem(text: null, shortcutKeys: Keys.Control | Keys.A, onClick: (s, e) => { sqlTextBox.SelectAll(); });

            contextMenu.Opening += (s, e) =>
            {
                copy.Enabled = sqlTextBox.HasTextSelected;
                selall.Enabled = sqlTextBox.HasText;
            };

            lng.AddNewFile(new()
            {
                { copy, "copy" },
                { selall, "selall" },
            });

            sqlTextBox.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Registers a callback with Languages that sets each item's Text to the translation of its
        /// key; the dictionary is captured by reference, so the callback reads it as it stands when
        /// it runs.
        /// </summary>
        internal static void AddNewFile(this Languages languages, Dictionary<ToolStripMenuItem, string> menuItems)
        {
            languages.AddNewFileMethod(new Action(() =>
            {
                foreach (var menu in menuItems)
                {
                    menu.Key.Text = languages[menu.Value, false];
                }
            }), true);
        }

        /// <summary>
        /// Image-first overload; the positional null with four arguments resolves to the string
        /// overload below, so the item starts with no text.
        /// </summary>
        internal static ToolStripMenuItem AddMenuItem(this ContextMenuStrip contextMenuStrip, Image? image = null, EventHandler? onClick = null, Keys shortcutKeys = Keys.None)
        {
            return contextMenuStrip.AddMenuItem(null, image, onClick, shortcutKeys);
        }

        internal static ToolStripMenuItem AddMenuItem(this ContextMenuStrip contextMenuStrip, string? text = null, Image? image = null, EventHandler? onClick = null, Keys shortcutKeys = Keys.None)
        {
            ToolStripMenuItem toolStripMenuItem = new(text, image, onClick) { ShortcutKeys = shortcutKeys };
            contextMenuStrip.Items.Add(toolStripMenuItem);
            return toolStripMenuItem;
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await, and the caller cannot
        /// await the load.
        /// </summary>
        internal static async void StartLoadingPluginsAsync(PluginZipLoader pluginZipLoader)
        {
            await pluginZipLoader.GetPluginsAsync();
        }

        /// <summary>
        /// Adds every connection plugin to the combo box, then selects the one whose Name equals
        /// serverName; a blank name or the built-in server name selects the first item.
        /// </summary>
        internal static async void ReadConnectionPluginsAsync(PluginZipLoader pluginLoader, ComboBox cBServerType, string? serverName = null)
        {
            DatabaseConnectPlugin[] plugins = (await pluginLoader.GetConnectPluginAsync()).ToArray();

            cBServerType.Items.AddRange(plugins);
            if (!string.IsNullOrWhiteSpace(serverName) && serverName != "Microsoft SQL Server")
            {
                DatabaseConnectPlugin? pluginToSet = plugins.FirstOrDefault(p => p.Name == serverName);
                // If no plugin has that name, the selection is cleared.
                cBServerType.SelectedIndex = pluginToSet is null ? -1 : cBServerType.Items.IndexOf(pluginToSet);
            }
            else
            {
                // Index 0 needs at least one item in the combo box; with none, setting it throws.
                cBServerType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills lvIcons with the small icons in iconPath and selects the item at select. It
        /// returns false when the file is missing, or when it has no icons and no registry fallback
        /// is found. filePath serves only to find that fallback by extension, and iconPath is
        /// overwritten with the fallback's path.
        /// </summary>
        internal static bool LoadIconListview(BeldeRex.Controls.ListView lvIcons, string filePath, ref string iconPath, int select = 0)
        {
            lvIcons.Items.Clear();
            FileInfo fileInfo = new(iconPath);
            if (fileInfo.Exists)
            {
                // Attached to the list only when icons are found.
                ImageList imageList = new();
                var icons = fileInfo.GetIconsFromFile(IconSize.Small);
                if (!icons.Any())
                {
                    RegistryTools registryTools = new();
                    FileInfo targetFile = new(filePath);
                    string iconDllData = registryTools.GetIconAndPath(registryTools.GetFileHandle(targetFile.Extension));
                    // The registry value is split at the first comma: "lib.dll,4" gives iconPath
                    // "lib.dll" and index 4. A negative index becomes 0, and a non-numeric index
                    // makes int.Parse throw.
                    if (!string.IsNullOrWhiteSpace(iconDllData) && iconDllData.Contains(','))
                    {
                        iconPath = iconDllData[..iconDllData.IndexOf(',')];
                        int iconIndex = int.Parse(iconDllData[(iconDllData.IndexOf(',') + 1)..iconDllData.Length]);
                        // Retries with the fallback path; this call then returns true whatever the
                        // retry returned.
                        LoadIconListview(lvIcons, filePath, ref iconPath, (iconIndex < 0 ? 0 : iconIndex));
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    int i = 0;

                    lvIcons.SmallImageList = imageList;
                    foreach (Icon icon in icons)
                    {
                        // Image keys run "Ico 00001", "Ico 00002" and so on, while each item's
                        // text is the plain counter 1, 2, ...
                        string key = string.Format("Ico {0:00000}", ++i);
                        imageList.Images.Add(key, icon.ToBitmap());
                        lvIcons.Items.Add(i.ToString(), key);
                    }
                    // select must be less than the number of icons loaded, or the indexer throws.
                    lvIcons.Items[select].Selected = true;
                    lvIcons.Items[select].EnsureVisible();
                }
                return true;
            }
            return false;
        }

    }
}
