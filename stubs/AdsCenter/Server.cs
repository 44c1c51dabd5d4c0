// Plain stand-in for the game's server (Config.ServerName, http://ads-center.example), not the real server.
// It answers the requests the game's scripts make, in the shapes those scripts read:
//   GET  /adblock/                 AdsManager.LoadChannelConfig     {"code":0,"channel":{"gdt":1}}
//   POST /custom_rank/             RankService.RequestRank          {"code":0,"rank":R,"rate":"P%"}
//   POST /penguin/rank/            QQService (friend rank)          {"items":[{openid,rank,gold (string),figureurl_2,nickname}]}
//   GET  /app/list/                AdSdkUtil.GetAppIdsOnCurrentOS   {"app_ids":[...]}
//   GET  /ad/is_in_blacklist/      AdPromotionService               {"is_in_blacklist":0}
//   POST /ad/b/                    AdPromotionService missions      {"code":0,"ads":<encrypted JSON array>}
//   POST /ad/update_draw_status/   AdPromotionService claim         {"code":0,"status":<encrypted "0">}, a repeat is not 0
//   POST /ad/a/                    BigAdService full-screen ads     {"code":0,"ads":<encrypted JSON array>}
//   GET  /static/...png|.jpg       icon and ad pictures             a 1x1 blank placeholder image
//   GET  /download/...             mission and ad download URLs     small placeholder bytes (the "apk")
// Payloads are encrypted and decrypted with the game's own DORVARAUtils and Config.AdSdkEncryptKey.
// Scores, golds and claims live in memory; apps, missions and ads come from data.json beside the program.
// Reached as an HTTP proxy (http_proxy=http://127.0.0.1:PORT): a TcpListener on 127.0.0.1, one task per connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using DORVARA;

namespace AdsCenter
{
    public class Server
    {
        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly object gate = new object();
        // "app_id\nrank_name" -> user_id -> score
        readonly Dictionary<string, Dictionary<string, double>> rankBoards = new Dictionary<string, Dictionary<string, double>>();
        // openid -> golds as sent
        readonly Dictionary<string, decimal> qqGolds = new Dictionary<string, decimal>();
        // "device_id\ntarget_app_id" claims
        readonly HashSet<string> claims = new HashSet<string>();

        TcpListener listener;
        Action<string> log;
        string key;
        string serverName;
        JsonObject data;
        volatile bool stopped;

        public int Port { get; private set; }
        public string DataFile { get; private set; }
        // What the answers are made from (the in-process tests' server: a test may change it).
        public JsonObject Data { get { return data; } }

        // Raised with "<request line> -> <status>" for each request answered (from connection tasks).
        public event Action<string> RequestLogged;

        public static Server Start(int port)
        {
            return Start(port, null, null);
        }

        // dataFile null: data.json beside the program. log: also receives each request line.
        public static Server Start(int port, string dataFile, Action<string> log)
        {
            var server = new Server();
            server.log = log;
            server.DataFile = dataFile ?? FindDataFile();
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            server.data = (JsonObject)JsonNode.Parse(File.ReadAllText(server.DataFile), null, options);
            server.key = Config.AdSdkEncryptKey;
            server.serverName = Config.ServerName;

            server.listener = new TcpListener(IPAddress.Loopback, port);
            server.listener.Start();
            server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
            Task.Run(server.AcceptLoop);
            return server;
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
        }

        static string FindDataFile()
        {
            var dirs = new List<string> { AppContext.BaseDirectory };
            string asm = typeof(Server).Assembly.Location;
            if (!string.IsNullOrEmpty(asm)) {
                dirs.Add(Path.GetDirectoryName(asm));
            }
            foreach (string dir in dirs) {
                string path = Path.Combine(dir, "data.json");
                if (File.Exists(path)) {
                    return path;
                }
            }
            throw new FileNotFoundException("AdsCenter data.json not found beside the program (" + string.Join(", ", dirs) + ")");
        }

        async Task AcceptLoop()
        {
            while (!stopped) {
                TcpClient client;
                try {
                    client = await listener.AcceptTcpClientAsync();
                } catch (Exception) {
                    break;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            using (client) {
                try {
                    client.ReceiveTimeout = 15000;
                    client.SendTimeout = 15000;
                    NetworkStream net = client.GetStream();
                    var input = new BufferedStream(net);
                    IncomingRequest req;
                    try {
                        req = IncomingRequest.Read(input);
                    } catch (Exception e) when (e is InvalidDataException || e is FormatException || e is OverflowException) {
                        Answer.Json(Error(1, "bad request"), 400).Write(net);
                        Report("(unreadable request: " + e.Message + ") -> 400");
                        return;
                    }
                    if (req == null) {
                        return;
                    }
                    Answer answer;
                    try {
                        answer = Route(req);
                    } catch (Exception e) {
                        answer = Answer.Json(Error(1, "server error: " + e.Message), 500);
                    }
                    answer.Write(net);
                    Report(req.RequestLine + " -> " + answer.Status);
                } catch (IOException) {
                } catch (ObjectDisposedException) {
                }
            }
        }

        void Report(string line)
        {
            if (log != null) {
                log(line);
            }
            Action<string> handler = RequestLogged;
            if (handler != null) {
                handler(line);
            }
        }

        Answer Route(IncomingRequest req)
        {
            string path = req.Path.EndsWith("/", StringComparison.Ordinal) ? req.Path : req.Path + "/";
            switch (path) {
                case "/adblock/": return AdBlock(req);
                case "/custom_rank/": return CustomRank(req);
                case "/penguin/rank/": return PenguinRank(req);
                case "/app/list/": return AppList(req);
                case "/ad/is_in_blacklist/": return Blacklist(req);
                case "/ad/b/": return Missions(req);
                case "/ad/update_draw_status/": return UpdateDrawStatus(req);
                case "/ad/a/": return BigAds(req);
            }
            if (req.Method == "GET" && req.Path.StartsWith("/static/", StringComparison.Ordinal)) {
                string lower = req.Path.ToLowerInvariant();
                if (lower.EndsWith(".png", StringComparison.Ordinal) || lower.EndsWith(".jpg", StringComparison.Ordinal)) {
                    return Answer.Bytes(Images.Png, "image/png");
                }
            }
            if (req.Method == "GET" && req.Path.StartsWith("/download/", StringComparison.Ordinal)) {
                return Answer.Bytes(System.Text.Encoding.ASCII.GetBytes("placeholder apk " + req.Path + "\n"), "application/vnd.android.package-archive");
            }
            return Answer.Json(Error(404, "not found: " + req.Path), 404);
        }

        static string Error(int code, string message)
        {
            return new JsonObject { ["code"] = code, ["error"] = message }.ToJsonString(JsonOut);
        }

        static string Ok(JsonObject body)
        {
            return body.ToJsonString(JsonOut);
        }

        // GET /adblock/?os_name&platform&app_id&locale -> {"code":0,"channel":{"gdt":1}}; gdt 0 (or missing) turns ads off.
        Answer AdBlock(IncomingRequest req)
        {
            JsonNode channel = data["channel"] != null ? data["channel"].DeepClone() : new JsonObject { ["gdt"] = 1 };
            return Answer.Json(Ok(new JsonObject { ["code"] = 0, ["channel"] = channel }));
        }

        // POST reg_key, app_id, rank_name, user_id, rank_score, rank_reverse (0: higher wins, 1: lower wins).
        // Keeps each user's latest score per app and rank name. rank = 1 + others that beat it;
        // rate = share of the others it beats, as an integer percent ("0%" when it is alone).
        Answer CustomRank(IncomingRequest req)
        {
            string user = req.Param("user_id");
            string rankName = req.Param("rank_name");
            string appId = req.Param("app_id") ?? "";
            double score;
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(rankName) || !TryParseNumber(req.Param("rank_score"), out score)) {
                return Answer.Json(Error(1, "user_id, rank_name and a numeric rank_score are required"));
            }
            bool lowerWins = req.Param("rank_reverse") == "1";

            long better = 0, beaten = 0, others = 0;
            lock (gate) {
                string boardKey = appId + "\n" + rankName;
                Dictionary<string, double> board;
                if (!rankBoards.TryGetValue(boardKey, out board)) {
                    board = new Dictionary<string, double>();
                    rankBoards[boardKey] = board;
                }
                board[user] = score;
                foreach (KeyValuePair<string, double> entry in board) {
                    if (entry.Key == user) {
                        continue;
                    }
                    others++;
                    bool otherWins = lowerWins ? entry.Value < score : entry.Value > score;
                    bool otherLoses = lowerWins ? entry.Value > score : entry.Value < score;
                    if (otherWins) {
                        better++;
                    }
                    if (otherLoses) {
                        beaten++;
                    }
                }
            }
            long percent = others == 0 ? 0 : beaten * 100 / others;
            return Answer.Json(Ok(new JsonObject {
                ["code"] = 0,
                ["rank"] = 1 + better,
                ["rate"] = percent.ToString(CultureInfo.InvariantCulture) + "%"
            }));
        }

        // POST uid, golds, locale, oauth_consumer_key, openid, access_token, api_name.
        // Keeps each openid's latest golds and answers every known player, most golds first;
        // rank = 1 + players with more golds, gold as a string (QQService converts it with Convert.ToDecimal).
        Answer PenguinRank(IncomingRequest req)
        {
            string openId = req.Param("openid");
            decimal golds;
            if (string.IsNullOrEmpty(openId) || !decimal.TryParse(req.Param("golds") ?? "0", NumberStyles.Float, CultureInfo.InvariantCulture, out golds)) {
                return Answer.Json(Ok(new JsonObject { ["ret"] = 1, ["msg"] = "openid and numeric golds are required" }));
            }
            List<KeyValuePair<string, decimal>> players;
            lock (gate) {
                qqGolds[openId] = golds;
                players = qqGolds.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
            }
            var items = new JsonArray();
            foreach (KeyValuePair<string, decimal> p in players) {
                long rank = 1 + players.Count(o => o.Value > p.Value);
                items.Add(new JsonObject {
                    ["openid"] = p.Key,
                    ["rank"] = rank,
                    ["gold"] = p.Value.ToString(CultureInfo.InvariantCulture),
                    ["figureurl_2"] = serverName + "/static/avatar/" + Uri.EscapeDataString(p.Key) + ".png",
                    ["nickname"] = "QQ player " + (p.Key.Length > 6 ? p.Key.Substring(0, 6) : p.Key)
                });
            }
            return Answer.Json(Ok(new JsonObject { ["ret"] = 0, ["items"] = items }));
        }

        // GET /app/list/?os_name -> {"app_ids":[...]} from data.json "app_ids".
        Answer AppList(IncomingRequest req)
        {
            JsonNode ids = data["app_ids"] != null ? data["app_ids"].DeepClone() : new JsonArray();
            return Answer.Json(Ok(new JsonObject { ["code"] = 0, ["app_ids"] = ids }));
        }

        // GET /ad/is_in_blacklist/?current_app_id&current_app_version&os_name -> 1 only for ids listed in data.json "blacklist".
        Answer Blacklist(IncomingRequest req)
        {
            string appId = req.Param("current_app_id") ?? "";
            bool listed = data["blacklist"] is JsonArray list && list.Any(n => n != null && n.ToString() == appId);
            return Answer.Json(Ok(new JsonObject { ["code"] = 0, ["is_in_blacklist"] = listed ? 1 : 0 }));
        }

        // POST data = the encrypted AdRequestParameters JSON (device_id, installed_app_ids, ...).
        // Answers the missions of data.json; draw_status 1 when this device has claimed the app or reports it
        // installed (the row then offers the claim), else 0 (the row offers the download).
        Answer Missions(IncomingRequest req)
        {
            bool encrypted;
            JsonObject request = DecodeData(req, out encrypted);
            if (request == null) {
                return Answer.Json(Error(1, Encrypt("bad data")));
            }
            string deviceId = Text(request, "device_id");
            var installed = new HashSet<string>((Text(request, "installed_app_ids")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));

            var missions = new JsonArray();
            foreach (JsonNode node in MissionList()) {
                var mission = (JsonObject)node.DeepClone();
                string appId = Text(mission, "app_id");
                bool claimed;
                lock (gate) {
                    claimed = claims.Contains(deviceId + "\n" + appId);
                }
                mission["draw_status"] = claimed || installed.Contains(appId) ? 1 : 0;
                missions.Add(mission);
            }
            string payload = missions.ToJsonString(JsonOut);
            return Answer.Json(Ok(new JsonObject { ["code"] = 0, ["ads"] = encrypted ? Encrypt(payload) : payload }));
        }

        // POST data = encrypted {"device_id","current_app_id","target_app_id"}: the first claim of an app by a
        // device answers status encrypted "0" and is remembered; a repeat answers "1".
        Answer UpdateDrawStatus(IncomingRequest req)
        {
            bool encrypted;
            JsonObject request = DecodeData(req, out encrypted);
            if (request == null) {
                return Answer.Json(Error(1, Encrypt("bad data")));
            }
            string deviceId = Text(request, "device_id");
            string target = Text(request, "target_app_id");
            if (string.IsNullOrEmpty(target) || !MissionList().Any(m => Text(m as JsonObject, "app_id") == target)) {
                return Answer.Json(Error(1, Encrypt("unknown target_app_id: " + target)));
            }
            bool first;
            lock (gate) {
                first = claims.Add(deviceId + "\n" + target);
            }
            return Answer.Json(Ok(new JsonObject { ["code"] = 0, ["status"] = Encrypt(first ? "0" : "1") }));
        }

        // POST data = the encrypted AdsSDKInfo parameters -> {"code":0,"ads":<encrypted [{ad_name, ad_desc, ad_id,
        // ad_pic_url, ad_jump_url}]>}; the game fetches ad_pic_url + "1.jpg" (or "2.jpg" on big screens).
        Answer BigAds(IncomingRequest req)
        {
            bool encrypted;
            JsonObject request = DecodeData(req, out encrypted);
            if (request == null) {
                return Answer.Json(Error(1, Encrypt("bad data")));
            }
            JsonNode ads = data["big_ads"] != null ? data["big_ads"].DeepClone() : new JsonArray();
            return Answer.Json(Ok(new JsonObject { ["code"] = 0, ["ads"] = Encrypt(ads.ToJsonString(JsonOut)) }));
        }

        JsonArray MissionList()
        {
            return data["missions"] as JsonArray ?? new JsonArray();
        }

        string Encrypt(string text)
        {
            return DORVARAUtils.EncryptToBase64(text, key);
        }

        // The "data" field: Base64 of the encrypted JSON, or the plain JSON when the game runs without a key.
        JsonObject DecodeData(IncomingRequest req, out bool encrypted)
        {
            encrypted = false;
            string raw = req.Param("data");
            if (string.IsNullOrEmpty(raw)) {
                return null;
            }
            string json = raw.Trim();
            if (!json.StartsWith("{", StringComparison.Ordinal)) {
                encrypted = true;
                try {
                    // Base64 has no spaces: a '+' that reached us unescaped in a form became one.
                    json = DORVARAUtils.DecryptFromBase64(json.Replace(' ', '+'), key);
                } catch (Exception) {
                    return null;
                }
            }
            try {
                return JsonNode.Parse(json ?? "") as JsonObject;
            } catch (JsonException) {
                return null;
            }
        }

        static string Text(JsonObject obj, string name)
        {
            if (obj == null) {
                return "";
            }
            JsonNode node = obj[name];
            return node == null ? "" : (node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString());
        }

        static bool TryParseNumber(string text, out double value)
        {
            value = 0;
            if (string.IsNullOrEmpty(text)) {
                return false;
            }
            return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
