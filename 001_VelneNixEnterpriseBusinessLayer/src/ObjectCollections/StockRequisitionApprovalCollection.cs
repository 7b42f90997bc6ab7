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
    ///     The purpose of this class is to load a list of StockRequisitionApproval objects.
    /// </summary>
	public class StockRequisitionApprovalCollection : PersistentEntityCollection<StockRequisitionApproval>
	{

        /// Filters defined for StockRequisitionApproval
        ///
        ///     All - This filter indicates that you want a collection of all StockRequisitionApproval objects.
        public enum Filter
		{
		    /// <summary>
		    /// Each member maps to a LoadMethod of the same name and to parameters in
		    /// ConvertIntoMethodParams; a new member needs both.
		    /// </summary>
		    All,
		    ByStockRequisition,
		    ByUser,
		    ByRequisitionStepApproved
		}

        #region Constructors

        /// <summary>
        ///     Simple constructor used for load all methods
        /// </summary>
		public StockRequisitionApprovalCollection() : base(){ }
		

        /// <summary>
        ///     Constructor used when you apply Filter to the Collection
        /// </summary>
        public StockRequisitionApprovalCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // This runs after the base constructor, so a bad argument count throws before
            // LoadMethod is set.
            switch (filter)
            {
                case Filter.All:
                    {
                        LoadMethod = "All";
                        break;
                    }
                case Filter.ByStockRequisition:
                    {
                        LoadMethod = "ByStockRequisition";
                        break;
                    }
                case Filter.ByUser:
                    {
                        LoadMethod = "ByUser";
                        break;
                    }
                case Filter.ByRequisitionStepApproved:
                    {
                        LoadMethod = "ByRequisitionStepApproved";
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
		protected StockRequisitionApprovalCollection(params KeyValuePair<string,object>[] methodParams): base(methodParams){ }

	
	    /// <summary>
        ///     Constructor used with parameters
        /// </summary>
        /// <param name="methodName">Method name to run</param>
        /// <param name="methodParams">Parameters as separate pair of values based on key and value</param>
		protected StockRequisitionApprovalCollection(string methodName,params KeyValuePair<string,object>[] methodParams): base(methodName, methodParams){ }
				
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
            // With no arguments, null is returned and the count checks are skipped, so id filters
            // called bare reach the base with no parameters.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    {
                        break;
                    }
                
                case Filter.ByStockRequisition:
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
                case Filter.ByRequisitionStepApproved:
                    {
                        // Two positional arguments are required: requisition id, then approval
                        // rule step id.
                        if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_STEP_ID, args[1]));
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
            public readonly static string STOCK_REQUISITION_ID = "StockRequisitionId";
            public readonly static string USER_ID = "UserId";
            public readonly static string APPROVAL_RULE_STEP_ID = "ApprovalRuleStepId";
        }
		#endregion
	}
}
