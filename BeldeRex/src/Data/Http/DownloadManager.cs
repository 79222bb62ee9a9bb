using BeldeRex.Events;
using System.Net;

namespace BeldeRex.Data.Http;
/// <summary>
/// Manages file downloads and provides functionality for tracking download status and handling exceptions.
/// </summary>
public sealed class DownloadManager : HttpManager, IDisposable
{
    /// <summary>
    /// Only guards repeated Dispose calls; other members never check it.
    /// </summary>
    bool disposedValue;

    /// <summary>
    /// Occurs when download status changes.
    /// </summary>
    public event EventHandler<DownloadStatusEventArgs> DownloadStatus;

    /// <summary>
    /// Occurs when an exception occurs during download.
    /// </summary>
    public event EventHandler<ExceptionEventArgs> DownloadException;

    /// <summary>
    /// Gets a value indicating whether the download manager is busy.
    /// </summary>
    public bool Busy { get; private set; }

    /// <summary>
    /// Gets a list of active downloads.
    /// </summary>
    public List<IDownloadInfo> BusyList { get; } = [];

    /// <summary>
    /// Gets or sets the buffer size for downloading files.
    /// </summary>
    public int BufferSize { get; set; } = 512;

	/// <summary>
	/// Holds the cancellation token source for aborting downloads.
	/// </summary>
	private CancellationTokenSource cancellationTokenSource = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadManager"/> class.
    /// </summary>
    public DownloadManager() : base()
    {
        // Overrides the HttpManager default agent so servers can tell downloads apart from other
        // requests.
        UserAgent = "BeldeRex Downloader (.MSE " + Tools.FrameworkInfo.FrameworkVersionString + ")";
    }

    /// <summary>
    /// Aborts the current download operation.
    /// </summary>
    public void Abort()
    {
        cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Downloads a file asynchronously from the specified URL and saves it to the local path.
    /// </summary>
    /// <param name="url">The URL of the file to download.</param>
    /// <param name="localPath">The local path where the downloaded file will be saved.</param>
    public async Task DownloadAsync(string url, string localPath)
    {
        await DownloadAsync(new DownloadInfo(url, localPath));
    }

    /// <summary>
    /// Downloads a file asynchronously from the specified URL and saves it to the local path, with the option to run a specified action on completion.
    /// </summary>
    /// <param name="info">Object containing all relative information of the download</param>
    public async Task DownloadAsync(IDownloadInfo info)
    {
        // A cancelled source stays cancelled, so after Abort a fresh one is made; otherwise every
        // later download would stop at once.
        if (cancellationTokenSource.IsCancellationRequested)
            cancellationTokenSource = new();

        var cancellationToken = cancellationTokenSource.Token;

        // Stays true unless the read loop finishes, so any exception or cancellation reports the
        // download as aborted.
        bool abort = true;
        Busy = true;
        BusyList.Add(info);

        // First begin event fires before the request with size 0; a second fires once the length
        // is known.
        PerformDownloadBegin(0, info);

        try
        {
            using var responseMessage = await GetResponseMessageAsync(info.Uri, HttpMethod.Get, null, null, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            var headers = responseMessage.Content.Headers;
            // -1 marks an unknown length when the server sends no Content-Length.
            var totSize = headers.ContentLength ?? -1L;
            using var str = await responseMessage.Content.ReadAsStreamAsync();
            // FileMode.Create truncates an existing file at LocalPath before any data arrives.
            using var fs = new FileStream(info.LocalPath, FileMode.Create);
            // BufferSize is in KiB: the default 512 gives a 524288-byte buffer.
            int bufferSize = 1024 * BufferSize;
            var buffer = new byte[bufferSize];
            var count = buffer.Length;
            long totBytes = 0;
            int bufferPart = 0;

            if (totSize == -1 && str.CanSeek)
				totSize = str.Length;

            PerformDownloadBegin(totSize, info);
            do
            {
                count = await str.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
                totBytes += count;
                bufferPart += count;
                await fs.WriteAsync(buffer, 0, count, cancellationToken);
				// Status fires about once per full buffer of data, not per read; reads can return
				// less than a buffer, so bufferPart accumulates.
				if (bufferPart >= bufferSize)
				{
					PerformDownloadStatus(totSize, totBytes, info);
                    bufferPart = 0;
				}
			} while (count != 0);
            abort = false;
            // Busy stays true while another download is listed.
            Busy = BusyList.Count > 1;
            await fs.FlushAsync(cancellationToken);
        }
        catch (WebException ex)
        {
            PerformDownloadException(ex);
        }
        catch (TaskCanceledException tcex)
        {
			// The partial file is deleted only when cancellation came through a token; a
			// timeout-driven cancel may leave it in place.
			if (tcex.CancellationToken.IsCancellationRequested)
				File.Delete(info.LocalPath);
        }
        catch (Exception ex)
        {
            PerformDownloadException(ex);
        }
        finally
        {
            Busy = BusyList.Count > 1;
            // The complete event always fires, success or not, before the entry leaves BusyList.
            PerformDownloadComplete(abort, info);
            BusyList.Remove(info);
			// RunOnComplete runs only after a full read; failures and aborts skip it.
			if (!abort)
                info.Complete();
        }
    }

    /// <summary>
    /// Performs the behavior of the start of the download.
    /// </summary>
    /// <param name="totalSize">Total size to download.</param>
    /// <param name="downloadInfo">Object containing all relative info of the download.</param>
    void PerformDownloadBegin(long totalSize, IDownloadInfo downloadInfo)
    {
        DownloadStatus?.Invoke(this, new DownloadStatusEventArgs(totalSize, downloadInfo));
    }

    /// <summary>
    /// Performs the behavior of a status update during the download.
    /// </summary>
    /// <param name="totalSize">Total size to download.</param>
    /// <param name="totalBytes">Total downloaded bytes.</param>
    /// <param name="downloadInfo">Object containing all relative info of the download.</param>
    void PerformDownloadStatus(long totalSize, long totalBytes, IDownloadInfo downloadInfo)
    {
        DownloadStatus?.Invoke(this, new DownloadStatusEventArgs(totalSize, totalBytes, downloadInfo));
    }

    /// <summary>
    /// Performs the behavior of the end of a download.
    /// </summary>
    /// <param name="aborted">Indicates whether the download is aborted.</param>
    /// <param name="downloadInfo">Object containing all relative info of the download.</param>
    void PerformDownloadComplete(bool aborted, IDownloadInfo downloadInfo)
    {
        DownloadStatus?.Invoke(this, new DownloadStatusEventArgs(aborted, downloadInfo));
    }

    /// <summary>
    /// Performs the behavior of an exception during the download.
    /// </summary>
    /// <param name="ex">Exception that occurred during the download.</param>
    void PerformDownloadException(Exception ex)
    {
        DownloadException?.Invoke(this, new ExceptionEventArgs(ex));
    }

    /// <summary>
    /// Disposes the resources owned by this instance.
    /// </summary>
    /// <param name="disposing"></param>
    void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                BusyList.Clear();
            }

            disposedValue = true;
        }
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
