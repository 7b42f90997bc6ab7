/*
 * Converts a Filter and seventeen positional arguments into named query parameters for stock room
 * shipment receiving searches and chooses the load method the base collection runs. All three
 * filters share one layout: the user id comes first and is passed through unchanged, then sixteen
 * criteria follow, where each null becomes DBNull.Value. Unlike the report collections, nothing is
 * computed here: there is no clock reading, no time zone offset and no lookup of the current user,
 * so the caller supplies the user id. The filter decides only LoadMethod in the constructor body,
 * which runs after ConvertIntoMethodParams has checked the count in the base initializer. The
 * protected constructors pass prepared pairs, with or without a method name, directly to
 * PersistentEntityCollection.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

// #BEGIN_NONGENERATED_REGION USING
// #END_NONGENERATED_REGION

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvStockRoomShipmentReceivingCollection : PersistentEntityCollection<QvStockRoomShipmentReceiving>
    {
        /// <summary>
        /// Without a filter the load method is RequestedFromByOrdersItemLocationAndAccount, a name
        /// no Filter member maps to.
        /// </summary>
        public QvStockRoomShipmentReceivingCollection() : base()
        {
            // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_EMPTY_LOAD_CONTSTRUCTOR
            LoadMethod = "RequestedFromByOrdersItemLocationAndAccount";
            // #END_NONGENERATED_REGION
        }

        /// <summary>
        /// Each filter sets the load method of the same name; the parameter list itself is
        /// identical across filters.
        /// </summary>
        public QvStockRoomShipmentReceivingCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // The switch only names the load method; no argument is read here.
            switch(filter)
            {
                case Filter.DepartmentBySearchParameters:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEPARTMENTBYSEARCHPARAMETERS_CONTSTRUCTOR
                    LoadMethod = "DepartmentBySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
                case Filter.PersonalBySearchParameters:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_PERSONALBYSEARCHPARAMETERS_CONTSTRUCTOR
                    LoadMethod = "PersonalBySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
                case Filter.StockRelocationBySearchParameters:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_STOCKRELOCATIONBYSEARCHPARAMETERS_CONTSTRUCTOR
                    LoadMethod = "StockRelocationBySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
                // Undefined Filter values fall back to the personal search, not to the load method
                // of the parameterless constructor.
                default:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_FILTERED_CONTSTRUCTOR
                    LoadMethod = "PersonalBySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
            }
        }

        /// <summary>
        /// Passes prepared pairs straight to the base with no count check or null conversion.
        /// </summary>
        protected QvStockRoomShipmentReceivingCollection(params KeyValuePair<string, object>[] methodParams) : 
            base(methodParams)
        {
        }

        /// <summary>
        /// Accessible only from this class and derived classes; it takes the load method name and
        /// the pairs as given.
        /// </summary>
        protected QvStockRoomShipmentReceivingCollection(string methodName, params KeyValuePair<string, object>[] methodParams) :
            base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Returns null for no arguments, seventeen pairs for any of the three filters, and an
        /// empty array for an undefined Filter value.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            #region Constants

            // An empty argument list returns null before the filter is examined, so no count check
            // fires and the base receives null.
            if(args.Count() == 0) return null;

            #endregion
            #region Locals
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            #endregion
            #region Logic

            switch(filter)
            {
                // Position 0 is UserId; 1 to 5 are RequisitionNumber, SupplyLocationName,
                // ProductName, DepartmentName and CompanyCode; 6 to 9 are the requisition and due
                // date ranges; 10 to 16 are Status, ShipmentStatusGrouped, RequestedById,
                // RequisitionType, ShipmentNumber, DeliveryLocationName and StockQueueStatus.
                case Filter.DepartmentBySearchParameters:
                {
                    // Exactly seventeen arguments are required; sixteen or eighteen throws a plain
                    // Exception before any pair is added.
                    if(args.Count() != 17) throw new Exception("Wrong number of parameters!");

                    // UserId is the only argument without the null-to-DBNull substitution, so a
                    // null user id stays null in its pair.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    // The ?? operator turns a missing criterion into DBNull.Value, the ADO.NET
                    // marker for a database null, while any non-null value passes through
                    // unchanged.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, args[1] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLY_LOCATION_NAME, args[2] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[5] ?? DBNull.Value));
                    // Each bound of a date range is converted on its own, so one bound can be
                    // DBNull.Value while the other holds a date.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_FROM, args[6] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_TO, args[7] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, args[8] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, args[9] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[10] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_STATUS_GROUPED, args[11] ?? DBNull.Value));
                    // RequestedById is a criterion separate from the leading UserId, and the two
                    // go to the query under distinct keys.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_ID, args[12] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_TYPE, args[13] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, args[14] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[15] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_STATUS, args[16] ?? DBNull.Value));
                    break;
                }
                // Same validation and key order as the department case; only the load method set
                // in the constructor differs.
                case Filter.PersonalBySearchParameters:
                {
                    if(args.Count() != 17) throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, args[1] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLY_LOCATION_NAME, args[2] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[5] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_FROM, args[6] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_TO, args[7] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, args[8] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, args[9] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[10] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_STATUS_GROUPED, args[11] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_ID, args[12] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_TYPE, args[13] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, args[14] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[15] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_STATUS, args[16] ?? DBNull.Value));
                    break;
                }
                // A third copy of the same mapping; a change to the layout must be made in all
                // three cases to keep them aligned.
                case Filter.StockRelocationBySearchParameters:
                {
                    if(args.Count() != 17) throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, args[1] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLY_LOCATION_NAME, args[2] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[5] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_FROM, args[6] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_TO, args[7] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, args[8] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, args[9] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[10] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_STATUS_GROUPED, args[11] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_ID, args[12] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_TYPE, args[13] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, args[14] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[15] ?? DBNull.Value));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_STATUS, args[16] ?? DBNull.Value));
                    break;
                }
                // Reachable only with an integer cast to Filter; the result is an empty, non-null
                // array.
                default:
                {
                    // #BEGIN_NONGENERATED_REGION CONVERT_INTO_METHOD_DEFAULT_PARAMS
                    // #END_NONGENERATED_REGION
                    break;
                }
            }

            // ToArray copies the list, so the returned array is independent of the local list.
            return parameters.ToArray();
            #endregion
        }
        #region Constants

        /// <summary>
        /// StockRelocationBySearchParameters sits in the editable region, after the two members
        /// outside it.
        /// </summary>
        public enum Filter
        {
            DepartmentBySearchParameters,
            PersonalBySearchParameters,
            // #BEGIN_NONGENERATED_REGION ENUM FILTER_ITEMS
            StockRelocationBySearchParameters,
            // #END_NONGENERATED_REGION
        }

        /// <summary>
        /// Keys for the pairs; USER_ID is spelled UserId here, unlike the UserID key of the report
        /// collections, and every key is used by all three filters.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string REQUISITION_NUMBER = "RequisitionNumber";
            public const string SUPPLY_LOCATION_NAME = "SupplyLocationName";
            public const string PRODUCT_NAME = "ProductName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string COMPANY_CODE = "CompanyCode";
            public const string REQUISITION_DATE_FROM = "RequisitionDateFrom";
            public const string REQUISITION_DATE_TO = "RequisitionDateTo";
            public const string DUE_DATE_FROM = "DueDateFrom";
            public const string DUE_DATE_TO = "DueDateTo";
            public const string STATUS = "Status";
            public const string SHIPMENT_STATUS_GROUPED = "ShipmentStatusGrouped";
            public const string REQUESTED_BY_ID = "RequestedById";
            public const string REQUISITION_TYPE = "RequisitionType";
            public const string SHIPMENT_NUMBER = "ShipmentNumber";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string STOCK_QUEUE_STATUS = "StockQueueStatus";
        }
        #endregion
        // #BEGIN_NONGENERATED_REGION EXTERNAL METHODS
        // #END_NONGENERATED_REGION
    }
}
