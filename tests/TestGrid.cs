/*
 * Provides a record key and a grid for the tests. Store writes a one-byte entry under key 1 at
 * version 1 and commits it. PreLoad reads that entry back into Value through the grid's own key.
 */
using System.Collections.Generic;
using Sellerix.Storage.Interfaces;
using Sellerix.Storage.Interfaces.Items;

namespace Sellerix.Storage.Client.Tests
{
    /// <summary>
    /// Lets tests name any key without a grid; as a record it compares by Key value.
    /// </summary>
    public record TestKey(long Key) : IStorageKey;

    /// <summary>
    /// A caller's grid: reads the entry under its own key when preloaded.
    /// </summary>
    public class TestGrid : IBaseStorageItem, IStorageKey
    {
        private readonly IStoragePersistence _storagePersistence;

        public long Key => 1;

        public byte[] Value { get; private set; }

        public TestGrid(IStoragePersistence storagePersistence)
        {
            _storagePersistence = storagePersistence;
        }

        public void PreLoad()
        {
            Value = _storagePersistence.LoadKey(this, 0);
        }

        public static void Store(IStoragePersistence storagePersistence, byte value)
        {
            storagePersistence.SaveKeys(new Dictionary<long, byte[]> { [1] = new[] { value } }, 1);
            storagePersistence.Store();
        }
    }
}
