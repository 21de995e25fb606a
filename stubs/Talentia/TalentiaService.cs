// Stands in for the Talentia HR API, the far side of time.track.logic.TalentiaApi. It listens on
// 127.0.0.1 and does the exchange that client expects:
//   POST {base}/login      {"username","password"} -> {"token"} when they are the ones it was started with
//   GET  {base}/employees  with "Authorization: Bearer <token>": {"data":{"PERSON":[...]}}, the persons it holds
//   POST {base}/movements  with the bearer token: one clocking {"UserIdentifier","Startdate","Enddate"}, kept in arrival order
// The persons are the ones in the JSON file given at start (or added with AddPerson).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Talentia
{
    public sealed class TalentiaService : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string login;
        private readonly string password;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly List<JObject> persons = new List<JObject>();
        private readonly List<JObject> movements = new List<JObject>();
        private readonly object sync = new object();

        /// <summary>The address the client is given, e.g. http://127.0.0.1:8701/talentia/.</summary>
        public string Url { get; }

        public TalentiaService(int port, string login, string password)
        {
            this.login = login;
            this.password = password;
            Url = $"http://127.0.0.1:{port}/talentia/";
            listener.Prefixes.Add(Url);
        }

        public void AddPerson(string personId, string number, string name, string gender, string birthDate, DateTime admissionDate, DateTime inactivationDate)
        {
            lock (sync)
                persons.Add(JObject.FromObject(new
                {
                    PERSON_ID = personId, NumeroDeFuncionario = number, NomeDeColaborador = name, Genero = gender, DataDeNascimento = birthDate,
                    _COMPANYRELATIONSHIP = new[] { new { DataDeAdimissao = admissionDate, DataDeInativacao = inactivationDate } }
                }));
        }

        public void LoadPersons(string jsonFile)
        {
            lock (sync)
                persons.AddRange(JArray.Parse(File.ReadAllText(jsonFile)).Cast<JObject>());
        }

        /// <summary>The clockings received so far (UserIdentifier, Startdate, Enddate).</summary>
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
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (path.EndsWith("/login") && request.HttpMethod == "POST")
            {
                JObject body = JObject.Parse(Body(request));
                if ((string)body["username"] != login || (string)body["password"] != password)
                {
                    Reply(context, 401, JsonConvert.SerializeObject(new { error = "invalid login" }));
                    return;
                }
                string token = Guid.NewGuid().ToString("N");
                lock (sync)
                    tokens.Add(token);
                Reply(context, 200, JsonConvert.SerializeObject(new { token }));
                return;
            }

            string header = request.Headers["Authorization"];
            bool authorized;
            lock (sync)
                authorized = header != null && header.StartsWith("Bearer ") && tokens.Contains(header.Substring(7));
            if (!authorized)
            {
                Reply(context, 401, JsonConvert.SerializeObject(new { error = "invalid token" }));
                return;
            }

            if (path.EndsWith("/employees") && request.HttpMethod == "GET")
            {
                lock (sync)
                    Reply(context, 200, new JObject { ["data"] = new JObject { ["PERSON"] = new JArray(persons) } }.ToString());
            }
            else if (path.EndsWith("/movements") && request.HttpMethod == "POST")
            {
                JObject movement = JObject.Parse(Body(request));
                if (string.IsNullOrEmpty((string)movement["UserIdentifier"]) || !DateTime.TryParse((string)movement["Startdate"], out DateTime start) || !DateTime.TryParse((string)movement["Enddate"], out DateTime end) || end < start)
                {
                    Reply(context, 400, JsonConvert.SerializeObject(new { error = "UserIdentifier, Startdate and Enddate (not before Startdate) are required" }));
                    return;
                }
                lock (sync)
                    movements.Add(movement);
                Reply(context, 200, JsonConvert.SerializeObject(new { received = 1 }));
            }
            else
            {
                Reply(context, 404, JsonConvert.SerializeObject(new { error = "not found" }));
            }
        }

        private static string Body(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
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
