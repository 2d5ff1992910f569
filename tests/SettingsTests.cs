/*
 * Opens the options dialog from the page's action menu, edits its fields inside the handler that
 * answers it, and then checks the session's config. One fact stores the edited values, finds them
 * in the saved session file, and sees the browser refused a URL matching the new filter. The other
 * resets the dialog to its defaults and cancels, and the config must keep its earlier values.
 */
using Obsalin;
using Sunny.UI;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Z.ExtensionMethods;

namespace Tests
{
    [Collection("server")]
    public class SettingsTests
    {
        private readonly ServerFixture server;
        public SettingsTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Finds the one control of type T with the given name anywhere in the dialog. Single
        /// throws if there is none or more than one.
        /// </summary>
        private static T Field<T>(Form dialog, string name) where T : Control => Ui.All<T>(dialog).Single(c => c.Name == name);

        /// <summary>
        /// Relies on the options entry being the last item of the action menu.
        /// </summary>
        private static void OpenOptions(FrmMakinaturkiyeCom page) => Ui.Get<UIContextMenuStrip>(page, "MnActions").Items.Cast<ToolStripItem>().Last().PerformClick();

        [Fact]
        public void OkStoresTheEditedOptionsAndBlocksTheirUrls()
        {
            var settings = server.Settings;
            using var page = Ui.OpenReadyPage(settings);
            // The handler fills the fields before the dialog is answered with OK.
            var dialogs = Ui.AnswerDialogs(DialogResult.OK, dialog =>
            {
                Field<UITextBox>(dialog, "Username").Text = "dealer";
                Field<UITextBox>(dialog, "Password").Text = "secret";
                Field<UITextBox>(dialog, "IntervalDetailMax").Text = "9";
                Field<UITextBox>(dialog, "FilterUrls").Text = "/detail/3";
            });
            OpenOptions(page);
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1));
            var config = Ui.Get<AppSession>(page, "Session").Config;
            // The text 9 must be stored as the integer 9, and the other two values as typed.
            Assert.Equal(new object[] { "dealer", 9, "/detail/3" }, new object[] { config.Username, config.IntervalDetailMax, config.FilterUrls });
            // The password is stored encrypted. Decrypting it with the key from Module1.SERT must
            // give back the typed text.
            Assert.Equal("secret", config.Password.DecryptRSA(Module1.SERT("Ί῎ῘΈΏᾛᾙ῎ᾘῦῃῼΰῡᾛ῾Ῑῃῷῡ", 583999407)));
            // The session file sits in a folder named by the account code under the sessions path.
            var file = Path.Combine(App.PathSessions, settings["AccountCode"], App.PathFileSession);
            // The saved JSON must show the new value, matched with this exact spacing.
            Assert.True(Ui.WaitFor(() => File.Exists(file) && File.ReadAllText(file).Contains("\"IntervalDetailMax\": 9")));

            var browser = Ui.Get<SplitContainer>(page, "MainContainer").Panel1.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>().Single();
            Assert.True(Ui.WaitFor(() => browser.CoreWebView2?.Document?.Title == "Machines - page 1"));
            // Navigating to a URL that matches FilterUrls must get a 403 answer and must not show
            // the detail page's title.
            browser.Source = new System.Uri(server.Url + "/detail/3.html");
            Assert.True(Ui.WaitFor(() => browser.CoreWebView2.Document.StatusCode == System.Net.HttpStatusCode.Forbidden));
            Assert.NotEqual("Circular Knitting Machine", browser.CoreWebView2.Document.Title);
        }

        [Fact]
        public void ResetShowsTheDefaultsAndCancelKeepsTheOptions()
        {
            using var page = Ui.OpenReadyPage(server.Settings);
            var config = Ui.Get<AppSession>(page, "Session").Config;
            // Both values are set away from the defaults so that a reset and a cancel can be told
            // apart.
            config.IntervalListMax = 8;
            config.IsSaveOnlyHasPhone = true;
            string shown = null;
            var dialogs = Ui.AnswerDialogs(DialogResult.Cancel, dialog =>
            {
                Field<UISymbolButton>(dialog, "BtnReset").PerformClick();
                // Captures the values shown after the reset as one string, such as "5" joined with
                // "False".
                shown = Field<UITextBox>(dialog, "IntervalListMax").Text + Field<UICheckBox>(dialog, "IsSaveOnlyHasPhone").Checked;
            });
            OpenOptions(page);
            Assert.True(Ui.WaitFor(() => dialogs.Count == 1));
            // The reset shows the default interval of 5 with the phone box unchecked.
            Assert.Equal("5False", shown);
            config = Ui.Get<AppSession>(page, "Session").Config;
            // Cancel discards the reset, so the config still holds 8 and true.
            Assert.Equal(8, config.IntervalListMax);
            Assert.True(config.IsSaveOnlyHasPhone);
        }
    }
}
