// Stands in for a Safire people-counting IP camera, the far side of SafireConnector.
// It answers on 127.0.0.1 the HTTP calls the connector makes, with XML in the camera's namespace
// http://www.ipc.com/ver10 and HTTP basic authentication against the login and password it was
// started with:
//   on the HTTP port:          GET /GetPortConfig (gives the long-polling port),
//                              POST /SetAlarmServerConfig, GET /GetAlarmServerConfig (the alarm
//                              server address and port, kept as sent)
//   on the long-polling port:  POST /SetSubscribe (PASSLINECOUNT subscription; gives the
//                              serverAddress to poll), GET {serverAddress} and POST /GetPullMessages
//                              (long poll: answers as soon as the line counter changed, else after
//                              the timeout asked for, with the running enter and exit counts)
// People crossing the counting line are told to it with PersonEntered / PersonExited (or "in" and
// "out" lines on the console of Program).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Safire
{
    public sealed class SafireCamera : IDisposable
    {
        private static readonly XNamespace Ns = "http://www.ipc.com/ver10";

        private readonly HttpListener httpListener = new HttpListener();
        private readonly HttpListener longPollingListener = new HttpListener();
        private readonly string login;
        private readonly string password;
        private readonly object sync = new object();

        private int enterCount;
        private int exitCount;
        private int eventId;          // goes up with every person counted
        private int deliveredEventId; // the last event a poll has answered with
        private bool subscribed;
        private string alarmServerAddr = "";
        private string alarmServerPort = "0";

        public int HttpPort { get; }
        public int LongPollingPort { get; }

        public SafireCamera(int httpPort, int longPollingPort, string login, string password)
        {
            HttpPort = httpPort;
            LongPollingPort = longPollingPort;
            this.login = login;
            this.password = password;
            httpListener.Prefixes.Add($"http://127.0.0.1:{httpPort}/");
            longPollingListener.Prefixes.Add($"http://127.0.0.1:{longPollingPort}/");
        }

        public string SubscriptionUrl => $"http://127.0.0.1:{LongPollingPort}/IPC/event/subsription";

        /// <summary>The alarm server the connector configured (serverAddr:serverPort).</summary>
        public string AlarmServer
        {
            get { lock (sync) return alarmServerAddr + ":" + alarmServerPort; }
        }

        public bool Subscribed
        {
            get { lock (sync) return subscribed; }
        }

        public void PersonEntered() => Count(true);

        public void PersonExited() => Count(false);

        private void Count(bool enter)
        {
            lock (sync)
            {
                if (enter) enterCount++; else exitCount++;
                eventId++;
                Monitor.PulseAll(sync);
            }
        }

        public void Start()
        {
            httpListener.Start();
            longPollingListener.Start();
            new Thread(() => Serve(httpListener)) { IsBackground = true }.Start();
            new Thread(() => Serve(longPollingListener)) { IsBackground = true }.Start();
        }

        private void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                // Each request on its own thread, so a held long poll does not block the others.
                new Thread(() =>
                {
                    try { Handle(context, listener == longPollingListener); }
                    catch (Exception ex) { Reply(context, 500, Config(new XElement(Ns + "error", ex.Message))); }
                }) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext context, bool onLongPollingPort)
        {
            HttpListenerRequest request = context.Request;
            if (!Authorized(request.Headers["Authorization"]))
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"IPC\"");
                Reply(context, 401, Config(new XElement(Ns + "status", "unauthorized")));
                return;
            }

            string body = "";
            if (request.HasEntityBody)
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();

            string path = request.Url.AbsolutePath;
            if (!onLongPollingPort && path == "/GetPortConfig" && request.HttpMethod == "GET")
            {
                Reply(context, 200, Config(new XElement(Ns + "longPollingPort", new XAttribute("type", "uint16"), LongPollingPort)));
            }
            else if (!onLongPollingPort && path == "/SetAlarmServerConfig" && request.HttpMethod == "POST")
            {
                XElement server = XDocument.Parse(body).Root.Element(Ns + "alarmServer");
                lock (sync)
                {
                    alarmServerAddr = server.Element(Ns + "serverAddr").Value;
                    alarmServerPort = server.Element(Ns + "serverPort").Value;
                }
                Reply(context, 200, Config(new XElement(Ns + "status", "success")));
            }
            else if (!onLongPollingPort && path == "/GetAlarmServerConfig" && request.HttpMethod == "GET")
            {
                lock (sync)
                    Reply(context, 200, Config(new XElement(Ns + "alarmServer",
                        new XElement(Ns + "serverAddr", new XAttribute("type", "string"), new XCData(alarmServerAddr)),
                        new XElement(Ns + "serverPort", new XAttribute("type", "uint16"), alarmServerPort))));
            }
            else if (onLongPollingPort && path == "/SetSubscribe" && request.HttpMethod == "POST")
            {
                bool passLine = XDocument.Parse(body).Descendants(Ns + "smartType").Any(e => e.Value.Trim() == "PASSLINECOUNT");
                if (!passLine)
                {
                    Reply(context, 400, Config(new XElement(Ns + "status", "unsupported smartType")));
                    return;
                }
                lock (sync)
                    subscribed = true;
                Reply(context, 200, Config(new XElement(Ns + "serverAddress", new XAttribute("type", "string"), SubscriptionUrl)));
            }
            else if (onLongPollingPort && (path == "/IPC/event/subsription" || path.EndsWith("/GetPullMessages")))
            {
                int timeout = 20;
                if (body != "")
                {
                    XElement t = XDocument.Parse(body).Root.Element(Ns + "timeout");
                    if (t != null) timeout = int.Parse(t.Value);
                }
                Reply(context, 200, Poll(timeout));
            }
            else
            {
                Reply(context, 404, Config(new XElement(Ns + "status", "not found")));
            }
        }

        /// <summary>
        /// Waits until a person was counted after the last answered poll (or the timeout ends) and
        /// answers with the running counts; an unsubscribed camera has nothing to give.
        /// </summary>
        private string Poll(int timeoutSeconds)
        {
            lock (sync)
            {
                DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
                while (subscribed && eventId == deliveredEventId && DateTime.Now < end)
                    Monitor.Wait(sync, end - DateTime.Now);

                if (!subscribed || eventId == deliveredEventId)
                    return Config();

                deliveredEventId = eventId;
                return Config(new XElement(Ns + "alarmInfoList", new XAttribute("type", "list"), new XAttribute("count", 1),
                    new XElement(Ns + "item",
                        new XElement(Ns + "smartType", new XAttribute("type", "openAlramObj"), "PASSLINECOUNT"),
                        new XElement(Ns + "eventType", "PASSLINECOUNT"),
                        new XElement(Ns + "eventId", eventId),
                        new XElement(Ns + "enterCount", new XAttribute("type", "uint32"), enterCount),
                        new XElement(Ns + "exitCount", new XAttribute("type", "uint32"), exitCount),
                        new XElement(Ns + "dataTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")))));
            }
        }

        private static string Config(params object[] content)
        {
            XElement config = new XElement(Ns + "config", new XAttribute("version", "1.0"), content);
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + config;
        }

        private bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic "))
                return false;
            return Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6))) == login + ":" + password;
        }

        private static void Reply(HttpListenerContext context, int status, string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            lock (sync)
            {
                subscribed = false;
                Monitor.PulseAll(sync);
            }
            httpListener.Close();
            longPollingListener.Close();
        }
    }
}
