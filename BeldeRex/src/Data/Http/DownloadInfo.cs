namespace BeldeRex.Data.Http;
/// <summary>
/// Class containing relative info about a download item
/// </summary>
public class DownloadInfo<T> : DownloadInfo
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DownloadInfo"/> class with the specified data item, URI, local path, and optional action to run on complete.
	/// </summary>
	/// <param name="dataItem">The data item associated with the download.</param>
	/// <param name="uri">The URI of the file to download.</param>
	/// <param name="localPath">The local path where the downloaded file will be saved.</param>
	/// <param name="runOnComplete">An optional action to run when the download is complete.</param>
	public DownloadInfo(T dataItem, Uri uri, string localPath, Action runOnComplete = null) : base(uri, localPath, runOnComplete)
	{
		// DataItem is carried only for the caller; the download itself never reads it.
		DataItem = dataItem;
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="DownloadInfo"/> class with the specified data item, URL, local path, and optional action to run on complete.
	/// </summary>
	/// <param name="dataItem">The data item associated with the download.</param>
	/// <param name="url">The URL of the file to download.</param>
	/// <param name="localPath">The local path where the downloaded file will be saved.</param>
	/// <param name="runOnComplete">An optional action to run when the download is complete.</param>
	public DownloadInfo(T dataItem, string url, string localPath, Action runOnComplete = null) : this(dataItem, new Uri(url), localPath, runOnComplete) { }
	/// <summary>
	/// Gets or sets the data item associated with the download.
	/// </summary>
	public T DataItem { get; set; }
}
/// <summary>
/// Represents information about a download.
/// </summary>
public class DownloadInfo : IDownloadInfo
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DownloadInfo"/> class.
	/// </summary>
	/// <param name="uri">The URI of the file to download.</param>
	/// <param name="localPath">The local path where the downloaded file will be saved.</param>
	/// <param name="runOnComplete">A delegate to run on completion of the download.</param>
	public DownloadInfo(Uri uri, string localPath, Action runOnComplete = null)
	{
		// No argument checks here: a null Uri or LocalPath surfaces only when DownloadManager uses
		// them.
		Uri = uri;
		LocalPath = localPath;
		RunOnComplete = runOnComplete;
	}
	/// <summary>
	/// Initializes a new instance of the <see cref="DownloadInfo"/> class.
	/// </summary>
	/// <param name="url">The URL of the file to download.</param>
	/// <param name="localPath">The local path where the downloaded file will be saved.</param>
	/// <param name="runOnComplete">A delegate to run on completion of the download.</param>
	public DownloadInfo(string url, string localPath, Action runOnComplete = null) : this(new Uri(url), localPath, runOnComplete) { }
	/// <summary>
	/// Gets or sets a delegate to run on completion of the download.
	/// </summary>
	public Action RunOnComplete { get; set; }
	/// <summary>
	/// Gets or sets the URI of the file to download.
	/// </summary>
	public Uri Uri { get; set; }
	/// <summary>
	/// Gets or sets the local path where the downloaded file will be saved.
	/// </summary>
	public string LocalPath { get; set; }
	/// <summary>
	/// Completes the download operation, invoking the action specified in <see cref="RunOnComplete"/>.
	/// </summary>
	public void Complete()
	{
		RunOnComplete?.Invoke();
	}
}
