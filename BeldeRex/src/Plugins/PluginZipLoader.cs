/*
 * Finds plugin zip archives, reads their descriptions, and turns a chosen one into a live plugin
 * instance. GetPluginDetailsAsync builds a ZipPluginInfo for every zip in the top level of the
 * given paths. LoadPluginAsync then loads the plugin assembly, either from an extracted copy or
 * straight from the archive bytes, and creates the entry class named by its PluginAttribute.
 * Errors are not thrown to the caller; both methods collect them in the shared LoadExceptions,
 * keyed by file path.
 */
using BeldeRex.Attributes;
using BeldeRex.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace BeldeRex.Plugins
{
    public abstract class PluginZipLoader<TBase> where TBase : PluginBase
    {
        public PluginZipLoader(DirectoryInfo extractDirectory)
        {
            this.ExtractDirectory = extractDirectory;

            this.LoadExceptions = new Dictionary<string, Exception>();
        }

        public DirectoryInfo ExtractDirectory { get; private set; }

        /// <summary>
        /// Only the first exception for a path is kept; later failures for that path reach the
        /// empty catch and are dropped.
        /// </summary>
        public Dictionary<string, Exception> LoadExceptions { get; private set; }

        public async Task<IEnumerable<ZipPluginInfo<TBase>>> GetPluginDetailsAsync(params string[] paths)
        {
            IEnumerable<string> zipFiles = await FileHelper.GetFileNamesAsync(paths, SearchOption.TopDirectoryOnly, "*.zip");

            List<ZipPluginInfo<TBase>> retList = new List<ZipPluginInfo<TBase>>();

            foreach (string zipfile in zipFiles)
            {
                try
                {
                    // A zip whose description fails to load is left out of the returned list, so
                    // the list can be shorter than the number of files found.
                    retList.Add(await ZipPluginInfo<TBase>.LoadAsync(zipfile));
                }
                catch (Exception ex) when (!LoadExceptions.ContainsKey(zipfile))
                {
                    LoadExceptions.Add(zipfile, ex);
                }
                catch (Exception)
                {
                }
            }

            return retList;
        }

        public string PluginExtractFolder(ZipPluginInfo<TBase> zipPluginInfo)
        {
            // With ExtractDirectory C:\plugins and archive Foo.zip this gives C:\plugins\Foo, so
            // two archives with the same base name share one folder.
            return Path.Combine(this.ExtractDirectory.FullName, Path.GetFileNameWithoutExtension(zipPluginInfo.File.Name));
        }

        public async Task LoadPluginAsync(ZipPluginInfo<TBase> zipPlugin)
        {
            Assembly assembly = null;

            string extractFolder = PluginExtractFolder(zipPlugin);

            // The folder is computed before this check, but nothing is touched for a plugin that
            // is already loaded.
            if (zipPlugin.IsLoaded)
            {
                return;
            }

            try
            {
                if (zipPlugin.RequiresUnpack)
                {
                    // Extraction runs first so the DLL and any files beside it exist on disk.
                    // LoadFrom then loads the DLL from that folder, with zip separators turned
                    // into backslashes.
                    await ExtractToDirectoryAsync(zipPlugin, extractFolder);

                    FileInfo fileInfo = new FileInfo(Path.Combine(extractFolder, zipPlugin.AssemblyDllFileName.Replace("/", "\\")));

                    assembly = Assembly.LoadFrom(fileInfo.FullName);
                }
                else
                {
                    using (ZipArchive zipArchive = FileHelper.OpenArchiveReadOnly(zipPlugin.File))
                    {
                        // Without unpacking, only the DLL entry is read into memory and loaded
                        // from its bytes, so no file is created on disk.
                        ZipArchiveEntry assemblyDllEntry = zipArchive.GetEntry(zipPlugin.AssemblyDllFileName);

                        using (Stream entryStream = assemblyDllEntry.Open())
                        {
                            using (MemoryStream assemblyStream = new MemoryStream())
                            {
                                await entryStream.CopyToAsync(assemblyStream);

                                assembly = Assembly.Load(assemblyStream.ToArray());
                            }
                        }
                    }
                }

                if (assembly != null)
                {
                    PluginAttribute pluginAttribute = assembly.GetCustomAttributes<PluginAttribute>().FirstOrDefault();

                    if (pluginAttribute != null)
                    {
                        // Passing true makes a missing entry class throw, which ends up in
                        // LoadExceptions. CreateInstance needs a public parameterless constructor,
                        // and the cast fails if the type does not derive from TBase.
                        Type pluginType = assembly.GetType(pluginAttribute.EntryClass, true);

                        zipPlugin.PluginType = pluginType;
                        zipPlugin.Plugin = (TBase)Activator.CreateInstance(zipPlugin.PluginType);
                        return;
                    }
                }

                // Reached when no assembly was loaded or the assembly carries no PluginAttribute;
                // the catch below records this instead of passing it on.
                throw new PluginNotFoundException("Could not find a supported plugin", zipPlugin.File.FullName);

            }
            catch (Exception ex) when (!LoadExceptions.ContainsKey(zipPlugin.File.FullName))
            {
                LoadExceptions.Add(zipPlugin.File.FullName, ex);
            }
            catch (Exception)
            {
            }
        }

        private static async Task ExtractToDirectoryAsync(ZipPluginInfo<TBase> zipPlugin, string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            using ZipArchive archive = FileHelper.OpenArchiveReadOnly(zipPlugin.File);

            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                // Entries of length zero count as folders, so an empty file stored in the archive
                // is also treated as a folder.
                bool isFolder = entry.Length == 0;
                string newFileName = entry.FullName.Replace("/", "\\");

                // Only entries listed in zipPlugin.Entries with the matching kind are written.
                // Folder entry names end with a separator, so "lib/" becomes "lib\" and matches a
                // listed folder named "lib".
                if ((zipPlugin.Entries.Any(x => x.EntryType == EntryType.Folder && x.Name + "\\" == newFileName) && isFolder) ||
                    (zipPlugin.Entries.Any(x => x.EntryType == EntryType.File && x.Name == newFileName) && !isFolder))
                {
                    if (isFolder)
                    {
                        // Cutting at the last backslash drops the trailing separator, so "lib\"
                        // becomes path\lib.
                        string folderName = Path.Combine(path, newFileName.Substring(0, newFileName.LastIndexOf(@"\")));

                        // An entry whose resolved path falls outside the extract folder, such as
                        // "..\x", is skipped rather than written.
                        if (!IsWithinFolder(path, folderName))
                        {
                            continue;
                        }

                        await Task.Run(() =>
                        {
                            if (!Directory.Exists(folderName))
                            {
                                Directory.CreateDirectory(folderName);
                            }
                        });
                    }
                    else
                    {
                        string fileName = Path.Combine(path, newFileName);

                        if (!IsWithinFolder(path, fileName))
                        {
                            continue;
                        }

                        try
                        {
                            // Existing files are overwritten. An IOException that
                            // FileHelper.IsFileLocked reports as a lock leaves the old file in
                            // place, and extraction goes on.
                            await Task.Run(() => entry.ExtractToFile(fileName, true));
                        }
                        catch (IOException ex) when (FileHelper.IsFileLocked(ex))
                        { }
                    }
                }
            }
        }

        private static bool IsWithinFolder(string basePath, string candidatePath)
        {
            // Both paths are made absolute and stripped of trailing separators before comparing,
            // so "C:\ext\Foo\" and "C:\ext\Foo" count as the same folder.
            string root = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(candidatePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // Appending the separator keeps a sibling such as C:\ext\FooBar from passing as inside
            // C:\ext\Foo. The comparison is ordinal and therefore case-sensitive.
            return string.Equals(full, root, StringComparison.Ordinal) ||
                full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }
    }
}
