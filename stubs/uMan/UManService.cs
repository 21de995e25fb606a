// Stands in for the uMan web service, the far side of time.track.logic.uManWS. It listens on
// 127.0.0.1 and does the exchange that client expects, with HTTP basic authentication against the
// login and password it was started with:
//   GET  {base}/employees[?companyToken=x]  the employees it holds (all, or of that company), JSON
//   POST {base}/movements                   a JSON array of clockings, kept in arrival order
//   GET  {base}/movements                   the clockings received so far, JSON
// The employees are the ones in the JSON file given at start (or added with AddEmployee).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace uMan
{
    public sealed class UManService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string login;
        private readonly string password;
        private readonly List<JObject> employees = new List<JObject>();
        private readonly List<JObject> movements = new List<JObject>();
        private readonly object sync = new object();

        /// <summary>The address the client is given, e.g. http://127.0.0.1:8700/uman/.</summary>
        public string Url { get; }

        public UManService(int port, string login, string password)
        {
            this.login = login;
            this.password = password;
            Url = $"http://127.0.0.1:{port}/uman/";
            listener.Prefixes.Add(Url);
        }

        public void AddEmployee(string employeeId, string name, string departmentId, string departmentDescription,
            DateTime admissionDate, DateTime resignationDate, string companyToken)
        {
            lock (sync)
                employees.Add(JObject.FromObject(new { employeeId, name, departmentId, departmentDescription, admissionDate, resignationDate, companyToken }));
        }

        public void LoadEmployees(string jsonFile)
        {
            lock (sync)
                employees.AddRange(JArray.Parse(File.ReadAllText(jsonFile)).Cast<JObject>());
        }

        /// <summary>The clockings received so far (EmployeeId, Timestamp, TerminalId, EmployeeCompany).</summary>
        public List<JObject> Movements
        {
            get { lock (sync) return movements.ToList(); }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Handle(context); }
                catch (Exception ex) { Reply(context, 500, JsonConvert.SerializeObject(new { error = ex.Message })); }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (!Authorized(request.Headers["Authorization"]))
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"uMan\"");
                Reply(context, 401, JsonConvert.SerializeObject(new { error = "invalid login" }));
                return;
            }

            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (path.EndsWith("/employees") && request.HttpMethod == "GET")
            {
                string company = request.QueryString["companyToken"];
                lock (sync)
                    Reply(context, 200, new JArray(employees.Where(e => string.IsNullOrEmpty(company) || (string)e["companyToken"] == company)).ToString());
            }
            else if (path.EndsWith("/movements") && request.HttpMethod == "POST")
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                JArray received = JArray.Parse(body);
                foreach (JObject movement in received.Cast<JObject>())
                {
                    if (string.IsNullOrEmpty((string)movement["EmployeeId"]) || movement["Timestamp"] == null)
                    {
                        Reply(context, 400, JsonConvert.SerializeObject(new { error = "EmployeeId and Timestamp are required" }));
                        return;
                    }
                }
                lock (sync)
                    movements.AddRange(received.Cast<JObject>());
                Reply(context, 200, JsonConvert.SerializeObject(new { received = received.Count }));
            }
            else if (path.EndsWith("/movements") && request.HttpMethod == "GET")
            {
                lock (sync)
                    Reply(context, 200, new JArray(movements).ToString());
            }
            else
            {
                Reply(context, 404, JsonConvert.SerializeObject(new { error = "not found" }));
            }
        }

        private bool Authorized(string header)
        {
            if (header == null || !header.StartsWith("Basic "))
                return false;
            string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6)));
            return pair == login + ":" + password;
        }

        private static void Reply(HttpListenerContext context, int status, string json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
