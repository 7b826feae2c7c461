/*
 * Gives tests an HTTP endpoint on the loopback address. The constructor picks a free port, starts
 * an HttpListener on it and runs Serve on a pool thread. Serve answers each request from the
 * path-to-bytes map until Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Jobs.Tests
{
    /// <summary>
    /// Serves the given bytes by path from an HttpListener on 127.0.0.1; any other path is 404.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly IReadOnlyDictionary<string, byte[]> _files;

        public LocalHttpServer(IReadOnlyDictionary<string, byte[]> files)
        {
            _files = files;
            // Binding a TcpListener to port 0 lets the OS choose an unused port, which is read
            // back and then released so the HttpListener can take it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            BaseUri = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}";
            port.Stop();
            // HttpListener prefixes must end with a slash.
            _listener.Prefixes.Add(BaseUri + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public string BaseUri { get; }

        public void Dispose() => _listener.Close();

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener in Dispose makes this await throw, which ends the loop.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                // AbsolutePath leaves out any query string, so keys look like /app.zip.
                if (_files.TryGetValue(context.Request.Url!.AbsolutePath, out var bytes))
                {
                    context.Response.ContentLength64 = bytes.Length;
                    await context.Response.OutputStream.WriteAsync(bytes);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
