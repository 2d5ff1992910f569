/*
 * Drives the page's list controls against the test server and checks both the page's session and
 * the records the server stores. Each test opens a ready page, clicks a button, answers the
 * dialogs that open over it, and reads the server's OData entities back over HTTP. The last test
 * also writes a finished-run entry straight into the scrape result's IsFinished dictionary, then
 * checks that the page empties it and that the server's record changes.
 */
using Newtonsoft.Json.Linq;
using Obsalin;
using Sunny.UI;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class ListTests
    {
        private readonly ServerFixture server;
        public ListTests(ServerFixture server) => this.server = server;

        private FrmMakinaturkiyeCom OpenReadyPage()
        {
            var page = Ui.OpenReadyPage(server.Settings);
            // Besides the enabled start button, waits until the session has a list name, so every
            // list test starts from a loaded list.
            Assert.True(Ui.WaitFor(() => Ui.Get<AppSession>(page, "Session").ListName != null));
            return page;
        }

        private JArray Records(string query) => (JArray)JObject.Parse(new WebClient().DownloadString(server.Url + "/odata/" + query))["value"];

        [Fact]
        public void RefreshSwitchesToTheChosenList()
        {
            using var page = OpenReadyPage();
            var label = Ui.Get<UILabel>(page, "LblSaveToList");
            Assert.True(Ui.WaitFor(() => label.Text.EndsWith("101")), label.Text);
            // The refresh dialog holds a single list box; choosing its second entry should switch
            // the page from list 101 to 102.
            var dialogs = Ui.AnswerDialogs(DialogResult.OK, form => Ui.All<ListBox>(form).Single().SelectedIndex = 1);
            Ui.Get<UISymbolButton>(page, "BtnRefreshList").PerformClick();
            var session = Ui.Get<AppSession>(page, "Session");
            Assert.True(Ui.WaitFor(() => label.Text.EndsWith("102")), label.Text + string.Join("|", dialogs));
            Assert.Equal("102", session.ListId);
            Assert.Equal("Spare parts suppliers", session.ListName);
            Assert.True(Ui.WaitFor(() => session.JobId == "102"));
        }

        [Fact]
        public void AddedListIsCreatedOnTheServer()
        {
            using var page = OpenReadyPage();
            var dialogs = Ui.AnswerDialogs(DialogResult.OK, form => Ui.All<TextBox>(form).Single().Text = "Presses");
            Ui.Get<UISymbolButton>(page, "BtnAddList").PerformClick();
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1));
            // The new list is found by its title; its ListID must equal its own ID and its OwnerID
            // must be 1, the AccountId given in the settings.
            var added = Records("ModulesMyList?filter=ParentId gt 0 and IsOwnerRecord eq true and Title eq 'Presses'").Single();
            Assert.Equal((string)added["ID"], (string)added["ListID"]);
            Assert.Equal("1", (string)added["OwnerID"]);
        }

        [Fact]
        public void FinishedRunIsSentOnceThenUpdated()
        {
            // Dialogs are answered before the page opens so the dialog at the end of the run is
            // caught too; a limit of 1 means the server's Result for the run is 1.
            var dialogs = Ui.AnswerDialogs(DialogResult.OK);
            using var page = OpenReadyPage();
            Ui.Get<UIComboBox>(page, "Category").SelectedIndex = 1;
            Ui.Get<UITextBox>(page, "LimitResults").Text = "1";
            var before = Records("CrudCustomActivities").Count;
            Ui.Get<UIButton>(page, "BtnProses").PerformClick();
            var result = Ui.Get<AxScrape>(page, "Result");
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1 && Records("CrudCustomActivities").Count == before + 1, 60), string.Join("|", dialogs));
            var scrapeId = (string)Records("CrudCustomActivities").Last()["ScrapeID"];
            var query = $"CrudCustomActivities?filter=OwnerID eq '1' and ScrapeID eq '{scrapeId}'";
            Assert.Equal("1", (string)Records(query).Single()["Result"]);

            // Filled under the dictionary's own lock with Result 2 for the same ScrapeID;
            // afterwards the server still holds a single record for that run, now showing 2, so it
            // was updated, not added.
            lock (result.IsFinished)
            {
                result.IsFinished["IsSent"] = false;
                result.IsFinished["Display"] = AxLogDisplay.ResultToServer;
                result.IsFinished["Leads"] = "[]";
                result.IsFinished["Count"] = 2;
                result.IsFinished["JobID"] = "1";
                result.IsFinished["ScrapeID"] = scrapeId;
                result.IsFinished["Status"] = "Finished";
                result.IsFinished["Result"] = "2";
            }
            Assert.True(Ui.WaitFor(() => result.IsFinished.Count == 0));
            Assert.Equal("2", (string)Records(query).Single()["Result"]);
        }
    }
}
