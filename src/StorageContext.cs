/*
 * Holds the branch currently served in a settable BranchId, which the initializer tests read back
 * after UpdateBranch.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Client
{
    public class StorageContext : IStorageContext
    {
        private readonly IStoragePersistence _storagePersistence;

        public int BranchId { get; set; }

        public StorageContext(IStoragePersistence storagePersistence)
        {
            _storagePersistence = storagePersistence;
        }
    }
}
