namespace Sellerix.Storage.Interfaces.Items
{
    /// <summary>
    /// The key of one storage entry.
    /// </summary>
    public interface IStorageKey
    {
        long Key { get; }
    }
}
