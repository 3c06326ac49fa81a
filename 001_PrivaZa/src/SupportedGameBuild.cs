/*
 * Immutable record of the detected game family, build number, raw version and whether the build is
 * in the known list.
 */
namespace PrivaZa;

public enum GameFamily
{
    Unknown = 0,
    Legacy = 1,
    Enhanced = 2
}

public readonly struct SupportedGameBuild
{
    public SupportedGameBuild(GameFamily family, int build, Version? rawVersion, bool isKnown)
    {
        Family = family;
        Build = build;
        RawVersion = rawVersion;
        IsKnown = isKnown;
    }

    public GameFamily Family { get; }
    public int Build { get; }
    public Version? RawVersion { get; }
    public bool IsKnown { get; }

    public bool IsLegacy => Family == GameFamily.Legacy;
    public bool IsEnhanced => Family == GameFamily.Enhanced;

    public override string ToString()
    {
        // A build of zero or less prints Unknown. Otherwise a known Legacy 3095 prints "Legacy
        // v1.0.3095", and an unlisted build gets " (unknown build)" appended.
        if (Build <= 0)
            return "Unknown";

        return $"{Family} v1.0.{Build}{(IsKnown ? string.Empty : " (unknown build)")}";
    }
}
