using System.Collections.Concurrent;
using System.Threading;

namespace TurboNet
{
   /// <summary>
   /// Holds objects under increasing integer ids starting at 1; removed ids are not reused.
   /// </summary>
   public class Storage<T>
   {
      private readonly ConcurrentDictionary<int, T> _objects = new ConcurrentDictionary<int, T>();
      private          int                          currentID;

      /// <summary>
      /// An unknown id yields default(T) instead of throwing.
      /// </summary>
      public T this[int id]
      {
         get
         {
            _objects.TryGetValue(id, out var value);
            return value;
         }
      }

      public int Add(T obj)
      {
         // Retries with the next id until the add succeeds.
         int id;
         do
         {
            // We might have to do this a few times if there are async additions in play.
         } while (!_objects.TryAdd(id = Interlocked.Increment(ref currentID), obj));

         // Returns the id the object was stored under, not the shared counter.
         return id;
      }

      public bool Remove(int id)
      {
         return _objects.TryRemove(id, out _);
      }
   }
}
