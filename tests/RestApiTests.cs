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

        [Fact]
        public async Task FilterKeepsOnlyMatchingRecords()
        {
            var account = new Account { Id = "1", RestUrl = server.Url };
            var owned = await AxRestApi.Get(account, server.Url + "/odata/ModulesMyList?filter=ParentId gt 0 and IsOwnerRecord eq true");
            Assert.Equal("ModulesMyList", owned.ResponseObject.EntityName);
            Assert.Equal(new[] { "101", "102" }, owned.ResponseList.Select(e => e.ID));

            var one = await AxRestApi.Get(account, server.Url + "/odata/ModulesMyList?$filter=(ParentId gt 0 and ListID eq '102')&$count=true");
            Assert.Equal(1, one.ResponseObject.Count);
            Assert.Equal("Spare parts suppliers", one.ResponseList.Single().Title);

            var miss = await AxRestApi.Get(account, server.Url + "/odata/ModulesMyList?filter=ParentId gt 0 and ListID eq 'none'&$count=true");
            Assert.Equal(0, miss.ResponseObject.Count);
        }
    }
}
