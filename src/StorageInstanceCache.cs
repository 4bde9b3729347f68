using System;
using System.Collections.Concurrent;
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Client
{
    /// <summary>
    /// Safe for grids asked for from many threads at once, as StoragePreLoad does.
    /// </summary>
    public class StorageInstanceCache : IStorageInstanceCache
    {
        private readonly ConcurrentDictionary<Type, object> _instances = new ConcurrentDictionary<Type, object>();

        public object GetOrAdd(Type type, Func<Type, object> create)
        {
            return _instances.GetOrAdd(type, create);
        }

        public void Clear()
        {
            _instances.Clear();
        }
    }
}
