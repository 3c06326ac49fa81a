/*
 * Hands a config module to an optional ParseModifier assembly that is loaded by name and reached
 * through reflection. A failure to load, find or run the entry point is logged to a file beside
 * this assembly and reported as false.
 */
using System.Reflection;

namespace PrivaZa;

public static class OptionalConfigBridge
{
    public static bool TryLoadAndApply(IConfigModule module)
    {
        // The null check sits outside the try, so a null module throws instead of being logged and
        // reported as false.
        if (module is null)
            throw new ArgumentNullException(nameof(module));

        try
        {
            Assembly assembly = Assembly.Load("ParseModifier");
            Type? runtimeType = assembly.GetType("ParseModifier.ParseModifierRuntime", throwOnError: false);
            MethodInfo? method = runtimeType?.GetMethod("TryLoadAndApply", BindingFlags.Public | BindingFlags.Static);

            if (method is null)
            {
                Log("ParseModifier bridge failed: ParseModifier.ParseModifierRuntime.TryLoadAndApply was not found.");
                return false;
            }

            object? result = method.Invoke(null, new object[] { module });
            // Only a boxed true counts as success; null or any other return value counts as false.
            bool success = result is bool b && b;
            if (!success)
                Log($"ParseModifier bridge returned false for module: {module.ModuleId}");

            return success;
        }
        catch (Exception ex)
        {
            Log($"ParseModifier bridge exception for module {module.ModuleId}: {ex}");
            return false;
        }
    }

    private static void Log(string message)
    {
        // Logging failures are swallowed, so an error while logging never escapes from the
        // bridge's catch block.
        try
        {
            string dir = Path.GetDirectoryName(typeof(OptionalConfigBridge).Assembly.Location) ?? AppDomain.CurrentDomain.BaseDirectory;
            string path = Path.Combine(dir, "OptionalConfigBridge.log");
            File.AppendAllText(path, $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {message}{Environment.NewLine}");
        }
        catch
        {
        }
    }
}
