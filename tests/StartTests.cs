using Obsalin;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class StartTests
    {
        private readonly ServerFixture server;
        public StartTests(ServerFixture server) => this.server = server;

        [Fact]
        public void PageStartsWithTheBrowserOnTheOpeningPage()
        {
            using var page = Ui.OpenPage(server.Settings);
            var container = Ui.Get<SplitContainer>(page, "MainContainer");
            var browser = container.Panel1.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>().Single();
            Assert.True(Ui.WaitFor(() => browser.CoreWebView2?.Document?.Title == "Machines - page 1"));
            Assert.Equal(server.Url + "/ZXBvcg", browser.CoreWebView2.Source);
        }
    }
}
