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
         Assert.Null(storage[7]);

         Assert.True(storage.Remove(2));
         Assert.Null(storage[2]);
         Assert.False(storage.Remove(2));
         Assert.Equal(3, storage.Add("c"));
      }
   }
}
