/*
 * Checks that `LoadLibrary` returns null for a null or empty path, caches one assembly per path,
 * and keeps no entry when loading a missing file throws.
 */
using System.IO;
using Xunit;

namespace TurboNet.Tests
{
   public class AssemblyStorageTests
   {
      [Fact]
      public void LoadLibraryLoadsEachPathOnce()
      {
         var storage = new AssemblyStorage();
         var path    = typeof(Session).Assembly.Location;

         Assert.Null(storage.LoadLibrary(null));
         Assert.Null(storage.LoadLibrary(""));
         // Both calls must return the same instance, and `Single` below confirms the second call
         // added no duplicate entry.
         Assert.Same(storage.LoadLibrary(path), storage.LoadLibrary(path));
         Assert.Single(storage);
      }

      [Fact]
      public void LoadLibraryOfAMissingFileThrowsAndCachesNothing()
      {
         var storage = new AssemblyStorage();

         Assert.Throws<FileNotFoundException>(() => storage.LoadLibrary("/no/such/library.dll"));
         Assert.Empty(storage);
      }
   }
}
