/*
 * Appends a timestamped line to ParseModifier.log in the application base directory; any failure,
 * such as a locked or read-only file, is swallowed so logging never interrupts loading.
 */
using System;
using System.IO;

namespace ParseModifier
{
    internal static class ParseModifierLogger
    {
        public static void Log(string message)
        {
            try
            {
                string path = Path.Combine(ScriptsRootResolver.Resolve(), "ParseModifier.log");
                File.AppendAllText(
                    path,
                    "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "] " + message + Environment.NewLine
                );
            }
            catch
            {
                // ignore logging failure
            }
        }
    }
}
