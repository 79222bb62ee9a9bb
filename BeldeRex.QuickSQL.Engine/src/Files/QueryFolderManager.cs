/*
 * Keeps a current list of the *.sql files in one folder and creates the folder if it is missing.
 * The constructor starts a FileSystemWatcher and scans once. After that, every create, delete,
 * change or rename rescans the whole folder, replaces Files with a new bag and raises
 * FolderChanged. The watcher raises its events on pool threads, so FolderChanged handlers run
 * there too.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;

namespace BeldeRex.QuickSQL.Engine.Files
{
    public class QueryFolderManager : IDisposable
    {
        private string _path;
        private readonly FileSystemWatcher folderWatcher;

        public QueryFolderManager(string path)
        {
            // This runs before the watcher exists, so the setter only stores the value here.
            Path = path;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            folderWatcher = new FileSystemWatcher(path, "*.sql")
            {
                EnableRaisingEvents = true,
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime
            };
            folderWatcher.Changed += FolderWatcher_Changed;
            folderWatcher.Deleted += FolderWatcher_Deleted;
            folderWatcher.Created += FolderWatcher_Created;
            folderWatcher.Renamed += FolderWatcher_Renamed;

            // No handler can be attached yet, so this first FolderChanged reaches nobody.
            ReadFolder();
        }

        /// <summary> Get or Set the folder </summary>
        public string Path
        {
            get => _path;
            set
            {
                _path = value;
                // Setting Path later only repoints the watcher, and Files keeps the old listing
                // until the next watcher event.
                if (folderWatcher != null)
                {
                    folderWatcher.Path = Path;
                }
            }
        }

        public ConcurrentBag<FileInfo> Files { get; private set; }

        /// <summary>
        /// Compares FileInfo.Name, the name with its extension but without its folder, by exact
        /// case-sensitive equality.
        /// </summary>
        public bool DoesFileExist(string fileName) => Files.Any(file => file.Name == fileName);

        public event EventHandler<EventArgs> FolderChanged;

        private void ReadFolder()
        {
            try
            {
                // The scan uses the watcher's own Path and Filter, so the listing matches what is
                // watched. An exception keeps the previous Files and skips FolderChanged.
                Files = new ConcurrentBag<FileInfo>(new DirectoryInfo(folderWatcher.Path).GetFiles(folderWatcher.Filter));
                FolderChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception) { }
        }

        private void FolderWatcher_Created(object sender, FileSystemEventArgs e) => ReadFolder();

        private void FolderWatcher_Deleted(object sender, FileSystemEventArgs e) => ReadFolder();

        private void FolderWatcher_Changed(object sender, FileSystemEventArgs e) => ReadFolder();

        private void FolderWatcher_Renamed(object sender, RenamedEventArgs e) => ReadFolder();

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    folderWatcher.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose() => Dispose(true);

        #endregion IDisposable Support
    }
}
