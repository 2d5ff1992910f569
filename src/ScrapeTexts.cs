/*
 * Holds the English defaults for every label, button caption and status message of the page and
 * its dialogs, as public fields of a class derived from Sunny.UI's BaseConfig. The page reads
 * these fields instead of fixed strings.
 */
using Sunny.UI;

namespace Obsalin
{
    /// <summary>The texts that the page and its dialogs show.</summary>
    public class ScrapeTexts : BaseConfig<ScrapeTexts>
    {
        /// <summary>
        /// The entries from here to Logs are captions for the page's controls, its tabs and its
        /// result columns.
        /// </summary>
        public string Category = "Category";
        public string LimitResults = "Limit results";
        public string Data = "data";
        public string SaveToList = "Save to list";
        public string Options = "Options";
        public string IsDebug = "Debug";
        public string IsLoadImages = "Load images";
        public string Start = "Start";
        public string Continue = "Continue";
        public string ExportToExcel = "Export to Excel";
        public string OtherOptions = "Other options";
        public string Actions = "Actions";
        public string ClearCache = "Clear cache";
        public string Test = "Test";
        public string Process = "Process";
        public string Results = "Results";
        public string Logs = "Logs";
        public string Date = "Date";
        public string Message = "Message";
        /// <summary>
        /// The entries from here to LinkNextPageNotFound are the reasons a run reports when it
        /// stops or moves on.
        /// </summary>
        public string StopByUser = "Stopped by the user";
        public string LastRecordRemove = "Last record removed";
        /// <summary>
        /// This is the only entry that is not text: a nullable whole number that defaults to 30.
        /// </summary>
        public int? WaitingTime = 30;
        public string NoResultStop = "No results, the process stops";
        public string ReachedLimitList = "The end of the list is reached";
        public string ReachedLimitScroll = "The scroll limit is reached";
        public string ReachedLimitTarget = "The target limit is reached";
        public string GoToPage = "Go to page";
        public string LinkNextPageNotFound = "The link to the next page is not found";
        public string ReadyToStart = "Ready to start";
        /// <summary>
        /// The {TASK_NAME} placeholder stays in the text as it is shown unless the caller replaces
        /// it.
        /// </summary>
        public string SessionNotCompleted = "The last session of {TASK_NAME} is not completed. Continue it?";
        public string Filters = "Filters";
        public string Login = "Login";
        public string Username = "Username";
        public string Password = "Password";
        /// <summary>
        /// The entries from here on label the filter, login and interval settings and their
        /// dialogs.
        /// </summary>
        public string IsSaveOnlyHasPhone = "Save only items with a phone";
        public string Interval = "Interval";
        public string GetList = "Get list";
        public string GetDetail = "Get detail";
        public string NextPage = "Next page";
        public string Seconds = "seconds";
        public string FilterBlockedUrls = "Blocked URLs";
        public string ResetDefault = "Reset to default";
        public string PhoneInitial = "Phone initial";
    }
}
