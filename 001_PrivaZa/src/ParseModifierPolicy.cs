/*
 * Holds a module's settings for locating its JSON files and for repairing, deduplicating and
 * merging them. When unset, the two enums default to NotApplicable and Replace.
 */
namespace PrivaZa;

public sealed class ParseModifierPolicy
{
    public bool IsAddonable { get; set; }
    public bool HasPrimaryJson { get; set; } = true;
    public bool IsMultiJsonMod { get; set; }

    public string? PrimaryJsonFileName { get; set; }
    public string? AddonFolderName { get; set; }
    public string? MultiJsonFolderName { get; set; }
    public string FilePattern { get; set; } = "*.json";
    public bool RecursiveFolderSearch { get; set; }

    public bool RepairOnInvalid { get; set; } = true;
    public bool RepairOnMissingFields { get; set; } = true;
    public bool RemoveUnknownFields { get; set; } = true;

    public DuplicateRulePolicy DuplicateRulePolicy { get; set; }
    public MergeMode MergeMode { get; set; }
}
