/*
 * Reads a typed column from a SqlDataReader: SQL NULL becomes an empty string for string reads and
 * default(T) for other types.
 */
using Microsoft.Data.SqlClient;
namespace dorbenor.webcon.core;

public static class ExtensionMethods
{
    public static T? GetFieldValueSafe<T>(this SqlDataReader reader, int ordinal)
    {
        if (!reader.IsDBNull(ordinal))
        {
            return reader.GetFieldValue<T>(ordinal);
        }

        if (typeof(T) == typeof(string))
        {
            return (T)(object)string.Empty;
        }

        return default;
    }
}
