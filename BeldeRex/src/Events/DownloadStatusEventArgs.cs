using BeldeRex.Data.Http;
using System;

namespace BeldeRex.Events
{
    /// <summary>
    /// Reports the progress of a download: its start, its bytes so far and its end.
    /// </summary>
    public class DownloadStatusEventArgs : EventArgs
    {
        /// <summary>
        /// The download begins; <paramref name="totalSize"/> is -1 or 0 while the length is unknown.
        /// </summary>
        public DownloadStatusEventArgs(long totalSize, IDownloadInfo downloadInfo)
            : this(DownloadStatus.Start, totalSize, 0, downloadInfo) { }

        /// <summary>
        /// The download is busy and has received <paramref name="totalBytes"/>.
        /// </summary>
        public DownloadStatusEventArgs(long totalSize, long totalBytes, IDownloadInfo downloadInfo)
            : this(DownloadStatus.Busy, totalSize, totalBytes, downloadInfo) { }

        /// <summary>
        /// The download has ended, completed or aborted.
        /// </summary>
        public DownloadStatusEventArgs(bool aborted, IDownloadInfo downloadInfo)
            : this(aborted ? DownloadStatus.Aborted : DownloadStatus.Complete, 0, 0, downloadInfo) { }

        private DownloadStatusEventArgs(DownloadStatus status, long totalSize, long totalBytes, IDownloadInfo downloadInfo)
        {
            Status = status;
            TotalSize = totalSize;
            TotalBytes = totalBytes;
            DownloadInfo = downloadInfo;
        }

        public DownloadStatus Status { get; }

        public long TotalSize { get; }

        public long TotalBytes { get; }

        public IDownloadInfo DownloadInfo { get; }
    }
}
