using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>Starts the portal once with the README's start command, on a fresh copy of site/.</summary>
    public class PortalFixture : IDisposable
    {
        public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("TIMETRACK_TEST_PORT") ?? "18080");
        public static readonly string Root = FindRoot();
        public readonly string Site = Path.Combine(Path.GetTempPath(), "timetrack-test-" + Guid.NewGuid().ToString("N"));
        public readonly string BaseUrl = "http://127.0.0.1:" + Port + "/";
        readonly Process process;

        public PortalFixture()
        {
            Directory.CreateDirectory(Site);
            var psi = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["TIMETRACK_PORT"] = Port.ToString();
            psi.EnvironmentVariables["TIMETRACK_SITE"] = Site;
            process = Process.Start(psi);
            var log = new System.Text.StringBuilder();
            process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            process.BeginErrorReadLine();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("TimeTrack portal:")) lock (log) log.AppendLine(line);
            if (line == null) { process.WaitForExit(); throw new InvalidOperationException("the portal did not start:\n" + log); }
            process.StandardOutput.ReadToEndAsync();
            CreateDatabase();
        }

        public static readonly string Database = (Environment.GetEnvironmentVariable("TIMETRACK_TEST_DB") ?? "timetrack") + "_portal";
        /// <summary>The connection string of the portal's database, as the tests open it.</summary>
        public static readonly string Connection = "Data Source=127.0.0.1;User ID=postgres;Password=postgres;Initial Catalog=" + Database;

        /// <summary>The program's own first run: FormDatabase creates the database (asked twice, as the page does) and leads to FormLogin.</summary>
        void CreateDatabase()
        {
            var factory = System.Data.Common.DbProviderFactories.GetFactory("SqlServer");
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = "Data Source=127.0.0.1;User ID=postgres;Password=postgres";
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "DROP DATABASE IF EXISTS " + Database + " WITH (FORCE)";
                command.ExecuteNonQuery();
            }
            var browser = new Browser(BaseUrl);
            browser.Get("");
            for (int i = 0; i < 2 && browser.Url.Contains("FormDatabase.aspx"); i++)
                browser.Post(new Dictionary<string, string> { { "ASPxTextBoxServer", "127.0.0.1" }, { "ASPxTextBoxLogin", "postgres" }, { "ASPxTextBoxPassword", "postgres" }, { "ASPxTextBoxDatabase", Database } }, "ButtonOk");
            if (!browser.Url.Contains("FormLogin.aspx")) throw new InvalidOperationException("the first run did not lead to FormLogin: " + browser.Url);
        }

        /// <summary>Signs the browser in as the administrator of a new database (README) and returns the page it lands on.</summary>
        public string SignIn(Browser browser, string login = "admin", string password = "admin")
        {
            browser.Get("Common/FormLogin.aspx");
            return browser.Post(new Dictionary<string, string> { { "ASPxTextBoxLogin", login }, { "ASPxTextBoxPassword", password } }, "ButtonOk");
        }

        /// <summary>A new browser signed in (as the administrator unless told otherwise), past the sign-in page.</summary>
        public Browser SignedIn(string login = "admin", string password = "admin")
        {
            var browser = new Browser(BaseUrl);
            SignIn(browser, login, password);
            Assert.DoesNotContain("FormLogin.aspx", browser.Url);
            return browser;
        }

        static string FindRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public void Dispose()
        {
            try { Process.Start("kill", "-TERM " + process.Id).WaitForExit(); process.WaitForExit(10000); } catch { }
        }
    }

    /// <summary>A browser session: cookies, and forms posted back with the page's own hidden fields.</summary>
    public class Browser
    {
        readonly HttpClient client;
        public string Url { get; private set; }
        public string Html { get; private set; }

        public Browser(string baseUrl)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true }) { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromMinutes(5) };
        }

        public string Get(string url)
        {
            var r = client.GetAsync(url).Result;
            Url = r.RequestMessage.RequestUri.ToString();
            return Html = r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts JSON in the browser's session, as a page's script calls a page method or a web service's method.</summary>
        public HttpResponseMessage PostJson(string url, string json) =>
            client.PostAsync(url, new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result;

        /// <summary>Posts the page's form as multipart with one file in its upload control, as a browser sends it (with the submit button pressed, if one is named).</summary>
        public string PostFile(string fileName, byte[] bytes, string button = "")
        {
            var form = new MultipartFormDataContent();
            foreach (Match m in Regex.Matches(Html, @"<input type=""hidden"" name=""([^""]+)""[^>]*value=""([^""]*)"""))
                form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
            form.Add(new ByteArrayContent(bytes), Regex.Match(Html, @"<input type=""file"" name=""([^""]+)""").Groups[1].Value, fileName);
            if (button != "")
                form.Add(new StringContent("x"), Regex.Match(Html, @"<input[^>]*type=""submit""[^>]*name=""([^""]*\$" + button + @")""").Groups[1].Value);
            return client.PostAsync(Url, form).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the current page's form: its inputs as they stand, the fields given (matched on the end of their names), and the event target.</summary>
        public string Post(IDictionary<string, string> fields, string eventTarget = "")
        {
            var values = new Dictionary<string, string>();
            var repeated = new List<KeyValuePair<string, string>>(); // further checked boxes of one name (a tree's nodes)
            foreach (Match m in Regex.Matches(Html, @"<input[^>]*>", RegexOptions.IgnoreCase))
            {
                var name = Attr(m.Value, "name");
                if (name == null) continue;
                var type = (Attr(m.Value, "type") ?? "text").ToLowerInvariant();
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, @"\schecked", RegexOptions.IgnoreCase)) continue;
                if (type == "submit" || type == "button" || type == "image") continue;
                if (type == "checkbox" && values.ContainsKey(name)) repeated.Add(new KeyValuePair<string, string>(name, WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "")));
                else values[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            foreach (Match m in Regex.Matches(Html, @"<select[^>]*name=""([^""]*)""[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var option = Regex.Match(m.Groups[2].Value, @"<option[^>]*selected[^>]*>", RegexOptions.IgnoreCase);
                if (!option.Success) option = Regex.Match(m.Groups[2].Value, @"<option[^>]*>", RegexOptions.IgnoreCase);
                if (option.Success) values[m.Groups[1].Value] = WebUtility.HtmlDecode(Attr(option.Value, "value") ?? "");
            }
            foreach (Match m in Regex.Matches(Html, @"(<textarea[^>]*>)(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                if (Attr(m.Groups[1].Value, "name") is string name) values[name] = WebUtility.HtmlDecode(m.Groups[2].Value);
            // A field given may be an unchecked check box: matched on every control's name, as a user's click would send it.
            var names = values.Keys.Concat(Regex.Matches(Html, @"<(?:input|select|textarea)[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => Attr(m.Value, "name")).Where(n => n != null)).ToList();
            foreach (var f in fields)
            {
                var name = names.FirstOrDefault(k => k == f.Key || k.EndsWith("$" + f.Key)) ?? f.Key;
                values[name] = f.Value;
                repeated.RemoveAll(v => v.Key == name);
            }
            var submit = Regex.Matches(Html, @"<input[^>]*type=""submit""[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => Attr(m.Value, "name")).FirstOrDefault(n => eventTarget != "" && n != null && (n == eventTarget || n.EndsWith("$" + eventTarget)));
            if (submit != null)
                values[submit] = "x";
            else if (eventTarget != "")
                values["__EVENTTARGET"] = Regex.Match(Html, @"__doPostBack\(&#39;([^&]*" + Regex.Escape(eventTarget) + @")&#39;|__doPostBack\('([^']*" + Regex.Escape(eventTarget) + @")'") is var t && t.Success ? (t.Groups[1].Value + t.Groups[2].Value) : eventTarget;
            var action = WebUtility.HtmlDecode(Attr(Regex.Match(Html, @"<form[^>]*>", RegexOptions.IgnoreCase).Value, "action") ?? "");
            var body = string.Join("&", values.Concat(repeated).Select(v => WebUtility.UrlEncode(v.Key) + "=" + WebUtility.UrlEncode(v.Value)));
            var r = client.PostAsync(new Uri(new Uri(Url), action), new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            Url = r.RequestMessage.RequestUri.ToString();
            return Html = r.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Ticks one more check box of the current page (its name's end and value), as a click does before the next post.</summary>
        public void Tick(string name, string value) =>
            Html = Regex.Replace(Html, @"<input type=""checkbox"" name=""[^""]*" + Regex.Escape(name) + @""" value=""" + Regex.Escape(value) + @"""", m => m.Value + @" checked=""checked""");

        static string Attr(string tag, string name)
        {
            var m = Regex.Match(tag, @"\s" + name + @"\s*=\s*(""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[2].Value + m.Groups[3].Value : null;
        }
    }

    [CollectionDefinition("portal")]
    public class PortalCollection : ICollectionFixture<PortalFixture> { }
}
