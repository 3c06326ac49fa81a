/*
 * Reports which native identities are declared and which build ranges each is supported on, using
 * three fixed support profiles. A value counts as declared when its numeric form equals some
 * member of its enum. The members are read once per enum type into a cached set. Every declared
 * Unified64 gets the common profile, LegacyOnly64 members get the legacy-only profile, and
 * EnhancedOnly64 members get the enhanced-only profile.
 */
using System.Globalization;

namespace PrivaZa;

public static class NativeRegistry
{
    /// <summary>
    /// Ranges are inclusive. This profile accepts Legacy builds 323 through 3788 and Enhanced
    /// builds 811 through 1013.
    /// </summary>
    private static readonly NativeSupport CommonSupport = new(
        true, 323, 3788,
        true, 811, 1013);

    private static readonly NativeSupport LegacyOnlySupport = new(
        true, 323, 3788,
        false, 0, 0);

    private static readonly NativeSupport EnhancedOnlySupport = new(
        false, 0, 0,
        true, 811, 1013);

    public static bool TryGetSupport(Unified64 native, out NativeSupport? support)
    {
        if (NativeDeclarationCache<Unified64>.Contains(native))
        {
            support = CommonSupport;
            return true;
        }

        support = null;
        return false;
    }

    public static bool TryGetSupportOnLegacy(LegacyOnly64 native, out NativeSupport? support)
    {
        if (NativeDeclarationCache<LegacyOnly64>.Contains(native))
        {
            support = LegacyOnlySupport;
            return true;
        }

        support = null;
        return false;
    }

    public static bool TryGetSupportOnEnhanced(EnhancedOnly64 native, out NativeSupport? support)
    {
        if (NativeDeclarationCache<EnhancedOnly64>.Contains(native))
        {
            support = EnhancedOnlySupport;
            return true;
        }

        support = null;
        return false;
    }
}

internal static class NativeDeclarationCache<TEnum>
    where TEnum : struct, Enum
{
    /// <summary>
    /// Filled once, when the closed generic type is first used, so each enum type is scanned a
    /// single time. Members that share a numeric value collapse into one entry.
    /// </summary>
    private static readonly HashSet<ulong> Values = Build();

    public static bool Contains(TEnum value) => Values.Contains(ToUInt64(value));

    private static HashSet<ulong> Build()
    {
        Array enumValues = Enum.GetValues(typeof(TEnum));
        var values = new HashSet<ulong>();
        for (int i = 0; i < enumValues.Length; i++)
            values.Add(ToUInt64(enumValues.GetValue(i)!));

        return values;
    }

    private static ulong ToUInt64(object value) => Convert.ToUInt64(value, CultureInfo.InvariantCulture);
}

public sealed class NativeSupport
{
    public NativeSupport(
        bool supportsLegacy,
        int legacyMinBuild,
        int legacyMaxBuild,
        bool supportsEnhanced,
        int enhancedMinBuild,
        int enhancedMaxBuild)
    {
        SupportsLegacy = supportsLegacy;
        LegacyMinBuild = legacyMinBuild;
        LegacyMaxBuild = legacyMaxBuild;
        SupportsEnhanced = supportsEnhanced;
        EnhancedMinBuild = enhancedMinBuild;
        EnhancedMaxBuild = enhancedMaxBuild;
    }

    public bool SupportsLegacy { get; }
    public int LegacyMinBuild { get; }
    public int LegacyMaxBuild { get; }
    public bool SupportsEnhanced { get; }
    public int EnhancedMinBuild { get; }
    public int EnhancedMaxBuild { get; }

    public bool IsSupported(SupportedGameBuild build)
    {
        // A build passes only if its family is enabled and its number lies within that family's
        // inclusive range. For example, Legacy 3095 passes CommonSupport but fails
        // EnhancedOnlySupport. The Unknown family always fails.
        if (build.Family == GameFamily.Legacy)
        {
            return SupportsLegacy &&
                   build.Build >= LegacyMinBuild &&
                   build.Build <= LegacyMaxBuild;
        }

        if (build.Family == GameFamily.Enhanced)
        {
            return SupportsEnhanced &&
                   build.Build >= EnhancedMinBuild &&
                   build.Build <= EnhancedMaxBuild;
        }

        return false;
    }
}
