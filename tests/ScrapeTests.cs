/*
 * Drives the scraping page end to end against the test server. Each fact opens a ready page, sets
 * the result limit on the process tab, presses the process button, and then polls the session
 * state, the log and the dialogs that Ui answers. The facts cover a limited run with its export
 * file, an unlimited run over every listing page, stopping with a second press and starting again,
 * and refusing to start with no category chosen.
 */
using Obsalin;
using Sunny.UI;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class ScrapeTests
    {
        private readonly ServerFixture server;
        public ScrapeTests(ServerFixture server) => this.server = server;

        /// <summary>The page ready to start, with no waits between the steps but the page's own.</summary>
        private FrmMakinaturkiyeCom OpenReadyPage(bool chooseCategory = true)
        {
            var page = Ui.OpenReadyPage(server.Settings);
            var config = Ui.Get<AppSession>(page, "Session").Config;
            // Zeroing the four listing and next-page interval bounds removes the random pauses
            // between steps, so runs end within the test timeouts. The detail intervals are not
            // touched here.
            config.IntervalListMin = config.IntervalListMax = config.IntervalNextPageMin = config.IntervalNextPageMax = 0;
            // Index 1 selects a category so a run can start. Passing false leaves the box as the
            // page opened it.
            if (chooseCategory) Ui.Get<UIComboBox>(page, "Category").SelectedIndex = 1;
            return page;
        }

        private static void Run(FrmMakinaturkiyeCom page, string limit)
        {
            Ui.Get<UITabControl>(page, "Tab1").SelectedIndex = (int)TABWORK.PROCESS;
            // An empty limit string asks for a run with no limit, which the unlimited fact relies
            // on.
            Ui.Get<UITextBox>(page, "LimitResults").Text = limit;
            Ui.Get<UIButton>(page, "BtnProses").PerformClick();
        }

        /// <summary>
        /// Joins every log message with newlines, for use both in assertions and as failure text.
        /// </summary>
        private static string Logs(FrmMakinaturkiyeCom page) => string.Join("\n", Ui.Get<AxLog>(page, "Log").Datas.Select(l => l.Message));

        [Fact]
        public void LimitedRunCollectsLeadsWithDetailsAndExportsThem()
        {
            // Every dialog the page shows is answered with OK, and the returned collection grows
            // with each one, so its count tracks finished runs.
            var dialogs = Ui.AnswerDialogs(DialogResult.OK);
            using var page = OpenReadyPage();
            Run(page, "5");
            var session = Ui.Get<AppSession>(page, "Session");
            // A run counts as done once one dialog was answered and the session stopped
            // processing, waited for with a longer timeout of 120.
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1 && !session.IsProcessing, 120));
            var result = Ui.Get<AxScrape>(page, "Result");
            Assert.Equal(5, result.Datas.Count);
            // Each of the five leads must have an Address that starts with the same prefix.
            Assert.All(result.Datas, lead => Assert.StartsWith("Organize Sanayi", (string)lead.ListValueD["Address"]));
            Assert.True(Ui.WaitFor(() => File.Exists(result.ExportFileName)));
            var bytes = File.ReadAllBytes(result.ExportFileName);
            // The export must begin with the three-byte UTF-8 byte order mark, EF BB BF.
            Assert.Equal(new Encoding[] { Encoding.UTF8 }.Single().GetPreamble(), bytes.Take(3));
            var rows = File.ReadAllLines(result.ExportFileName);
            // Six lines for five leads means one line beyond the leads. rows[2], the third line,
            // must hold the second detail's title.
            Assert.Equal(6, rows.Length);
            Assert.Contains("Hydraulic Press 60T", rows[2]);
        }

        [Fact]
        public void RunWithoutLimitReadsToTheLastPageAndSkipsAnUnreachableDetail()
        {
            var dialogs = Ui.AnswerDialogs(DialogResult.OK);
            using var page = OpenReadyPage();
            Run(page, "");
            // On a timeout, the failure message carries the dialog texts and the log, showing what
            // the run did.
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1, 150), string.Join("|", dialogs) + Logs(page));
            var leads = Ui.Get<AxScrape>(page, "Result").Datas;
            // All listing pages yield eight leads. The Overhead Crane 10T detail is left out of
            // the results but named in the log, and the run goes on past it.
            Assert.Equal(8, leads.Count);
            Assert.DoesNotContain(leads, lead => (string)lead.ListValueD["Title"] == "Overhead Crane 10T");
            Assert.Contains("Overhead Crane 10T", Logs(page));
        }

        [Fact]
        public void SecondPressStopsTheRunAndEachLaterStartCollectsLeads()
        {
            var dialogs = Ui.AnswerDialogs(DialogResult.OK);
            using var page = OpenReadyPage();
            Run(page, "");
            var session = Ui.Get<AppSession>(page, "Session");
            // Waits until at least one lead was inserted, so the stop lands mid-run. Its result is
            // not asserted.
            Ui.WaitFor(() => Ui.Get<AxScrape>(page, "Result").JmlResultLastInsert > 0);
            // A second press while the session is processing stops the run.
            Run(page, "");
            Assert.True(Ui.WaitFor(() => !session.IsProcessing && Ui.Get<UIButton>(page, "BtnProses").Enabled));
            Assert.Contains(BaseConfig<ScrapeTexts>.Current.StopByUser, Logs(page));
            // Waits up to 12 for a dialog that must not come, because a stopped run shows no
            // completion dialog.
            Ui.WaitFor(() => dialogs.Count > 0, 12);
            Assert.Empty(dialogs);
            // A stopped run must hold fewer than the eight leads that a full run yields.
            Assert.True(Ui.Get<AxScrape>(page, "Result").Datas.Count < 8);
            // Two more runs limited to 2 show that the page can start again repeatedly. Each one
            // needs a new dialog and a non-empty result list view.
            for (var run = 0; run < 2; run++)
            {
                var shown = dialogs.Count;
                Run(page, "2");
                Assert.True(Ui.WaitFor(() => dialogs.Count > shown && !session.IsProcessing, 120), string.Join("|", dialogs) + Logs(page));
                Ui.Get<UITabControl>(page, "Tab1").SelectedIndex = (int)TABWORK.RESULTS;
                Assert.True(Ui.WaitFor(() => Ui.All<ListView>(Ui.Get<AxScrape>(page, "Result")).Single().Items.Count > 0), Logs(page));
            }
        }

        [Fact]
        public void NoCategoryStartsNothing()
        {
            using var page = OpenReadyPage(chooseCategory: false);
            var result = Ui.Get<AxScrape>(page, "Result");
            Run(page, "5");
            var session = Ui.Get<AppSession>(page, "Session");
            // WaitFor with a condition that is never true serves as a fixed pause of 2.
            Ui.WaitFor(() => false, 2);
            Assert.False(session.IsProcessing);
            // The Result control must be the same instance, so pressing start replaced nothing.
            Assert.Same(result, Ui.Get<AxScrape>(page, "Result"));
            // The log must contain the category message that the page writes when no category is
            // chosen.
            Assert.Contains("دسته بندی", Logs(page));
        }
    }
}
