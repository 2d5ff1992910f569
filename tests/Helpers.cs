using Obsalin;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>The stand-in server on a free port, for all the tests.</summary>
    public class ServerFixture : IDisposable
    {
        public readonly int Port;
        private readonly Process server;

        public ServerFixture() : this("") { }

        /// <summary>The server with its REST entities seeded from the file, or from its own seed when none is named.</summary>
        internal ServerFixture(string seedFile)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
            var onMono = Type.GetType("Mono.Runtime") != null;
            server = Process.Start(new ProcessStartInfo(onMono ? "mono" : exe, (onMono ? $"\"{exe}\" " : "") + Port + (seedFile == "" ? "" : $" \"{seedFile}\"")) { UseShellExecute = false, RedirectStandardOutput = true });
            server.StandardOutput.ReadLine();
        }

        public string Url => $"http://127.0.0.1:{Port}";

        public NameValueCollection Settings => new NameValueCollection
        {
            ["SiteUrl"] = Url + "/", ["RestUrl"] = Url, ["AccountId"] = "1", ["AccountCode"] = "test" + Guid.NewGuid().ToString("N"),
        };

        public void Dispose() => server.Kill();
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    public static class Ui
    {
        /// <summary>Opens the page as the program does, on a thread that runs its continuations as the window's loop does.</summary>
        public static FrmMakinaturkiyeCom OpenPage(NameValueCollection settings)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var page = Program.CreatePage(settings);
            page.Show();
            return page;
        }

        /// <summary>Opens the page and waits until it is ready to start.</summary>
        public static FrmMakinaturkiyeCom OpenReadyPage(NameValueCollection settings)
        {
            var page = OpenPage(settings);
            Assert.True(WaitFor(() => Get<Sunny.UI.UIButton>(page, "BtnProses").Enabled));
            return page;
        }

        /// <summary>Pumps the window's messages until the condition holds; false when the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        private static System.Windows.Forms.Timer answering;

        /// <summary>Answers every dialog that opens over the page, and keeps their titles.</summary>
        public static System.Collections.Generic.List<string> AnswerDialogs(DialogResult answer, Action<Form> fill = null)
        {
            var titles = new System.Collections.Generic.List<string>();
            answering?.Dispose();
            var timer = answering = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    titles.Add(form.Text);
                    fill?.Invoke(form);
                    form.DialogResult = answer;
                }
            };
            return titles;
        }

        public static System.Collections.Generic.IEnumerable<T> All<T>(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T t ? new[] { t } : new T[0]));

        public static T Get<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
    }
}
