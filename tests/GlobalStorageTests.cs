using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Sellerix.Storage.Client.Tests
{
    /// <summary>
    /// Tests of the static Storage state; one class, so they never run in parallel.
    /// </summary>
    public class GlobalStorageTests
    {
        [Fact]
        public async Task PreloadReadsEachGridAndSkipsTypesThatFail()
        {
            var initializer = new DefaultStorageInitializer("preload", 1, NullLogger<StorageInstance>.Instance);
            TestGrid.Store(initializer.StoragePersistence, 5);
            DefaultStorageInitializer.Initialize(initializer);

            // StorageContext takes a persistence in its constructor but is no IBaseStorageItem.
            await StoragePreLoad.PreloadAsync(new[] { typeof(StorageContext), typeof(TestGrid) });

            Assert.Equal(new byte[] { 5 }, ((TestGrid)Storage.GetGrid(typeof(TestGrid))).Value);
        }

        [Fact]
        public void InitializeReusesTheGlobalInitializerUntilTheBranchChanges()
        {
            var logger = NullLogger<StorageInstance>.Instance;
            var first = DefaultStorageInitializer.Initialize("reuse", logger);

            Assert.Same(first, DefaultStorageInitializer.Initialize("reuse", logger));
            var branchTwo = DefaultStorageInitializer.Initialize("reuse", logger, branchId: 2);
            Assert.NotSame(first, branchTwo);
            Assert.Equal(2, branchTwo.StorageContext.BranchId);
        }
    }
}
