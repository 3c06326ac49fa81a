/*
 * Calls game natives by their declared ulong identity, but only after checking that the identity
 * is declared and supported on the running build. It then converts each managed argument into the
 * scripting API's InputArgument form. Every Call goes through ToHash, which throws before any
 * native runs if either check fails. CurrentBuild re-resolves the game version on each access.
 */
using GTA;
using GTA.Native;

namespace PrivaZa;

public static class UnifiedNative
{
    public static SupportedGameBuild CurrentBuild => GameBuildResolver.Resolve();

    public static uint HashOf(string value) => StringHash.AtStringHashUtf8(value);

    public static bool IsDeclared(Unified64 native) => NativeRegistry.TryGetSupport(native, out _);

    public static bool CanUse(Unified64 native) =>
        NativeRegistry.TryGetSupport(native, out NativeSupport? support) &&
        support is not null &&
        support.IsSupported(CurrentBuild);

    public static void RequireFamily(GameFamily family, string consumerName)
    {
        if (CurrentBuild.Family != family)
            throw new NotSupportedException($"{consumerName} requires {family} but current game is {CurrentBuild}.");
    }

    public static Hash ToHash(Unified64 native)
    {
        // Declaration is checked first, so an undeclared native reports "not declared" rather than
        // the broader "not supported" that CanUse would also give it.
        EnsureDeclared(native);
        EnsureSupported(native);
        // The enum member's underlying ulong value is converted directly into the Hash passed to
        // Function.Call.
        return (Hash)Convert.ToUInt64(native);
    }

    public static void Call(Unified64 native, params object?[] args)
    {
        Function.Call(ToHash(native), NativeArgumentMarshaller.ToInputArguments(args));
    }

    public static TResult Call<TResult>(Unified64 native, params object?[] args)
    {
        return Function.Call<TResult>(ToHash(native), NativeArgumentMarshaller.ToInputArguments(args));
    }

    private static void EnsureDeclared(Unified64 native)
    {
        if (!IsDeclared(native))
            throw new InvalidOperationException($"Native {native} is not declared in PrivaZa.");
    }

    private static void EnsureSupported(Unified64 native)
    {
        if (!CanUse(native))
            throw new InvalidOperationException($"Native {native} is not supported on {CurrentBuild}.");
    }
}

internal static class NativeArgumentMarshaller
{
    public static InputArgument[] ToInputArguments(object?[] args)
    {
        // A null or empty argument array produces an empty array instead of failing.
        if (args is null || args.Length == 0)
            return Array.Empty<InputArgument>();

        var converted = new InputArgument[args.Length];
        for (int i = 0; i < args.Length; i++)
            converted[i] = ConvertArgument(args[i]);

        return converted;
    }

    private static InputArgument ConvertArgument(object? value)
    {
        // A null argument becomes a zero pointer.
        if (value is null)
            return new InputArgument(IntPtr.Zero);

        if (value is InputArgument input)
            return input;

        if (value is OutputArgument output)
            return (InputArgument)output;

        if (value is INativeValue nativeValue)
            return new InputArgument(nativeValue.NativeValue);

        if (value is bool b)
            return new InputArgument(b ? 1UL : 0UL);

        if (value is byte u8)
            return new InputArgument(u8);

        // Signed integers go through IntPtr. In a 64-bit process a negative value is therefore
        // sign-extended; for example, int -1 becomes all bits set.
        if (value is sbyte s8)
            return new InputArgument(new IntPtr(s8));

        if (value is short s16)
            return new InputArgument(new IntPtr(s16));

        if (value is ushort u16)
            return new InputArgument(u16);

        if (value is int s32)
            return new InputArgument(new IntPtr(s32));

        if (value is uint u32)
            return new InputArgument(u32);

        if (value is long s64)
            return new InputArgument(new IntPtr(s64));

        if (value is ulong u64)
            return new InputArgument(u64);

        if (value is float f)
            return f;

        if (value is double d)
            return d;

        // Enums are passed as their numeric value. A boxed enum does not match the primitive cases
        // above, so it reaches this check.
        if (value is Enum enumValue)
            return new InputArgument(Convert.ToUInt64(enumValue));

        if (value is string str)
            return str;

        if (value is nint ptr)
            return ptr;

        // Any other type falls through to the scripting API's object constructor.
        return new InputArgument(value);
    }
}
