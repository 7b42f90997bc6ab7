using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using System;

namespace VelneNix.Shared.BusinessLayer.Cache.Functions
{
    /// <summary>
    /// 
    /// Use case:
    /// bool loadLinkedData = true // Load linkedData (such as linked entities in order): recommended for web 
    /// new CachePersistentEntityCollectionFunction<LocDocument>(PersistentEntitiesCollection.View_LocDocuments, CompaniesGIDListFilter)  // Use default classes
    /// or 
    /// new CachePersistentEntityCollectionFunction<LocDocument>(loadLinkedData, PersistentEntitiesCollection.View_LocDocuments, CompaniesGIDListFilter) // to load linked data
    /// 
    /// or
    /// 
    /// public class DocumentListFunction : CachePersistentEntityCollectionFunction<LocDocument>
    /// {
    ///    public DocumentListFunction(bool loadLinkedData)  : this(loadLinkedData, companyGIDListFilter) {}
    ///    public DocumentListFunction(bool loadLinkedData, string companyGIDListFilter)
    ///        : base(loadLinkedData, 
    ///        PersistentEntitiesCollection.View_LocDocuments, 
    ///        PersistentEntitiesCollection.StaAccounts, PersistentEntitiesCollection.LocalizationCompanies, 
    ///        companyGIDListFilter)
    ///        {          
    ///        }
    /// }
    /// </summary>
    public class CachePersistentEntityCollectionFunction<T> : ICacheFunction<T> where T : IPersistentEntityCollection
    {
        // support for LoadLinkedData
        private bool loadLinkedData;

        // filter passed to the collection
        private int filter;

        // args- such as list of filter
        private object[] args;

        /// <summary>
        /// Sets the filter and arguments used to create the collection. Use to create a new CacheFunction
        /// </summary>
        /// <param name="filter">Filter passed to the collection constructor</param>
        /// <param name="args">Arguments passed to the collection constructor</param>
        public CachePersistentEntityCollectionFunction(int filter, params object[] args)
        {
            // A zero filter or a null argument list makes Invoke return an empty collection
            // without loading anything.
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Sets the filter and arguments used to create the collection. Use to create a new CacheFunction
        /// </summary>
        /// <param name="loadLinkedData">Should load all object linked (such as linked entities)</param>
        /// <param name="filter">Filter passed to the collection constructor</param>
        /// <param name="args">Arguments passed to the collection constructor</param>
        public CachePersistentEntityCollectionFunction(bool loadLinkedData, int filter, params object[] args) : this(filter, args) { this.loadLinkedData = loadLinkedData; }

        /// <summary>
        /// Invokes the function to retrieve a persistentEntityCollection
        /// </summary>
        /// <returns>The instantiate typed persistentCollection</returns>
        public T Invoke()
        {
            // without filter or arguments, an empty collection is returned
            if (filter == 0 || args == null)
            {
                // The parameterless constructor of T is used here, so T needs one.
                return (T)Activator.CreateInstance(typeof(T));
            }

            // T needs a constructor taking (int, object[]), because the arguments are passed as
            // one array and not spread out.
            T objCollection = (T)Activator.CreateInstance(typeof(T), this.filter, this.args);

            // Linked data is loaded only after the collection itself has been loaded.
            objCollection.Load();

            // Load linked data
            if (loadLinkedData == true)
            {
                objCollection.LoadLinkedData();
            }

            return objCollection;
        }
    }
}
