// Stand-in for the platform's server: a small HTTP server on 127.0.0.1 serving the editor's item, preview, coin and tip-jar requests from ServerData.json.
//
// Usage (tests, example, .ci):
//     PlatformServer.Start();   // opens the listener on the first call; later calls only count users
//     ...                       // editor code sends its requests (DataController.Token must be set)
//     PlatformServer.Stop();    // closes the listener when the last user stops
//
// Setting shared with the editor: the environment variable RALDAVIO_SERVER_PORT (PortSetting) holds the
// port. The editor's base addresses (EditorResources.Addresses.cs) read it on every call and point at
// 127.0.0.1:<port>. When it is unset, Start takes a free port and sets the variable for this process.
//
// Served (production under /api, test servers under /test/api; <type> is custom or minted):
//     GET /<type>/items?category=C&count=N&page=P[&search=S]  one page of the items of that type and
//                                                             category whose name contains S
//     GET ?category=C&count=N&page=P[&search=S]               the same page over items of every type: the
//                                                             address built for a category that is
//                                                             neither Custom nor Minted
//     GET /<type>/item/<id>                                   consumes one coin of the item: 200 empty,
//                                                             404 unknown item, 409 no coins left
//     GET /<type>/previews/<previewId>                        the preview PNG (public), 404 if none
//     GET /tipjar/<worldId>/validate                          200, or 404 for a world that isn't listed
//     GET /tipjar/<worldId>                                   the world's tip-jar usage
// Every request except previews needs "Authorization: Bearer <token>" (any non-empty token), else 401.
// Categories in the data: 0 avatars, 1 wearables, 3 buildings, 5 worlds. Errors are {"Title", "Status"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace ServerStandIn
{
    public static class PlatformServer
    {
        public const string PortSetting = "RALDAVIO_SERVER_PORT";

        private static readonly object _lock = new object();
        private static readonly JsonSerializerOptions _json = new JsonSerializerOptions { IncludeFields = true };
        private static readonly List<string> _requests = new List<string>();
        private static HttpListener _listener;
        private static ServerData _data;
        private static int _users;

        public static int Port { get; private set; }

        /// <summary>
        /// Paths and queries of the requests served since the listener opened.
        /// </summary>
        public static IReadOnlyList<string> Requests
        {
            get { lock (_requests) return _requests.ToArray(); }
        }

        public static void Start()
        {
            lock (_lock)
            {
                if (_users++ > 0)
                    return;

                if (!int.TryParse(Environment.GetEnvironmentVariable(PortSetting), out int port))
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    Environment.SetEnvironmentVariable(PortSetting, port.ToString());
                }

                Port = port;
                _data = JsonSerializer.Deserialize<ServerData>(
                    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerData.json")), _json);
                lock (_requests) _requests.Clear();
                _listener = new HttpListener();
                _listener.Prefixes.Add($"http://{IPAddress.Loopback}:{port}/");
                _listener.Start();
                var listener = _listener;
                new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            }
        }

        public static void Stop()
        {
            lock (_lock)
            {
                if (_users == 0 || --_users > 0)
                    return;

                _listener.Close();
                _listener = null;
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
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, "Server error: " + e.Message);
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            lock (_requests) _requests.Add(request.Url.PathAndQuery);

            string path = request.Url.AbsolutePath;
            string prefix = path.StartsWith("/test/api") ? "/test/api" : path.StartsWith("/api") ? "/api" : null;
            if (prefix == null)
            {
                Reply(context, 404, "Not found");
                return;
            }

            string[] parts = path.Substring(prefix.Length).Split('/', StringSplitOptions.RemoveEmptyEntries);
            string type = parts.Length > 0 && (parts[0] == "custom" || parts[0] == "minted") ? parts[0] : null;

            if (type != null && parts.Length == 3 && parts[1] == "previews")
            {
                Item shown = _data.Items.FirstOrDefault(i => IsType(i, type) && (i.PreviewId ?? i.Id) == parts[2]);
                if (shown?.Preview == null)
                {
                    Reply(context, 404, "Preview not found");
                    return;
                }
                Reply(context, 200, Convert.FromBase64String(_data.Previews[shown.Preview]), "image/png");
                return;
            }

            string auth = request.Headers["Authorization"];
            if (string.IsNullOrWhiteSpace(auth) || !auth.StartsWith("Bearer ") || auth.Length <= "Bearer ".Length)
            {
                Reply(context, 401, "Unauthorized");
                return;
            }

            if (parts.Length == 0 || (type != null && parts.Length == 2 && parts[1] == "items"))
            {
                ReplyPage(context, type);
            }
            else if (type != null && parts.Length == 3 && parts[1] == "item")
            {
                Item item = _data.Items.FirstOrDefault(i => IsType(i, type) && i.Id == parts[2]);
                lock (_lock)
                {
                    if (item == null)
                        Reply(context, 404, "Item not found");
                    else if (item.Coins <= 0)
                        Reply(context, 409, "No coins left for this item");
                    else
                    {
                        item.Coins--;
                        Reply(context, 200, Array.Empty<byte>(), "text/plain");
                    }
                }
            }
            else if (parts.Length >= 2 && parts[0] == "tipjar" && int.TryParse(parts[1], out int worldId))
            {
                bool listed = _data.Items.Any(i => i.Category == WorldsCategory && i.Id == parts[1]);
                TipJar tipJar = _data.TipJars.FirstOrDefault(t => t.WorldId == worldId) ?? new TipJar { WorldId = worldId };
                if (!listed)
                    Reply(context, 404, "World not found");
                else if (parts.Length == 3 && parts[2] == "validate")
                    Reply(context, 200, Array.Empty<byte>(), "text/plain");
                else
                    ReplyJson(context, new { tipJar.Enabled, tipJar.MaxTipJars });
            }
            else
            {
                Reply(context, 404, "Not found");
            }
        }

        private const int WorldsCategory = 5;

        private static void ReplyPage(HttpListenerContext context, string type)
        {
            var query = context.Request.QueryString;
            if (!int.TryParse(query["category"], out int category) || !int.TryParse(query["count"], out int count)
                || !int.TryParse(query["page"], out int page) || count <= 0 || page <= 0)
            {
                Reply(context, 400, "Bad paging query");
                return;
            }

            string search = query["search"] ?? string.Empty;
            var found = _data.Items
                .Where(i => (type == null || IsType(i, type)) && i.Category == category)
                .Where(i => i.Name.Contains(search, StringComparison.OrdinalIgnoreCase))
                .ToList();

            ReplyJson(context, new
            {
                PageNumber = page,
                PageSize = count,
                TotalItems = found.Count,
                TotalPages = (found.Count + count - 1) / count,
                ListItems = found.Skip((page - 1) * count).Take(count)
                    .Select(i => new { i.Id, i.Name, PreviewId = i.PreviewId ?? i.Id, i.BundleId })
            });
        }

        private static bool IsType(Item item, string type)
        {
            return string.Equals(item.Type, type, StringComparison.OrdinalIgnoreCase);
        }

        private static void ReplyJson(HttpListenerContext context, object body)
        {
            Reply(context, 200, JsonSerializer.SerializeToUtf8Bytes(body), "application/json");
        }

        private static void Reply(HttpListenerContext context, int status, string title)
        {
            Reply(context, status, JsonSerializer.SerializeToUtf8Bytes(new { Title = title, Status = status }), "application/json");
        }

        private static void Reply(HttpListenerContext context, int status, byte[] body, string contentType)
        {
            var response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private class ServerData
        {
            public Dictionary<string, string> Previews;
            public List<TipJar> TipJars;
            public List<Item> Items;
        }

        private class Item
        {
            public string Id;
            public string Name;
            public string Type;
            public int Category;
            public string PreviewId;
            public int BundleId;
            public int Coins;
            public string Preview;
        }

        private class TipJar
        {
            public int WorldId;
            public bool Enabled;
            public int MaxTipJars;
        }
    }
}
