using System;
using Microsoft.Extensions.Logging;
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Client
{
    /// <summary>
    /// Returns the cached grid of a type, else creates it with the persistence handed to its
    /// constructor and caches it.
    /// </summary>
    public class StorageInstance : IStorageItemInstance
    {
        private readonly IStoragePersistence _storagePersistence;
        private readonly IStorageInstanceCache _instanceCache;
        private readonly ILogger<StorageInstance> _logger;

        public StorageInstance(IStoragePersistence storagePersistence, IStorageInstanceCache instanceCache, ILogger<StorageInstance> logger)
        {
            _storagePersistence = storagePersistence;
            _instanceCache = instanceCache;
            _logger = logger;
        }

        public object GetGrid(Type type)
        {
            return _instanceCache.GetOrAdd(type, CreateGrid);
        }

        private object CreateGrid(Type type)
        {
            _logger.LogDebug("Creating grid {Type}", type);
            return Activator.CreateInstance(type, _storagePersistence);
        }
    }
}
