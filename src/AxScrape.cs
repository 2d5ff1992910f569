using Newtonsoft.Json;
using Obsalin.Makinaturkiye.Coms.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using ST = Sunny.UI.BaseConfig<Obsalin.ScrapeTexts>;

namespace Obsalin
{
    /// <summary>The Results tab: the reports that a run collects, and the leads made of their details.</summary>
    public class AxScrape : AxListView
    {
        /// <summary>The reports whose details were read.</summary>
        public class ReportDetails : List<Report>
        {
            internal AxScrape Owner;

            /// <summary>Completes the listing's report with what its detail page holds, and makes it a lead.</summary>
            public void AddFromTemp(Report target, Report data)
            {
                foreach (var property in typeof(Report).GetProperties().Where(p => p.PropertyType == typeof(string)))
                    if (string.IsNullOrEmpty((string)property.GetValue(data))) property.SetValue(data, property.GetValue(target));
                target.IsDetailCollected = data.IsDetailCollected = true;
                Add(data);
                Owner.AddLead(data);
            }
        }

        private readonly List<Report> reports = new List<Report>();
        private Task<int> stopCheck;

        public AxScrape()
        {
            DataDetails = new ReportDetails { Owner = this };
            foreach (var column in Shared.ActConverter.CommonList) view.Columns.Add(column, 140);
            ExportFileName = Path.Combine(App.PathResults, $"Results_{DateTime.Now:yyyyMMdd_HHmmss}.csv");
        }

        public bool ScrapeDetails { get; set; }
        public string RemoveRecent { get; set; }
        public List<Lead> Datas { get; set; } = new List<Lead>();
        public ReportDetails DataDetails { get; }
        public string ResultAll { get; set; }
        public string lastUrl { get; set; }
        /// <summary>How many reports are kept.</summary>
        public int JmlResultLastInsert
        {
            get { lock (reports) return reports.Count; }
        }
        public string ExportFileName { get; set; }
        /// <summary>What a finished run reports: state, where to, leads, count, job, scrape, status, result.</summary>
        public Dictionary<string, dynamic> IsFinished { get; } = new Dictionary<string, dynamic>();

        /// <summary>The page's own scrape, run by ScrapeDataMakinaTurkiye; false when it was stopped.</summary>
        public Func<Task<bool>> Scrape;
        /// <summary>How many reports to keep at most; 0 for no limit.</summary>
        public int Limit { get; set; }

        public event Action<ObsalinEventArgs> ReportProgress;
        public event Action<ObsalinEventArgs> ReportProgressError;
        public event Action<ObsalinEventArgs> ReportProgressFinished;
        public event Action<ObsalinEventArgs> ReportProgressProcess;
        public event Action ReportProgressCancel;
        public event Func<Task<int>> CheckIsStopedByUser;

        public void Translate() { }

        /// <summary>Runs the page's scrape from the address, then reports the collected leads.</summary>
        public async Task ScrapeDataMakinaTurkiye(string url, WebView2DevToolsContext driver, List<Log> logList, string accountId)
        {
            var scrapeId = Guid.NewGuid().ToString("N");
            ReportProgress?.Invoke(new ObsalinEventArgs { Message = url, Result = new Lead { ValueString = accountId } });
            var completed = false;
            try
            {
                completed = await Scrape();
            }
            catch (Exception ex)
            {
                ReportProgressError?.Invoke(new ObsalinEventArgs { Message = url, StatusObject = ex });
            }
            if (!completed || IsStoppedByUser())
            {
                ReportProgressCancel?.Invoke();
                return;
            }
            lock (IsFinished)
            {
                IsFinished["IsSent"] = false;
                IsFinished["Display"] = AxLogDisplay.ResultToServer;
                IsFinished["Leads"] = ResultAll ?? "[]";
                IsFinished["Count"] = Datas.Count;
                IsFinished["JobID"] = accountId;
                IsFinished["ScrapeID"] = scrapeId;
                IsFinished["Status"] = "Finished";
                IsFinished["Result"] = Datas.Count.ToString();
            }
            ReportProgressFinished?.Invoke(new ObsalinEventArgs { Message = $"{Datas.Count} {ST.Current.Data}", Result = new Lead { ValueString = Datas.Count.ToString() } });
        }

        /// <summary>Asks the page, without waiting for the answer, whether the user stopped the run; 0 means stopped.</summary>
        private bool IsStoppedByUser()
        {
            if (stopCheck == null && CheckIsStopedByUser != null) stopCheck = CheckIsStopedByUser();
            var stopped = stopCheck != null && stopCheck.IsCompleted && stopCheck.Result == 0;
            if (stopCheck != null && stopCheck.IsCompleted) stopCheck = null;
            return stopped;
        }

        /// <summary>Keeps the reports that are not kept yet.</summary>
        public void SaveList(Report[] list)
        {
            lock (reports)
            {
                var added = list.Where(r => reports.All(k => k.URL != r.URL)).Take(Limit > 0 ? Limit - reports.Count : int.MaxValue).ToList();
                reports.AddRange(added);
            }
            ProcessProgress($"{JmlResultLastInsert} {ST.Current.Data}");
        }

        /// <summary>The kept reports whose details are still to be read; null while no report is kept.</summary>
        public List<LeadTarget> Targets => JmlResultLastInsert == 0 ? null : GetNotDetailCollettedYet<Report>().Select(r => new LeadTarget { Url = r.URL, Title = r.Title }).ToList();

        /// <summary>Takes up an earlier run: its leads stay, its targets are read again.</summary>
        public void Restore(List<Lead> leads, List<LeadTarget> targets)
        {
            lock (Datas) Datas.AddRange(leads);
            lock (reports)
            {
                reports.AddRange(leads.Select(l => new Report { URL = Convert.ToString(l.ListValueD["URL"]), IsDetailCollected = true }));
                reports.AddRange(targets.Select(t => new Report { URL = t.Url, Title = t.Title }));
            }
            AdaPerubahan = true;
        }

        public List<T> GetNotDetailCollettedYet<T>()
        {
            lock (reports) return reports.Where(r => !r.IsDetailCollected).OfType<T>().ToList();
        }

        private void AddLead(Report report)
        {
            var lead = new Lead { ValueString = $"{report.Company} | {report.Title} | {report.Phone}" };
            foreach (var column in Shared.ActConverter.CommonList)
                lead.ListValueD[column] = typeof(Report).GetProperty(column).GetValue(report);
            lock (Datas) Datas.Add(lead);
            AdaPerubahan = true;
            int total;
            lock (reports) total = reports.Count;
            ProcessProgress(lead.ValueString, total == 0 ? 100 : 100 * DataDetails.Count / total);
        }

        private void ProcessProgress(string message, int percentage = 0)
        {
            var progress = new Lead();
            progress.ListValueD["Percentage"] = Math.Min(percentage, 100);
            ReportProgressProcess?.Invoke(new ObsalinEventArgs { Message = message, Result = progress });
        }

        /// <summary>Writes the leads as CSV in UTF-8 with a byte order mark, one row a lead.</summary>
        public void ExportData(string fileName)
        {
            var lines = new List<string> { string.Join(",", Shared.ActConverter.CommonList) };
            lock (Datas)
                lines.AddRange(Datas.Select(l => string.Join(",", Cells(l).Select(c => "\"" + c.Replace("\"", "\"\"") + "\""))));
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllLines(fileName, lines, new UTF8Encoding(true));
        }

        /// <summary>The lead's values in the order of the columns.</summary>
        private static string[] Cells(Lead lead) =>
            Shared.ActConverter.CommonList.Select(c => Convert.ToString(lead.ListValueD.TryGetValue(c, out var v) ? v : "")).ToArray();

        protected override ListViewItem[] Rows()
        {
            lock (Datas) return Datas.Select(l => new ListViewItem(Cells(l))).ToArray();
        }
    }
}
