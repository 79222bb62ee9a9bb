namespace BeldeRex.Data.Http;
/// <summary>
/// Represents information about a download.
/// </summary>
public interface IDownloadInfo
{
    /// <summary>
    /// Gets or sets an action to be executed when the download is completed.
    /// </summary>
    Action RunOnComplete { get; set; }

    /// <summary>
    /// Gets or sets the URI of the file to be downloaded.
    /// </summary>
    Uri Uri { get; set; }

    /// <summary>
    /// Gets or sets the local path where the downloaded file will be saved.
    /// </summary>
    string LocalPath { get; set; }

    /// <summary>
    /// Completes the download operation, invoking the action specified in <see cref="RunOnComplete"/>.
    /// </summary>
    void Complete();
}
