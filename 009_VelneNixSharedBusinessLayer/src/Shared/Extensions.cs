/*
 * Adds two helpers to collections: in-place removal of the items that match a predicate, and a
 * foreach that runs an action on each item of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Shared.BusinessLayer.Shared
{
    public static class Extensions
    {
        public static void RemoveAll<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            T current;

            for(int i = 0; i < collection.Count; i++)
            {
                current = collection.ElementAt(i);
                
                if(predicate.Invoke(current))
                {
                    collection.Remove(current);
                    // Stepping back makes the element that moved into slot i get tested too. For a
                    // List<T> [a,a,b] with x => x == a, both a's are removed; without the step,
                    // the second a would be skipped.
                    i--;
                }
            }
        }

        public static void ForEach<TT>(this IEnumerable<TT> source, Action<TT> action)
        {
            if (source == null)
                throw new Exception("source is null");

            if (action == null)
                throw new Exception("action is null");

            foreach (var value in source)
                action(value);
        }
    }
}
