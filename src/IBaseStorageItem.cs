namespace Sellerix.Storage.Interfaces.Items
{
    /// <summary>
    /// A grid that reads its entries from persistence ahead of use.
    /// </summary>
    public interface IBaseStorageItem
    {
        void PreLoad();
    }
}
