using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace time.track.logic
{
    /// <summary>
    /// Client of the uMan web service at the address the user types in the integration pages. It
    /// reads the employees (GET employees) and sends clockings (POST movements) as JSON, signed in
    /// with the login and password of the page (HTTP basic authentication).
    /// </summary>
    public class uManWS
    {
        private readonly string _url;
        private readonly string _login;
        private readonly string _password;

        public uManWS(string url, string login, string password)
        {
            _url = url.TrimEnd('/');
            _login = login;
            _password = password;
        }

        /// <summary>
        /// Reads the employees of the given company token (all companies when empty); the request
        /// is given up after timeoutSeconds. A reply that is not a success throws.
        /// </summary>
        public async Task<List<EmployeeUMan>> GetEmployees(string companyToken, int timeoutSeconds)
        {
            using (HttpClient client = CreateClient(timeoutSeconds))
            {
                string url = _url + "/employees";
                if (!string.IsNullOrEmpty(companyToken))
                    url += "?companyToken=" + Uri.EscapeDataString(companyToken);

                HttpResponseMessage response = await client.GetAsync(url);
                string content = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException($"uMan GET employees: {(int)response.StatusCode} {content}");

                return JsonConvert.DeserializeObject<List<EmployeeUMan>>(content) ?? new List<EmployeeUMan>();
            }
        }

        /// <summary>
        /// Sends the clockings in one request. A reply that is not a success throws.
        /// </summary>
        public async Task SendMovementsAsync(List<MovementUMan> movements)
        {
            using (HttpClient client = CreateClient(100))
            {
                string json = JsonConvert.SerializeObject(movements);
                HttpResponseMessage response = await client.PostAsync(_url + "/movements", new StringContent(json, Encoding.UTF8, "application/json"));
                if (!response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    throw new HttpRequestException($"uMan POST movements: {(int)response.StatusCode} {content}");
                }
            }
        }

        private HttpClient CreateClient(int timeoutSeconds)
        {
            HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeoutSeconds) };
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(_login + ":" + _password)));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return client;
        }

        /// <summary>
        /// An employee as uMan gives it.
        /// </summary>
        public class EmployeeUMan
        {
            public string employeeId { get; set; }
            public string name { get; set; }
            public string departmentId { get; set; }
            public string departmentDescription { get; set; }
            public DateTime admissionDate { get; set; }
            public DateTime resignationDate { get; set; }
            public string companyToken { get; set; }
        }

        /// <summary>
        /// A clocking as uMan takes it.
        /// </summary>
        public class MovementUMan
        {
            public string EmployeeId { get; set; }
            public DateTime Timestamp { get; set; }
            public string TerminalId { get; set; }
            public string EmployeeCompany { get; set; }
        }
    }
}
