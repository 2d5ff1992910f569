/*
 * Saves a session mid-processing through the page's SaveSession method, then opens a fresh page
 * with the same settings. It checks that the restored session carries the saved category, limit,
 * image option, lead and target. The answer given to the resume dialog decides the path: No leaves
 * the values to inspect, and Yes goes on to a continued run that must start from the saved state.
 */
using Obsalin;
using Sunny.UI;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class SessionTests
    {
        private readonly ServerFixture server;
        public SessionTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// GetMethod with no binding flags finds public methods only. The single bool argument is
        /// passed as false.
        /// </summary>
        private static void Save(FrmMakinaturkiyeCom page) =>
            typeof(FrmMakinaturkiyeCom).GetMethod("SaveSession").Invoke(page, new object[] { false });

        private static Lead LeadOf(string url, string title)
        {
            // ListValueD holds a lead's fields by name, and only URL and Title are set here.
            var lead = new Lead();
            lead.ListValueD["URL"] = url;
            lead.ListValueD["Title"] = title;
            return lead;
        }

        /// <summary>A session left while processing: one lead, one target, on the second listing page.</summary>
        private System.Collections.Specialized.NameValueCollection SaveUnfinishedSession()
        {
            var settings = server.Settings;
            using var page = Ui.OpenReadyPage(settings);
            Ui.Get<UIComboBox>(page, "Category").SelectedIndex = 1;
            Ui.Get<UITextBox>(page, "LimitResults").Text = "7";
            Ui.Get<UICheckBox>(page, "IsLoadImages").Checked = true;
            var session = Ui.Get<AppSession>(page, "Session");
            session.Config.IntervalListMax = session.Config.IntervalNextPageMax = 0;
            // Marking the session as processing makes the saved state unfinished, which is what
            // makes the next open offer to continue it.
            session.IsProcessing = true;
            session.Results = new List<Lead> { LeadOf(server.Url + "/detail/1.html", "CNC Lathe 400") };
            session.Targets = new List<LeadTarget> { new LeadTarget { Url = server.Url + "/detail/2.html", Title = "Hydraulic Press 60T" } };
            // PageUrl points at the second listing page, so a continued run carries on from there.
            session.PageUrl = server.Url + "/list2.html";
            Save(page);
            // A pause of 2 gives the save time to finish before the page is disposed.
            Ui.WaitFor(() => false, 2);
            return settings;
        }

        [Fact]
        public void SavedSessionIsLoadedWithItsValues()
        {
            var settings = SaveUnfinishedSession();
            // Answering No declines to continue and leaves the loaded values to inspect.
            var dialogs = Ui.AnswerDialogs(DialogResult.No);
            using var page = Ui.OpenPage(settings);
            var session = Ui.Get<AppSession>(page, "Session");
            // The category comes back as the same item that was selected at index 1.
            Assert.Equal(Ui.Get<UIComboBox>(page, "Category").Items[1], session.Category);
            Assert.Equal(7, session.TargetLimit);
            Assert.Equal("7", Ui.Get<UITextBox>(page, "LimitResults").Text);
            Assert.True(Ui.Get<UICheckBox>(page, "IsLoadImages").Checked);
            Assert.Equal("Hydraulic Press 60T", session.Targets.Single().Title);
            Assert.Equal("CNC Lathe 400", session.Results.Single().ListValueD["Title"]);
        }

        [Fact]
        public void UnfinishedSessionIsOfferedAndContinuedWithItsResults()
        {
            var settings = SaveUnfinishedSession();
            // Answering Yes accepts the offer, after which the page must show BtnContinue with the
            // process button enabled.
            var dialogs = Ui.AnswerDialogs(DialogResult.Yes);
            using var page = Ui.OpenPage(settings);
            var continueButton = Ui.Get<UIButton>(page, "BtnContinue");
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1 && continueButton.Visible && Ui.Get<UIButton>(page, "BtnProses").Enabled));
            continueButton.PerformClick();
            // A second answered dialog marks the end of the continued run.
            Assert.True(Ui.WaitFor(() => dialogs.Count == 2, 120));
            var titles = Ui.Get<AxScrape>(page, "Result").Datas.Select(l => (string)l.ListValueD["Title"]).ToList();
            // The saved lead comes first, then the saved target, then the leads read from the
            // second listing page on, six titles in exactly this order.
            Assert.Equal(new[] { "CNC Lathe 400", "Hydraulic Press 60T", "Screw Compressor 37kW", "Shrink Packaging Line", "Plastic Injection Mould", "Seed Drill 24 Row" }, titles);
        }
    }
}
