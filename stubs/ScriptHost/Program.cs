// Stand-in for the script host's loader (ScriptHookVDotNet inside GTA V), which can't run here. Its own
// folder plays the game's scripts folder: it loads each DLL there, creates every GTA.Script subclass,
// and prints what a script's constructor throws, then goes on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ScriptHost
{
    internal static class Program
    {
        private static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string path in Directory.GetFiles(folder, "*.dll").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(path).GetTypes();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[ScriptHost] could not load {Path.GetFileName(path)}: {ex.Message}");
                    continue;
                }

                foreach (Type type in types.Where(t => t.IsSubclassOf(typeof(GTA.Script)) && !t.IsAbstract))
                {
                    try
                    {
                        Activator.CreateInstance(type);
                        Console.WriteLine($"[ScriptHost] started {type.FullName}");
                    }
                    catch (TargetInvocationException ex)
                    {
                        Console.WriteLine($"[ScriptHost] {type.FullName} threw {ex.InnerException.GetType().FullName}: {ex.InnerException.Message}");
                    }
                }
            }
        }
    }
}
