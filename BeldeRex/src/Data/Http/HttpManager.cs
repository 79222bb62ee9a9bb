using System.Net;
using System.Text;

namespace BeldeRex.Data.Http;
/// <summary>
/// Manages HTTP requests and responses.
/// </summary>
public class HttpManager
{
    /// <summary>
    /// Gets or sets the User-Agent header value for HTTP requests.
    /// </summary>
    public string UserAgent { get; set; } = "BeldeRex HttpManager (.MSE " + Tools.FrameworkInfo.FrameworkVersionString + ")";

    /// <summary>
    /// Gets or sets the proxy configuration.
    /// </summary>
    public IWebProxy Proxy { get; set; }

    /// <summary>
    /// Gets the list of cookies used in HTTP requests.
    /// </summary>
    public List<Cookie> Cookies { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="HttpManager"/> class.
    /// </summary>
    public HttpManager()
    {
        // Cookies persist across requests and are replaced with whatever the container holds after
        // each one.
        Cookies = [];
    }

    /// <summary>
    /// Adds a cookie to the list of cookies.
    /// </summary>
    /// <param name="name">The name of the cookie.</param>
    /// <param name="value">The value of the cookie.</param>
    /// <param name="expires">The expiration date of the cookie (optional).</param>
    public void AddCookie(string name, string value, DateTime? expires = null)
    {
        // Without an expiry, DateTime.MinValue is used, which Cookie treats as a session cookie.
        Cookies.Add(new Cookie(name, value) { Expires = expires ?? DateTime.MinValue });
    }

    /// <summary>
    /// Replaces the whole list with the cookies the container holds for the scheme and host of uri,
    /// dropping any added earlier.
    /// </summary>
    public void ReadCookies(Uri uri, CookieContainer cookieContainer)
    {
        var cookieUri = new Uri(uri.GetLeftPart(UriPartial.Authority));
        Cookies.Clear();

        foreach (Cookie cookie in cookieContainer.GetCookies(cookieUri).OfType<Cookie>())
        {
            Cookies.Add(cookie);
        }
    }

    /// <summary>
    /// Asynchronously sends a POST request to the specified URI with the specified content and returns the response as a byte array.
    /// </summary>
    /// <param name="uri">The URI to send the POST request to.</param>
    /// <param name="content">The content to send in the POST request.</param>
    /// <param name="encoding">The encoding of the content.</param>
    /// <param name="mediaType">The media type of the content.</param>
    /// <param name="cancellationToken">The cancellation token used to cancel the operation.</param>
    /// <returns>The response content as a byte array.</returns>
    public async Task<byte[]> PostStringAsByteAsync(Uri uri, string content, Encoding encoding = null, string mediaType = "", CancellationToken cancellationToken = default)
    {
        using var response = await GetStringPostResponseAsync(uri, content, encoding, mediaType, cancellationToken);
        return await response.Content.ReadAsByteArrayAsync();
    }

    /// <summary>
    /// Asynchronously sends a POST request to the specified URI with the specified content and returns the response as a string.
    /// </summary>
    /// <param name="uri">The URI to send the POST request to.</param>
    /// <param name="content">The content to send in the POST request.</param>
    /// <param name="encoding">The encoding of the content.</param>
    /// <param name="mediaType">The media type of the content.</param>
    /// <param name="cancellationToken">The cancellation token used to cancel the operation.</param>
    /// <returns>The response content as a string.</returns>
    public async Task<string> PostStringAsStringAsync(Uri uri, string content, Encoding encoding = null, string mediaType = "", CancellationToken cancellationToken = default)
    {
        using var response = await GetStringPostResponseAsync(uri, content, encoding, mediaType, cancellationToken);
        using var ms = await response.Content.ReadAsStreamAsync();
        using var sr = new StreamReader(ms);
        // Checked once after headers arrive; cancellation here yields an empty string rather than
        // an exception.
        if (cancellationToken.IsCancellationRequested)
            return string.Empty;
        return await sr.ReadToEndAsync();
    }

    /// <summary>
    /// Asynchronously sends a POST request to the specified URI with the specified content and returns the response as a FileInfo.
    /// </summary>
    /// <param name="uri">The URI to send the POST request to.</param>
    /// <param name="content">The content to send in the POST request.</param>
    /// <param name="fileName">The name of the file to save the response content to.</param>
    /// <param name="encoding">The encoding of the content.</param>
    /// <param name="mediaType">The media type of the content.</param>
    /// <param name="cancellationToken">The cancellation token used to cancel the operation.</param>
    /// <returns>The response content as a FileInfo.</returns>
    public async Task<FileInfo> PostStringAsFileAsync(Uri uri, string content, string fileName, Encoding encoding = null, string mediaType = "", CancellationToken cancellationToken = default)
    {
        using var response = await GetStringPostResponseAsync(uri, content, encoding, mediaType, cancellationToken);
        var fileInfo = new FileInfo(fileName);
        using var writeStream = fileInfo.Open(FileMode.Create, FileAccess.Write);
        await response.Content.CopyToAsync(writeStream);
        return fileInfo;
    }

    /// <summary>
    /// Asynchronously sends a POST request to the specified URI with the specified content and returns the HTTP response message.
    /// </summary>
    /// <param name="uri">The URI to send the POST request to.</param>
    /// <param name="content">The content to send in the POST request.</param>
    /// <param name="encoding">The encoding of the content.</param>
    /// <param name="mediaType">The media type of the content.</param>
    /// <param name="cancellationToken">The cancellation token used to cancel the operation.</param>
    /// <returns>The HTTP response message.</returns>
    async Task<HttpResponseMessage> GetStringPostResponseAsync(Uri uri, string content, Encoding encoding, string mediaType, CancellationToken cancellationToken = default)
    {
		// Blank media type falls back to form encoding, so callers posting JSON must pass it
		// explicitly.
		if (string.IsNullOrWhiteSpace(mediaType))
			mediaType = "application/x-www-form-urlencoded";

		return await GetResponseMessageAsync(uri, HttpMethod.Post, new StringContent(content, encoding ?? Encoding.Default, mediaType), null, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
    }

    /// <summary>
    /// Asynchronously gets the HTTP response message for the specified request.
    /// </summary>
    /// <param name="uri">The URI to send the request to.</param>
    /// <param name="method">The HTTP method to use for the request.</param>
    /// <param name="content">The content to send in the request (optional).</param>
    /// <param name="cookieContainer">The container for cookies to be used in the request (optional).</param>
    /// <param name="completionOption">The completion option for the request (default is ResponseHeadersRead).</param>
    /// <param name="cancellationToken">The cancellation token used to cancel the operation (optional).</param>
    /// <returns>The HTTP response message.</returns>
    protected internal async Task<HttpResponseMessage> GetResponseMessageAsync(Uri uri, HttpMethod method, HttpContent content = null, CookieContainer cookieContainer = null, HttpCompletionOption completionOption = HttpCompletionOption.ResponseHeadersRead, CancellationToken cancellationToken = default)
    {
        var cookieUri = new Uri(uri.GetLeftPart(UriPartial.Authority));
        if (Cookies.Any())
        {
			// A container is created only when cookies exist, so cookie reading after the call
			// also depends on that.
			cookieContainer ??= new CookieContainer();
            foreach (var cookie in Cookies)
                cookieContainer.Add(cookieUri, cookie);
        }
        // A new handler and client per request, both disposed on return; the response keeps its
        // connection until it is disposed.
        var handler = new HttpClientHandler() { Proxy = Proxy };
        if (cookieContainer != null )
            handler.CookieContainer = cookieContainer;
        using var client = new HttpClient(handler);
        var request = new HttpRequestMessage
        {
            Method = method,
            RequestUri = uri,
            Content = method == HttpMethod.Get ? null : content
		};
        request.Headers.Add("User-Agent", UserAgent);

        var resp = await client.SendAsync(request, completionOption, cancellationToken);
        // Non-success status throws HttpRequestException, so callers never see an error response
        // object; it is disposed first.
        if (!resp.IsSuccessStatusCode)
            resp.Dispose();
        resp.EnsureSuccessStatusCode();
        // Refreshes Cookies from the container, picking up any cookies set by the response.
        if (cookieContainer != null)
            ReadCookies(cookieUri, cookieContainer);
        return resp;
    }
}
