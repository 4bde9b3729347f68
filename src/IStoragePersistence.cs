/*
 * Declares key-based reads and writes of storage entries, each call carrying a version, with Store
 * to keep what was saved.
 */
using System.Collections.Generic;
using Sellerix.Storage.Interfaces.Items;

namespace Sellerix.Storage.Interfaces
{
    /// <summary>
    /// Reads and writes storage entries by key.
    /// </summary>
    public interface IStoragePersistence
    {
        void Store();
        void Clear();
        int GetVersion();
        int GetVersion(IStorageKey key, int version);
        IDictionary<IStorageKey, int> GetVersions(ISet<IStorageKey> keys, int version);
        byte[] LoadKey(IStorageKey key, int version);
        Dictionary<IStorageKey, byte[]> LoadKeys(IDictionary<IStorageKey, int> keyVersions);
        void Remove(long key);
        void SaveKey(IStorageKey key, int version, byte[] data);
        /// <summary>
        /// One version covers the whole batch; the persistence tests read it back through
        /// GetVersion().
        /// </summary>
        void SaveKeys(IDictionary<long, byte[]> keyValues, int version);
    }
}
