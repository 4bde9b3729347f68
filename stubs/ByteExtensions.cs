// Stand-in for the maker's byte parser (Sellerix.ByteParser), which no registry serves: writes a
// value as JSON bytes through System.Text.Json.
using System.Text.Json;

namespace Sellerix.ByteParser.Bytes
{
    public static class ByteExtensions
    {
        public static byte[] ToBytes<T>(this T value)
        {
            return JsonSerializer.SerializeToUtf8Bytes(value);
        }
    }
}
