/*
 * Folds every JSON file in an addon or multi-JSON folder into the running config, one file at a
 * time in the sorted order the enumeration gives. Each file is read, deserialized to the module's
 * part type, checked against the expected header type, normalized against the config merged so
 * far, optionally written back in normalized form, then merged and renormalized. Files that cannot
 * be read or whose type does not match are skipped; files that fail to parse or normalize to null
 * add nothing.
 */
using System.Collections.Generic;
using System.Linq;
using PrivaZa;

namespace ParseModifier
{
    internal static class FolderConfigLoader
    {
        public static object LoadAddonFolder(string folderPath, object current, IConfigModule module, ParseModifierPolicy policy)
        {
            List<string> files = JsonFileStore.EnumerateJsonFiles(folderPath, policy).ToList();
            object merged = current;

            for (int i = 0; i < files.Count; i++)
            {
                string path = files[i];
                string text;

                if (!JsonFileStore.TryReadAllText(path, out text))
                {
                    continue;
                }

                object parsed = JsonFileStore.SafeDeserialize(text, module.AddonType);

                if (parsed != null &&
                    !ConfigHeaderInspector.MatchesExpectedType(module, parsed, ConfigSourceKind.Addon))
                {
                    ParseModifierLogger.Log("LoadAddonFolder: skipped mismatched data type = " + path);
                    continue;
                }

                // The config merged so far is passed in, so later files are normalized in the
                // context of earlier ones.
                object normalized = parsed == null ? null : module.NormalizeAddon(parsed, merged);

                if (normalized != null)
                {
                    if (ShouldRepair(policy))
                    {
                        // The file is rewritten only when its normalized JSON differs from what
                        // was read, ignoring line endings and surrounding whitespace.
                        JsonFileStore.WriteIfChanged(path, text, normalized);
                    }

                    merged = module.MergeAddon(merged, normalized);
                    merged = module.NormalizeConfig(merged);
                }
            }

            return merged;
        }

        public static object LoadMultiJsonFolder(string folderPath, object current, IConfigModule module, ParseModifierPolicy policy)
        {
            List<string> files = JsonFileStore.EnumerateJsonFiles(folderPath, policy).ToList();
            object merged = current;

            for (int i = 0; i < files.Count; i++)
            {
                string path = files[i];
                string text;

                if (!JsonFileStore.TryReadAllText(path, out text))
                {
                    continue;
                }

                object parsed = JsonFileStore.SafeDeserialize(text, module.MultiJsonType);

                if (parsed != null &&
                    !ConfigHeaderInspector.MatchesExpectedType(module, parsed, ConfigSourceKind.MultiJson))
                {
                    ParseModifierLogger.Log("LoadMultiJsonFolder: skipped mismatched data type = " + path);
                    continue;
                }

                // Same flow as the addon loader, using the multi-JSON type, header kind,
                // normalizer and merger.
                object normalized = parsed == null ? null : module.NormalizeMultiJsonPart(parsed, merged);

                if (normalized != null)
                {
                    if (ShouldRepair(policy))
                    {
                        JsonFileStore.WriteIfChanged(path, text, normalized);
                    }

                    merged = module.MergeMultiJsonPart(merged, normalized);
                    merged = module.NormalizeConfig(merged);
                }
            }

            return merged;
        }

        /// <summary>
        /// Any one of the three repair flags turns on write-back of normalized files.
        /// </summary>
        private static bool ShouldRepair(ParseModifierPolicy policy)
        {
            return policy.RepairOnInvalid
                || policy.RepairOnMissingFields
                || policy.RemoveUnknownFields;
        }
    }
}
