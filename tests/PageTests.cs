using Obsalin;
using Sunny.UI;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class PageTests
    {
        private readonly ServerFixture server;
        public PageTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// The browser is the only WebView2 control in the first panel of the main split container.
        /// </summary>
        private static Microsoft.Web.WebView2.WinForms.WebView2 Browser(FrmMakinaturkiyeCom page) =>
            Ui.Get<SplitContainer>(page, "MainContainer").Panel1.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>().Single();

        [Fact]
        public void CategoryChoiceTakesTheBrowserToItsListing()
        {
            using var page = Ui.OpenReadyPage(server.Settings);
            var browser = Browser(page);
            browser.Source = new System.Uri(server.Url + "/list2.html");
            Assert.True(Ui.WaitFor(() => browser.CoreWebView2.Document?.Title == "Machines - page 2"));
            var category = Ui.Get<UIComboBox>(page, "Category");
            category.SelectedIndex = 2;
            Assert.True(Ui.WaitFor(() => browser.CoreWebView2.Source == server.Url + "/ZXBvcg"), browser.CoreWebView2.Source);
            Assert.Equal(category.Items[2], Ui.Get<AppSession>(page, "Session").Category);
        }

        [Fact]
        public void JavaScriptOfOtherOptionsIsEvaluatedAndItsErrorLogged()
        {
            using var page = Ui.OpenReadyPage(server.Settings);
            Ui.Get<UIButton>(page, "BtnOtherOptions").PerformClick();
            var options = Application.OpenForms.OfType<FrmNormalForm2>().Single();
            var script = "document.title";
            var dialogs = Ui.AnswerDialogs(DialogResult.OK, dialog => Ui.All<TextBox>(dialog).Single().Text = script);
            // The button is picked as the only UIButton at vertical position 73; the dialog
            // handler reads the variable script when the dialog opens, so assigning a new script
            // before the second click sends that one.
            var callFunction = Ui.All<UIButton>(options).Single(b => b.Location.Y == 73);
            callFunction.PerformClick();
            var logs = Ui.Get<AxLog>(page, "Log").Datas;
            Ui.Get<UITabControl>(page, "Tab1").SelectedIndex = (int)TABWORK.LOGS;
            var rows = Ui.All<ListView>(Ui.Get<AxLog>(page, "Log")).Single().Items;
            // Rows are read after switching to the log tab: column 1 holds the script and column 2
            // its result, here the title of the page loaded at start.
            Assert.True(Ui.WaitFor(() => rows.Cast<ListViewItem>().Any(r => r.SubItems[1].Text == "document.title" && r.SubItems[2].Text == "Machines - page 1")), string.Join("\n", logs.Select(l => l.Category + ":" + l.Message)) + string.Join("|", dialogs));
            script = "noSuchFunction()";
            callFunction.PerformClick();
            Assert.True(Ui.WaitFor(() => logs.Any(l => l.Message == "noSuchFunction()" && l.Category.Contains("noSuchFunction"))));
            options.Close();
        }

        [Fact]
        public void ClearCacheEmptiesTheBrowserSessionFolderAndRestarts()
        {
            var settings = server.Settings;
            using var page = Ui.OpenReadyPage(settings);
            // The folder is found under App.PathSessions by its name pattern and the account code,
            // which Settings makes unique on each call.
            var folder = Directory.GetDirectories(App.PathSessions, "*Ɗ", SearchOption.AllDirectories).Single(d => d.Contains(settings["AccountCode"]));
            File.WriteAllText(Path.Combine(folder, "Cookies"), "kept");
            bool? hidden = null;
            // Restart is replaced so the test records the hidden flag rather than restarting; the
            // first actions-menu item is then clicked with every dialog answered Yes.
            FrmStarter.Restart = h => hidden = h;
            var dialogs = Ui.AnswerDialogs(DialogResult.Yes);
            Ui.Get<UIContextMenuStrip>(page, "MnActions").Items.Cast<ToolStripItem>().First().PerformClick();
            Assert.True(Ui.WaitFor(() => hidden != null));
            Assert.True(hidden);
            Assert.False(File.Exists(Path.Combine(folder, "Cookies")));
        }
    }
}
