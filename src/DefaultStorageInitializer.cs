/*
 * Builds one storage stack for an environment and branch: a binary persistence layer, an instance
 * cache, a storage instance over both, and a context over the same persistence. UpdateBranch moves
 * the persistence and context to a new branch together and empties the cache. The obsolete static
 * Initialize methods keep one global initializer and pass its storage instance and language to
 * Storage.Init.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Client
{
    public class DefaultStorageInitializer : IStorageInitializer
    {
        /// <summary>
        /// The initializer last registered through Initialize; the overloads compare against it to
        /// skip repeated setup.
        /// </summary>
        private static DefaultStorageInitializer s_storageInitializer;

        internal string Environment { get; private set; }
        internal int BranchId { get; private set; }

        private BinaryStoragePersistence _storagePersistence;
        public IStoragePersistence StoragePersistence => _storagePersistence;

        public IStorageInstanceCache InstanceCache { get; }

        public IStorageItemInstance StorageInstance { get; }

        private readonly StorageContext _storageContext;
        public IStorageContext StorageContext => _storageContext;

        public DefaultStorageInitializer(string environment, int defaultBranchId, ILogger<StorageInstance> logger)
        {
            Environment = environment;
            BranchId = defaultBranchId;

            // The persistence is created with a no-op logger, so it writes no log output; only the
            // storage instance gets the caller's logger.
            _storagePersistence = new BinaryStoragePersistence(NullLogger<BinaryStoragePersistence>.Instance);
            _storagePersistence.SetEnvironmentAndBranch(Environment, BranchId);
            InstanceCache = new StorageInstanceCache();
            StorageInstance = new StorageInstance(StoragePersistence, InstanceCache, logger);
            // The context shares the persistence object above and starts on the same branch.
            _storageContext = new StorageContext(_storagePersistence) { BranchId = BranchId };
        }

        public void UpdateBranch(int branchId)
        {
            // Asking for the current branch returns early, so the cache keeps its entries.
            if (BranchId == branchId)
                return;

            _storagePersistence.SetEnvironmentAndBranch(Environment, branchId);
            _storageContext.BranchId = branchId;
            BranchId = branchId;
            // Clearing the cache after the switch drops instances cached under the previous
            // branch.
            InstanceCache.Clear();
        }

        [Obsolete("Use instance methods")]
        public static DefaultStorageInitializer Initialize(string environment, ILogger<StorageInstance> logger, string language = "EN", int? branchId = null)
        {
            // Reuses the current global initializer only when both environment and branch match. A
            // null branchId compares as the default branch 1.
            if (environment == s_storageInitializer?.Environment && (branchId ?? 1) == s_storageInitializer?.StorageContext.BranchId)
                return s_storageInitializer;

            var defaultStorageInitializer = branchId == null
                ? new DefaultStorageInitializer(environment, defaultBranchId: 1, logger)
                : new DefaultStorageInitializer(environment, branchId.Value, logger);

            Initialize(defaultStorageInitializer, language);

            return defaultStorageInitializer;
        }

        [Obsolete("Use instance methods")]
        public static void Initialize(DefaultStorageInitializer storageInitializer, string language = "EN")
        {
            // Matching is by reference; when it matches, the language argument is not applied.
            if (s_storageInitializer == storageInitializer)
                return;

            Storage.Init(storageInitializer.StorageInstance, language);
            Storage.Language = language;
            // The global is set only after Storage.Init has returned.
            s_storageInitializer = storageInitializer;
        }
    }
}
