/*
 * Two option enums for duplicate-rule handling and merge mode, both carried by
 * ParseModifierPolicy.
 */
namespace PrivaZa;

public enum DuplicateRulePolicy
{
    NotApplicable,
    FirstWins,
    LastWins,
    FirstWinsIgnoreIfSameAsBase,
    LastPrimaryWriteWins
}

public enum MergeMode
{
    Replace,
    DeepMerge,
    AppendLists,
    MergeByIdentityKey
}
