/*
 * Checks an update service for a newer build and fetches it. GetAppUpdateAsync posts the app GUID
 * and version and returns the reply as an AppUpdate, or null when no update is offered.
 * DownloadUpdateAsync saves that update in the temp folder and checks its MD5. Progress and errors
 * from each download are passed on through this class's events, with the DownloadManager as
 * sender.
 */
using BeldeRex.Data.Http;
using BeldeRex.Events;
using BeldeRex.Linq;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace BeldeRex.QuickSQL.Engine.JalnoTra
{
    internal class AppNotFoundException : Exception 
    {
        public AppNotFoundException() { }
    }

    internal class Lite
    {
        private const string DownloadUrl = @"https://updates.example/downloads/";
        private const string ConnectLite = @"https://updates.example/connect/lite.php";
        private const string NoUpdate = "no_update";
        private const string NotFound = "not_found";

        private Guid appGuid;
        private string version;

        internal event EventHandler<DownloadStatusEventArgs> DownloadStatus;

        internal event EventHandler<ExceptionEventArgs> DownloadException;

        public Lite(Guid appGuid, string version)
        {
            this.appGuid = appGuid;
            this.version = version;
        }

        internal async Task<AppUpdate> GetAppUpdateAsync()
        {
            var uri = new Uri(ConnectLite);
            // Both values go into the form body as they are, without URL encoding.
            var body = $"appguid={appGuid}&version={version}";

            var response = await new HttpManager().PostStringAsStringAsync(uri, body);
            
            // The two marker replies are matched exactly before parsing, and any other reply is
            // read as a key=value list.
            if (response == NotFound)
            {
                throw new AppNotFoundException();
            }

            if (response == NoUpdate)
            {
                return null;
            }

            var appUpdate = new AppUpdate();
            // Pairs are split on ';' and then on '='. Unknown keys are skipped, and missing keys
            // leave their defaults. For example, "version=1.2;download=a.zip" yields Version 1.2,
            // Download "a.zip", a null Md5 and a default Update.
            var tValues = response.Split(';');
            foreach (var val in tValues)
            {
                var pName = val.Split('=');
                switch (pName[0])
                {
                    case "version":
                        appUpdate.Version = new Version(pName[1]);
                        break;
                    case "md5":
                        appUpdate.Md5 = pName[1];
                        break;
                    case "update":
                        appUpdate.Update = StaticTools.FromUnixTicks(long.Parse(pName[1]));
                        break;
                    case "download":
                        appUpdate.Download = pName[1];
                        break;
                }
            }
            return appUpdate;
        }

        internal async Task<string> DownloadUpdateAsync(AppUpdate update)
        {
            var downloadManager = new DownloadManager();
            downloadManager.DownloadStatus += DownloadManager_DownloadStatus;
            downloadManager.DownloadException += DownloadManager_DownloadException;

            var url = DownloadUrl + update.Download;
            // Only the last segment of Download names the local file, so "x/a.zip" is saved as
            // a.zip while the URL keeps the full path.
            var file = Path.Combine(Path.GetTempPath(), Path.GetFileName(update.Download));
            await downloadManager.DownloadAsync(url, file);

            // If the reply had no Md5 or no file was written, the path is returned unchecked.
            if (!string.IsNullOrEmpty(update.Md5) && File.Exists(file))
            {
                string hash;
                using (var md5 = MD5.Create())
                using (var stream = File.OpenRead(file))
                {
                    // Produces uppercase hex without dashes, which is compared case-insensitively
                    // with the trimmed expected value.
                    hash = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
                }

                if (!string.Equals(hash, update.Md5.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    // A mismatching file is deleted before the throw, so no path to it is
                    // returned.
                    File.Delete(file);
                    throw new InvalidDataException("The downloaded update does not match its checksum.");
                }
            }
            return file;
        }

        private void DownloadManager_DownloadException(object sender, ExceptionEventArgs e) => DownloadException?.Invoke(sender, e);

        private void DownloadManager_DownloadStatus(object sender, DownloadStatusEventArgs e) => DownloadStatus?.Invoke(sender, e);
    }
}
