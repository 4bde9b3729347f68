/*
 * Loads the UTF-8 message stored under key 1 into Message when preloaded. StorageInstance creates
 * it through the one-argument constructor, passing its persistence.
 */
using System.Text;
using Sellerix.Storage.Interfaces;
using Sellerix.Storage.Interfaces.Items;

namespace Sellerix.Storage.Client.Example
{
    /// <summary>
    /// A grid of the caller's: loads the message stored under its key.
    /// </summary>
    public class MessageGrid : IBaseStorageItem, IStorageKey
    {
        public const long MessageKey = 1;

        private readonly IStoragePersistence _storagePersistence;

        public long Key => MessageKey;

        public string Message { get; private set; }

        public MessageGrid(IStoragePersistence storagePersistence)
        {
            _storagePersistence = storagePersistence;
        }

        public void PreLoad()
        {
            // The grid passes itself as the IStorageKey, so the entry read is the one under Key,
            // asking for version 0.
            Message = Encoding.UTF8.GetString(_storagePersistence.LoadKey(this, 0));
        }
    }
}
