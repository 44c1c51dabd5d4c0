// Stand-in for UniWeb's HTTP.Request and HTTP.Response (UniWeb HTTP client for Unity, not available here),
// handing on to one shared HttpClient (default handler, so it honours the http_proxy setting). The request
// runs on a thread-pool task; its callback runs on the frame loop. As in UniWeb, any HTTP reply (whatever
// its status) goes to onResponse; onError gets the exception when no reply came.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
    public class Response
    {
        public int status;
        public string message;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Bytes = new byte[0];

        public string Text
        {
            get { return Encoding.UTF8.GetString(Bytes); }
        }
    }

    public class Request
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public string method;
        public Uri uri;
        public byte[] bytes;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Response response;
        public Exception exception;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = new Uri(uri);
        }

        public Request(string method, string uri, byte[] bytes) : this(method, uri)
        {
            this.bytes = bytes;
        }

        // A form is POSTed with its encoded fields and its headers (url-encoded content type).
        public Request(string uri, WWWForm form) : this("POST", uri, form.data)
        {
            foreach (KeyValuePair<string, string> h in form.headers) headers[h.Key] = h.Value;
        }

        public void Send(Action<Response> onResponse, Action<Exception> onError = null)
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), uri);
            string contentType = null;
            foreach (KeyValuePair<string, string> h in headers) {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (bytes != null) {
                message.Content = new ByteArrayContent(bytes);
                if (contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }

            Host.BeginWork();
            Task.Run(async () => {
                try {
                    using (HttpResponseMessage reply = await Client.SendAsync(message)) {
                        Response r = new Response();
                        r.status = (int)reply.StatusCode;
                        r.message = reply.ReasonPhrase;
                        foreach (var h in reply.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                        foreach (var h in reply.Content.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                        r.Bytes = await reply.Content.ReadAsByteArrayAsync();
                        response = r;
                    }
                } catch (Exception ex) {
                    exception = ex;
                } finally {
                    message.Dispose();
                }
                try {
                    Host.RunOnMainThread(() => {
                        if (exception == null) {
                            if (onResponse != null) onResponse(response);
                        } else if (onError != null) {
                            onError(exception);
                        } else {
                            Debug.LogError("HTTP " + method + " " + uri + " failed: " + exception.Message);
                        }
                    });
                } finally {
                    Host.EndWork();
                }
            });
        }
    }
}
