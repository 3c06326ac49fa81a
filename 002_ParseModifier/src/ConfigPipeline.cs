/*
 * Builds a module's effective configuration in a fixed sequence: defaults, then the primary JSON
 * file, then every multi-JSON part, then every addon file, normalizing after each merge. Folder
 * paths are resolved from the config built so far, so a primary file can switch folders on or
 * rename them. The primary file is rewritten with the config as it stood before any folder merges.
 */
using System;
using PrivaZa;

namespace ParseModifier
{
    internal static class ConfigPipeline
    {
        public static object Load(IConfigModule module)
        {
            if (module == null)
            {
                throw new ArgumentNullException("module");
            }

            ParseModifierPolicy policy = module.Policy ?? new ParseModifierPolicy();
            string root = ScriptsRootResolver.Resolve();

            ParseModifierLogger.Log("Load: root = " + root + " | module = " + module.ModuleId);

            object defaults = module.CreateDefaultConfig();
            object current = module.NormalizeConfig(defaults);

            // Runs before the primary file is read, so a missing primary file is first created
            // from the defaults and then loaded.
            LayoutBootstrapper.EnsureLayout(root, module, policy, current);

            if (policy.HasPrimaryJson)
            {
                object primary = PrimaryConfigLoader.LoadPrimary(root, module, policy, current);
                current = module.MergePrimary(current, primary);
                current = module.NormalizeConfig(current);
            }

            // Only this config goes back to the primary file; folder parts stay in their own files.
            object primaryConfig = current;

            // Runs again because the primary file may have enabled or renamed the addon and
            // multi-JSON folders.
            LayoutBootstrapper.EnsureLayout(root, module, policy, current);

            string multiFolder = LayoutBootstrapper.ResolveMultiJsonFolderPath(root, policy, current);
            if (!string.IsNullOrWhiteSpace(multiFolder) && module.MultiJsonType != null)
            {
                current = FolderConfigLoader.LoadMultiJsonFolder(multiFolder, current, module, policy);
                current = module.NormalizeConfig(current);
            }

            string addonFolder = LayoutBootstrapper.ResolveAddonFolderPath(root, policy, current);
            if (!string.IsNullOrWhiteSpace(addonFolder) && module.AddonType != null)
            {
                current = FolderConfigLoader.LoadAddonFolder(addonFolder, current, module, policy);
                current = module.NormalizeConfig(current);
            }

            if (policy.HasPrimaryJson)
            {
                PrimaryConfigLoader.WriteBackPrimary(root, module, policy, primaryConfig);
            }

            return module.NormalizeConfig(current);
        }
    }
}
