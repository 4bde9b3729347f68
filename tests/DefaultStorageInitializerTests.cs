/*
 * Checks that grids from DefaultStorageInitializer read the active branch. Repeating the same
 * branch returns the cached grid, and switching branch yields a new grid that preloads the other
 * branch's entry.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Sellerix.Storage.Client.Tests
{
    public class DefaultStorageInitializerTests
    {
        /// <summary>
        /// Fetches the grid through the initializer's instance and preloads it by hand, as nothing
        /// here calls StoragePreLoad.
        /// </summary>
        private static TestGrid PreLoadedGrid(DefaultStorageInitializer initializer)
        {
            var grid = (TestGrid)initializer.StorageInstance.GetGrid(typeof(TestGrid));
            grid.PreLoad();
            return grid;
        }

        [Fact]
        public void GridsReadTheActiveBranch()
        {
            var initializer = new DefaultStorageInitializer("branches", 1, NullLogger<StorageInstance>.Instance);
            TestGrid.Store(initializer.StoragePersistence, 1);
            initializer.UpdateBranch(2);
            TestGrid.Store(initializer.StoragePersistence, 2);
            // Back to branch 1 so the first grid reads value 1.
            initializer.UpdateBranch(1);

            var grid = PreLoadedGrid(initializer);
            Assert.Equal(new byte[] { 1 }, grid.Value);
            initializer.UpdateBranch(1);
            Assert.Same(grid, PreLoadedGrid(initializer));

            initializer.UpdateBranch(2);
            var branchTwoGrid = PreLoadedGrid(initializer);
            Assert.NotSame(grid, branchTwoGrid);
            Assert.Equal(new byte[] { 2 }, branchTwoGrid.Value);
            Assert.Equal(2, initializer.StorageContext.BranchId);
        }
    }
}
