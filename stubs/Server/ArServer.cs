// Stand-in for the app's HTTP/JSON server (stubs/Server). It serves the JSON pages under
// /virtualvision/api/ and the media files, computing every reply from the request, data.json and
// the in-memory state (issued tokens, users, likes, comments, poll and survey counts, messages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ArServerStub
{
    public sealed class ArServer : IDisposable
    {
        const string Root = "/virtualvision/";
        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly string dataDir;
        readonly JsonObject data;
        readonly object gate = new object();
        readonly List<string> requests = new List<string>();
        readonly Dictionary<string, (string EventId, string User)> tokens = new Dictionary<string, (string, string)>();
        readonly List<Dictionary<string, string>> users = new List<Dictionary<string, string>>();
        readonly Dictionary<string, HashSet<string>> likes = new Dictionary<string, HashSet<string>>();
        readonly Dictionary<string, List<JsonObject>> comments = new Dictionary<string, List<JsonObject>>();
        readonly Dictionary<string, int[]> counts = new Dictionary<string, int[]>();
        readonly List<Dictionary<string, string>> messages = new List<Dictionary<string, string>>();
        HttpListener listener;

        public ArServer(string dataDir = null)
        {
            this.dataDir = dataDir ?? AppContext.BaseDirectory;
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(this.dataDir, "data.json"))).AsObject();
            foreach (JsonObject u in data["users"].AsArray())
                users.Add(u.ToDictionary(p => p.Key, p => p.Value.ToString()));
            foreach (var p in data["pollCounts"].AsObject())
                counts[p.Key] = p.Value.AsArray().Select(n => (int)n).ToArray();
        }

        public IReadOnlyList<string> Requests
        {
            get { lock (gate) return requests.ToArray(); }
        }

        /// <summary>Starts listening on 127.0.0.1 (port 0 = a free port) and returns the base URL.</summary>
        public string Start(int port = 0)
        {
            if (listener != null) throw new InvalidOperationException("Already started.");
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 10) { l.Close(); continue; }
                listener = l;
                Task.Run(() => Loop(l));
                return "http://127.0.0.1:" + p + Root;
            }
        }

        public void Dispose()
        {
            var l = listener;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch { }
        }

        static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        async Task Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch { break; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string raw = ctx.Request.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                string path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
                var pairs = Pairs(q < 0 ? "" : raw.Substring(q + 1));
                // A form POST's fields count as parameters too; the log shows them after " POST ".
                var posted = Pairs(ctx.Request.HttpMethod == "POST" ? new StreamReader(ctx.Request.InputStream).ReadToEnd() : "");
                string rel = path.StartsWith(Root, StringComparison.Ordinal) ? path.Substring(Root.Length) : null;
                lock (gate)
                    requests.Add((rel ?? path) + (pairs.Count > 0 ? "?" + Join(pairs) : "") + (posted.Count > 0 ? " POST " + Join(posted) : ""));
                pairs.AddRange(posted);

                if (rel == null)
                    Send(ctx, 404, R("104", "Not found"));
                else if (rel.StartsWith("api/", StringComparison.Ordinal))
                {
                    var args = new Dictionary<string, string>();
                    foreach (var p in pairs) args[p.Key] = p.Value;
                    string baseUrl = "http://" + ctx.Request.Url.Authority + "/virtualvision";
                    JsonObject reply;
                    lock (gate) reply = Page(rel.Substring(4), args, baseUrl);
                    if (reply == null) Send(ctx, 404, R("104", "Unknown page"));
                    else Send(ctx, 200, reply);
                }
                else
                    SendFile(ctx, rel.StartsWith("media/", StringComparison.Ordinal) ? rel.Substring(6) : rel);
            }
            catch (Exception e)
            {
                try { Send(ctx, 500, R("105", e.Message)); } catch { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch { }
            }
        }

        static List<KeyValuePair<string, string>> Pairs(string query)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (string part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                pairs.Add(new KeyValuePair<string, string>(
                    WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq)),
                    eq < 0 ? "" : WebUtility.UrlDecode(part.Substring(eq + 1))));
            }
            return pairs;
        }

        static string Join(List<KeyValuePair<string, string>> pairs) => string.Join("&", pairs.Select(p => p.Key + "=" + p.Value));

        static JsonObject R(string code, string message, JsonNode data = null)
        {
            var o = new JsonObject { ["Response Code"] = code, ["Message"] = message };
            if (data != null) o["Data"] = data;
            return o;
        }

        static void Send(HttpListenerContext ctx, int status, JsonObject body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString(JsonOut));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        void SendFile(HttpListenerContext ctx, string name)
        {
            string file = Path.Combine(dataDir, "media", name);
            if (name.Length == 0 || name.Contains("..") || name.IndexOfAny(new[] { '/', '\\' }) >= 0 || !File.Exists(file))
            {
                Send(ctx, 404, R("104", "File not found"));
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            switch (Path.GetExtension(name).ToLowerInvariant())
            {
                case ".png": ctx.Response.ContentType = "image/png"; break;
                case ".wav": ctx.Response.ContentType = "audio/wav"; break;
                case ".mp4": ctx.Response.ContentType = "video/mp4"; break;
                default: ctx.Response.ContentType = "application/octet-stream"; break;
            }
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        // ---- pages (called under the lock) ----

        JsonObject Page(string page, Dictionary<string, string> args, string baseUrl)
        {
            string A(string key) => args.TryGetValue(key, out string v) ? v : "";
            switch (page)
            {
                case "logoff.jsp": return R("100", "Logged off");
                case "connect.jsp": return Connect(A("geolocation"), baseUrl);
                case "auth.jsp": return Auth(A("sessionid"), A("loginid"), A("password"));
                case "reg.jsp": return Register(A("userdata"), A("sessionid"));
                case "mediaInfo.jsp": return MediaInfo(A("token"), A("targetid"), A("devicetype"), A("uuid"));
                case "save.jsp": return Save(A("type"), A("userdata"), A("token"), A("targetid"), A("uuid"), A("action"));
                case "comment.jsp":
                    if (Target(A("targetid")) == null) return R("104", "No media found");
                    return R("100", "Success", new JsonObject { ["launchdata"] = new JsonObject { ["comments"] = new JsonArray(CommentsOf(A("targetid")).ToArray()) } });
                case "survey.jsp":
                    var survey = Target(A("targetid"))?["survey"];
                    return survey == null ? R("104", "No survey found") : R("100", "Success", survey.DeepClone());
                case "pollreport.jsp":
                    if (A("pollid").Length == 0) return R("102", "Poll id required");
                    int[] c = CountsOf(A("pollid"));
                    var polldata = new JsonObject();
                    for (int i = 0; i < 4; i++) polldata["option_" + (i + 1)] = c[i].ToString(CultureInfo.InvariantCulture);
                    return R("100", "Success", new JsonObject { ["polldata"] = polldata });
                case "sendmsg.jsp":
                    string info = A("contactinfo");
                    if (info.Substring(info.IndexOf(':') + 1).Trim().Length == 0) return R("102", "Contact info required");
                    messages.Add(new Dictionary<string, string>(args));
                    return R("100", "Message Sent");
                default: return null;
            }
        }

        JsonObject Connect(string geolocation, string baseUrl)
        {
            var accounts = new JsonArray();
            string[] ll = geolocation.Split(',');
            if (ll.Length == 2
                && double.TryParse(ll[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                && double.TryParse(ll[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
            {
                foreach (JsonObject acc in data["accounts"].AsArray())
                {
                    var r = acc["region"];
                    if (lat < (double)r["latMin"] || lat > (double)r["latMax"] || lon < (double)r["longMin"] || lon > (double)r["longMax"])
                        continue;
                    var cfg = acc["config"];
                    var config = new JsonObject
                    {
                        ["accounturl"] = cfg["accounturl"].DeepClone(), ["accesskey"] = cfg["accesskey"].DeepClone(),
                        ["secretkey"] = cfg["secretkey"].DeepClone(), ["serverurl"] = baseUrl, ["version"] = cfg["version"].DeepClone()
                    };
                    var events = new JsonArray();
                    foreach (JsonObject ev in acc["events"].AsArray())
                    {
                        var e = new JsonObject();
                        foreach (string k in new[] { "eventid", "eventname", "eventmessage", "eventdescription", "isShareable", "isRecommendable", "defaultRecommendMsg", "isAuthRequired", "sessionid" })
                            e[k] = ev[k].DeepClone();
                        e["subscription"] = new JsonObject { ["canOpt"] = (bool)ev["canOpt"] };
                        e["welcometext"] = ev["welcometext"].DeepClone();
                        e["logopath1"] = baseUrl + "/media/logo1.png";
                        e["logopath2"] = baseUrl + "/media/logo2.png";
                        if (!(bool)ev["isAuthRequired"])
                            e["token"] = NewToken((string)ev["eventid"], null);
                        events.Add(e);
                    }
                    accounts.Add(new JsonObject { ["accountid"] = acc["accountid"].DeepClone(), ["config"] = config, ["events"] = events });
                }
            }
            return R("100", accounts.Count > 0 ? "Success" : "No events found", accounts);
        }

        JsonObject Auth(string sessionid, string loginid, string password)
        {
            var u = users.FirstOrDefault(x => x["sessionid"] == sessionid && x["loginid"] == loginid && x["password"] == password);
            if (u == null) return R("101", "Invalid login id or password");
            string eventId = data["accounts"].AsArray().SelectMany(a => a["events"].AsArray())
                .Where(e => (string)e["sessionid"] == sessionid).Select(e => (string)e["eventid"]).FirstOrDefault();
            return R("100", "Login Successful", new JsonObject { ["token"] = NewToken(eventId, u["username"]), ["username"] = u["username"] });
        }

        JsonObject Register(string userdata, string sessionid)
        {
            var u = Fields(userdata);
            if (!u.TryGetValue("loginid", out string loginid) || loginid.Length == 0 || !u.TryGetValue("password", out string password) || password.Length == 0)
                return R("102", "Login id and password required");
            if (users.Any(x => x["loginid"] == loginid)) return R("102", "Login id already exists");
            u["sessionid"] = sessionid;
            if (!u.ContainsKey("username")) u["username"] = loginid;
            users.Add(u);
            return R("100", "Registration Successful");
        }

        JsonObject MediaInfo(string token, string targetid, string devicetype, string uuid)
        {
            if (!tokens.ContainsKey(token)) return R("101", "Invalid token");
            var t = Target(targetid);
            if (t == null) return R("104", "No media found");
            int type = (int)t["type"];
            if (type == 2 && string.Equals(devicetype, "android", StringComparison.OrdinalIgnoreCase)) type = 10;
            var d = new JsonObject { ["type"] = type, ["title"] = t["title"].DeepClone(), ["description"] = t["description"].DeepClone() };
            if (t["mediaName"] != null) d["mediaName"] = t["mediaName"].DeepClone();
            d["lauchData"] = t["lauchData"].DeepClone();
            foreach (string flag in new[] { "shareexperience", "pinup", "download", "shareasset", "like" })
                d[flag] = Flag(t, flag);
            d["nooflikes"] = (t["likes"] == null ? 0 : (int)t["likes"]) + LikesOf(targetid).Count;
            d["isliked"] = LikesOf(targetid).Contains(uuid);
            d["comment"] = Flag(t, "comment");
            d["survey"] = t["survey"] != null;
            return R("100", "Success", d);
        }

        JsonObject Save(string type, string userdata, string token, string targetid, string uuid, string action)
        {
            switch (type)
            {
                case "6":
                    var answers = new List<(string Poll, int Answer)>();
                    try
                    {
                        foreach (var item in JsonNode.Parse(userdata).AsArray())
                        {
                            string poll = item["pollid"]?.ToString() ?? "";
                            if (poll.Length == 0 || !int.TryParse(item["answer"]?.ToString(), out int a) || a < 1 || a > 4)
                                return R("102", "Invalid poll data");
                            answers.Add((poll, a));
                        }
                    }
                    catch (Exception) { return R("102", "Invalid poll data"); }
                    if (answers.Count == 0) return R("102", "Invalid poll data");
                    foreach (var (poll, a) in answers) CountsOf(poll)[a - 1]++;
                    return R("100", "Poll Submitted");
                case "8":
                    if (Target(targetid) == null) return R("104", "No media found");
                    if (userdata.Trim().Length == 0) return R("102", "Comment required");
                    if (!comments.TryGetValue(targetid, out var list)) comments[targetid] = list = new List<JsonObject>();
                    string by = tokens.TryGetValue(token, out var owner) && owner.User != null ? owner.User : "Guest User";
                    list.Add(new JsonObject
                    {
                        ["commentedby"] = by,
                        ["comment"] = userdata,
                        ["commentedon"] = DateTime.Now.ToString("dd-MMMM-yyyy hh:mm tt", CultureInfo.InvariantCulture)
                    });
                    return R("100", "Comment Saved");
                case "9":
                    if (Target(targetid) == null) return R("104", "No media found");
                    if (action == "unlike") { LikesOf(targetid).Remove(uuid); return R("100", "Unliked"); }
                    LikesOf(targetid).Add(uuid);
                    return R("100", "Liked");
                case "12":
                    var f = Fields(userdata);
                    if (!f.TryGetValue("pollid", out string pollid) || pollid.Length == 0
                        || !f.TryGetValue("answer", out string ans) || !int.TryParse(ans, out int k) || k < 1 || k > 4)
                        return R("102", "Invalid survey data");
                    CountsOf(pollid)[k - 1]++;
                    return R("100", "Survey Submitted");
                default:
                    return R("102", "Invalid type");
            }
        }

        // ---- helpers ----

        /// <summary>The target with media, or null for an unknown target or one without media.</summary>
        JsonObject Target(string id)
        {
            var t = data["targets"][id] as JsonObject;
            return t != null && t["type"] != null ? t : null;
        }

        static bool Flag(JsonObject t, string name) => t[name] != null && (bool)t[name];

        string NewToken(string eventId, string user)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = (eventId, user);
            return token;
        }

        HashSet<string> LikesOf(string targetid)
        {
            if (!likes.TryGetValue(targetid, out var set)) likes[targetid] = set = new HashSet<string>();
            return set;
        }

        int[] CountsOf(string pollid)
        {
            if (!counts.TryGetValue(pollid, out var c)) counts[pollid] = c = new int[4];
            return c;
        }

        IEnumerable<JsonNode> CommentsOf(string targetid)
        {
            var seeded = (Target(targetid)?["comments"] as JsonArray) ?? new JsonArray();
            var posted = comments.TryGetValue(targetid, out var list) ? list : new List<JsonObject>();
            return seeded.Select(n => n.DeepClone()).Concat(posted.Select(n => n.DeepClone()));
        }

        /// <summary>Parses "key:value,key:value" (split on ',' then on the first ':').</summary>
        static Dictionary<string, string> Fields(string text)
        {
            var d = new Dictionary<string, string>();
            foreach (string part in text.Split(','))
            {
                int i = part.IndexOf(':');
                if (i > 0) d[part.Substring(0, i).Trim()] = part.Substring(i + 1);
            }
            return d;
        }
    }
}
