/*
 * Queries the shared test server's OData list endpoint through AxRestApi with one account, and
 * checks which records each filter keeps, the count it reports and the entity name it returns. The
 * class joins the "server" collection, and every query goes to the fixture's URL.
 */
using Obsalin;
using Obsalin.Shared;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class RestApiTests
    {
        private readonly ServerFixture server;
        public RestApiTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Runs the async Get on a thread-pool thread and blocks on Result so the synchronous facts
        /// can use it. Any failure comes out wrapped in an AggregateException.
        /// </summary>
        private static AxRestApi.Response Get(Account account, string url) => Task.Run(() => AxRestApi.Get(account, url)).Result;

        [Fact]
        public void FilterKeepsOnlyMatchingRecords()
        {
            var account = new Account { Id = "1", RestUrl = server.Url };
            // Records with a positive ParentId that are owner records must be exactly the ones
            // among 101 to 104 that the filter keeps: 101 and 102 stay, and 103 and 104 are
            // dropped.
            var owned = Get(account, server.Url + "/odata/ModulesMyList?filter=ParentId gt 0 and IsOwnerRecord eq true");
            Assert.Equal("ModulesMyList", owned.ResponseObject.EntityName);
            var ids = owned.ResponseList.Select(e => e.ID).ToList();
            Assert.Contains("101", ids);
            Assert.Contains("102", ids);
            Assert.DoesNotContain("103", ids);
            Assert.DoesNotContain("104", ids);

            // With $count=true the response object carries the match count, which here is one
            // record, 102.
            var one = Get(account, server.Url + "/odata/ModulesMyList?$filter=(ParentId gt 0 and ListID eq '102')&$count=true");
            Assert.Equal(1, one.ResponseObject.Count);
            Assert.Equal("Spare parts suppliers", one.ResponseList.Single().Title);

            // A ListID that matches nothing still returns a response, with its count at zero.
            var miss = Get(account, server.Url + "/odata/ModulesMyList?filter=ParentId gt 0 and ListID eq 'none'&$count=true");
            Assert.Equal(0, miss.ResponseObject.Count);
        }
    }
}
