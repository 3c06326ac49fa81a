/*
 * Selects which expected data type a module's header check uses.
 */
namespace ParseModifier
{
    internal enum ConfigSourceKind
    {
        Primary = 0,
        Addon = 1,
        MultiJson = 2
    }
}
