using System.Collections.Concurrent;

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
         do
         {
            // We might have to do this a few times if there are async additions in play.
         } while (!_objects.TryAdd(++currentID, obj));

         // Returns the shared counter, which another thread may have moved since the add.
         return currentID;
      }

      public bool Remove(int id)
      {
         return _objects.TryRemove(id, out _);
      }
   }
}
