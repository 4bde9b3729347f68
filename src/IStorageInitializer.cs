/*
 * Gathers the persistence, grid cache, grid factory and branch context that storage runs on, plus
 * a way to switch the active branch.
 */
namespace Sellerix.Storage.Interfaces
{
    public interface IStorageInitializer
    {
        IStoragePersistence StoragePersistence { get; }
        IStorageInstanceCache InstanceCache { get; }
        IStorageItemInstance StorageInstance { get; }
        IStorageContext StorageContext { get; }
        void UpdateBranch(int branchId);
    }
}
