using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Utilities;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    ///     The purpose of this class is to load a list of StockQueue objects.
    /// </summary>
	public class StockQueueCollection : PersistentEntityCollection<StockQueue>
	{

        /// Filters defined for StockQueue
        ///
        ///     All - This filter indicates that you want a collection of all StockQueue objects.
        ///	    ByStockQueueDocument - This filter indicates that you want a collection of stock queues that belong to a Stock Queue Document.
        public enum Filter
		{
		    /// <summary>
		    /// Each member maps to a LoadMethod of the same name and to parameters in
		    /// ConvertIntoMethodParams.
		    /// </summary>
		    All,
            ByStockQueueDocument
        }

        #region Constructors

        /// <summary>
        ///     Simple constructor used for load all methods
        /// </summary>
        public StockQueueCollection() : base()
        {
            // The parameterless constructor sets All explicitly.
            LoadMethod = "All";
        }

            /// <summary>
            ///     Constructor used when you apply Filter to the Collection
            /// </summary>
            public StockQueueCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // This runs after the base constructor, so a wrong argument count throws before
            // LoadMethod is set.
            switch (filter)
            {
                case Filter.All:
                    {
                        LoadMethod = "All";
                        break;
                    }
                    
                case Filter.ByStockQueueDocument:
                    {
                        LoadMethod = "ByStockQueueDocument";
                        break;
                    }
                default:
                    {
                        LoadMethod = "All";
                        break;
                    }
            }
        }
		#endregion
		
		#region Constructors


        /// <summary>
        /// Constructor that takes an object made from  System.Collections.Generic.KeyValuePair
        /// </summary>
		protected StockQueueCollection(params KeyValuePair<string,object>[] methodParams): base(methodParams){ }

	
	    /// <summary>
        ///     Constructor used with parameters
        /// </summary>
        /// <param name="methodName">Method name to run</param>
        /// <param name="methodParams">Parameters as separate pair of values based on key and value</param>
		protected StockQueueCollection(string methodName,params KeyValuePair<string,object>[] methodParams): base(methodName, methodParams){ }
			
		#endregion

		/// <summary>
        ///     This function is used to access a list of defined parameters for Method and the value of this parameter.
        ///     Basic translation is: DataParameter, Value
        /// </summary>
        /// <param name="filter">Filter information that indicates what you are converting this to</param>
        /// <param name="args">Parameter needed to convert filter based on the book filter enumerator</param>
        /// <returns>KeyValuePair[] of Parameter Names and Values</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments, null is returned before the count check, so ByStockQueueDocument
            // called bare reaches the base with no parameters.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    {
                        break;
                    }

                case Filter.ByStockQueueDocument:
                    {
                        // Exactly one argument is required, the stock queue document id.
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_DOCUMENT_ID, args[0]));
                        break;
                    }
            }

            // All yields an empty array when it is given arguments.
            return methodParams.ToArray();
        }

        #region Search Arguments

		/// <summary>
		/// This is a list of database parameters that are used in this object.
		///
		/// For Example:
		///  CONSTANT NAME    = "NameInDatabase"
		/// </summary>
		internal struct SearchArgs
		{
			/// <summary>
			/// This is the parameter name sent to the database for the document id.
			/// </summary>
			public readonly static string STOCK_QUEUE_DOCUMENT_ID = "StockQueueDocumentId";
		}
        #endregion
    }
}
