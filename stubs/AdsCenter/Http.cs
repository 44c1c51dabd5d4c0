// Plain stand-in for the game's server (Config.ServerName, http://ads-center.example), not the real server:
// the little HTTP/1.1 reading and writing it needs (request line, headers, Content-Length body,
// absolute-form proxy targets as sent through http_proxy, or origin-form; one answer, then Connection: close).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace AdsCenter
{
    internal class IncomingRequest
    {
        public string RequestLine;
        public string Method;
        public string Target;
        public string Path;       // e.g. "/adblock/"
        public string Query;      // without '?'
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Params = new Dictionary<string, string>();  // query, then form fields

        public string Param(string name)
        {
            string value;
            return Params.TryGetValue(name, out value) ? value : null;
        }

        // Returns null when the connection closed before a request line arrived.
        public static IncomingRequest Read(Stream stream)
        {
            string line = ReadLine(stream);
            while (line != null && line.Length == 0) {
                line = ReadLine(stream);
            }
            if (line == null) {
                return null;
            }
            var req = new IncomingRequest();
            req.RequestLine = line;
            string[] parts = line.Split(' ');
            if (parts.Length < 2) {
                throw new InvalidDataException("bad request line: " + line);
            }
            req.Method = parts[0].ToUpperInvariant();
            req.Target = parts[1];

            string header;
            while ((header = ReadLine(stream)) != null && header.Length > 0) {
                int colon = header.IndexOf(':');
                if (colon > 0) {
                    req.Headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
                }
            }

            string cl;
            // Only Content-Length sets the body; a body sent with Transfer-Encoding: chunked,
            // which HTTP/1.1 permits, is not decoded, so Body stays empty for it.
            if (req.Headers.TryGetValue("Content-Length", out cl)) {
                req.Body = ReadExactly(stream, int.Parse(cl.Trim(), CultureInfo.InvariantCulture));
            }

            // absolute-form (proxy request): "http://ads-center.example/adblock/?a=b"; origin-form: "/adblock/?a=b"
            string target = req.Target;
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
                int slash = target.IndexOf('/', target.IndexOf("//", StringComparison.Ordinal) + 2);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int hash = target.IndexOf('#');
            if (hash >= 0) {
                target = target.Substring(0, hash);
            }
            int q = target.IndexOf('?');
            req.Path = q < 0 ? target : target.Substring(0, q);
            req.Query = q < 0 ? "" : target.Substring(q + 1);

            ParseForm(req.Query, req.Params);
            if (req.Body.Length > 0) {
                string type;
                req.Headers.TryGetValue("Content-Type", out type);
                if (type == null || type.IndexOf("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) >= 0) {
                    ParseForm(Encoding.UTF8.GetString(req.Body), req.Params);
                }
            }
            return req;
        }

        public static void ParseForm(string text, Dictionary<string, string> into)
        {
            if (string.IsNullOrEmpty(text)) {
                return;
            }
            foreach (string pair in text.Split('&')) {
                if (pair.Length == 0) {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                into[Unescape(key)] = Unescape(value);
            }
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            while (true) {
                int c = stream.ReadByte();
                if (c < 0) {
                    return bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
                }
                if (c == '\n') {
                    break;
                }
                if (bytes.Count > 65536) {
                    throw new InvalidDataException("line too long");
                }
                bytes.Add((byte)c);
            }
            if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r') {
                bytes.RemoveAt(bytes.Count - 1);
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int done = 0;
            while (done < count) {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0) {
                    throw new EndOfStreamException("body shorter than Content-Length");
                }
                done += n;
            }
            return buffer;
        }
    }

    internal class Answer
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = new byte[0];

        public static Answer Json(string json, int status = 200)
        {
            return new Answer { Status = status, Body = Encoding.UTF8.GetBytes(json) };
        }

        public static Answer Bytes(byte[] body, string contentType)
        {
            return new Answer { ContentType = contentType, Body = body };
        }

        public void Write(Stream stream)
        {
            // Each answer sends Connection: close, and Serve reads one request per connection,
            // unlike HTTP/1.1, which keeps connections open by default.
            string head = "HTTP/1.1 " + Status + " " + Reason(Status) + "\r\n"
                + "Content-Type: " + ContentType + "\r\n"
                + "Content-Length: " + Body.Length.ToString(CultureInfo.InvariantCulture) + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(Body, 0, Body.Length);
            stream.Flush();
        }

        static string Reason(int status)
        {
            // Any status but 200, 400 and 404 is sent with the phrase Internal Server Error, which
            // HTTP ties to 500 only.
            switch (status) {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 404: return "Not Found";
                default: return "Internal Server Error";
            }
        }
    }
}
