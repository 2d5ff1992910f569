using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>The suite's folders and page-wide helpers.</summary>
    public static class App
    {
        private static readonly string PathData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + Path.DirectorySeparatorChar;
        public static readonly string PathSessions = PathData + "Sessions" + Path.DirectorySeparatorChar;
        public static readonly string PathResults = PathData + "Results" + Path.DirectorySeparatorChar;
        public static readonly string PathAccounts = PathData + "Accounts" + Path.DirectorySeparatorChar;
        public static readonly string PathFunctions = PathData + "Functions" + Path.DirectorySeparatorChar;
        public const string PathFileSession = "session.json";
        public const string PathFileResultJson = "result.json";

        public static readonly List<Form> TranslateForms = new List<Form>();

        public static void Debug(string message, string category) => System.Diagnostics.Debug.WriteLine(message, category);

        public static async Task<string> ReadFile(string folder, string fileName)
        {
            var path = Path.Combine(folder, fileName ?? "");
            return File.Exists(path) ? await Task.Run(() => File.ReadAllText(path)) : "";
        }

        /// <summary>Part of the program's own string hiding, like Module1.SERT: the text is handed back as it stands.</summary>
        public static string Base32Decode(string text) => text;

        /// <summary>Part of the program's own string hiding, like Module1.SERT: the text is handed back as it stands.</summary>
        public static string Base32Encode(string text) => text;
    }
}
