using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Obsalin
{
    public static class ImageService
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>Saves the image into the category's cache folder, named after the address's last part.</summary>
        public static async Task DownloadFromCategory(string url, string cachedDir)
        {
            if (string.IsNullOrEmpty(url)) return;
            var folder = App.PathResults + "Images" + Path.DirectorySeparatorChar + cachedDir;
            Directory.CreateDirectory(folder);
            var bytes = await client.GetByteArrayAsync(url);
            File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(new Uri(url).LocalPath)), bytes);
        }
    }

    public static class Util
    {
        private static readonly string[] Formats = { "dd.MM.yyyy", "dd.MM.yyyy HH:mm", "dd/MM/yyyy", "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "d MMMM yyyy" };

        /// <summary>Gives a date as yyyy-MM-dd; a text that is no date is handed back as it is.</summary>
        public static string ParsingDateFromInddyinNews(string text)
        {
            var trimmed = (text ?? "").Trim();
            return DateTime.TryParseExact(trimmed, Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date.ToString("yyyy-MM-dd") : trimmed;
        }
    }
}
