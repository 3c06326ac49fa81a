namespace PrivaZa;

/// <summary>
/// Native identities whose true hash exists only on the Legacy family.
/// Exact presence on Legacy is still checked by NativeRegistry support ranges.
/// Only these members pass TryGetSupportOnLegacy; a value from another enum cast to this type
/// returns false.
/// </summary>
public enum LegacyOnly64 : ulong
{
    SC_PAUSE_NEWS_INIT_STARTER_PACK = 16498630267019136849UL,
    _IS_VEHICLE_GEN9_EXCLUSIVE_MODEL = 7365849334533231358UL
}
