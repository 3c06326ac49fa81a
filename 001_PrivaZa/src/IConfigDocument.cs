/*
 * Describes a config document's data type, how it is applied, and its version.
 */
namespace PrivaZa;

public interface IConfigDocument
{
    string DataType { get; set; }
    ConfigDataMethod DataMethod { get; set; }
    int Version { get; set; }
}

public enum ConfigDataMethod
{
    Replace,
    Add,
    Upsert,
    PrimaryConfigData
}
