// Stand-in for the game's servers (the REST API under /v1/, the mobile service's custom APIs under
// /api/ and tables under /tables/, the package host under /data/): a plain HTTP server on this
// machine that keeps its data in memory while it runs. Each area of the service is one Area class in
// its own file, which adds its routes to the table in Register; the server finds the areas itself.
// Start: dotnet run --project stubs/Server [address] [package folder]
// (address default http://127.0.0.1:5080/, the program's ServerAddress setting).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// One area of the service: its data, and the requests it answers.
    /// </summary>
    public abstract class Area
    {
        public Server Server { get; internal set; }

        /// <summary>
        /// Adds the area's requests to the server's table, e.g. routes.Add("POST", "api/SignIn", SignIn).
        /// </summary>
        public abstract void Register(Routes routes);
    }

    /// <summary>
    /// A request as a handler sees it. Its answer is the handler's return value: a string goes as
    /// text, bytes as a file, null as an empty reply, anything else as JSON.
    /// </summary>
    public class Call
    {
        public string Method;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        /// <summary>The {name} parts of the route's path, and "*" for the rest of a path ending in *.</summary>
        public Dictionary<string, string> Parts = new Dictionary<string, string>();
        public string Text;
        public HttpListenerRequest Request;

        /// <summary>The body as JSON, or null when there is none.</summary>
        public JToken Body { get { return string.IsNullOrEmpty(Text) ? null : JToken.Parse(Text); } }

        /// <summary>The token the caller signed in with: a REST bearer token or the mobile service's X-ZUMO-AUTH.</summary>
        public string Token
        {
            get
            {
                string bearer = Request.Headers["Authorization"];
                if (bearer != null && bearer.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                    return bearer.Substring(7).Trim();
                return Request.Headers["X-ZUMO-AUTH"];
            }
        }
    }

    /// <summary>
    /// An answer other than 200 OK.
    /// </summary>
    public class HttpError : Exception
    {
        public readonly int Status;

        public HttpError(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    /// <summary>
    /// The table of requests: a method and a path of segments, where {name} matches any segment and a
    /// final * the rest of the path.
    /// </summary>
    public class Routes
    {
        readonly List<Tuple<string, string[], Func<Call, object>>> table = new List<Tuple<string, string[], Func<Call, object>>>();

        public void Add(string method, string path, Func<Call, object> handler)
        {
            table.Add(Tuple.Create(method, path.Trim('/').Split('/'), handler));
        }

        internal Func<Call, object> Find(Call call, string path)
        {
            string[] segments = path.Trim('/').Split('/');
            foreach (var route in table.Where(r => r.Item1 == call.Method))
            {
                var parts = new Dictionary<string, string>();
                string[] pattern = route.Item2;
                bool rest = pattern[pattern.Length - 1] == "*";
                if (rest ? segments.Length < pattern.Length - 1 : segments.Length != pattern.Length)
                    continue;
                int i = 0;
                for (; i < pattern.Length - (rest ? 1 : 0); i++)
                {
                    if (pattern[i].StartsWith("{"))
                        parts[pattern[i].Trim('{', '}')] = Uri.UnescapeDataString(segments[i]);
                    else if (!string.Equals(pattern[i], segments[i], StringComparison.OrdinalIgnoreCase))
                        break;
                }
                if (i < pattern.Length - (rest ? 1 : 0))
                    continue;
                if (rest)
                    parts["*"] = string.Join("/", segments.Skip(pattern.Length - 1).Select(Uri.UnescapeDataString));
                call.Parts = parts;
                return route.Item3;
            }
            return null;
        }
    }

    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Routes routes = new Routes();
        readonly List<Area> areas = new List<Area>();
        readonly object dataLock = new object();

        /// <summary>
        /// The folder the package host serves its files from.
        /// </summary>
        public string PackageFolder { get; set; }

        /// <summary>
        /// Starts answering at address, e.g. http://127.0.0.1:5080/, with every area of this assembly.
        /// </summary>
        public Server(string address, string packageFolder = null)
        {
            PackageFolder = packageFolder ?? Path.Combine(AppContext.BaseDirectory, "packages");
            foreach (Type type in typeof(Server).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Area)) && !t.IsAbstract))
            {
                var area = (Area)Activator.CreateInstance(type);
                area.Server = this;
                area.Register(routes);
                areas.Add(area);
            }
            listener.Prefixes.Add(address.EndsWith("/") ? address : address + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
        }

        /// <summary>
        /// The running area of type T, for an area that reads another's data.
        /// </summary>
        public T Area<T>() where T : Area
        {
            return areas.OfType<T>().Single();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Listen()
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
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var call = new Call { Method = request.HttpMethod, Request = request };
            foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
                call.Query[key] = request.QueryString[key];
            try
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    call.Text = reader.ReadToEnd();
            }
            catch (Exception)
            {
                // The server was closed while the request was read.
                return;
            }
            int status = 200;
            object answer;
            try
            {
                var handler = routes.Find(call, request.Url.AbsolutePath);
                if (handler == null)
                    throw new HttpError(404, "No such request: " + call.Method + " " + request.Url.AbsolutePath);
                lock (dataLock)
                    answer = handler(call);
            }
            catch (HttpError error)
            {
                status = error.Status;
                answer = error.Message;
            }
            catch (Exception error)
            {
                status = 500;
                answer = error.ToString();
            }
            Console.WriteLine("{0} {1} -> {2}", call.Method, request.Url.PathAndQuery, status);
            byte[] bytes = answer as byte[];
            string type = "application/octet-stream";
            if (bytes == null && answer != null)
            {
                bool text = answer is string;
                bytes = Encoding.UTF8.GetBytes(text ? (string)answer : JsonConvert.SerializeObject(answer));
                type = text ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                if (bytes != null)
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The caller has gone.
            }
        }

        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            using (new Server(address, args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("Game server stand-in at " + address + " (Ctrl+C stops it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
