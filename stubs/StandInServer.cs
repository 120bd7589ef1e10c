// The web server both stand-ins (stubs/Router, stubs/Cloud) run on: an HttpListener on http://127.0.0.1:PORT/ that hands each
// request, with its body read as UTF-8 text, to the stand-in's Route, one request at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public abstract class StandInServer : IDisposable
    {
        protected readonly object sync = new object();
        HttpListener listener;
        Thread thread;

        public int Port { get; private set; }

        protected abstract string ContentType { get; }

        // answers one request: the status, and the page in 'answer'
        protected abstract int Route(HttpListenerRequest request, string body, out string answer);

        // a url-encoded form or query: name -> value
        protected static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>();
            foreach (var pair in (text ?? "").Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        protected static string Get(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : null;
        }

        // port 0 picks a free port (read it back from Port)
        protected void Listen(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            thread.Join(2000);
            listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        void Serve()
        {
            var current = listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    int status;
                    string answer;
                    lock (sync)
                    {
                        status = Route(context.Request, body, out answer);
                    }
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = ContentType;
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                    try
                    {
                        context.Response.StatusCode = 500;
                    }
                    catch (Exception) { }
                }
                finally
                {
                    try
                    {
                        context.Response.Close();
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
