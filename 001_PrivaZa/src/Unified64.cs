namespace PrivaZa;

/// <summary>
/// Native identities whose true hash is shared by the Legacy and Enhanced families.
/// Exact presence on each family is still checked by NativeRegistry support ranges.
/// </summary>
public enum Unified64 : ulong
{
    SET_AUDIO_FLAG = 13398162446994666074UL
}
