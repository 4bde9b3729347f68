/*
 * Runs one background pass that preloads the grid of each given type in parallel, sharing a
 * running flag and its task between both entry points so a second call during a pass starts
 * nothing new.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sellerix.Logger;
using Sellerix.Storage.Interfaces.Items;

namespace Sellerix.Storage.Client
{
  [Obsolete("Use instance of StoragePreload")]
  public static class StoragePreLoad
  {
    public static volatile bool PreLoading;
    private static Task _preloadingTask;

    public static void PreLoadThread(IEnumerable<Type> types)
    {
      if (PreLoading) return;
      PreLoading = true;
      _preloadingTask = Task.Run(() => PreLoad(types));
    }

    public static Task PreloadAsync(IEnumerable<Type> types)
    {
      // Callers arriving mid-pass get the running task, and their own types are ignored.
      if (PreLoading) return _preloadingTask;
      PreLoading = true;
      _preloadingTask = Task.Run(() => PreLoad(types));
      return _preloadingTask;
    }

    private static void PreLoad(IEnumerable<Type> types)
    {
      Parallel.ForEach(types, (type) =>
                                  {
                                    try
                                    {
                                      ((IBaseStorageItem)Storage.GetGrid(type)).PreLoad();
                                    }
                                    catch (Exception e)
                                    {
                                      Log.Error("Exception while preloading {0}: {1}", type, e);
                                    }
                                  });
      // Cleared only after every type is done, so a later call starts a fresh pass.
      PreLoading = false;
    }
  }
}
