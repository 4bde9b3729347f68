/*
 * Saves a different message in branches 1 and 2 of the "example" environment. It then registers
 * the initializer globally and preloads MessageGrid once per branch, printing each message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using Sellerix.Storage.Client;
using Sellerix.Storage.Client.Example;

var initializer = new DefaultStorageInitializer("example", 1, NullLogger<StorageInstance>.Instance);

// Store follows the save so the entry is kept before UpdateBranch moves away.
void StoreBranch(string message)
{
    initializer.StoragePersistence.SaveKeys(new Dictionary<long, byte[]> { [MessageGrid.MessageKey] = Encoding.UTF8.GetBytes(message) }, 1);
    initializer.StoragePersistence.Store();
}

StoreBranch("hello from branch 1");
initializer.UpdateBranch(2);
StoreBranch("hello from branch 2");
// Switches back so the first preload reads branch 1.
initializer.UpdateBranch(1);

DefaultStorageInitializer.Initialize(initializer);
await StoragePreLoad.PreloadAsync(new[] { typeof(MessageGrid) });
Console.WriteLine($"Branch 1: {((MessageGrid)Storage.GetGrid(typeof(MessageGrid))).Message}");

// After the switch, preloading again makes a fresh grid that reads branch 2's message.
initializer.UpdateBranch(2);
await StoragePreLoad.PreloadAsync(new[] { typeof(MessageGrid) });
Console.WriteLine($"Branch 2: {((MessageGrid)Storage.GetGrid(typeof(MessageGrid))).Message}");
