// Stand-in for the servers the game calls, on this machine. A request's first path segment is the
// host the game named (the WWW stand-in puts it there). The time host answers the current time,
// the weather host the weather of the nearest place in weather.csv, any other host the files under
// files/<host>/.
// Usage: dotnet run --project stubs/Server [port]   (default 8765; the game's GAME_SERVER points here)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace StandInServer
{
    public sealed class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private static readonly string Root = Path.GetDirectoryName(typeof(Server).Assembly.Location);
        public string Url { get; }

        public Server(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8765);
            Console.WriteLine("Stand-in server at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                try { Answer(context); } catch (Exception e) { Console.WriteLine("[Server] " + e.Message); }
                finally { context.Response.Close(); }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            string[] path = context.Request.Url.AbsolutePath.TrimStart('/').Split('/');
            string host = path[0];
            byte[] body;
            if (host == "time.example") body = Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            else if (host == "api.openweathermap.org") body = Encoding.UTF8.GetBytes(Weather(context.Request.QueryString["lat"], context.Request.QueryString["lon"]));
            else
            {
                string file = Path.Combine(new[] { Root, "files" }.Concat(path.Select(Uri.UnescapeDataString)).ToArray());
                if (!File.Exists(file)) { context.Response.StatusCode = 404; return; }
                body = File.ReadAllBytes(file);
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>The weather of the place in weather.csv nearest to lat, lon, as the weather API's JSON.</summary>
        private static string Weather(string lat, string lon)
        {
            double la = double.Parse(lat, CultureInfo.InvariantCulture), lo = double.Parse(lon, CultureInfo.InvariantCulture);
            string[] nearest = File.ReadAllLines(Path.Combine(Root, "weather.csv"))
                .Where(l => !l.StartsWith("#") && l.Trim().Length > 0).Select(l => l.Split(','))
                .OrderBy(c => Math.Pow(double.Parse(c[1], CultureInfo.InvariantCulture) - la, 2) + Math.Pow(double.Parse(c[2], CultureInfo.InvariantCulture) - lo, 2))
                .First();
            return "{\"weather\":[{\"id\":" + nearest[3] + "}],\"name\":\"" + nearest[0] + "\"}";
        }

        public void Dispose() { listener.Close(); }
    }
}
