using System.Collections.Generic;
using System.Linq;

namespace TurboNet
{
   public class ParsedTypeOrMethodName
   {
      public readonly string               ClassName;
      public readonly List<ParsedTypeOrMethodName> GenericParams;

      /// <summary>
      ///    Parses a type or a method name to extract the classname of the type or method on which to perform the query and generic
      ///    parameters the type/method should receive. For example in order to request method `Select` of classname `System.Linq.Enumerable` with
      ///    generic parameters `Int` and `Int` the string should be `System.Linq.Enumerable.Select<System.Int32,System.Int32>` and examples may include
      ///    nested types `This.Does.Not.SeemToExist<This.Too,Really? What nonsense>` or `There<Are<Four<Levels<Of<Generics>>>>>`
      /// </summary>
      /// <param name="className">Raw text description of the type or method along with its generic parameters</param>
      public static ParsedTypeOrMethodName Parse(string className)
      {
         // Find index of start of generics segment.
         var start = className.IndexOf('<');

         // No generics exist, so this is fairly simple
         if (start == -1)
         {
            return new ParsedTypeOrMethodName(className.Trim(), new List<ParsedTypeOrMethodName>());
         }

         // Extract typename and the internals of the array.
         var cleanedName = className.Substring(0, start)
                                    .Trim();
         // Assumes the name ends with the closing bracket: the final character is dropped. For
         // "A<B,C>" with start 1, this takes 6-1-2 = 3 characters, "B,C".
         var generics = className.Substring(start                       + 1,
                                            className.Length - start - 2)
                                 .Trim();

         var genericsList = new List<ParsedTypeOrMethodName>();

         int i            = 0;
         // Depth of nesting inside the generics text; only commas at depth zero separate top-level
         // arguments, so "X<Y,Z>,W" yields "X<Y,Z>" and "W".
         int openBrackets = 0;
         for (int j = 0; j < generics.Length; j++)
         {
            switch (generics[j])
            {
               case '<':
                  openBrackets++;
                  break;
               case '>':
                  openBrackets--;
                  break;
               case ',':
                  if (openBrackets == 0)
                  {
                     var cleanedGeneric = generics.Substring(i, j - i)
                                                  .Trim();
                     genericsList.Add(Parse(cleanedGeneric));
                     // The next argument starts just past the comma.
                     i = j + 1;
                  }
                  break;
            } 
         }
         // The last argument has no trailing comma, so it is added after the loop; this always
         // adds at least one entry, even for empty brackets.
         var cleanedText = generics.Substring(i).Trim();
         genericsList.Add(Parse(cleanedText));

         return new ParsedTypeOrMethodName(cleanedName, genericsList);
      }

      private ParsedTypeOrMethodName(string className, List<ParsedTypeOrMethodName> genericParams)
      {
         ClassName     = className;
         GenericParams = genericParams;
      }

      /// <summary>
      /// Rebuilds the name recursively with no spaces, e.g.
      /// "Enumerable.Select&lt;System.Int32,System.Int32&gt;".
      /// </summary>
      public string GetFullName()
      {
         var parameters = string.Join(",", GenericParams.Select(x => x.GetFullName()));
         if (parameters.Length == 0)
         {
            return ClassName;
         }

         return ClassName + "<" + parameters + ">";
      }
   }
}
