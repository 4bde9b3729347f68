using System;

namespace Sellerix.Storage.Interfaces
{
    /// <summary>
    /// Hands out grid instances by type.
    /// </summary>
    public interface IStorageItemInstance
    {
        object GetGrid(Type type);
    }
}
