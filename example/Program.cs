/*
 * Resolves type names parsed from text through the session's usings, and finds the overloads of
 * `Math.Max` by reflection so the `int` one can be invoked. It keeps the result in the session's
 * object storage under a numeric id. It then loads the library's own assembly from disk and looks
 * up a closed generic type inside it.
 */
using System;
using System.Linq;
using System.Reflection;

namespace TurboNet.Example
{
   public static class Program
   {
      public static void Main()
      {
         var session = new Session();
         session.Usings.Add("System");
         session.Usings.Add("System.Collections.Generic");

         // Spaces inside the angle brackets are tolerated, and the nested `List<int>` becomes one
         // of two generic arguments.
         var name = ParsedTypeOrMethodName.Parse("Dictionary< string, List<int> >");
         Console.WriteLine($"Parsed {name.GetFullName()} with {name.GenericParams.Count} generic arguments");
         Console.WriteLine($"Resolved through the usings: {session.FindType(name)}");

         var type = session.FindType(ParsedTypeOrMethodName.Parse("Math"));

         // `FindMembers` yields every `Max` overload, so filtering on a first parameter of `int`
         // picks `Max(int, int)`.
         var max    = session.FindMembers(ParsedTypeOrMethodName.Parse("Max"), type)
                             .OfType<MethodInfo>()
                             .First(x => x.GetParameters()[0].ParameterType == typeof(int));
         // The target is null because the method is static, and the result comes back as a boxed
         // 7.
         var result = max.Invoke(null, new object[] { 3, 7 });
         var id     = session.Objects.Add(result);
         Console.WriteLine($"Math.Max(3, 7) = {result}, kept as object {id}, read back: {session.Objects[id]}");

         var libraries = new AssemblyStorage();
         var assembly  = libraries.LoadLibrary(typeof(Session).Assembly.Location);
         // The namespace is spelled out because no `TurboNet` using was added to this session.
         var storage   = session.FindType(ParsedTypeOrMethodName.Parse("TurboNet.Storage<string>"), assembly);
         Console.WriteLine($"In {assembly.GetName().Name}: {storage}");
      }
   }
}
