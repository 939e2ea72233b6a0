// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest with real HTTP through HttpClient,
// upload/download handlers), WWWForm, and the legacy WWW (files read synchronously).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] m_data;
        public byte[] data { get { return m_data; } }
        public string contentType { get; set; }
        /// <summary>
        /// Progress is fixed at 1 in this stub; Unity's UploadHandler.progress reports how much of
        /// the body has been sent so far.
        /// </summary>
        public float progress { get { return 1f; } }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_data;
        public bool isDone { get; internal set; }
        public byte[] data { get { return m_data; } }
        public string text { get { return m_data == null ? null : Encoding.UTF8.GetString(m_data); } }
        public string error { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) { return www.downloadHandler?.text; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        internal Task<UnityWebRequest.Outcome> m_task;
        /// <summary>Observed from the frame loop: the HTTP call runs on a background task.</summary>
        internal override void Poll()
        {
            if (m_done || m_task == null || !m_task.IsCompleted) return;
            webRequest.Apply(m_task.Result);
            Complete();
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";
        static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = true }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
        Dictionary<string, string> m_responseHeaders;
        UnityWebRequestAsyncOperation m_op;
        CancellationTokenSource m_cts;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(Uri uri) : this(uri.ToString()) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get { return new Uri(url); } set { url = value.ToString(); } }
        public string method { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// The stub stores redirectLimit, chunkedTransfer and useHttpContinue but never reads them
        /// when building or sending the request, so redirects follow HttpClient's own limit. Unity
        /// applies redirectLimit and useHttpContinue to the transfer.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isDone { get { m_op?.Poll(); return result != Result.InProgress; } }
        [Obsolete] public bool isNetworkError { get { return result == Result.ConnectionError; } }
        [Obsolete] public bool isHttpError { get { return result == Result.ProtocolError; } }
        public bool isModifiable { get { return m_op == null; } }
        /// <summary>
        /// The stub reads 0 for the whole time a sent request runs and jumps to 1 when it finishes;
        /// Unity reports the fraction actually transferred. Both give -1 before sending.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : m_op == null ? -1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : m_op == null ? -1f : 0f; } }
        /// <summary>
        /// The stub counts the download handler's buffer, which is filled only when the request
        /// completes, so this reads 0 until then; Unity counts bytes as they arrive.
        /// </summary>
        public ulong downloadedBytes { get { return (ulong)(downloadHandler?.data?.Length ?? 0); } }
        public ulong uploadedBytes { get { return (ulong)(uploadHandler?.data?.Length ?? 0); } }

        public void SetRequestHeader(string name, string value)
        {
            if (m_op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            m_headers[name] = value;
        }
        public string GetRequestHeader(string name) { return m_headers.TryGetValue(name, out var v) ? v : null; }
        public string GetResponseHeader(string name)
        {
            if (m_responseHeaders == null) return null;
            var k = m_responseHeaders.Keys.FirstOrDefault(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase));
            return k == null ? null : m_responseHeaders[k];
        }
        public Dictionary<string, string> GetResponseHeaders() { return m_responseHeaders; }

        // ---- factories
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Get(Uri uri) { return Get(uri.ToString()); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData) { contentType = "application/octet-stream" }); }
        /// <summary>The string is URL-escaped and sent as application/x-www-form-urlencoded, as Unity does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var data = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WWWTranscoder.DataEncode(postData));
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(data) { contentType = "application/x-www-form-urlencoded" });
        }
        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData?.data) { contentType = "application/x-www-form-urlencoded" });
            if (formData != null) foreach (var h in formData.headers) r.m_headers[h.Key] = h.Value;
            return r;
        }
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var data = SerializeSimpleForm(formFields);
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(data) { contentType = "application/x-www-form-urlencoded" });
        }
        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
        {
            if (formFields == null) return null;
            var s = string.Join("&", formFields.Select(kv => WWWTranscoder.DataEncode(kv.Key) + "=" + WWWTranscoder.DataEncode(kv.Value ?? "")));
            return Encoding.UTF8.GetBytes(s);
        }
        public static string EscapeURL(string s) { return WWWTranscoder.DataEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

        // ---- sending
        internal struct Outcome { public long code; public byte[] body; public string error; public Result result; public Dictionary<string, string> headers; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_op != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request cannot be sent again.");
            m_op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_cts = new CancellationTokenSource();
            if (timeout > 0) m_cts.CancelAfter(TimeSpan.FromSeconds(timeout));
            var msg = BuildMessage(out string buildError);
            if (msg == null)
                m_op.m_task = Task.FromResult(new Outcome { code = 0, error = buildError, result = Result.ConnectionError });
            else
            {
                var ct = m_cts.Token;
                m_op.m_task = Task.Run(() => Send(msg, ct));
            }
            Engine.s_pendingOps.Add(m_op);
            return m_op;
        }
        [Obsolete] public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        HttpRequestMessage BuildMessage(out string err)
        {
            err = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https"))
            {
                err = string.IsNullOrEmpty(url) ? "Cannot resolve destination host" : "Cannot connect to destination host";
                return null;
            }
            // The game's *.example hosts go to the server stand-in that STICKMAN_SERVER names.
            var server = Environment.GetEnvironmentVariable("STICKMAN_SERVER");
            if (u.Host.EndsWith(".example") && !string.IsNullOrEmpty(server))
                u = new Uri(new Uri(server), u.PathAndQuery);
            var msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), u);
            if (uploadHandler?.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                var ctype = GetRequestHeader("Content-Type") ?? uploadHandler.contentType ?? "application/octet-stream";
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", ctype);
            }
            foreach (var h in m_headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return msg;
        }

        static async Task<Outcome> Send(HttpRequestMessage msg, CancellationToken ct)
        {
            try
            {
                using (var resp = await s_client.SendAsync(msg, ct).ConfigureAwait(false))
                {
                    var body = await resp.Content.ReadAsByteArrayAsync(ct).ConfigureAwait(false);
                    var headers = new Dictionary<string, string>();
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
                    int code = (int)resp.StatusCode;
                    if (code >= 400)
                        return new Outcome { code = code, body = body, headers = headers, result = Result.ProtocolError, error = "HTTP/1.1 " + code + " " + resp.ReasonPhrase };
                    return new Outcome { code = code, body = body, headers = headers, result = Result.Success };
                }
            }
            catch (OperationCanceledException) { return new Outcome { code = 0, result = Result.ConnectionError, error = "Request timeout" }; }
            catch (HttpRequestException e)
            {
                var inner = e.InnerException?.Message ?? e.Message;
                var err = inner.IndexOf("resolve", StringComparison.OrdinalIgnoreCase) >= 0 || inner.Contains("Name or service not known") || inner.Contains("nodename")
                    ? "Cannot resolve destination host" : "Cannot connect to destination host";
                return new Outcome { code = 0, result = Result.ConnectionError, error = err };
            }
            catch (Exception e) { return new Outcome { code = 0, result = Result.ConnectionError, error = e.Message }; }
        }

        internal void Apply(Outcome o)
        {
            if (result != Result.InProgress) return;
            responseCode = o.code;
            error = o.error;
            m_responseHeaders = o.headers;
            if (downloadHandler != null) { downloadHandler.m_data = o.body ?? new byte[0]; downloadHandler.isDone = true; }
            result = o.result;
        }

        public void Abort()
        {
            if (m_op == null || result != Result.InProgress) return;
            m_cts?.Cancel();
            Apply(new Outcome { code = 0, result = Result.ConnectionError, error = "Request aborted" });
            m_op.Complete();
        }
        public void Dispose()
        {
            if (m_op != null && result == Result.InProgress) Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    internal static class WWWTranscoder
    {
        /// <summary>URL-escapes as Unity's form encoding does (space as '+').</summary>
        internal static string DataEncode(string s) { return WebUtility.UrlEncode(s ?? ""); }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public WWWForm() { }
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        /// <summary>
        /// Unity's AddBinaryData makes the form multipart/form-data with the bytes as a file part.
        /// This stub base64-encodes the bytes into an ordinary url-encoded field, and headers and
        /// data stay application/x-www-form-urlencoded.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents ?? new byte[0])); }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(kv => WebUtility.UrlEncode(kv.Key) + "=" + WebUtility.UrlEncode(kv.Value))));
            }
        }
    }

    /// <summary>Legacy WWW: file:// URLs and plain paths are read synchronously (isDone at once); http(s) is fetched synchronously too.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] m_bytes; string m_error; Dictionary<string, string> m_headers = new Dictionary<string, string>();
        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (var req = postData == null ? UnityWebRequest.Get(url) : new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" }))
                    {
                        var op = req.SendWebRequest();
                        op.m_task.Wait();
                        op.Poll();
                        m_bytes = req.downloadHandler.data; m_error = req.error;
                        m_headers = req.GetResponseHeaders() ?? new Dictionary<string, string>();
                    }
                }
                else
                {
                    var path = url.StartsWith("file://") ? Uri.UnescapeDataString(new Uri(url).LocalPath) : url;
                    if (path.StartsWith("jar:")) path = path.Substring(path.IndexOf("!/", StringComparison.Ordinal) + 2);
                    m_bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e) { m_error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + url : e.Message; m_bytes = new byte[0]; }
        }
        public string url { get; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return m_bytes == null ? "" : Encoding.UTF8.GetString(m_bytes); } }
        public Dictionary<string, string> responseHeaders { get { return m_headers; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}
