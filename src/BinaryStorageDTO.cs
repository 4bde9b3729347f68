using System.Collections.Generic;

namespace Sellerix.Storage.Filesystem
{
    /// <summary>
    /// What one storage file holds: its version and its entries by key.
    /// </summary>
    public class BinaryStorageDTO
    {
        public int Version { get; set; }
        public Dictionary<long, byte[]> KeyValues { get; set; }
    }
}
