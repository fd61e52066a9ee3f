// Stand-in for the maker's licensing and version-check server. It listens on this machine only
// (default http://127.0.0.1:8731/, the add-in's default LicenseServerUrl; the first argument names
// another prefix) and refuses every request the way the add-in's JaldeNia.Licensing understands:
// activation with ErrorCode=LicenseNotRegistered, deactivation with ErrorCode=NotActivated, trial
// with ErrorCode=IncorrectRequest. It issues no license, activation or trial code. The version check
// ("version") answers with the asking version itself: nothing newer.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseServer
{
    public static class LicenseServerHost
    {
        public const string DefaultPrefix = "http://127.0.0.1:8731/";

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : DefaultPrefix;
            using (Start(prefix))
            {
                Console.WriteLine("License server stand-in refusing every request at " + prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Starts answering at prefix (which must end in '/') on a background thread; dispose the
        /// returned listener to stop.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "LicenseServer" };
            thread.Start();
            return listener;
        }

        /// <summary>
        /// The answer to a request path and its query, or null for an unknown path (404).
        /// </summary>
        public static string Answer(string path, System.Collections.Specialized.NameValueCollection query)
        {
            switch (path.Trim('/').ToLowerInvariant())
            {
                case "activate": return "ErrorCode=LicenseNotRegistered";
                case "deactivate": return "ErrorCode=NotActivated";
                case "trial": return "ErrorCode=IncorrectRequest";
                case "version": return string.IsNullOrEmpty(query["version"]) ? null : "LatestProductVersion=" + query["version"];
                default: return null;
            }
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                string answer = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString);
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes((answer ?? "Not found") + "\n");
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
