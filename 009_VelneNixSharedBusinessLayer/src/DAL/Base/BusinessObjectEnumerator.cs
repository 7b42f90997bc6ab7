/*
 * Provides index-based enumerators for the two record collection types, one per collection kind,
 * with the same logic in each. Each enumerator starts before the first item and reads items
 * through the collection's indexer. MoveNext increments the index first and then compares it with
 * the collection's current Count, so an empty collection yields nothing and items appended during
 * the walk are still reached. Reset goes back to the start, and Dispose does nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.DAL.Base
{
    /// <summary>
    /// Walks the items of a DbObjectCollection in index order.
    /// </summary>
    public class BusinessObjectEnumerator<T> : IEnumerator<T> where T : DbObject
    {
        private readonly DbObjectCollection<T> collection;
        /// <summary>
        /// -1 means the position before the first item, so the first MoveNext lands on index 0.
        /// </summary>
        private int index = -1;

        public BusinessObjectEnumerator(DbObjectCollection<T> collection)
        {
            this.collection = collection;
        }

        public T Current => collection[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < collection.Count;

        public void Reset() => index = -1;

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Walks the items of a DynamicDbObjectCollection in index order.
    /// </summary>
    public class DynamicBusinessObjectEnumerator<T> : IEnumerator<T> where T : DynamicDbObject
    {
        private readonly DynamicDbObjectCollection<T> collection;
        private int index = -1;

        public DynamicBusinessObjectEnumerator(DynamicDbObjectCollection<T> collection)
        {
            this.collection = collection;
        }

        public T Current => collection[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < collection.Count;

        public void Reset() => index = -1;

        public void Dispose()
        {
        }
    }
}
