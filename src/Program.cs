/*
 * Starts the tool page as its own application. CreatePage reads the AccountId, AccountCode and
 * RestUrl settings into an Account, gives the page a Host whose WorkId is that account's ID, sets
 * the page's site address from SiteUrl, and calls Start before the page is shown. Main first sets
 * FrmStarter.Restart, so that a restart launches a new process of this program and exits this one.
 * It then runs the page as the main window, minimized when --hidden is among the arguments.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>Does the suite's menu window's part: signs the account in from the settings and opens the page.</summary>
    public static class Program
    {
        /// <summary>The members of the suite's menu window that the page reads.</summary>
        public class Host
        {
            public string StatusFunction { get; set; }
            public string AddHighLightElementFunction { get; set; }
            public string RemoveHighLightElementFunction { get; set; }
            public string IsValidLoadColumnList_1 { get; set; }
            public string IsValidLoadColumnList_2 { get; set; }
            public string IsValidLoadColumnList_3 { get; set; }
            public string IsValidLoadColumnList_4 { get; set; }
            public string IsValidLoadColumnList_5 { get; set; }
            public string GetTotalRecordScript { get; set; }
            public string GetLastPageCountScript { get; set; }
            public string OnEventSubmitScript { get; set; }
            public string LockScript { get; set; }
            public string UnlockScript { get; set; }
            public string IsLockScript { get; set; }
            public string Login { get; set; }
            public string ClearCookie { get; set; }
            public string OpenPopUp { get; set; }
            public string OpenJOB { get; set; }
            public string OpenOffer { get; set; }
            public string NewWindowScript { get; set; } = "NewWindow.js";
            public object ExecutionContextId { get; set; }
            public bool IsRunning { get; set; } = true;
            public string WorkId { get; set; }
            /// <summary>
            /// Only writes the account code and count to the debug output, under the category
            /// InSession.
            /// </summary>
            public void InSession(Account account, string count) => Debug.WriteLine($"{account.Code}: {count}", "InSession");
        }

        public static FrmMakinaturkiyeCom CreatePage(System.Collections.Specialized.NameValueCollection settings)
        {
            // A key that is missing from the settings gives null here, so the account or the site
            // address can hold nulls.
            var account = new Account { Id = settings["AccountId"], Code = settings["AccountCode"], RestUrl = settings["RestUrl"] };
            var page = new FrmMakinaturkiyeCom(account, new Host { WorkId = account.Id }) { UrlUtama = settings["SiteUrl"] };
            page.Start();
            return page;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            FrmStarter.Restart = hidden =>
            {
                var onMono = Type.GetType("Mono.Runtime") != null;
                // Under Mono the process's main module is the runtime itself, so the program's own
                // quoted path has to go first among the arguments. For example, a hidden restart
                // on Mono passes the quoted executable path followed by --hidden, and elsewhere it
                // passes just --hidden.
                Process.Start(Process.GetCurrentProcess().MainModule.FileName, (onMono ? $"\"{Application.ExecutablePath}\" " : "") + (hidden ? "--hidden" : ""));
                Application.Exit();
            };
            var page = CreatePage(ConfigurationManager.AppSettings);
            if (Array.IndexOf(args, "--hidden") >= 0) page.WindowState = FormWindowState.Minimized;
            Application.Run(page);
        }
    }
}
