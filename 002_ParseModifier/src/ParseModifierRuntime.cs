/*
 * Public entry point: loads a module's config through the pipeline and hands the result to the
 * module. It returns false instead of throwing when the object is not a config module or any step
 * fails.
 */
using System;
using PrivaZa;

namespace ParseModifier
{
    public static class ParseModifierRuntime
    {
        public static bool TryLoadAndApply(object module)
        {
            try
            {
                IConfigModule typed = module as IConfigModule;
                if (typed == null)
                {
                    ParseModifierLogger.Log("TryLoadAndApply: module is not IConfigModule.");
                    return false;
                }

                ParseModifierLogger.Log("TryLoadAndApply: begin for module = " + typed.ModuleId);

                object config = ConfigPipeline.Load(typed);
                typed.ApplyConfig(config);

                ParseModifierLogger.Log("TryLoadAndApply: applied for module = " + typed.ModuleId);
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, including stack trace, goes to the log because callers
                // only see false.
                ParseModifierLogger.Log("TryLoadAndApply exception: " + ex);
                return false;
            }
        }
    }
}
