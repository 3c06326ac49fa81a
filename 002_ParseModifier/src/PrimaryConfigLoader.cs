/*
 * Reads the module's primary JSON file and merges it over the defaults, and later writes a given
 * config back to that file. An unreadable file yields the defaults unchanged; an unparsable or
 * mismatched file is treated as empty.
 */
using PrivaZa;

namespace ParseModifier
{
    internal static class PrimaryConfigLoader
    {
        public static object LoadPrimary(string root, IConfigModule module, ParseModifierPolicy policy, object defaults)
        {
            string primaryPath =
                LayoutBootstrapper.ResolvePrimaryPath(root, module, policy);

            string text;
            if (!JsonFileStore.TryReadAllText(primaryPath, out text))
            {
                ParseModifierLogger.Log("LoadPrimary: could not read primary json, using defaults = " + primaryPath);
                return defaults;
            }

            object parsed = JsonFileStore.SafeDeserialize(text, module.ConfigType);

            if (parsed != null &&
                !ConfigHeaderInspector.MatchesExpectedType(module, parsed, ConfigSourceKind.Primary))
            {
                ParseModifierLogger.Log("LoadPrimary: data type mismatch, using defaults = " + primaryPath);
                parsed = null;
            }

            // With no usable file content, defaults are merged with themselves, and when repair is
            // on that result replaces the bad file's text.
            object normalizedParsed = parsed == null
                ? defaults
                : module.NormalizeConfig(parsed);

            object merged = module.MergePrimary(defaults, normalizedParsed);
            object normalizedMerged = module.NormalizeConfig(merged);

            if (ShouldRepair(policy))
            {
                JsonFileStore.WriteIfChanged(primaryPath, text, normalizedMerged);
            }

            return normalizedMerged;
        }

        public static void WriteBackPrimary(string root, IConfigModule module, ParseModifierPolicy policy, object value)
        {
            string primaryPath =
                LayoutBootstrapper.ResolvePrimaryPath(root, module, policy);

            string original;
            // When the file cannot be read, it is written outright instead of compared.
            if (JsonFileStore.TryReadAllText(primaryPath, out original))
            {
                JsonFileStore.WriteIfChanged(primaryPath, original, value);
            }
            else
            {
                JsonFileStore.WriteJson(primaryPath, value);
            }
        }

        /// <summary>
        /// Same rule as the folder loader: any repair flag enables write-back.
        /// </summary>
        private static bool ShouldRepair(ParseModifierPolicy policy)
        {
            return policy.RepairOnInvalid
                || policy.RepairOnMissingFields
                || policy.RemoveUnknownFields;
        }
    }
}
