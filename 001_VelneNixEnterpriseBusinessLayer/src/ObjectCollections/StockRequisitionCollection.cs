/*
 * Turns a filter choice and its positional arguments into a load method name plus named parameter
 * pairs for the base PersistentEntityCollection of StockRequisition. In the filtered constructor,
 * ConvertIntoMethodParams runs inside the base initializer, so argument counts are checked and the
 * pairs are built before the constructor body sets LoadMethod. SearchArgs supplies the parameter
 * names used as keys. Callers must pass arguments in the fixed positions each filter case reads,
 * because the arrays are matched by index, not by name.
 */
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
    ///     The purpose of this class is to load a list of StockRequisition objects.
    /// </summary>
    [Serializable()]
    public class StockRequisitionCollection : PersistentEntityCollection<StockRequisition>
    {
        /// Filters defined for StockRequisition
        ///
        ///     All - This filter indicates that you want a collection of all StockRequisition objects.
        ///     AllValid - Get all Valid Stock Requisions
        ///     AllAuthorizedBySearchParameters - Get all Valid Stock Requsitions based on the secutity permissions of the users
        public enum Filter
        {
            /// <summary>
            /// Enum values are numbered from zero, so All is also the default value of a Filter
            /// variable.
            /// </summary>
            All,
            AllValid,
            BySearchParameters,
            Revisions,
            ByStatus,
			ByStockRequisitionNumber,
            AllAuthorizedBySearchParameters,
			Duplicates
        }

		#region Constructors
		/// <summary>
        ///     Simple constructor used for load all methods
        /// </summary>
        public StockRequisitionCollection() : base()
        { 
            // The parameterless constructor passes no parameters to the base, so only the load
            // method name decides what is loaded.
            LoadMethod = "All";
        }


        /// <summary>
        ///     Constructor used when you apply Filter to the Collection
        /// </summary>
        public StockRequisitionCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // This switch runs after the base constructor has already received the converted
            // parameters, so a wrong argument count throws before LoadMethod is ever set.
            switch (filter)
            {
                case Filter.All:
                    {
                        LoadMethod = "All";
                        break;
                    }
                case Filter.AllValid:
                    {
                        LoadMethod = "AllValid";
                        break;
                    }
                case Filter.BySearchParameters:
                    {
                        LoadMethod = "BySearchParameters";
                        break;
                    }
                case Filter.ByStatus:
                    {
                        LoadMethod = "ByStatus";
                        break;
                    }
                case Filter.Revisions:
                    {
                        // The Revisions filter loads through the ByStockRequisition method name
                        // rather than one matching its own name; its single parameter is a group
                        // number.
                        LoadMethod = "ByStockRequisition";
                        break;
                    }
				case Filter.ByStockRequisitionNumber:
                    {
                        LoadMethod = "ByStockRequisitionNumber";
                        break;
                    }
                case Filter.AllAuthorizedBySearchParameters:
                    {
                        LoadMethod = "AllAuthorizedBySearchParameters";
                        break;
                    }
				case Filter.Duplicates:
                    {
                        LoadMethod = "Duplicates";
                        break;
                    }
                // Reached only for a Filter value outside the declared members, such as an integer
                // cast to Filter, which falls back to loading all requisitions.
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
        protected StockRequisitionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }


        /// <summary>
        ///     Constructor used with parameters
        /// </summary>
        /// <param name="methodName">Method name to run</param>
        /// <param name="methodParams">Parameters as separate pair of values based on key and value</param>
        protected StockRequisitionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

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
            // With no arguments the method returns null instead of an empty array, and none of the
            // count checks below run. A filter that expects arguments but gets none therefore
            // reaches the base with null rather than throwing here.
            if (args.Count() == 0) return null;

            // Pairs are added in the same order the arguments are read, and each key appears at
            // most once per call.
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid take no parameters; any arguments passed with them are ignored
                // and an empty array is returned.
                case Filter.All:
                    {
                        break;
                    }
                case Filter.AllValid:
                    {
                        break;
                    }
                case Filter.BySearchParameters:
                    {
                        // Exactly 15 arguments are required, in this order: user, requisition
                        // number, person, product, department, location, supply location, date
                        // from, date to, status, type, requested-by, the two scope flags and stock
                        // queue status.
                        if (args.Count() != 15) throw new Exception("Wrong number of parameters!");

                        // The first two arguments are passed as given, so a null user or
                        // requisition number stays null. From index 2 on, null becomes
                        // DBNull.Value. For example, a null person name yields PersonName =
                        // DBNull.Value.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, args[1]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[2] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[5] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STORAGELOCATION, args[6] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_FROM, args[7] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_TO, args[8] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[9] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TYPE, args[10] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_ID, args[11] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GET_ONLY_PERSONAL_AND_DEPARTMENT_REQUISITIONS, args[12] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GET_ONLY_WAREHOUSE_REQUISITIONS, args[13] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_STATUS, args[14] ?? DBNull.Value));
                        break;
                    }
                case Filter.Revisions:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        // Revisions are looked up by group number, not by requisition id.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_NUMBER, args[0]));
                        break;
                    }
                    
                case Filter.ByStatus:
                    {
                        // Exactly 8 arguments are required: user, requisitioner, approver,
                        // forwarded-to, rejecter, status, and the two scope flags.
                        if (args.Count() != 8) throw new Exception("Wrong number of parameters!");

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITIONER_USER_ID, args[1] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVER_USER_ID, args[2] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FORWARDED_USER_ID, args[3] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REJECTER_USER_ID, args[4] ?? DBNull.Value));
                        // Status is the one argument in this case left without the DBNull
                        // substitution, so a null status is passed through as null.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GET_ONLY_PERSONAL_AND_DEPARTMENT_REQUISITIONS, args[6] ?? DBNull.Value));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GET_ONLY_WAREHOUSE_REQUISITIONS, args[7] ?? DBNull.Value));
                        break;
                    }

				case Filter.ByStockRequisitionNumber:
					{
						if(args.Count() != 1) throw new Exception("Wrong number of parameters!");

						methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, args[0]));
						break;
					}
				case Filter.AllAuthorizedBySearchParameters:
                    {
                        // This check only runs when at least one argument was given, because the
                        // zero-argument call already returned null at the top. When it is reached,
                        // it always throws.
                        if (args.Count() != 0) throw new Exception("Wrong number of parameters!");

                        break;
                    }
                case Filter.Duplicates:
                    {
                        if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                        // Duplicates are keyed by a single requisition id.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_ID, args[0]));
                        break;
                    }
			}

            // An empty array is returned for filters that add no pairs but were given arguments.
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
            /// The constant name says current user, but the parameter key it produces is "UserId".
            /// </summary>
            public readonly static string CURRENT_USER_ID = "UserId";
            public readonly static string REQUISITIONER_USER_ID = "RequisitionerUserId";
            public readonly static string APPROVER_USER_ID = "ApproverUserId";
            public readonly static string FORWARDED_USER_ID = "ForwardedUserId";
            public readonly static string REJECTER_USER_ID = "RejecterUserId";
            public readonly static string STATUS = "Status";
            public readonly static string TYPE = "Type";
			public readonly static string REQUISITION_ID = "RequisitionId";
			public readonly static string REQUISITION_NUMBER = "RequisitionNumber";
			public readonly static string GROUP_NUMBER = "GroupNumber";
			public readonly static string PERSON_NAME = "PersonName";
			public readonly static string PRODUCT_NAME = "ProductName";
			public readonly static string DEPARTMENT_NAME = "DepartmentName";
			public readonly static string LOCATION = "Location";
            /// <summary>
            /// The storage location constant maps to the "SupplyLocationId" parameter, which is
            /// what the search passes for argument index 6.
            /// </summary>
            public readonly static string STORAGELOCATION = "SupplyLocationId";
            public readonly static string REQUISITION_DATE_FROM = "RequisitionDateFrom";
            public readonly static string REQUISITION_DATE_TO = "RequisitionDateTo";
            public readonly static string REQUESTED_BY_ID = "RequestedById";
		    /// <summary>
		    /// The two scope flags are shared by BySearchParameters and ByStatus, at indexes 12–13
		    /// and 6–7 respectively.
		    /// </summary>
		    public readonly static string GET_ONLY_PERSONAL_AND_DEPARTMENT_REQUISITIONS = "GetOnlyPersonalAndDepartmentRequisitions";
		    public readonly static string GET_ONLY_WAREHOUSE_REQUISITIONS = "GetOnlyWarehouseRequisitions";
		    /// <summary>
		    /// Used only by BySearchParameters, as its last argument at index 14.
		    /// </summary>
		    public readonly static string STOCK_QUEUE_STATUS = "StockQueueStatus";
		}
        #endregion
    }
}
