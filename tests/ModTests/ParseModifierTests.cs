/*
 * Exercises the ParseModifier loader through a list module whose merges concatenate item lists, so
 * the order of items reaching ApplyConfig shows the order the files were merged in. One test lays
 * out a primary file, multi-JSON parts and addons on disk, then checks the merged result, the
 * rewritten primary and the log. The other checks a non-module and a null module.
 */
using System.Reflection;
using Newtonsoft.Json;
using ParseModifier;
using PrivaZa;
using Xunit;

namespace ModTests;

/// <summary>
/// Shape of every file the test writes; DataType defaults to the module's primary type "Main".
/// </summary>
public sealed class Part : IConfigDocument
{
    public string DataType { get; set; } = "Main";
    public ConfigDataMethod DataMethod { get; set; }
    public int Version { get; set; }
    public List<string> Items { get; set; } = new();
}

/// <summary>A module as a caller of the library hands one in: every part appends its items.</summary>
internal sealed class ListModule : IConfigModule, IConfigDataTypedModule
{
    public Part? Applied;

    public string ModuleId => "ListModule";
    public Assembly ModuleAssembly => typeof(ListModule).Assembly;
    /// <summary>
    /// These paths are relative; the test writes its files under the base directory's ListModule
    /// folder and expects the loader to find them there.
    /// </summary>
    public ParseModifierPolicy Policy { get; } = new()
    {
        PrimaryJsonFileName = "ListModule/List.json",
        IsAddonable = true,
        AddonFolderName = "ListModule/Addons",
        IsMultiJsonMod = true,
        MultiJsonFolderName = "ListModule/Multi"
    };

    public Type ConfigType => typeof(Part);
    public Type? AddonType => typeof(Part);
    public Type? MultiJsonType => typeof(Part);
    public string PrimaryDataType => "Main";
    public string AddonDataType => "Addon";
    public string MultiJsonDataType => "Multi";

    public object CreateDefaultConfig() => new Part { Items = { "default" } };
    public object NormalizeConfig(object config) => config;
    public object? NormalizeAddon(object addon, object currentConfig) => addon;
    public object? NormalizeMultiJsonPart(object part, object currentConfig) => part;
    public object MergePrimary(object defaults, object? primary) => primary ?? defaults;
    public object? MergeMultiJsonPart(object current, object part) => Merge(current, part);
    public object? MergeAddon(object current, object addon) => Merge(current, addon);
    public void ApplyConfig(object config) => Applied = (Part)config;

    /// <summary>
    /// Builds a new Part with the current items first, e.g. [default, m1] plus [m2] gives [default,
    /// m1, m2]; neither input list is changed.
    /// </summary>
    private static Part Merge(object current, object part) =>
        new() { Items = ((Part)current).Items.Concat(((Part)part).Items).ToList() };
}

public class ParseModifierTests
{
    private static readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ListModule");

    /// <summary>
    /// Values go into the JSON unescaped, so they must hold no quote or backslash.
    /// </summary>
    private static void Write(string name, string dataType, string item) =>
        File.WriteAllText(Path.Combine(Root, name), $"{{\"DataType\":\"{dataType}\",\"Items\":[\"{item}\"]}}");

    [Fact]
    public void LoadMergesMultiJsonThenAddonsInNameOrderOverTheRepairedPrimary()
    {
        Directory.CreateDirectory(Path.Combine(Root, "Multi"));
        Directory.CreateDirectory(Path.Combine(Root, "Addons"));
        // The primary has the wrong DataType, so the test expects the defaults to be used in its
        // place and written back as a Main document.
        Write("List.json", "Other", "wrong type");
        Write("Multi/b.json", "Multi", "m2");
        // Lower-case "multi" still counts, and a.json sorts before b.json, so m1 precedes m2.
        Write("Multi/a.json", "multi", "m1");
        // c.json has the addon type and d.json is not valid JSON; neither may add items, and
        // c.json must be logged as skipped.
        Write("Multi/c.json", "Addon", "wrong type");
        File.WriteAllText(Path.Combine(Root, "Multi/d.json"), "{ broken");
        Write("Addons/a.json", "Addon", "a1");
        var module = new ListModule();
        try
        {
            Assert.True(OptionalConfigBridge.TryLoadAndApply(module));
            Assert.Equal(new[] { "default", "m1", "m2", "a1" }, module.Applied!.Items);
            Part saved = JsonConvert.DeserializeObject<Part>(File.ReadAllText(Path.Combine(Root, "List.json")))!;
            Assert.Equal("Main", saved.DataType);
            Assert.Equal(new[] { "default" }, saved.Items);
            // A second load reads the rewritten primary and must give the same list, so nothing
            // piles up on the earlier result.
            Assert.True(OptionalConfigBridge.TryLoadAndApply(module));
            Assert.Equal(new[] { "default", "m1", "m2", "a1" }, module.Applied!.Items);
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ParseModifier.log"));
            Assert.Contains("skipped mismatched data type = " + Path.Combine(Root, "Multi/c.json"), log);
        }
        finally
        {
            Directory.Delete(Root, true);
        }
    }

    [Fact]
    public void FailuresGiveFalseAndANullModuleThrows()
    {
        Assert.False(ParseModifierRuntime.TryLoadAndApply("not a module"));
        Assert.Throws<ArgumentNullException>(() => OptionalConfigBridge.TryLoadAndApply(null!));
    }
}
