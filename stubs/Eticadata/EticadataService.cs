// Stands in for the Eticadata ERP web API, the far side of EticadataApiImportEmployees.aspx.cs.
// It listens on 127.0.0.1 and does the exchange that page expects:
//   POST {base}login     {"strLogin","strPassword","strLingua","strEmpresa","strExercicio"} -> JSON, and a session
//                        cookie, when login, password and company are the ones it was started with
//   POST {base}open      with the session cookie {"bitAbrirEmpresa",...}: opens the company in that session -> JSON
//   GET  {base}employees with the session cookie of an opened company: the employees it holds, a JSON array of
//                        {"intCodigo","strNome","strMorada1","strCodPostal","strCidade","strTelefone","strTelemovel","strEmail","bitInativo"}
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

namespace Eticadata
{
    public sealed class EticadataService : IDisposable
    {
        private const string CookieName = "EticadataSession";
        private readonly HttpListener listener = new HttpListener();
        private readonly string login;
        private readonly string password;
        private readonly string company;
        private readonly Dictionary<string, bool> sessions = new Dictionary<string, bool>();
        private readonly List<JObject> employees = new List<JObject>();
        private readonly object sync = new object();
        private readonly string baseUrl;

        public string LoginUrl => baseUrl + "login";
        public string OpenUrl => baseUrl + "open";
        public string EmployeesUrl => baseUrl + "employees";

        public EticadataService(int port, string login, string password, string company)
        {
            this.login = login;
            this.password = password;
            this.company = company;
            baseUrl = $"http://127.0.0.1:{port}/eticadata/";
            listener.Prefixes.Add(baseUrl);
        }

        public void AddEmployee(int code, string name, string address, string postalCode, string city, string phone, string cellphone, string email, bool inactive)
        {
            lock (sync)
                employees.Add(JObject.FromObject(new
                {
                    intCodigo = code, strNome = name, strMorada1 = address, strCodPostal = postalCode, strCidade = city,
                    strTelefone = phone, strTelemovel = cellphone, strEmail = email, bitInativo = inactive
                }));
        }

        public void LoadEmployees(string jsonFile)
        {
            lock (sync)
                employees.AddRange(JArray.Parse(File.ReadAllText(jsonFile)).Cast<JObject>());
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
            string session = request.Cookies[CookieName]?.Value;
            if (path.EndsWith("/login") && request.HttpMethod == "POST")
            {
                JObject body = JObject.Parse(Body(request));
                if ((string)body["strLogin"] != login || (string)body["strPassword"] != password || (string)body["strEmpresa"] != company)
                {
                    Reply(context, 401, "Login inválido");
                    return;
                }
                session = Guid.NewGuid().ToString("N");
                lock (sync)
                    sessions[session] = false;
                context.Response.Headers.Add("Set-Cookie", CookieName + "=" + session + "; path=/");
                Reply(context, 200, JsonConvert.SerializeObject(new { strEmpresa = company, strExercicio = (string)body["strExercicio"] }));
                return;
            }

            bool opened;
            lock (sync)
            {
                if (session == null || !sessions.TryGetValue(session, out opened))
                {
                    Reply(context, 401, "Sessão inválida");
                    return;
                }
            }

            if (path.EndsWith("/open") && request.HttpMethod == "POST")
            {
                JObject body = JObject.Parse(Body(request));
                bool open = (string)body["bitAbrirEmpresa"] == "true";
                lock (sync)
                    sessions[session] = open;
                Reply(context, 200, JsonConvert.SerializeObject(new { bitAberta = open, strEmpresa = company }));
            }
            else if (path.EndsWith("/employees") && request.HttpMethod == "GET")
            {
                if (!opened)
                {
                    Reply(context, 409, "Empresa não aberta");
                    return;
                }
                lock (sync)
                    Reply(context, 200, new JArray(employees).ToString());
            }
            else
            {
                Reply(context, 404, "Não encontrado");
            }
        }

        private static string Body(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static void Reply(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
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
