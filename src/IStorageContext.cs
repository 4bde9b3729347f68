namespace Sellerix.Storage.Interfaces
{
    /// <summary>
    /// The branch that storage currently serves.
    /// </summary>
    public interface IStorageContext
    {
        int BranchId { get; }
    }
}
