using System;

namespace Sellerix.Storage.Interfaces
{
    /// <summary>
    /// Holds one grid instance a type.
    /// </summary>
    public interface IStorageInstanceCache
    {
        object GetOrAdd(Type type, Func<Type, object> create);
        void Clear();
    }
}
