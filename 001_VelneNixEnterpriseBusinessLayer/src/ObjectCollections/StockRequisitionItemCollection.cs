using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Utilities;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    ///     The purpose of this class is to load a list of StockRequisitionItem objects.
    /// </summary>
    [Serializable()]
	public class StockRequisitionItemCollection : PersistentEntityCollection<StockRequisitionItem>
	{

        /// Filters defined for StockRequisitionItem
        ///
        ///     All - This filter indicates that you want a collection of all StockRequisitionItem objects.
        ///     ByStockRequisition - This filter indicates that you want a collection of all StockRequisitionItem objects that belong to a StockRequisition
        ///     ByRequisitionAndControlTag - This filter indicates that you want a collection of StockRequisitionItem objects that belong to a Requisition and carry a control tag
        ///     ByItem - This filter indicates that you want a collection of StockRequisitionItem objects that belong to an Item
        ///    ByTransfer - This filter indicates that you want a collection of StockRequisitionItem objects that belong to an Transfer
        ///    ByStockRequisitionItem - This filter indicates that you want a collection of StockRequisitionItem by Id.
        public enum Filter
        {
            /// <summary>
            /// Each member maps to a LoadMethod name in the constructor and to parameters in
            /// ConvertIntoMethodParams; a new member needs both.
            /// </summary>
            All,
            ByStockRequisition,
            ByStockRequisitionItem,
            ByItem,
            ByTransfer,
			ByRequisitionAndControlTag
        }


        #region Constructors

        /// <summary>
        ///     Simple constructor used for a load all
        /// </summary>
        public StockRequisitionItemCollection() : base(){ }


        /// <summary>
        ///     Constructor used when you apply Filter to the Collection
        /// </summary>
        public StockRequisitionItemCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // This runs after the base constructor, so a wrong argument count throws before
            // LoadMethod is assigned.
            switch (filter)
            {
                case Filter.All:
                    {
                        LoadMethod = "All";
                        break;
                    }    
#region By ID
				case Filter.ByStockRequisition:
                    {
                        LoadMethod = "ByStockRequisition";
                        break;
                    }
                
                case Filter.ByStockRequisitionItem:
                    {
                        LoadMethod = "ByStockRequisitionItem";
                        break;
                    }
                case Filter.ByItem:
                    {
                        LoadMethod = "ByItem";
                        break;
                    }
				case Filter.ByTransfer:
	                {
		                LoadMethod = "ByTransfer";
		                break;
	                }
				// The LoadMethod name matches the member name exactly.
				case Filter.ByRequisitionAndControlTag:
				{
					LoadMethod = "ByRequisitionAndControlTag";
					break;
				}
#endregion
                // Undeclared values cast to Filter load as All.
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
        ///     Constructor that takes in an array of KeyValuePair
        /// </summary>
		protected StockRequisitionItemCollection(params KeyValuePair<string,object>[] methodParams): base(methodParams){ }


        /// <summary>
        ///     Constructor that takes the name of the method you want called and an array of KeyValuePair
        /// </summary>
        protected StockRequisitionItemCollection(string methodName,params KeyValuePair<string,object>[] methodParams): base(methodName, methodParams){ }
			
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
            // With no arguments, null is returned and no count check happens, so an id filter
            // called bare reaches the base with no parameters.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    {
                        break;
                    }

# region By ID
				case Filter.ByStockRequisition:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITION_ID, args[0]));
                        break;
                    }

                case Filter.ByStockRequisitionItem:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITIONITEM_ID, args[0]));
                        break;
                    }
          
                case Filter.ByItem:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
                        break;
                    }
				// Three positional arguments are required, in order: requisition id, transfer
				// number, transfer date.
				case Filter.ByTransfer:
	                {
		                if (args.Count() != 3) throw new Exception("Wrong number of parameters!");

		                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITION_ID, args[0]));
		                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSFER_NUMBER, args[1]));
		                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSFER_DATE, args[2]));
		                break;
	                }
				// Two positional arguments are required: requisition id, then control tag.
				case Filter.ByRequisitionAndControlTag:
				{
					if(args.Count() != 2) throw new Exception("Wrong number of parameters!");

					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITION_ID, args[0]));
					methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_CONTROL_TAG, args[1]));
					break;
				}
#endregion
            }

            // Parameter order follows the args order within each case.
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
			public readonly static string STOCKREQUISITION_ID = "StockRequisitionId";
            public readonly static string STOCKREQUISITIONITEM_ID = "StockRequisitionItemId";
            /// <summary>
            /// The ByItem argument is sent under the name SupplierItemId, not ItemId.
            /// </summary>
            public readonly static string ITEM_ID = "SupplierItemId";
			public readonly static string TRANSFER_NUMBER = "TransferNumber";
			public readonly static string TRANSFER_DATE = "TransferDate";
			public readonly static string ITEM_CONTROL_TAG = "ItemControlTag";
        }
        #endregion
	}
}
