/*
 * Checks that parsing trims spaces and splits generic arguments only at commas outside nested
 * brackets, and that `GetFullName` rebuilds the name without spaces.
 */
using Xunit;

namespace TurboNet.Tests
{
   public class ParsedTypeOrMethodNameTests
   {
      [Fact]
      public void ParseSplitsOnlyTopLevelCommasAndRebuildsTheName()
      {
         // The comma inside `B<C, D<E>>` is nested, so `A` gets exactly two arguments: `B<C,D<E>>`
         // and `F`.
         var name = ParsedTypeOrMethodName.Parse("A< B<C, D<E>> , F>");

         Assert.Equal("A", name.ClassName);
         Assert.Equal(2, name.GenericParams.Count);
         Assert.Equal("B<C,D<E>>", name.GenericParams[0].GetFullName());
         Assert.Equal("F", name.GenericParams[1].ClassName);
         Assert.Equal("A<B<C,D<E>>,F>", name.GetFullName());
         Assert.Empty(ParsedTypeOrMethodName.Parse(" Plain ").GenericParams);
      }
   }
}
