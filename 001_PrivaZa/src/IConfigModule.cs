/*
 * Contract for a config module: it declares its config types and policy, creates defaults,
 * normalizes and merges primary, addon and multi-JSON data, and applies the result. The addon and
 * part hooks may return null.
 */
using System.Reflection;

namespace PrivaZa;

public interface IConfigModule
{
    string ModuleId { get; }
    Assembly ModuleAssembly { get; }
    ParseModifierPolicy Policy { get; }

    Type ConfigType { get; }
    Type? AddonType { get; }
    Type? MultiJsonType { get; }

    object CreateDefaultConfig();
    object NormalizeConfig(object config);
    object? NormalizeAddon(object addon, object currentConfig);
    object? NormalizeMultiJsonPart(object part, object currentConfig);
    object MergePrimary(object defaults, object? primary);
    object? MergeMultiJsonPart(object current, object part);
    object? MergeAddon(object current, object addon);
    void ApplyConfig(object config);
}
