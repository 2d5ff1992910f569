/*
 * A small OData client shared by the forms. Get reads an entity set and wraps it in Response;
 * Create and Update post or patch records, one request each, through Send. A single static
 * HttpClient serves all calls.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Obsalin.Shared
{
    /// <summary>Talks to the suite's REST (OData) server.</summary>
    public static class AxRestApi
    {
        /// <summary>
        /// Reused across every request instead of being created per call.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public class Entity
        {
            public string ID { get; set; }
            public string OwnerID { get; set; }
            public string Title { get; set; }
            public string ModuleKey { get; set; }
        }

        public class ResponseObject
        {
            public string EntityName { get; set; }
            public int Count { get; set; }
            public List<Entity> Entities { get; set; } = new List<Entity>();
        }

        public class Response
        {
            public ResponseObject ResponseObject { get; set; } = new ResponseObject();
            public List<Entity> ResponseList => ResponseObject.Entities;
        }

        /// <summary>Reads an entity set; the entity's name is the last part of the address's path.</summary>
        public static async Task<Response> Get(Account account, string url)
        {
            var json = await client.GetStringAsync(url);
            var odata = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            // The payload's "value" array is serialized again and read as a list of Entity; fields
            // that Entity lacks are dropped.
            var entities = JsonConvert.DeserializeObject<List<Entity>>(JsonConvert.SerializeObject(odata["value"]));
            // For example, ".../odata/ModulesMyList" gives EntityName "ModulesMyList". Count takes
            // @odata.count when the server sends it, and otherwise the number of entities read.
            var path = new System.Uri(url).AbsolutePath;
            return new Response
            {
                ResponseObject = new ResponseObject
                {
                    EntityName = path.Substring(path.LastIndexOf('/') + 1),
                    Entities = entities,
                    Count = odata.TryGetValue("@odata.count", out var count) ? System.Convert.ToInt32(count) : entities.Count
                }
            };
        }

        public static Task Create<T>(Account account, string url, IEnumerable<T> data) => Send(account, HttpMethod.Post, url, data);

        public static Task Update<T>(Account account, string url, IEnumerable<T> data) => Send(account, new HttpMethod("PATCH"), url, data);

        /// <summary>Sends each record; the server takes the account that the header names as the owner of what it creates.</summary>
        private static async Task Send<T>(Account account, HttpMethod method, string url, IEnumerable<T> data)
        {
            foreach (var item in data)
            {
                // Null properties are left out of the body, so a PATCH only sends the fields that
                // are set.
                var body = JsonConvert.SerializeObject(item, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                var request = new HttpRequestMessage(method, url) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
                request.Headers.Add("X-Account-Id", account.Id);
                // Records go one at a time, in order.
                var response = await client.SendAsync(request);
                // The first failing status throws. Records sent before it stay on the server, and
                // the rest are not sent.
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
