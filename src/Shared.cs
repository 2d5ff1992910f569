/*
 * Shared helpers for the tool pages. They turn objects into JSON and back, write per-account JSON
 * files and read per-account ini files, ask the user for a JavaScript function, and turn collected
 * leads into a DataTable that can then be narrowed to chosen columns and cleared of repeated rows.
 * The other helpers pack text as gzip in base64, time actions (debounce, throttle, duration
 * logging), hash text with SHA-256, and format dates. The only state that persists between calls
 * is the debounce counter, the throttle's per-context timestamps and the current account in
 * Utils.User.
 */
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin.Shared
{
    public static class AppFunc
    {
        public static string ToJson(object value, Formatting formatting = Formatting.None) => JsonConvert.SerializeObject(value, formatting);

        /// <summary>
        /// Null or empty JSON gives a new T from its parameterless constructor, so T must have one.
        /// The JSON text null gives a null result.
        /// </summary>
        public static T ToObject<T>(string json) => string.IsNullOrEmpty(json) ? Activator.CreateInstance<T>() : JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// Each account gets its own subfolder of the folder, created when needed. A file already
        /// there with the same name is overwritten.
        /// </summary>
        public static void SaveJson(string folder, string accountCode, string fileName, string json)
        {
            var path = Path.Combine(folder, accountCode);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, fileName), json);
        }

        /// <summary>The scheme and host of an address, with a closing slash.</summary>
        public static string MergeUrl(string url) => new Uri(url).GetLeftPart(UriPartial.Authority) + "/";

        public static DateTime GetCurrentDateTime() => DateTime.Now;

        public static IniFile Ini(string folder, string accountCode) => new IniFile(Path.Combine(folder, accountCode + ".ini"));

        /// <summary>Asks for a JavaScript function to run in the page; null when cancelled.</summary>
        public static CustomFuncJs InputCustomFuncJs(int height)
        {
            // The form is sized to the given height plus 80 pixels. It is disposed when the method
            // returns, after the text box's contents have been read.
            using var form = new UIEditForm { Text = "JavaScript", Size = new System.Drawing.Size(420, height + 80) };
            var box = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
            form.pnMain.Controls.Add(box);
            form.ShowDialog();
            return form.IsOK ? new CustomFuncJs { CustomFunc = box.Text, Descriptioon = "" } : null;
        }

        /// <summary>
        /// Runs on the thread pool and works on a snapshot of the leads. The columns are the union
        /// of all field names, in the order they are first seen. For example, if lead A has {Title}
        /// and lead B has {Title, Phone}, the table gets the columns Title and Phone, and A's Phone
        /// is DBNull. Values are stored as strings, and a null value becomes an empty string.
        /// </summary>
        public static Task<DataTable> ListToDataTable(this IEnumerable<Lead> leads) => Task.Run(() =>
        {
            var table = new DataTable();
            foreach (var lead in leads.ToList())
            {
                foreach (var key in lead.ListValueD.Keys.Where(k => !table.Columns.Contains(k))) table.Columns.Add(key);
                var row = table.NewRow();
                foreach (var pair in lead.ListValueD) row[pair.Key] = Convert.ToString(pair.Value);
                table.Rows.Add(row);
            }
            return table;
        });

        /// <summary>Keeps the columns to filter that the table has, and drops rows that repeat the columns to distinct.</summary>
        public static DataTable FilterR(this DataTable table, string[] columnsToFilter, string[] columnsToDistinct)
        {
            // Names the table does not have are dropped without an error, and the kept columns
            // stay in the order they are given.
            var kept = columnsToFilter.Where(table.Columns.Contains).ToArray();
            var distinct = columnsToDistinct.Where(table.Columns.Contains).ToArray();
            var view = new DataView(table).ToTable(false, kept);
            var result = view.Clone();
            var seen = new HashSet<string>();
            foreach (DataRow row in view.Rows)
                if (seen.Add(string.Join("\u0001", distinct.Select(c => row[c]))))
                    result.ImportRow(row);
            return result;
        }

        public static DataTable ToDataTable(this IEnumerable<DataRow> rows)
        {
            var list = rows.ToList();
            // An empty sequence gives an empty table with no columns, because CopyToDataTable
            // throws on an empty source.
            return list.Count == 0 ? new DataTable() : list.CopyToDataTable();
        }
    }

    public class CustomFuncJs
    {
        public string CustomFunc { get; set; }
        public string Descriptioon { get; set; }
    }

    /// <summary>A plain [section] key=value file.</summary>
    public class IniFile
    {
        private readonly string path;
        public IniFile(string path) => this.path = path;

        public string Read(string section, string key)
        {
            if (!File.Exists(path)) return "";
            var inSection = false;
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                // A section line switches matching on or off. A key matches only as "key=" at the
                // start of a trimmed line, case-sensitively, so "key = v" is not found. The first
                // match in the section wins, and a missing file, section or key gives "".
                if (line.StartsWith("[")) inSection = line == $"[{section}]";
                else if (inSection && line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
            }
            return "";
        }
    }

    public static class StringHelper
    {
        /// <summary>
        /// An empty string gives false. char.IsDigit also accepts Unicode decimal digits outside
        /// 0–9.
        /// </summary>
        public static bool IsNumber(string text) => text.Length > 0 && text.All(char.IsDigit);
    }

    /// <summary>Packs text as gzip in base64, and back.</summary>
    public static class PackHelper
    {
        public static string Pack(string text)
        {
            using var output = new MemoryStream();
            // The gzip stream must be disposed before ToArray, so that its final block and footer
            // are written into the buffer.
            using (var zip = new GZipStream(output, CompressionMode.Compress))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                zip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(output.ToArray());
        }

        public static string UnPack(string packed)
        {
            if (string.IsNullOrEmpty(packed)) return "";
            using var zip = new GZipStream(new MemoryStream(Convert.FromBase64String(packed)), CompressionMode.Decompress);
            using var reader = new StreamReader(zip, Encoding.UTF8);
            return reader.ReadToEnd();
        }
    }

    public enum ManagedTaskContext { ReportProgressProcess }

    public static class TimingHelper
    {
        private static readonly ConcurrentDictionary<object, DateTime> lastRun = new ConcurrentDictionary<object, DateTime>();
        private static int debounceCalls;

        /// <summary>Runs the action once the calls have been quiet for the delay.</summary>
        public static void Debounce(Action action, int milliseconds)
        {
            // Every call gets the next number, and only the call whose number is still the latest
            // when its delay ends runs its action, on the thread pool. For example, with a 300 ms
            // delay, calls at 0 ms and 100 ms lead to one run, at about 400 ms. The counter is
            // shared by all callers, so a newer call cancels any earlier, pending action.
            var call = Interlocked.Increment(ref debounceCalls);
            Task.Delay(milliseconds).ContinueWith(_ => { if (call == debounceCalls) action(); });
        }

        /// <summary>Runs the action unless one of the same context ran within the interval.</summary>
        public static void Throttle(Action action, TimeSpan interval, object context)
        {
            // The timestamp is kept per context and is recorded before the action runs. For
            // example, with a 1 s interval, calls at 0 s, 0.5 s and 1.2 s run at 0 s and 1.2 s.
            var now = DateTime.Now;
            if (lastRun.TryGetValue(context, out var last) && now - last < interval) return;
            lastRun[context] = now;
            action();
        }

        public static void Duration(Action action, string label)
        {
            // If the action throws, nothing is logged.
            var watch = Stopwatch.StartNew();
            action();
            App.Debug($"{label} ({watch.ElapsedMilliseconds} ms)", "Timing");
        }
    }

    public static class ActConverter
    {
        /// <summary>The lead columns that a saved result keeps.</summary>
        public static readonly string[] CommonList = { "Title", "Company", "Phone", "URL", "PostDate", "LastLogin", "Address", "Description" };
    }

    public static class Utils
    {
        /// <summary>
        /// Stays null until it is assigned; GetUser hands it back as it is.
        /// </summary>
        internal static Account User;

        public static Account GetUser() => User;

        /// <summary>
        /// A one-way SHA-256 hash of the UTF-8 text, as 44 base64 characters. Null is hashed like
        /// "".
        /// </summary>
        public static string Crypt(string text)
        {
            using var sha = SHA256.Create();
            return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")));
        }

        /// <summary>
        /// For example, 5 March 2024 at 14:07 gives "2024-03-05 14:07", in 24-hour time.
        /// </summary>
        public static string GetEnUsDatetime(DateTime date) => date.ToString("yyyy-MM-dd HH:mm", CultureInfo.GetCultureInfo("en-US"));
    }
}
