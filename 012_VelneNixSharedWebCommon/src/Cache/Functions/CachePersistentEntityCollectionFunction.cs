/*
 * Supplies a cache-miss factory that builds a persistent entity collection of type T by
 * reflection, so T needs public constructors that match the calls below.
 */
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using System;

namespace VelneNix.Shared.WebCommon.Cache.Functions
{
    public class CachePersistentEntityCollectionFunction<T> : ICacheFunction<T>
        where T : IPersistentEntityCollection
    {
        private bool loadLinkedData = false;
        private int filter = 0;
        private object[] args = null;

        public CachePersistentEntityCollectionFunction(int filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public CachePersistentEntityCollectionFunction(bool loadLinkedData, int filter, params object[] args)
            : this(filter, args)
        {
            this.loadLinkedData = loadLinkedData;
        }

        public T Invoke()
        {
            // A zero filter or null args gives an empty instance from the parameterless
            // constructor, and it is never loaded.
            if (filter == 0 || args == null)
                return (T)Activator.CreateInstance(typeof(T));
            else
            {
                // The args go in as one object[] argument, so T needs an (int, object[])
                // constructor.
                T ec = (T)Activator.CreateInstance(typeof(T), new object[] { filter, args });
                ec.Load();
                // Linked data loads only after Load, and only when the three-argument constructor
                // asked for it.
                if (loadLinkedData)
                    ec.LoadLinkedData();
                return ec;
            }
        }
    }
}
