namespace BeldeRex.Events
{
    /// <summary>
    /// Defines the Status of downloading
    /// <see cref="Files.WebFileDownloader"/> class.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// files has not been downloaded yet.
        /// </summary>
        Start,
        /// <summary>
        /// file is being downloaded currently.
        /// </summary>
        Busy,
        /// <summary>
        /// file has been downloaded successfully.
        /// </summary>
        Complete,
        /// <summary>
        /// the process of downloading file has been aborted by the user.
        /// </summary>
        Aborted,
    }
}
