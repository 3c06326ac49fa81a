/*
 * Sorts the running game's file version into a family and build number, and flags whether that
 * build is in a fixed list for its family. Major version 1 maps to Legacy and 2 maps to Enhanced.
 * Any other major version gives Unknown, with IsKnown false but the build number still recorded.
 */
using GTA;

namespace PrivaZa;

public static class GameBuildResolver
{
    private static readonly HashSet<int> KnownLegacyBuilds = new()
    {
        323, 350, 372, 393, 463, 505, 573, 617, 678, 757, 791, 877,
        944, 1011, 1103, 1180, 1290, 1365, 1493, 1604, 1734, 1868,
        2060, 2189, 2245, 2372, 2545, 2612, 2699, 2802, 2944, 3095,
        3179, 3258, 3274, 3323, 3407, 3504, 3570, 3586, 3717
    };

    private static readonly HashSet<int> KnownEnhancedBuilds = new()
    {
        811, 812, 813, 889, 1013
    };

    public static SupportedGameBuild Resolve()
    {
        Version? version = Game.FileVersion;
        if (version is null)
            return new SupportedGameBuild(GameFamily.Unknown, 0, null, false);

        GameFamily family = GameFamily.Unknown;
        if (version.Major == 1)
            family = GameFamily.Legacy;
        else if (version.Major == 2)
            family = GameFamily.Enhanced;

        // Build is the third version component. For example, 1.0.3095.0 gives Legacy build 3095,
        // which is in the legacy list and so is known.
        int build = version.Build;
        bool isKnown = family == GameFamily.Legacy
            ? KnownLegacyBuilds.Contains(build)
            : family == GameFamily.Enhanced && KnownEnhancedBuilds.Contains(build);

        return new SupportedGameBuild(family, build, version, isKnown);
    }
}
