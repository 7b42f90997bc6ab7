using System.Collections;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
    /// <summary>
    /// In-memory collection of records that are not stored in the database, kept in the order
    /// they were added; an item whose UniqueId is already present is not added again.
    /// </summary>
    public abstract class NonDbEntityCollection<T> : ICollection<T> where T : NonDbEntity
    {
        private readonly List<T> items = new List<T>();

        protected List<T> Items
        {
            get { return items; }
        }

        public int Count => items.Count;

        public bool IsReadOnly => false;

        public T this[int index] => items[index];

        public void Add(T item)
        {
            if (!Contains(item))
            {
                items.Add(item);
            }
        }

        public void Clear() => items.Clear();

        public bool Contains(T item) => items.Exists(listItem => listItem.UniqueId == item.UniqueId);

        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

        public bool Remove(T item) => items.RemoveAll(listItem => listItem.UniqueId == item.UniqueId) > 0;

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
