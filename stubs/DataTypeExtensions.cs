// Stand-in for the maker's byte parser (Sellerix.ByteParser), which no registry serves: reads a
// value back from the JSON bytes that ToBytes writes. Bytes it cannot decode throw a JsonException.
using System.Text.Json;

namespace Sellerix.ByteParser.DataTypes
{
    public static class DataTypeExtensions
    {
        public static T ToDataType<T>(this byte[] bytes)
        {
            return JsonSerializer.Deserialize<T>(bytes);
        }
    }
}
