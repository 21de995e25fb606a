using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace time.track.logic
{
    /// <summary>
    /// Client of the Talentia HR API at the address the user types in the Talentia pages. It signs
    /// in with the login and password (POST login, which returns the token) when Token is empty,
    /// then reads the employees (GET employees, the JSON text is returned as it is) and sends
    /// clockings (POST movements) with that token as a bearer token.
    /// </summary>
    public class TalentiaApi
    {
        private readonly string _url;
        private readonly string _login;
        private readonly string _password;

        /// <summary>
        /// When this is null or empty, the next call signs in first and stores the returned token
        /// here. Clearing it forces a fresh login on the next call.
        /// </summary>
        public string Token { get; set; }

        public TalentiaApi(Logic logic, string url, string login, string password)
        {
            // Trimming the trailing slash keeps a single slash before the paths added below, e.g.
            // "x/api/" + "/employees" becomes "x/api/employees".
            _url = url.TrimEnd('/');
            _login = login;
            _password = password;
        }

        public async Task<string> GetEmployees()
        {
            // Each call builds and disposes its own client, which is also where the login happens
            // when there is no token.
            using (HttpClient client = await CreateClient())
            {
                HttpResponseMessage response = await client.GetAsync(_url + "/employees");
                return await ReadContent(response, "GET employees");
            }
        }

        public async Task<string> AddMovements(Movements movement)
        {
            using (HttpClient client = await CreateClient())
            {
                string json = JsonConvert.SerializeObject(movement);
                HttpResponseMessage response = await client.PostAsync(_url + "/movements", new StringContent(json, Encoding.UTF8, "application/json"));
                return await ReadContent(response, "POST movements");
            }
        }

        /// <summary>
        /// The login request goes out before the Authorization header is set, so it carries no
        /// bearer token. Every later request on this client carries Token, even when it is null.
        /// </summary>
        private async Task<HttpClient> CreateClient()
        {
            HttpClient client = new HttpClient();
            if (string.IsNullOrEmpty(Token))
            {
                string json = JsonConvert.SerializeObject(new { username = _login, password = _password });
                HttpResponseMessage response = await client.PostAsync(_url + "/login", new StringContent(json, Encoding.UTF8, "application/json"));
                // If the reply has no "token" field, Token stays null and the next call signs in
                // again.
                Token = (string)JObject.Parse(await ReadContent(response, "POST login"))["token"];
            }
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            return client;
        }

        private static async Task<string> ReadContent(HttpResponseMessage response, string call)
        {
            // The body is read before the status is checked so that a failure message can carry
            // the server's text along with the status code.
            string content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"Talentia {call}: {(int)response.StatusCode} {content}");
            return content;
        }

        public class Root
        {
            public Data data { get; set; }
        }

        public class Data
        {
            public List<PERSON> PERSON { get; set; }
        }

        public class PERSON
        {
            public string PERSON_ID { get; set; }
            public string NumeroDeFuncionario { get; set; }
            public string NomeDeColaborador { get; set; }
            public string Genero { get; set; }
            public string DataDeNascimento { get; set; }
            public List<COMPANYRELATIONSHIP> _COMPANYRELATIONSHIP { get; set; }
        }

        public class COMPANYRELATIONSHIP
        {
            public DateTime DataDeAdimissao { get; set; }
            public DateTime DataDeInativacao { get; set; }
        }

        public class Movements
        {
            public string UserIdentifier { get; set; }
            public string Startdate { get; set; }
            public string Enddate { get; set; }
        }
    }
}
