/*
 * Checks BinaryStoragePersistence against real files in a Storage folder named
 * environment_branch.bytes. Saved entries and the version must survive Store and a fresh open. An
 * undecodable file must open empty at version zero. Unsaved entries must last only while the
 * branch stays the same.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Sellerix.Storage.Client.Tests
{
    public class BinaryStoragePersistenceTests
    {
        /// <summary>
        /// Each test goes through SetEnvironmentAndBranch, which picks the file that a later Store
        /// writes and loads read.
        /// </summary>
        private static BinaryStoragePersistence Open(string environment, int? branchId)
        {
            var persistence = new BinaryStoragePersistence(NullLogger<BinaryStoragePersistence>.Instance);
            persistence.SetEnvironmentAndBranch(environment, branchId);
            return persistence;
        }

        [Fact]
        public void StoredEntriesAndVersionAreReadBackFromTheBranchFile()
        {
            var persistence = Open("t", 3);
            persistence.SaveKeys(new Dictionary<long, byte[]> { [1] = new byte[] { 1 }, [2] = new byte[] { 2 } }, 7);
            // Version 0 here does not lower the file version; the reload still reports 7 from
            // SaveKeys.
            persistence.SaveKey(new TestKey(3), 0, new byte[] { 3 });
            // Removed before Store, so the reload must return null for key 2.
            persistence.Remove(2);
            persistence.Store();

            Assert.True(File.Exists("Storage/t_3.bytes"));
            var reloaded = Open("t", 3);
            Assert.Equal(new byte[] { 1 }, reloaded.LoadKey(new TestKey(1), 0));
            Assert.Null(reloaded.LoadKey(new TestKey(2), 0));
            Assert.Equal(new byte[] { 3 }, reloaded.LoadKey(new TestKey(3), 0));
            Assert.Equal(7, reloaded.GetVersion());
        }

        [Fact]
        public void UndecodableFileLoadsAsEmptyDataAtVersionZero()
        {
            Directory.CreateDirectory("Storage");
            File.WriteAllBytes("Storage/broken_1.bytes", new byte[] { 0xff, 0x00, 0x13 });

            var persistence = Open("broken", 1);

            Assert.Equal(0, persistence.GetVersion());
            Assert.Null(persistence.LoadKey(new TestKey(1), 0));
        }

        [Fact]
        public void RepeatingTheBranchKeepsUnsavedEntriesAndSwitchingDropsThem()
        {
            var persistence = Open("unsaved", 1);
            persistence.SaveKey(new TestKey(1), 0, new byte[] { 1 });

            persistence.SetEnvironmentAndBranch("unsaved", 1);
            Assert.NotNull(persistence.LoadKey(new TestKey(1), 0));

            // Going to branch 2 and back drops the unsaved entry, while re-setting the same branch
            // kept it.
            persistence.SetEnvironmentAndBranch("unsaved", 2);
            persistence.SetEnvironmentAndBranch("unsaved", 1);
            Assert.Null(persistence.LoadKey(new TestKey(1), 0));
        }
    }
}
