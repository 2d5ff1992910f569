using System;
using System.Collections.Generic;

namespace Obsalin
{
    /// <summary>The signed-in account that the suite's menu hands to each tool page.</summary>
    public class Account
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public string RestUrl { get; set; }
    }

    /// <summary>One collected lead: its fields by name, and the text that stands for it.</summary>
    public class Lead
    {
        public Dictionary<string, object> ListValueD { get; set; } = new Dictionary<string, object>();
        public string ValueString { get; set; } = "";
        public override string ToString() => ValueString;
    }

    /// <summary>An item whose detail page is still to be read.</summary>
    public class LeadTarget
    {
        public string Url { get; set; }
        public string Title { get; set; }
    }

    public class Log
    {
        public DateTime Date { get; set; } = DateTime.Now;
        public string Tool { get; set; }
        public string Category { get; set; }
        public string Message { get; set; }
    }

    public class ObsalinEventArgs : EventArgs
    {
        public string Message { get; set; }
        public Lead Result { get; set; }
        public object StatusObject { get; set; }
    }

    public class CrudCustomActivities
    {
        public string ID { get; set; }
        public int Version { get; set; }
        public string EntityDefinition { get; set; }
        public string ModuleKey { get; set; }
        public string OwnerID { get; set; }
        public string JobID { get; set; }
        public string ScrapeID { get; set; }
        public string JobTitle { get; set; }
        public string ListedTitle { get; set; }
        public string ListedObjectJson { get; set; }
        public string Result { get; set; }
        public string Status { get; set; }
        public DateTime? StatusDateTime { get; set; }
        public bool? IsParrentAnnouncement { get; set; }
    }

    public enum TABWORK { PROCESS, RESULTS, LOGS }

    /// <summary>Where a finished run is reported: only to the page's own log, or to the server too.</summary>
    public enum AxLogDisplay { ResultToAx, ResultToServer }

    public class ZooplaCoUkUserImages
    {
    }

    public class ZooplaCoUkShowroomAddress
    {
    }
}
