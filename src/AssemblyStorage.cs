/*
 * Caches assemblies loaded from disk, keyed by the exact path string given.
 */
using System.Collections.Generic;
using System.Reflection;

namespace TurboNet
{
   public class AssemblyStorage : Dictionary<string, Assembly>
   {
      public Assembly LoadLibrary(string path)
      {
         // A null or empty path returns null, loading nothing.
         if (string.IsNullOrEmpty(path))
         {
            return null;
         }
         if (ContainsKey(path))
         {
            return this[path];
         }

         var assembly = Assembly.LoadFrom(path);
         Add(path, assembly);
         return assembly;
      }
   }
}
