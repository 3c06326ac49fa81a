/*
 * Exposes the data type strings for primary, addon and multi-JSON documents.
 */
namespace PrivaZa;

public interface IConfigDataTypedModule
{
    string PrimaryDataType { get; }
    string AddonDataType { get; }
    string MultiJsonDataType { get; }
}
