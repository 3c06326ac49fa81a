/*
 * Absolute application base directory; root for all config files and the log.
 */
using System;
using System.IO;

namespace ParseModifier
{
    internal static class ScriptsRootResolver
    {
        public static string Resolve()
        {
            return Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
