using Obsalin.Shared;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>A small form of the suite for the signed-in account: here it registers a new work list on the server.</summary>
    public class FrmNormalForm : UIEditForm
    {
        private readonly Account account;
        private readonly TextBox name = new TextBox { Dock = DockStyle.Top };
        private readonly Label title = new Label { Dock = DockStyle.Top };

        public FrmNormalForm(Account account)
        {
            this.account = account;
            pnMain.Controls.Add(name);
            pnMain.Controls.Add(title);
            FormClosing += OnClosing;
        }

        public string NormalTitle { get => title.Text; set => title.Text = value; }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsOK || name.Text.Trim().Length == 0) return;
            var list = new { Title = name.Text.Trim(), ParentId = 1, IsOwnerRecord = true, ModuleKey = "MNY" };
            Task.Run(() => AxRestApi.Create(account, account.RestUrl + "/odata/ModulesMyList", new[] { list })).Wait();
        }
    }

    /// <summary>A small form of the suite whose panel the caller fills.</summary>
    public class FrmNormalForm2 : UIEditForm
    {
        public FrmNormalForm2(Account account) { }
        public string NormalTitle { get; set; }
    }

    /// <summary>Lists the user's work lists; OK gives the chosen one's id.</summary>
    public class DlgMyList : UIEditForm
    {
        private readonly ListBox lists = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Title" };

        public DlgMyList()
        {
            Text = "Lists";
            pnMain.Controls.Add(lists);
        }

        public string SelectedListID => (lists.SelectedItem as AxRestApi.Entity)?.ID ?? "";

        public void SetData(List<AxRestApi.Entity> data) => lists.DataSource = data;
    }

    public static class FrmStarter
    {
        /// <summary>Clears the pages' browser session folders and starts the program again, hidden or shown; this one closes.</summary>
        public static void Starter(bool clearCache = true, bool hidden = false)
        {
            if (clearCache && Directory.Exists(App.PathSessions))
                foreach (var folder in Directory.GetDirectories(App.PathSessions, "*", SearchOption.AllDirectories).Where(d => d.EndsWith("Ɗ")))
                    if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Restart?.Invoke(hidden);
        }

        /// <summary>Starts the program again; the start sets it.</summary>
        public static Action<bool> Restart;
    }

    public class RandomGenerator
    {
        private static readonly Random random = new Random();
        public int RandomNumber(int min, int max)
        {
            lock (random) return random.Next(min, Math.Max(min, max) + 1);
        }
    }
}
