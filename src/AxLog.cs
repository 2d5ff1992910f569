/*
 * AxListView gives each tab a ListView that a background timer refreshes. Writers set
 * AdaPerubahan, and every 500 ms the timer takes a snapshot through Rows and passes the repaint to
 * the UI thread with BeginInvoke. AxLog builds on it: it keeps log entries in Datas under a lock
 * and appends lines to a per-list log file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ST = Sunny.UI.BaseConfig<Obsalin.ScrapeTexts>;

namespace Obsalin
{
    /// <summary>A tab's list of rows, shown again until stopped whenever AdaPerubahan says they changed.</summary>
    public abstract class AxListView : UserControl
    {
        protected readonly ListView view = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        /// <summary>
        /// A thread-pool timer, so Rows runs off the UI thread; this is why Rows and the writers
        /// lock their lists.
        /// </summary>
        private readonly System.Threading.Timer refresh;

        protected AxListView()
        {
            Dock = DockStyle.Fill;
            Controls.Add(view);
            // Ticks start at once with a 500 ms period. Ticks that come before the control's
            // handle exists return early.
            refresh = new System.Threading.Timer(_ => ShowChanges(), null, 0, 500);
        }

        public bool AdaPerubahan { get; set; }

        /// <summary>
        /// Start restarts the ticking. Stop only suspends it; the timer is disposed with the
        /// control.
        /// </summary>
        public void Start() => refresh.Change(0, 500);
        public void Stop() => refresh.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

        /// <summary>The rows to show; called on the timer's thread.</summary>
        protected abstract ListViewItem[] Rows();

        /// <summary>Whether the last row is scrolled into view.</summary>
        protected virtual bool FollowLast => false;

        private void ShowChanges()
        {
            // The handle is needed because BeginInvoke needs it. The flag is cleared before the
            // snapshot, so a change that arrives during Rows sets it again and is shown on the
            // next tick.
            if (!AdaPerubahan || !IsHandleCreated) return;
            AdaPerubahan = false;
            var items = Rows();
            BeginInvoke(new Action(() =>
            {
                view.BeginUpdate();
                view.Items.Clear();
                view.Items.AddRange(items);
                // The length check avoids index -1 when the list is empty.
                if (FollowLast && items.Length > 0) view.EnsureVisible(items.Length - 1);
                view.EndUpdate();
            }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) refresh.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The Logs tab: the run's log lines, newest last.</summary>
    public class AxLog : AxListView
    {
        public AxLog()
        {
            view.Columns.Add("", 140);
            view.Columns.Add("", 160);
            view.Columns.Add("", 600);
            Translate();
        }

        public List<Log> Datas { get; set; } = new List<Log>();
        public List<Log> LogList => Datas;

        public void AddData(string tool, string message, string category, bool addToDebug)
        {
            // This is the same lock that Rows takes, so the timer never enumerates Datas while an
            // entry is being added.
            lock (Datas) Datas.Add(new Log { Tool = tool, Message = message, Category = category });
            if (addToDebug) App.Debug(message, category);
            AdaPerubahan = true;
        }

        /// <summary>Logs a line and keeps it in the list's log file in the folder.</summary>
        public void AddToLog(string message, Lead result, string folder, string listName, string accountId, string accountCode)
        {
            // The account code becomes the Tool and listName the Category. Trim drops the trailing
            // space when the result formats as empty: the message "Saved" with a null result gives
            // "Saved".
            AddData(accountCode, $"{message} {result}".Trim(), listName, false);
            Directory.CreateDirectory(folder);
            // One tab-separated line per call: a sortable local timestamp, the account id, the
            // message and the result.
            File.AppendAllText(Path.Combine(folder, "log.txt"), $"{DateTime.Now:s}\t{accountId}\t{message}\t{result}{Environment.NewLine}");
        }

        public void Translate()
        {
            view.Columns[0].Text = ST.Current.Date;
            view.Columns[1].Text = ST.Current.Category;
            view.Columns[2].Text = ST.Current.Message;
        }

        protected override bool FollowLast => true;

        protected override ListViewItem[] Rows()
        {
            lock (Datas) return Datas.Select(l => new ListViewItem(new[] { l.Date.ToString("HH:mm:ss"), l.Category, l.Message })).ToArray();
        }
    }
}
