/*
 * Decides whether a deserialized document belongs to a module by comparing its declared data type
 * with the type the module expects for that source kind. Modules without typed expectations, or
 * with a blank expected type, accept every document.
 */
using PrivaZa;

namespace ParseModifier
{
    internal static class ConfigHeaderInspector
    {
        public static bool MatchesExpectedType(
            IConfigModule module,
            object document,
            ConfigSourceKind sourceKind)
        {
            IConfigDataTypedModule typed = module as IConfigDataTypedModule;
            if (typed == null)
            {
                return true;
            }

            string expected;
            switch (sourceKind)
            {
                case ConfigSourceKind.Primary:
                    expected = typed.PrimaryDataType;
                    break;
                case ConfigSourceKind.Addon:
                    expected = typed.AddonDataType;
                    break;
                default:
                    expected = typed.MultiJsonDataType;
                    break;
            }

            if (string.IsNullOrWhiteSpace(expected))
            {
                return true;
            }

            // A typed expectation exists, so a document that carries no header cannot be checked
            // and is rejected.
            IConfigDocument headered = document as IConfigDocument;
            if (headered == null)
            {
                return false;
            }

            return string.Equals(headered.DataType, expected, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
