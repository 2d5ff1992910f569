// Stand-in for the Z.ExtensionMethods library (not served here): the extension methods that the
// program calls, doing their work.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Z.ExtensionMethods
{
    public static class ZExtensions
    {
        public static int ToSafeInt32(this object value) => int.TryParse(Convert.ToString(value), out var number) ? number : 0;

        public static string ToSafeString(this object value) => value == null ? "" : value.ToString();

        public static int ParseInt(this string value, int defaultValue = 0) => int.TryParse(value, out var number) ? number : defaultValue;

        public static string[] Split(this string value, string separator, StringSplitOptions options) => value.Split(new[] { separator }, options);

        public static string Truncate(this string value, int maxLength) =>
            value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);

        /// <summary>The text between the first <paramref name="before"/> and the next <paramref name="after"/>, or "".</summary>
        public static string GetBetween(this string value, string before, string after)
        {
            var start = value.IndexOf(before, StringComparison.Ordinal);
            if (start < 0) return "";
            start += before.Length;
            var end = value.IndexOf(after, start, StringComparison.Ordinal);
            return end < 0 ? "" : value.Substring(start, end - start);
        }

        private static RSACryptoServiceProvider Rsa(string keyContainerName) =>
            new RSACryptoServiceProvider(new CspParameters { KeyContainerName = keyContainerName });

        /// <summary>Encrypts with the RSA key kept in the named key container.</summary>
        public static string EncryptRSA(this string value, string keyContainerName)
        {
            using var rsa = Rsa(keyContainerName);
            return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(value), true));
        }

        public static string DecryptRSA(this string value, string keyContainerName)
        {
            using var rsa = Rsa(keyContainerName);
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(value), true));
        }
    }
}
