using System;
using System.Linq;
using System.Runtime.InteropServices;
using BeldeRex.Data;
using BeldeRex.Data.Xml;
using BeldeRex.Tools;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;

namespace BeldeRex.Plugins
{
    /// <summary>
    /// Represents <see cref="PluginInfo"/> which is a plugin zip file.
    /// </summary>
    /// <typeparam name="T">The plugin base class the plugin must derive from.</typeparam>
    public sealed class ZipPluginInfo<T> : IPluginInfo where T:PluginBase
    {
        #region Constructors

        private const string PluginInfoXmlFileName = "plugininfo.xml";
        ZipPluginInfo(string fileName)
        {
            File = new FileInfo(fileName);
        }

        Assembly assembly = null;


        /// <summary>
        /// Loads the plugin information from a plugin zip file.
        /// </summary>
        /// <param name="fileName">The path to the plugin zip file.</param>
        /// <returns>A new <see cref="PluginInfo"/> object.</returns>
        /// <exception cref="PluginNotFoundException">Might be thrown if the file does not have the right structure.</exception>
        public static async Task<ZipPluginInfo<T>> LoadAsync(string fileName)
        {
            // Validation order matters: a blank name fails before the file system is touched, and
            // a missing file fails before the extension is checked.
            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentNullException(nameof(fileName));
            if (!System.IO.File.Exists(fileName))
                throw new ArgumentException("File not found", nameof(fileName),new FileNotFoundException("File not found", fileName));
            // The extension check ignores case, so both ".zip" and ".ZIP" are accepted; the
            // archive content is not inspected here.
            if (Path.GetExtension(fileName).ToLower() != ".zip")
                throw new ArgumentException("Specified file is no zip file",nameof(fileName));

            string typeFullName = typeof(T).FullName;

            using (ZipArchive archive = FileHelper.OpenArchiveReadOnly(fileName))
            {
                // Matches the info file only at the archive root and ignores case. SingleOrDefault
                // throws if two entries differ only by case.
                ZipArchiveEntry entry = await Task.Run(() => archive.Entries.SingleOrDefault(e => e.FullName.ToLower() == PluginInfoXmlFileName));
                if (entry != null)
                {
                    using (Stream entryStream = await Task.Run(() => entry.Open()))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(entryStream);
                        var xmlProc = new XmlProcessor(doc);
                        // The schema is loaded before any node query, so the "p" prefix below
                        // resolves against the document's namespace.
                        await xmlProc.LoadSchemaAsync();

                        var nsm = xmlProc.GetXmlNamespaceManager("p");

                        var infoNode = xmlProc.GetSingleNodeFromPath("//p:info", nsm);
                        var menuItemNode = xmlProc.GetSingleNodeFromPath("//p:info/p:menuItem", nsm);

                        var entryNodes = xmlProc.GetNodesCollectionFromPath("//p:entries/p:entry", nsm);


                        // Requesting PluginBase itself skips the base class check, so any plugin
                        // package is accepted for it.
                        if(typeFullName != typeof(PluginBase).FullName)
                        {
                            // The check compares the exact full type name. A missing baseClass
                            // element yields null and fails for any derived T.
                            if(infoNode["baseClass"]?.InnerText != typeFullName)
                            {
                                throw new PluginNotFoundException($"Could not find the requested baseclass {typeFullName}. Found: {infoNode["baseClass"]?.InnerText}.", fileName);
                            }
                        }

                        // An absent element leaves its property null. A malformed version or
                        // requiresUnpack value throws from Version or bool.Parse and aborts the
                        // load.
                        var pluginInfo = new ZipPluginInfo<T>(fileName)
                        {
                            Title = infoNode["title"]?.InnerText,
                            Company = infoNode["company"]?.InnerText,
                            Copyright = infoNode["copyright"]?.InnerText,
                            Version = infoNode["version"] != null ? new Version(infoNode["version"].InnerText) : null,
                            AssemblyDllFileName = infoNode["assemblyDll"]?.InnerText,
                            RequiresUnpack = infoNode["requiresUnpack"] != null && bool.Parse(infoNode["requiresUnpack"].InnerText),
                            SupportedPluginInterfaces = infoNode.ChildNodes.OfType<XmlNode>().Where(n => n.Name == "interface").Select(n => n.InnerText).ToArray(),
                            Entries = entryNodes.Select(n => new XmlEntry
                            {
                                Name = n.InnerText,
                                EntryType = Tools.TypeConverters.EnumTypeConverter<EntryType>.FromString(n.Attributes["type"].Value)
                            }).ToArray()

                        };

                        if (menuItemNode != null)
                        {
                            var menuItemText = menuItemNode["text"]?.InnerText;
                            var menuItemImage = menuItemNode["image"]?.InnerText;

                            // The image is decoded only on Windows. On other platforms
                            // MenuItemImage stays null even when the package has an image.
                            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && !string.IsNullOrWhiteSpace(menuItemImage))
                            {
                                pluginInfo.MenuItemImage = Convert.FromBase64String(menuItemImage);
                            }

                            // The text is set even when it is null, so HasMenuItem decides whether
                            // a menu item exists.
                            pluginInfo.MenuItemText = menuItemText;
                        }

                        entryStream.Close();

                        return pluginInfo;
                    }

                }
            }

            // Reached only when no root-level plugininfo.xml entry exists; every other path either
            // returns or throws earlier.
            throw new PluginNotFoundException("Could not find plugininfo.xml.", fileName);

        }

        /// <summary>
        /// Returns if the plugin supports a nterface
        /// </summary>
        /// <param name="type">The interface type.</param>
        public bool SupportsInterface(Type type)
        {
            // The comparison uses full type names only, so it matches what the package declares
            // and does not rely on loaded types.
            return SupportedPluginInterfaces.Contains(type.FullName);
        }

        /// <summary>
        /// Returns if the plugin supports a nterface
        /// </summary>
        public bool SupportsInterface<Tcheck>()
        {
            return SupportsInterface(typeof(Tcheck));
        }
        /// <summary>
        /// Returns if the plugin supports a nterface
        /// </summary>
        public bool SupportsInterfaces(params Type[] types)
        {
            // Returns true if any one of the types is supported, not all of them. An empty array
            // returns false.
            return SupportedPluginInterfaces.Intersect(types.Select(type => type.FullName)).Any();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The plugin's name
        /// </summary>
        public string Title { get; private set; }
        /// <summary>
        /// The plugin provider's name
        /// </summary>
        public string Company { get; private set; }
        /// <summary>
        /// The plugin's copyright
        /// </summary>
        public string Copyright { get; private set; }
        /// <summary>
        /// The plugin's version
        /// </summary>
        public Version Version { get; private set; }
        /// <summary>
        /// Does the plugin require unpacking?
        /// </summary>
        public bool RequiresUnpack { get; private set; }
        /// <summary>
        /// If the plugin is a .NET dll the filename of the main plugin dll
        /// </summary>
        public string AssemblyDllFileName { get; private set; }
        /// <summary>
        /// The plugin's menu item name
        /// </summary>
        public string MenuItemText { get; private set; }
        /// <summary>
        /// The plugin's menu item image
        /// </summary>
        public byte[] MenuItemImage { get; private set; }
        /// <summary>
        /// Plugin interfaces supported by the plugin.
        /// </summary>
        public string[] SupportedPluginInterfaces { get; private set; }
        /// <summary>
        /// A list of additional files defined in the plugin zip file.
        /// </summary>
        public XmlEntry[] Entries { get; private set; }

        public FileInfo File { get; private set; }

        public Type PluginType { get; internal set; }

        public T Plugin { get; internal set; }

        #endregion

        #region Methods

        public Assembly PluginAssembly
        {
            get
            {

                // The assembly is cached on first access. Later changes to PluginType do not
                // change the returned value.
                if (assembly != null)
                    return assembly;

                // Both PluginType and Plugin must be set; until then the result is null and
                // nothing is cached.
                if (IsLoaded)
                    return assembly = PluginType.Assembly;
                return null;
            }
        }

        /// <summary>
        /// Set only after PluginType and Plugin are assigned through their internal setters.
        /// </summary>
        public bool IsLoaded => PluginType != null && Plugin != null;

        public bool HasMenuItem => !string.IsNullOrWhiteSpace(MenuItemText);


        #endregion
    }
}
