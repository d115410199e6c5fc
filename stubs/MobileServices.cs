// Stand-in for the Azure Mobile Services client library (Microsoft.WindowsAzure.MobileServices): a
// small client over HttpClient with the members the program calls. Custom APIs are /api/<name>,
// tables are /tables/<name>, and the application key travels in the X-ZUMO-APPLICATION header.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        readonly HttpClient http;

        public MobileServiceClient(string applicationUrl, string applicationKey)
        {
            http = new HttpClient { BaseAddress = new Uri(applicationUrl) };
            http.DefaultRequestHeaders.Add("X-ZUMO-APPLICATION", applicationKey);
        }

        /// <summary>The signed-in user, whose token the requests carry in X-ZUMO-AUTH; null for none.</summary>
        public MobileServiceUser CurrentUser
        {
            get { return currentUser; }
            set
            {
                currentUser = value;
                http.DefaultRequestHeaders.Remove("X-ZUMO-AUTH");
                if (value != null)
                    http.DefaultRequestHeaders.Add("X-ZUMO-AUTH", value.MobileServiceAuthenticationToken);
            }
        }
        MobileServiceUser currentUser;

        /// <summary>
        /// Signs in at the service's /login/&lt;provider&gt; with the provider's token, and keeps the user.
        /// </summary>
        public async Task<MobileServiceUser> LoginAsync(string provider, JObject token)
        {
            JToken answer = await SendAsync(HttpMethod.Post, "login/" + provider, token);
            CurrentUser = new MobileServiceUser((string)answer["user"]["userId"]) { MobileServiceAuthenticationToken = (string)answer["authenticationToken"] };
            return CurrentUser;
        }

        /// <summary>Forgets the signed-in user: requests no longer carry an authentication token.</summary>
        public void Logout()
        {
            CurrentUser = null;
        }

        public MobileServiceTable<T> GetTable<T>()
        {
            return new MobileServiceTable<T>(this);
        }

        public Task<JToken> InvokeApiAsync(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            return InvokeApiAsync(apiName, null, method, parameters);
        }

        public Task<JToken> InvokeApiAsync(string apiName, JToken body, HttpMethod method, IDictionary<string, string> parameters)
        {
            return SendAsync(method, "api/" + apiName + Query(parameters), body);
        }

        internal async Task<JToken> SendAsync(HttpMethod method, string path, JToken body)
        {
            var request = new HttpRequestMessage(method, path);
            if (body != null)
                request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
            using (var response = await http.SendAsync(request))
            {
                response.EnsureSuccessStatusCode();
                string text = await response.Content.ReadAsStringAsync();
                return text.Length == 0 ? null : JToken.Parse(text);
            }
        }

        static string Query(IDictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return "";
            return "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    /// <summary>One table of the mobile service, read and written as JSON rows.</summary>
    public class MobileServiceTable<T>
    {
        readonly MobileServiceClient client;
        readonly string filter;

        internal MobileServiceTable(MobileServiceClient client, string filter = null)
        {
            this.client = client;
            this.filter = filter;
        }

        string Path { get { return "tables/" + typeof(T).Name; } }

        /// <summary>Rows whose member equals a value: the test is sent to the service as an OData $filter.</summary>
        public MobileServiceTable<T> Where(Expression<Func<T, bool>> predicate)
        {
            var test = (BinaryExpression)predicate.Body;
            var member = (MemberExpression)test.Left;
            object value = Expression.Lambda(test.Right).Compile().DynamicInvoke();
            return new MobileServiceTable<T>(client, member.Member.Name + " eq " + JsonConvert.SerializeObject(value).Replace('"', '\''));
        }

        public async Task<List<T>> ToListAsync()
        {
            JToken rows = await client.SendAsync(HttpMethod.Get, Path + (filter == null ? "" : "?$filter=" + Uri.EscapeDataString(filter)), null);
            return rows == null ? new List<T>() : rows.ToObject<List<T>>();
        }

        public Task InsertAsync(T instance)
        {
            return client.SendAsync(HttpMethod.Post, Path, JObject.FromObject(instance));
        }

        public Task UpdateAsync(T instance)
        {
            JObject row = JObject.FromObject(instance);
            return client.SendAsync(new HttpMethod("PATCH"), Path + "/" + Uri.EscapeDataString((string)(row["Id"] ?? row["id"])), row);
        }
    }

    public class MobileServiceUser
    {
        public MobileServiceUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; }
        public string MobileServiceAuthenticationToken { get; set; }
    }
}
