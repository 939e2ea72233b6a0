// Stand-in for the game's web server (the config and notice endpoints of the SDK hosts), served on
// 127.0.0.1. UnityWebRequest sends the game's *.example hosts here when STICKMAN_SERVER names it.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServerStub
{
    /// <summary>
    /// Answers POST /api/v1/getConfig with the config JSON and POST /api/v1/fetch with the notice
    /// JSON it is given; any other path is 404. Port 0 takes a free loopback port.
    /// </summary>
    public sealed class SdkServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string ConfigJson { get; set; }
        public string NoticeJson { get; set; }
        public string Url { get; private set; }

        public SdkServer(string configJson, string noticeJson)
        {
            ConfigJson = configJson;
            NoticeJson = noticeJson;
        }

        public SdkServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
            return this;
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string body = null;
                if (ctx.Request.HttpMethod == "POST")
                {
                    if (ctx.Request.Url.AbsolutePath == "/api/v1/getConfig") body = ConfigJson;
                    else if (ctx.Request.Url.AbsolutePath == "/api/v1/fetch") body = NoticeJson;
                }
                await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
                ctx.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }
}
