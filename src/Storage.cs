using System;
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Client
{
    /// <summary>
    /// Global access to the grids of the instance that DefaultStorageInitializer.Initialize registers.
    /// </summary>
    public static class Storage
    {
        private static IStorageItemInstance s_storageInstance;

        public static string Language { get; set; }

        public static void Init(IStorageItemInstance storageInstance, string language)
        {
            s_storageInstance = storageInstance;
            Language = language;
        }

        public static object GetGrid(Type type)
        {
            return s_storageInstance.GetGrid(type);
        }
    }
}
