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
    ///     The purpose of this class is to load a list of StockRequisitionAuditTrail objects.
    /// </summary>
	public class StockRequisitionAuditTrailCollection : PersistentEntityCollection<StockRequisitionAuditTrail>
	{

        /// Filters defined for StockRequisitionAuditTrail
        ///
        ///     All - This filter indicates that you want a collection of all StockRequisitionAuditTrail objects.
        ///     ByEvent - This filter indicates that you want a collection of StockRequisitionAuditTrail by Event
        ///     ByStockRequisition(Id) - This filter indicates that you want a collection of StockRequisitionAuditTrail that belong to a Stock Requisition
        ///     ByUser - This filter indicates that you want a collection of StockRequisitionAuditTrail that belong to a User
        ///		ByPurchaseOrder - This filter indicates that you want a collection of StockRequisitionAuditTrail that belong to a Purchase Order
        ///		ByStockRequisitionAndDistribution - This filter indicates that you want a collection of StockRequisitionAuditTrail that belong to a Stock Requisition
        ///     BySecondaryUser - This filter indicates that you want a collection of StockRequisitionAuditTrail that belong to a Secondary User
        public enum Filter
		{
		    /// <summary>
		    /// Each member is turned into a LoadMethod name in the constructor and into parameters
		    /// in ConvertIntoMethodParams, so a new member needs a case in both switches.
		    /// </summary>
		    All,
		    ByStockRequisition,
		    ByUser,
		    BySecondaryUser,
            ByEvent,
		    ByPurchaseOrder,
		    ByStockRequisitionAndDistribution
		}

		#region Constructors

        /// <summary>
        ///     Simple constructor used for a load all
        /// </summary>
		public StockRequisitionAuditTrailCollection() : base(){ }

         /// <summary>
        ///     Constructor used when you apply Filter to the Collection
        /// </summary>
        public StockRequisitionAuditTrailCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The base constructor has already run with the converted parameters, so LoadMethod is
            // set only after the argument count has been checked.
            switch (filter)
            {
                case Filter.All:
                    {
                        // Each LoadMethod string matches the enum member's name. Keep them in step
                        // if a member is renamed, because the string is what selects the load.
                        LoadMethod = "All";
                        break;
                    }
                case Filter.ByEvent:
                    {
                        LoadMethod = "ByEvent";
                        break;
                    }
                case Filter.ByStockRequisition:
                    {
                        LoadMethod = "ByStockRequisition";
                        break;
                    }
                case Filter.ByStockRequisitionAndDistribution:
                    {
                        LoadMethod = "ByStockRequisitionAndDistribution";
                        break;
                    }
                case Filter.ByUser:
                    {
                        LoadMethod = "ByUser";
                        break;
                    }
                case Filter.BySecondaryUser:
                    {
                        LoadMethod = "BySecondaryUser";
                        break;
                    }
                case Filter.ByPurchaseOrder:
                    {
                        LoadMethod = "ByPurchaseOrder";
                        break;
                    }
                // This covers values cast to Filter that are not declared members; they load as
                // All.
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
		public StockRequisitionAuditTrailCollection(params KeyValuePair<string,object>[] methodParams): base(methodParams){ }

	
	    /// <summary>
        ///     Constructor used with parameters
        /// </summary>
        /// <param name="methodName">Method name to run</param>
        /// <param name="methodParams">Parameters as separate pair of values based on key and value</param>
		public StockRequisitionAuditTrailCollection(string methodName,params KeyValuePair<string,object>[] methodParams): base(methodName, methodParams){ }
			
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
            // With no arguments, null is returned before the per-filter count check runs. A filter
            // that expects an id, called with none, therefore reaches the base with no parameters
            // instead of throwing.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByEvent:
                    {
                        // Exactly one argument, the event id. It is passed through unconverted, so
                        // its type must suit the database parameter.
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EVENT_ID, args[0]));
                        break;
                    }

                case Filter.ByStockRequisition:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                        break;
                    }

                // This filter sends the same single StockRequisitionId parameter as
                // ByStockRequisition. Only the LoadMethod name differs.
                case Filter.ByStockRequisitionAndDistribution:
                {
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    break;
                }

                case Filter.ByUser:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                        break;
                    }
                // The secondary user is sent under its own parameter name, SecondaryUserId, not
                // UserId.
                case Filter.BySecondaryUser:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SECONDARY_USER_ID, args[0]));
                        break;
                    }

                case Filter.ByPurchaseOrder:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASEORDER_ID, args[0]));
                        break;
                    }
            }

            // All falls through with an empty list, so it yields an empty array when it is given
            // arguments and null when it is not.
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
            /// These values are the parameter names sent to the database, so renaming one changes
            /// what the query receives.
            /// </summary>
            public readonly static string EVENT_ID = "EventId";
            public readonly static string STOCK_REQUISITION_ID = "StockRequisitionId";
            public readonly static string USER_ID = "UserId";
            public readonly static string SECONDARY_USER_ID = "SecondaryUserId";
            public readonly static string PURCHASEORDER_ID = "PurchaseOrderId";
        }
		#endregion
	}
}
