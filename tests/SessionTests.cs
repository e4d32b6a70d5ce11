/*
 * Checks how a session resolves names. Keywords work with no usings, bare type names need a
 * matching using, and generic arguments resolve through the same usings into a closed type. When a
 * given assembly is searched, names must match by exact case. Errors quote the name that failed.
 * Member lookup returns all overloads and properties, and returns generic methods only when type
 * arguments close them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace TurboNet.Tests
{
   public class SessionTests
   {
      /// <summary>
      /// Every lookup goes through the parser, so these tests exercise `Parse` and `FindType`
      /// together.
      /// </summary>
      private static Type Find(Session session, string name, Assembly assembly = null)
      {
         return session.FindType(ParsedTypeOrMethodName.Parse(name), assembly);
      }

      [Fact]
      public void FindTypeResolvesKeywordsUsingsAndClosedGenerics()
      {
         var session = new Session();
         Assert.Equal(typeof(int), Find(session, "int"));
         // `Assert.Throws` demands exactly `Exception`, so an unresolved name must not surface as
         // a derived exception type.
         Assert.Throws<Exception>(() => Find(session, "StringBuilder"));

         session.Usings.Add("System.Text");
         session.Usings.Add("System.Collections.Generic");
         Assert.Equal(typeof(StringBuilder), Find(session, "StringBuilder"));
         // Both arguments, including the nested `List<int>`, are resolved before the closed
         // dictionary type is built.
         Assert.Equal(typeof(Dictionary<string, List<int>>), Find(session, "Dictionary<string,List<int>>"));
      }

      [Fact]
      public void FindTypeNamesTheMissingGenericArgument()
      {
         var session = new Session();
         session.Usings.Add("System.Collections.Generic");

         var error = Assert.Throws<Exception>(() => Find(session, "List<Nope>"));
         // The message quotes the failing argument `Nope`, not the whole `List<Nope>`.
         Assert.Contains("'Nope'", error.Message);
      }

      [Fact]
      public void FindTypeInAGivenAssemblyTriesTheUsings()
      {
         var session  = new Session();
         var assembly = typeof(Session).Assembly;
         session.Usings.Add("TurboNet");

         Assert.Equal(typeof(Storage<string>), Find(session, "Storage<string>", assembly));
         var error = Assert.Throws<Exception>(() => Find(session, "Nowhere<System.Int64>", assembly));
         // When the outer type is missing, the message quotes the full name with its arguments.
         Assert.Contains("'Nowhere<System.Int64>'", error.Message);

         // Names are matched by exact case, so a type that differs only in case does not win.
         session.Usings.Insert(0, "TurboNet.Tests.Shouting");
         session.Usings.Add("TurboNet.Tests.Plain");
         // The `Shouting` namespace is tried first and holds `WIDGET`, yet `Plain.Widget` is the
         // result.
         Assert.Equal(typeof(Plain.Widget), Find(session, "Widget", typeof(SessionTests).Assembly));
      }

      [Fact]
      public void FindMembersReturnsOverloadsPropertiesAndClosedGenericMethods()
      {
         var session = new Session();

         // The count matches the reflection count for `Max`, so each public overload is returned.
         Assert.Equal(typeof(Math).GetMethods().Count(x => x.Name == "Max"),
                      session.FindMembers(ParsedTypeOrMethodName.Parse("Max"), typeof(Math)).Count());
         Assert.IsAssignableFrom<PropertyInfo>(
            Assert.Single(session.FindMembers(ParsedTypeOrMethodName.Parse("Length"), typeof(string))));
         // Without type arguments, the generic `Empty` method is not offered.
         Assert.Empty(session.FindMembers(ParsedTypeOrMethodName.Parse("Empty"), typeof(Enumerable)));

         // Given `<int>`, the method comes back closed and can be invoked at once with no
         // arguments.
         var empty = (MethodInfo)Assert.Single(session.FindMembers(ParsedTypeOrMethodName.Parse("Empty<int>"),
                                                                   typeof(Enumerable)));
         Assert.Empty((IEnumerable<int>)empty.Invoke(null, null));
      }
   }
}

namespace TurboNet.Tests.Shouting
{
   public class WIDGET
   {
   }
}

namespace TurboNet.Tests.Plain
{
   public class Widget
   {
   }
}
