/*
 * Tests HttpManager posting and DownloadManager against a local HttpListener, plus one raw
 * TcpListener to see whether the client closes its connection. The constructor picks a free
 * loopback port and starts the listener. Serve runs a background loop that answers each request
 * through a callback. Dispose closes the listener, which ends that loop, and removes the temp
 * folder.
 */
using System.Net;
using System.Net.Sockets;
using BeldeRex.Data.Http;
using BeldeRex.Events;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class HttpTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    private readonly HttpListener listener = new();
    private readonly Uri root;

    public HttpTests()
    {
        // Port 0 lets the system choose a free port. The probe stops straight away so the
        // HttpListener can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        root = new Uri($"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/");
        probe.Stop();
        // An HttpListener prefix must end in a slash, which the Uri built above already has.
        listener.Prefixes.Add(root.ToString());
        listener.Start();
    }

    public void Dispose()
    {
        // Closing the listener makes IsListening false and ends Serve's loop.
        listener.Close();
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Answers requests with <paramref name="respond"/>'s body; a null body answers 404.
    /// </summary>
    private void Serve(Func<HttpListenerRequest, byte[]> respond) => Task.Run(async () =>
    {
        while (listener.IsListening)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            // A null body becomes an empty array. Because the status depends on length, an empty
            // array also answers 404.
            byte[] body = respond(context.Request) ?? [];
            context.Response.StatusCode = body.Length == 0 ? 404 : 200;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    });

    [Fact]
    public async Task PostSendsAFormAndReturnsTheAnswer()
    {
        // Set on the listener's thread before the answer is sent, so it is filled in once the
        // awaited post returns.
        string received = null;
        Serve(request =>
        {
            using var reader = new StreamReader(request.InputStream);
            // Method, content type, whether the user agent starts with the manager's name, and the
            // body are joined into one string, so the asserts below can check its start and end.
            received = $"{request.HttpMethod} {request.ContentType} {request.UserAgent.StartsWith("BeldeRex HttpManager")} {reader.ReadToEnd()}";
            return System.Text.Encoding.ASCII.GetBytes("version=1.2;md5=ab");
        });

        string answer = await new HttpManager().PostStringAsStringAsync(new Uri(root, "connect/lite.php"), "appguid=1&version=1.0");

        Assert.Equal("version=1.2;md5=ab", answer);
        Assert.StartsWith("POST application/x-www-form-urlencoded", received);
        Assert.EndsWith(" True appguid=1&version=1.0", received);
    }

    [Fact]
    public async Task PostLeavesNoConnectionOpen()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        try
        {
            // Answers one request with keep-alive, then waits for the client to close the connection.
            Task<bool> closed = Task.Run(async () =>
            {
                using TcpClient client = await server.AcceptTcpClientAsync();
                // A raw socket instead of HttpListener, so the test can see when the client closes
                // the connection.
                NetworkStream stream = client.GetStream();
                var buffer = new byte[4096];
                string request = "";
                // Reads are appended until the request ends with the body a=1, which comes after
                // the headers.
                while (!request.EndsWith("a=1"))
                    request += System.Text.Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer, 0, buffer.Length));
                // The answer has no Connection: close header, so HTTP/1.1 would let the client
                // keep the connection open.
                byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\nok");
                await stream.WriteAsync(answer, 0, answer.Length);
                Task<int> read = stream.ReadAsync(buffer, 0, buffer.Length);
                // True only if the read finishes within 5 seconds and returns 0 bytes, which means
                // the client closed the connection.
                return await Task.WhenAny(read, Task.Delay(5000)) == read && read.Result == 0;
            });

            string answer = await new HttpManager().PostStringAsStringAsync(new Uri($"http://127.0.0.1:{((IPEndPoint)server.LocalEndpoint).Port}/"), "a=1");

            Assert.Equal("ok", answer);
            Assert.True(await closed);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public async Task DownloadWritesTheFileAndReportsAMissingOne()
    {
        // 3000 bytes cycling through 0 to 255, so a shifted or truncated copy fails the
        // comparison.
        byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
        Serve(request => request.Url.AbsolutePath == "/update.zip" ? data : null);
        // A buffer of one byte forces one read per byte, so Busy statuses are sure to appear.
        var manager = new DownloadManager { BufferSize = 1 };
        var statuses = new List<DownloadStatus>();
        var errors = new List<Exception>();
        manager.DownloadStatus += (s, e) => statuses.Add(e.Status);
        manager.DownloadException += (s, e) => errors.Add(e.Exception);
        int completed = 0;
        string file = Path.Combine(dir, "update.zip");

        await manager.DownloadAsync(new DownloadInfo(new Uri(root, "update.zip"), file, () => completed++));

        Assert.Equal(data, File.ReadAllBytes(file));
        // Begins before the request and again with the length; busy once per full buffer.
        Assert.Equal([DownloadStatus.Start, DownloadStatus.Start, DownloadStatus.Busy], statuses.Take(3));
        Assert.Equal(DownloadStatus.Complete, statuses.Last());
        // The completion callback ran once, and nothing was reported as an error.
        Assert.Equal((1, 0), (completed, errors.Count));

        statuses.Clear();
        // The listener answers 404 for any path other than /update.zip.
        await manager.DownloadAsync(new DownloadInfo(new Uri(root, "missing.zip"), Path.Combine(dir, "missing.zip"), () => completed++));

        Assert.Equal(DownloadStatus.Aborted, statuses.Last());
        // The 404 comes back through DownloadException as an HttpRequestException. Completed stays
        // at 1 because the callback doesn't run for a failed download.
        Assert.IsType<HttpRequestException>(errors.Single());
        Assert.Equal(1, completed);
        // Neither the finished nor the failed download is left in the busy list.
        Assert.Empty(manager.BusyList);
    }
}
