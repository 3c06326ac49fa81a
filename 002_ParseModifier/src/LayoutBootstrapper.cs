/*
 * Works out where a module's primary file and part folders live under the root and creates
 * whatever is missing. Folder switches and folder names are read by reflection from public
 * properties of the current config when present, otherwise from the policy, so a loaded config can
 * override the policy. Setting up the layout writes the current config as the primary file only
 * when that file does not yet exist.
 */
using System;
using System.IO;
using System.Reflection;
using PrivaZa;

namespace ParseModifier
{
    internal static class LayoutBootstrapper
    {
        public static void EnsureLayout(string root, IConfigModule module, ParseModifierPolicy policy, object current)
        {
            if (policy.HasPrimaryJson)
            {
                string primaryPath = ResolvePrimaryPath(root, module, policy);
                string primaryDir = Path.GetDirectoryName(primaryPath);

                if (!string.IsNullOrWhiteSpace(primaryDir))
                {
                    // The directory is created first because the file name from the policy may
                    // include subfolders.
                    Directory.CreateDirectory(primaryDir);
                }

                if (!File.Exists(primaryPath))
                {
                    JsonFileStore.WriteJson(primaryPath, current);
                    ParseModifierLogger.Log("EnsureLayout: created primary json = " + primaryPath);
                }
            }

            string addonFolder = ResolveAddonFolderPath(root, policy, current);
            // A folder is created only when a part type exists to load it; otherwise the pipeline
            // would never read it.
            if (!string.IsNullOrWhiteSpace(addonFolder) &&
                module.AddonType != null)
            {
                Directory.CreateDirectory(addonFolder);
                ParseModifierLogger.Log("EnsureLayout: ensured addon folder = " + addonFolder);
            }

            string multiFolder = ResolveMultiJsonFolderPath(root, policy, current);
            if (!string.IsNullOrWhiteSpace(multiFolder) &&
                module.MultiJsonType != null)
            {
                Directory.CreateDirectory(multiFolder);
                ParseModifierLogger.Log("EnsureLayout: ensured multijson folder = " + multiFolder);
            }
        }

        public static string ResolvePrimaryPath(string root, IConfigModule module, ParseModifierPolicy policy)
        {
            // A policy file name wins; otherwise the name comes from the module's assembly file,
            // e.g. an assembly file Foo.dll gives Foo.json under the root.
            if (!string.IsNullOrWhiteSpace(policy.PrimaryJsonFileName))
            {
                return Path.Combine(root, policy.PrimaryJsonFileName);
            }

            string moduleFileName = Path.GetFileNameWithoutExtension(module.ModuleAssembly.Location);
            return Path.Combine(root, moduleFileName + ".json");
        }

        public static string ResolveAddonFolderPath(string root, ParseModifierPolicy policy, object current)
        {
            // A bool IsAddonable on the config overrides the policy; a missing property, or one of
            // another type, falls back to the policy value.
            bool isAddonable = ReadBool(current, "IsAddonable", policy.IsAddonable);
            if (!isAddonable)
            {
                return null;
            }

            string addonFolderName = ReadString(current, "AddonFolderName", policy.AddonFolderName);
            if (string.IsNullOrWhiteSpace(addonFolderName))
            {
                return null;
            }

            // Trimmed so a name such as " Addons " maps to the Addons folder rather than one with
            // spaces.
            return Path.Combine(root, addonFolderName.Trim());
        }

        public static string ResolveMultiJsonFolderPath(string root, ParseModifierPolicy policy, object current)
        {
            bool isMulti = ReadBool(current, "IsMultiJsonMod", policy.IsMultiJsonMod);
            if (!isMulti)
            {
                return null;
            }

            string multiFolderName = ReadString(current, "MultiJsonFolderName", policy.MultiJsonFolderName);
            if (string.IsNullOrWhiteSpace(multiFolderName))
            {
                return null;
            }

            return Path.Combine(root, multiFolderName.Trim());
        }

        /// <summary>
        /// Only an exact bool property type is accepted; a nullable bool or any other type returns
        /// the fallback.
        /// </summary>
        private static bool ReadBool(object source, string propertyName, bool fallback)
        {
            if (source == null)
            {
                return fallback;
            }

            PropertyInfo prop = source.GetType()
                .GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

            if (prop == null || prop.PropertyType != typeof(bool))
            {
                return fallback;
            }

            object value = prop.GetValue(source, null);
            return value is bool b ? b : fallback;
        }

        private static string ReadString(object source, string propertyName, string fallback)
        {
            if (source == null)
            {
                return fallback;
            }

            PropertyInfo prop = source.GetType()
                .GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

            if (prop == null || prop.PropertyType != typeof(string))
            {
                return fallback;
            }

            object value = prop.GetValue(source, null);
            string text = value as string;

            // A null, empty or whitespace string on the config does not override the policy name.
            if (!string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            return fallback;
        }
    }
}
