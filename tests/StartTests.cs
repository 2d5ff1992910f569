/*
 * Checks how the page starts. The embedded browser in the main container's first panel must land
 * on the server's opening page, and an account whose REST server has no lists must start without
 * logging an exception row.
 */
using Obsalin;
using Sunny.UI;
using System.IO;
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
            // The browser's source must be the server URL with this exact path.
            Assert.Equal(server.Url + "/ZXBvcg", browser.CoreWebView2.Source);
        }

        [Fact]
        public void PageOfAnAccountWithoutListsStartsWithoutError()
        {
            // A second server is started from an empty JSON seed and replaces RestUrl, so the
            // account has no lists.
            var seed = Path.GetTempFileName();
            File.WriteAllText(seed, "{}");
            using var rest = new ServerFixture(seed);
            var settings = server.Settings;
            settings["RestUrl"] = rest.Url;
            using var page = Ui.OpenReadyPage(settings);
            Ui.Get<UITabControl>(page, "Tab1").SelectedIndex = (int)TABWORK.LOGS;
            // A fixed pause of 2 gives start-up work time to write to the log.
            Ui.WaitFor(() => false, 2);
            var rows = Ui.All<ListView>(Ui.Get<AxLog>(page, "Log")).Single().Items.Cast<ListViewItem>();
            // Column 1 of each log row holds the entry kind, and no row may read Exception Error.
            Assert.DoesNotContain(rows, r => r.SubItems[1].Text == "Exception Error");
        }
    }
}
