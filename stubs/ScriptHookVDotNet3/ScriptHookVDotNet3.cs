// Stand-in for ScriptHookVDotNet v3's API assembly, the script host inside GTA V, which can't run here.
// It holds only the members this project calls. Function.Call stands in for the game: it prints each
// native call (hash and arguments) to standard output instead of running it.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace GTA
{
    public abstract class Script
    {
    }

    public static class Game
    {
        // The game executable's file version comes from the setting GAME_FILE_VERSION (e.g. 1.0.3095.0).
        public static Version FileVersion =>
            Version.TryParse(Environment.GetEnvironmentVariable("GAME_FILE_VERSION"), out Version version) ? version : null;
    }

    public static class StringHash
    {
        // Jenkins one-at-a-time hash over the UTF-8 bytes, with ASCII upper case folded to lower.
        public static uint AtStringHashUtf8(string input)
        {
            uint hash = 0;
            foreach (byte b in Encoding.UTF8.GetBytes(input ?? string.Empty))
            {
                hash += b >= 'A' && b <= 'Z' ? (uint)(b + 32) : b;
                hash += hash << 10;
                hash ^= hash >> 6;
            }

            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return hash;
        }
    }
}

namespace GTA.Native
{
    public enum Hash : ulong
    {
    }

    public interface INativeValue
    {
        ulong NativeValue { get; }
    }

    public class InputArgument
    {
        private readonly object _value;

        public InputArgument(ulong value) => _value = value;

        public InputArgument(IntPtr value) => _value = unchecked((ulong)value.ToInt64());

        public InputArgument(object value) => _value = value;

        public static implicit operator InputArgument(float value) => new InputArgument((object)value);

        // Natives take 32-bit floats.
        public static implicit operator InputArgument(double value) => new InputArgument((object)(float)value);

        public static implicit operator InputArgument(string value) => new InputArgument((object)value);

        public static implicit operator InputArgument(nint value) => new InputArgument((IntPtr)value);

        public override string ToString() => _value switch
        {
            string text => "\"" + text + "\"",
            float number => number.ToString("R", CultureInfo.InvariantCulture) + "f",
            _ => Convert.ToString(_value, CultureInfo.InvariantCulture)
        };
    }

    // Memory the game writes a result into; passed on as its address.
    public sealed class OutputArgument
    {
        private readonly IntPtr _data = Marshal.AllocHGlobal(24);

        public static implicit operator InputArgument(OutputArgument value) => new InputArgument(value._data);
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments) =>
            Console.WriteLine($"Function.Call 0x{(ulong)hash:X16}({string.Join(", ", (object[])arguments)})");

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            Call(hash, arguments);
            return default;
        }
    }
}
