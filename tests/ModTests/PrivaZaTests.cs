using PrivaZa;
using Xunit;

namespace ModTests;

public class PrivaZaTests
{
    /// <summary>
    /// The major version picks the family (1 Legacy, 2 Enhanced, anything else Unknown) and the
    /// third part gives the build, shown as v1.0.&lt;build&gt;; build 3096 is flagged as an unknown
    /// build and 3095 is not.
    /// </summary>
    [Theory]
    [InlineData("1.0.3095.0", GameFamily.Legacy, "Legacy v1.0.3095")]
    [InlineData("1.0.3096.0", GameFamily.Legacy, "Legacy v1.0.3096 (unknown build)")]
    [InlineData("2.0.889.0", GameFamily.Enhanced, "Enhanced v1.0.889")]
    [InlineData("3.0.889.0", GameFamily.Unknown, "Unknown v1.0.889 (unknown build)")]
    [InlineData(null, GameFamily.Unknown, "Unknown")]
    public void ResolveReadsFamilyAndBuildFromTheGameFileVersion(string? version, GameFamily family, string text)
    {
        Environment.SetEnvironmentVariable("GAME_FILE_VERSION", version);
        SupportedGameBuild build = UnifiedNative.CurrentBuild;
        Assert.Equal((family, text), (build.Family, build.ToString()));
    }

    [Fact]
    public void RequireFamilyRefusesTheOtherFamily()
    {
        Environment.SetEnvironmentVariable("GAME_FILE_VERSION", "1.0.3095.0");
        UnifiedNative.RequireFamily(GameFamily.Legacy, "test");
        Assert.Throws<NotSupportedException>(() => UnifiedNative.RequireFamily(GameFamily.Enhanced, "test"));
    }

    [Fact]
    public void RegistryKnowsOnlyTheDeclaredMembersOfEachEnum()
    {
        Assert.True(NativeRegistry.TryGetSupport(Unified64.SET_AUDIO_FLAG, out _));
        // The same number cast into another enum is not found, because lookups go by enum type as
        // well as value; a miss leaves the out value null.
        Assert.False(NativeRegistry.TryGetSupport((Unified64)(ulong)LegacyOnly64.SC_PAUSE_NEWS_INIT_STARTER_PACK, out NativeSupport? none));
        Assert.Null(none);
        Assert.True(NativeRegistry.TryGetSupportOnLegacy(LegacyOnly64.SC_PAUSE_NEWS_INIT_STARTER_PACK, out NativeSupport? legacy));
        Assert.False(NativeRegistry.TryGetSupportOnLegacy((LegacyOnly64)(ulong)EnhancedOnly64.IS_GAME_INSTALLED, out _));
        Assert.True(NativeRegistry.TryGetSupportOnEnhanced(EnhancedOnly64.IS_GAME_INSTALLED, out NativeSupport? enhanced));
        Assert.False(NativeRegistry.TryGetSupportOnEnhanced((EnhancedOnly64)(ulong)Unified64.SET_AUDIO_FLAG, out _));
        // A native tied to one family refuses builds of the other family, whatever the build
        // number.
        Assert.False(legacy!.IsSupported(new SupportedGameBuild(GameFamily.Enhanced, 889, null, true)));
        Assert.False(enhanced!.IsSupported(new SupportedGameBuild(GameFamily.Legacy, 3095, null, true)));

        // Enhanced 1013 is the top of the Enhanced range, so CanUse passes.
        Environment.SetEnvironmentVariable("GAME_FILE_VERSION", "2.0.1013.0");
        Assert.True(UnifiedNative.CanUse(Unified64.SET_AUDIO_FLAG));
        Assert.False(UnifiedNative.IsDeclared((Unified64)1));
    }

    /// <summary>
    /// The ranges are Legacy 323–3788 and Enhanced 811–1013, with both ends included; Unknown fails
    /// even at 900, which lies inside the Legacy range.
    /// </summary>
    [Theory]
    [InlineData(GameFamily.Legacy, 322, false)]
    [InlineData(GameFamily.Legacy, 323, true)]
    [InlineData(GameFamily.Legacy, 3788, true)]
    [InlineData(GameFamily.Legacy, 3789, false)]
    [InlineData(GameFamily.Enhanced, 810, false)]
    [InlineData(GameFamily.Enhanced, 811, true)]
    [InlineData(GameFamily.Enhanced, 1013, true)]
    [InlineData(GameFamily.Enhanced, 1014, false)]
    [InlineData(GameFamily.Unknown, 900, false)]
    public void SupportRangesAreInclusiveAndUnknownNeverPasses(GameFamily family, int build, bool supported)
    {
        NativeRegistry.TryGetSupport(Unified64.SET_AUDIO_FLAG, out NativeSupport? support);
        Assert.Equal(supported, support!.IsSupported(new SupportedGameBuild(family, build, null, false)));
    }

    [Fact]
    public void CallHandsTheConvertedArgumentsToTheGame()
    {
        // Expected conversions: null gives 0, true gives 1, -1 sign-extends to
        // 18446744073709551615, uint.MaxValue stays 4294967295, GameFamily.Enhanced gives 2, and
        // the string passes as is.
        string printed = Run.Printed("1.0.3095.0", () =>
            UnifiedNative.Call(Unified64.SET_AUDIO_FLAG, null, true, -1, uint.MaxValue, GameFamily.Enhanced, "LoadMPData"));
        Assert.Equal("Function.Call 0xB9EFD5C25018725A(0, 1, 18446744073709551615, 4294967295, 2, \"LoadMPData\")" + Environment.NewLine, printed);
    }

    [Fact]
    public void CallRefusesUndeclaredNativesAndUnsupportedBuildsBeforeTheGame()
    {
        // With no version the family is Unknown, so the native is refused; on a known build an
        // undeclared value is refused. Empty output shows that neither call reached Function.Call.
        string printed = Run.Printed(null, () =>
            Assert.Throws<InvalidOperationException>(() => UnifiedNative.Call(Unified64.SET_AUDIO_FLAG, "LoadMPData", true)));
        printed += Run.Printed("1.0.3095.0", () =>
            Assert.Throws<InvalidOperationException>(() => UnifiedNative.Call<int>((Unified64)1)));
        Assert.Empty(printed);
    }

    [Fact]
    public void HashOfGivesTheGamesHashInEitherCase()
    {
        // Upper and lower case give the same hash.
        Assert.Equal(0xB779A091u, UnifiedNative.HashOf("adder"));
        Assert.Equal(0xB779A091u, UnifiedNative.HashOf("ADDER"));
    }
}
