/*
 * Wraps file and JSON access for the loaders: reading and parsing report failure as false or null
 * instead of throwing, writes use indented JSON, and a conditional write compares normalized text
 * so files whose content is unchanged are not rewritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrivaZa;
using Newtonsoft.Json;

namespace ParseModifier
{
    internal static class JsonFileStore
    {
        public static bool TryReadAllText(string path, out string text)
        {
            try
            {
                text = File.ReadAllText(path);
                return true;
            }
            catch
            {
                text = null;
                return false;
            }
        }

        /// <summary>
        /// Any exception from the serializer, such as malformed JSON, yields null, which the
        /// loaders treat as a file contributing nothing.
        /// </summary>
        public static object SafeDeserialize(string json, Type type)
        {
            try
            {
                return JsonConvert.DeserializeObject(json, type);
            }
            catch
            {
                return null;
            }
        }

        public static void WriteJson(string path, object value)
        {
            // Overwrites unconditionally; used when there is no original text to compare against.
            File.WriteAllText(path, StableJson(value));
        }

        public static void WriteIfChanged(string path, string original, object value)
        {
            string newJson = StableJson(value);

            if (!StringEqualsNormalized(original, newJson))
            {
                File.WriteAllText(path, newJson);
            }
        }

        /// <summary>
        /// Yields nothing when the folder does not exist. Results are sorted case-insensitively so
        /// merge order is the same on every run, e.g. a.json comes before B.json.
        /// </summary>
        public static IEnumerable<string> EnumerateJsonFiles(string folder, ParseModifierPolicy policy)
        {
            if (!Directory.Exists(folder))
            {
                yield break;
            }

            SearchOption searchOption = policy.RecursiveFolderSearch
                ? SearchOption.AllDirectories
                : SearchOption.TopDirectoryOnly;

            string pattern = string.IsNullOrWhiteSpace(policy.FilePattern)
                ? "*.json"
                : policy.FilePattern;

            foreach (string file in Directory.EnumerateFiles(folder, pattern, searchOption)
                         .OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                yield return file;
            }
        }

        public static string StableJson(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }

        /// <summary>
        /// Differences only in CRLF versus LF line endings or in leading and trailing whitespace
        /// count as equal, so such files are not rewritten.
        /// </summary>
        private static bool StringEqualsNormalized(string a, string b)
        {
            return string.Equals(NormalizeText(a), NormalizeText(b), StringComparison.Ordinal);
        }

        private static string NormalizeText(string value)
        {
            return (value ?? string.Empty)
                .Replace("\r\n", "\n")
                .Replace("\r", "\n")
                .Trim();
        }
    }
}
