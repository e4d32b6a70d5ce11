/*
 * Checks that storage ids start at 1 and rise by one per `Add`. An unused or removed id reads as
 * null, and removed ids are not handed out again. Adds from four threads at once must each get a
 * distinct id that still maps to the value that thread stored.
 */
using System.Linq;
using System.Threading;
using Xunit;

namespace TurboNet.Tests
{
   public class StorageTests
   {
      [Fact]
      public void AddGivesIdsFromOneAndRemovedIdsAreNotGivenAgain()
      {
         var storage = new Session().Objects;

         Assert.Equal(1, storage.Add("a"));
         Assert.Equal(2, storage.Add("b"));
         Assert.Equal("b", storage[2]);
         // An id never handed out reads as null instead of throwing.
         Assert.Null(storage[7]);

         Assert.True(storage.Remove(2));
         Assert.Null(storage[2]);
         Assert.False(storage.Remove(2));
         // The next id is 3, not the freed 2, so ids are never recycled.
         Assert.Equal(3, storage.Add("c"));
      }

      [Fact]
      public void AddsFromSeveralThreadsGetDistinctIdsForTheirOwnObjects()
      {
         var storage = new Storage<int>();
         var ids     = new int[100000];
         // The barrier releases all four threads together, so their `Add` calls overlap.
         var start   = new Barrier(4);
         var threads = Enumerable.Range(0, 4)
                                 .Select(t => new Thread(() =>
                                                         {
                                                            start.SignalAndWait();
                                                            // Thread `t` fills slots `t`, `t+4`, `t+8` and so on
                                                            // (thread 1 takes 1, 5, 9), so no two threads write
                                                            // the same slot.
                                                            for (int i = t; i < ids.Length; i += 4)
                                                            {
                                                               ids[i] = storage.Add(i);
                                                            }
                                                         }))
                                 .ToArray();
         foreach (var thread in threads)
         {
            thread.Start();
         }
         foreach (var thread in threads)
         {
            thread.Join();
         }

         Assert.Equal(ids.Length, ids.Distinct().Count());
         // Each slot's id must read back the index its thread added, proving no id was shared
         // between threads.
         Assert.All(Enumerable.Range(0, ids.Length), i => Assert.Equal(i, storage[ids[i]]));
      }
   }
}
