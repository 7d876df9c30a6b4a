/*
 * Reads and writes named string settings in a single JSON config object. It also provides SHA-256
 * hex hashing, version shortening, fixed-format date conversion and byte-size formatting. Each
 * settings call reads and parses the whole config again, and each save rewrites it with one key
 * changed.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Lorlevex
{
    /// <summary>
    /// Настройки в config.json (один JSON-объект строк) и мелкие общие функции.
    /// </summary>
    static class Helpers
    {
        public static readonly string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        public static string getSavedString(string key, string defaultValue)
        {
            string config = FileUtils.getConfigString();
            if (config == null)
            {
                // With no config yet, every key falls back to its default; a missing key does the
                // same below.
                return defaultValue;
            }
            JToken value = JObject.Parse(config)[key];
            return value == null ? defaultValue : (string)value;
        }

        public static void saveString(string key, string value)
        {
            string config = FileUtils.getConfigString();
            JObject json = config == null ? new JObject() : JObject.Parse(config);
            json[key] = value;
            FileUtils.saveConfigString(json.ToString());
        }

        public static string sha256(string s)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(s));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // Two lowercase hex digits per byte turn the 32-byte hash into a 64-character
                    // string.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        //1.2.3 -> 1.2
        public static string shortVersion(string version)
        {
            // The input must contain a dot; otherwise LastIndexOf gives -1 and Substring throws.
            return version.Substring(0, version.LastIndexOf('.'));
        }

        public static DateTime dateFromString(string s)
        {
            return DateTime.ParseExact(s, DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        public static string dateToString(DateTime date)
        {
            return date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        public static long getDatesDeltaInSeconds(DateTime a, DateTime b)
        {
            return (long)(a - b).TotalSeconds;
        }

        public static string humanReadableByteCount(long bytes, bool si)
        {
            int unit = si ? 1000 : 1024;
            if (bytes < unit)
            {
                return bytes + " B";
            }
            // For 1536 bytes in binary units, the logarithms give exp 1, the prefix is Ki and 1536
            // / 1024 prints as 1.5 KiB; with SI units, 1500 bytes prints as 1.5 kB.
            int exp = (int)(Math.Log(bytes) / Math.Log(unit));
            string pre = (si ? "kMGTPE" : "KMGTPE")[exp - 1] + (si ? "" : "i");
            return string.Format(CultureInfo.InvariantCulture, "{0:0.#} {1}B", bytes / Math.Pow(unit, exp), pre);
        }
    }
}
