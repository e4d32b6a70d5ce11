/*
 * Resolves parsed type and member names to reflection objects through keyword aliases, namespace
 * prefixes and either one given assembly or every assembly loaded in the current AppDomain.
 * FindType turns a ParsedTypeOrMethodName into a Type and closes generic types by resolving each
 * argument recursively. FindMembers uses FindType to close generic methods. Usings must be filled
 * before the lookups that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TurboNet
{
   public class Session
   {
      /// <summary>
      /// Checked first, by exact case-sensitive key, so an alias match ignores any generic
      /// parameters and the assembly argument.
      /// </summary>
      private static readonly Dictionary<string, Type> TypesByName = new Dictionary<string, Type>
                                                                     {
                                                                        ["bool"] = typeof(bool),
                                                                        ["byte"] = typeof(byte),
                                                                        ["sbyte"] = typeof(sbyte),
                                                                        ["char"] = typeof(char),
                                                                        ["decimal"] = typeof(decimal),
                                                                        ["double"] = typeof(double),
                                                                        ["float"] = typeof(float),
                                                                        ["int"] = typeof(int),
                                                                        ["uint"] = typeof(uint),
                                                                        ["long"] = typeof(long),
                                                                        ["ulong"] = typeof(ulong),
                                                                        ["short"] = typeof(short),
                                                                        ["ushort"] = typeof(ushort),
                                                                        ["object"] = typeof(object),
                                                                        ["string"] = typeof(string),
                                                                     };

      /// <summary>
      /// Namespace prefixes tried in list order after the bare name, each joined to the name with a
      /// dot.
      /// </summary>
      public readonly List<string> Usings = new List<string>();
      /// <summary>
      /// Holds arbitrary values under integer ids for the session.
      /// </summary>
      public readonly Storage<object> Objects = new Storage<object>();

      public Type FindType(ParsedTypeOrMethodName name, Assembly assembly = null)
      {
         Type type;
         if (TypesByName.TryGetValue(name.ClassName, out type))
         {
            return type;
         }

         // Generic types are looked up by their reflection name with arity, e.g. Dictionary with
         // two parameters becomes Dictionary`2.
         var searchTypeName = name.GenericParams.Any()
                              ? $"{name.ClassName}`{name.GenericParams.Count}"
                              : name.ClassName;

         var typesNames = Usings.Select(x => x + "." + searchTypeName);
         // The bare name comes first, then each using: List`1 with usings
         // [System.Collections.Generic] yields List`1, then System.Collections.Generic.List`1.
         var typesToCheck = Enumerable.Repeat(searchTypeName, 1).Concat(typesNames);

         if (assembly == null)
         {
            foreach (var className in typesToCheck)
            {
               // Every loaded assembly is asked for each candidate name, and the first match in
               // AppDomain order wins; the first candidate that resolves anywhere ends the search.
               type = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(className))
                               .FirstOrDefault(x => x != null);

               if (type != null)
               {
                  break;
               }
            }
         }
         else
         {
            foreach (var className in typesToCheck)
            {
               // This overload returns null when the name is missing and matches case exactly, so a
               // failed lookup falls through to later usings.
               type = assembly.GetType(className, false, false);

               if (type != null)
               {
                  break;
               }
            }
         }

         if (type == null)
         {
            // Resolve the generic arguments first, so that a missing one is named in the error.
            foreach (var generic in name.GenericParams)
            {
               FindType(generic);
            }

            // Reached when the outer type is missing but all of its generic arguments resolve.
            throw new Exception($"Can not find type '{name.GetFullName()}'");
         }


         // Generic arguments are resolved across all loaded assemblies, not in the given one. For
         // example, List`1 with argument int is closed over Int32.
         return type != null && type.IsGenericType
                   ? type.MakeGenericType(name.GenericParams.Select(x => FindType(x)).ToArray())
                   : type;
      }

      /// <summary>
      /// Returns the members of type named name.ClassName; with generic parameters, only generic
      /// method definitions of matching arity, closed over the resolved arguments.
      /// </summary>
      public IEnumerable<MemberInfo> FindMembers(ParsedTypeOrMethodName name,
                                                 Type                   type)
      {
         if (!name.GenericParams.Any())
         {
            // Without generic parameters, public instance and static members of any kind match by
            // exact name, while open generic methods are excluded.
            return type.GetMembers(BindingFlags.Instance  |
                                   BindingFlags.Static    |
                                   BindingFlags.Public    |
                                   BindingFlags.GetField  |
                                   BindingFlags.GetProperty)
                       .Where(x => x.Name == name.ClassName && !(x is MethodInfo methodInfo && methodInfo.ContainsGenericParameters));
         }

         // Only public methods are searched. Select<System.Int32,System.Int32> on Enumerable keeps
         // every two-argument Select overload and closes each one, so several members may come
         // back. The query is lazy, so a missing argument throws only on enumeration.
         var members = type.GetMethods()
                           .Where(x => x.Name == name.ClassName             &&
                                       x.IsGenericMethodDefinition          &&
                                       x.ContainsGenericParameters          &&
                                       x.GetGenericArguments().Length == name.GenericParams.Count)
                           .Select(x => x.MakeGenericMethod(name.GenericParams.Select(y => FindType(y)).ToArray()));

         return members;
      }
   }
}
