/*
 * Holds the mutable state of one named session: search inputs, paging and scroll counters, the
 * lists of targets, results, logs and ids it collects, insert, update and ignore tallies, and a
 * last-update time in UTC. The constructor sets every backing field to a starting value, and
 * SetData later swaps in new results and logs. All members are public read-write properties with
 * no checks, so any caller can replace or null them.
 */
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        private string code;
        private string name;
        private string lastProcess;
        private string searchKeyword;
        private string category;
        private int targetLimit;
        private bool isDebug;
        private bool isLoadImage;
        private int page;
        private int scrollKe;
        private bool isProcessing;
        private bool isStopScroll;
        private AppSettings config;
        private List<LeadTarget> targets;
        private List<Lead> results;
        private List<Log> logs;
        private List<string> listIds;
        private List<string> listIdsStr;
        private int jmlInsert;
        private int jmlUpdate;
        private int jmlIgnored;
        private System.DateTime lastUpdate;

        public string Code { get => code; set => code = value; }
        public string Name { get => name; set => name = value; }
        public string LastProcess { get => lastProcess; set => lastProcess = value; }
        public string SearchKeyword { get => searchKeyword; set => searchKeyword = value; }
        public string Category { get => category; set => category = value; }
        public int TargetLimit { get => targetLimit; set => targetLimit = value; }
        public bool IsDebug { get => isDebug; set => isDebug = value; }
        public bool IsLoadImage { get => isLoadImage; set => isLoadImage = value; }
        public int Page { get => page; set => page = value; }
        public int ScrollKe { get => scrollKe; set => scrollKe = value; }
        public bool IsProcessing { get => isProcessing; set => isProcessing = value; }
        public bool IsStopScroll { get => isStopScroll; set => isStopScroll = value; }
        public AppSettings Config { get => config; set => config = value; }
        public List<LeadTarget> Targets { get => targets; set => targets = value; }
        public List<Lead> Results { get => results; set => results = value; }
        public List<Log> Logs { get => logs; set => logs = value; }
        public List<string> ListIds { get => listIds; set => listIds = value; }
        public List<string> ListIdsStr { get => listIdsStr; set => listIdsStr = value; }
        public int JmlInsert { get => jmlInsert; set => jmlInsert = value; }
        public int JmlUpdate { get => jmlUpdate; set => jmlUpdate = value; }
        public int JmlIgnored { get => jmlIgnored; set => jmlIgnored = value; }
        public System.DateTime LastUpdate { get => lastUpdate; set => lastUpdate = value; }
        public System.Drawing.Point FrmLocation { get; set; }
        public System.Drawing.Point FrmSize { get; set; }
        public System.Data.DataTable Result { get; set; }
        public string ResultPacked { get; set; }
        public string ListId { get; set; }
        public string JobId { get; set; }
        /// <summary>
        /// Unlike the auto-properties above it, this list is created here at declaration, so it is
        /// non-null even before the constructor body runs.
        /// </summary>
        public List<Obsalin.Shared.AxRestApi.Entity> List { get; set; } = new List<Obsalin.Shared.AxRestApi.Entity>();
        public string ListActCode { get; set; }
        public string ListName { get; set; }
        public string PageUrl { get; set; }

        /// <summary>
        /// The cfg reference is stored as given, and each list gets a fresh empty instance, so no
        /// two sessions share a list unless one is later assigned.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            // With integer division, 10 / 5 * 2 is 4, so the limit is 10 + 4 + 0 - 4 = 10.
            TargetLimit = 10 + 10 / 5 * 2 + 0 - 4;
            // 1 / 2 is 0 in integer math, 4 % 3 is 1, giving 0 + 1 + 4 - 6 = -1, which is not
            // greater than 1, so this is false.
            IsDebug = 1 / 2 + 4 % 3 + 4 - 6 > 1;
            // The left side is 0 + 0 - 1 = -1 and the right side is 0 - 5 = -5, so the equality is
            // false.
            IsLoadImage = 0 % 5 + 0 * 1 % 6 - 1 == 0 * 2 / 1 * 3 - 5;
            Page = 1;
            ScrollKe = 1;
            // 0 / 5 / 4 * 4 is 0, so the sum is 1 - 4 - 5 = -8, which is not above 0, making this
            // false.
            IsProcessing = 1 + 0 / 5 / 4 * 4 - 4 + 6 * 0 - 5 > 0;
            // 1 % 1 is 0, so the sum is 1 - 4 + 24 = 21, which is not below 3, making this false.
            IsStopScroll = 3 - 2 + 1 % 1 - 4 + 6 * 4 < 3;
            Config = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            LastUpdate = System.DateTime.UtcNow;
        }
        /// <summary>
        /// Assigns the given list references without copying, so later changes by the caller show
        /// through this session, and null is accepted as is.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = System.DateTime.UtcNow;
        }
    }
}
