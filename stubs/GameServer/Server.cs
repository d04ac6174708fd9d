// Stand-in for the game's web server: answers the timestamp and clear-data requests on a loopback address.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// GET timestamp -> {"status":true,"time":N}, N = seconds since 2015-01-01 00:00 UTC (the game's
    /// TimeManager.TimeZeroPoint); GET clear?id=... -> {"status":true}. Anything else: 404.
    /// </summary>
    public class Server
    {
        private static readonly DateTime TimeZeroPoint = new DateTime(2015, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private HttpListener listener;
        private Thread thread;

        /// <param name="url">Base URL on 127.0.0.1, e.g. http://127.0.0.1:5080/</param>
        public void Start(string url)
        {
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Serve()
        {
            while (true)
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
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                string body = null;
                if (path.EndsWith("/timestamp"))
                {
                    long time = (long)(DateTime.UtcNow - TimeZeroPoint).TotalSeconds;
                    body = "{\"status\":true,\"time\":" + time + "}";
                }
                else if (path.EndsWith("/clear"))
                {
                    Console.WriteLine("clear data of " + context.Request.QueryString["id"]);
                    body = "{\"status\":true}";
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }

    public static class Program
    {
        /// <summary>Runs until killed. URL: first argument, else GAME_SERVER_URL, else http://127.0.0.1:5080/.</summary>
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                url = "http://127.0.0.1:5080/";
            }
            new Server().Start(url);
            Console.WriteLine("game server stand-in listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
