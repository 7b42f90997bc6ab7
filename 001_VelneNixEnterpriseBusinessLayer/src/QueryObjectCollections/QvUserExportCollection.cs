/*
 * Holds user export query objects and builds the named parameters its base collection receives for
 * loading them. The filtering constructor converts a filter value and a positional argument list
 * into name/value pairs, hands them to the base constructor, and then sets LoadMethod to the
 * routine name matching that filter. The search filter needs exactly fourteen arguments in a fixed
 * order. The table date format is not supplied by the caller but read from the shared
 * configuration when the collection is built.
 */
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    /// Contiene lista de objetos de tipo QvUserExport.
    /// </summary>
    public class QvUserExportCollection : VelneNix.Shared.BusinessLayer.Entities.Base.PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.QueryObjects.QvUserExport>
    {
        #region Enums
        /// <summary>
        /// Chooses both the parameter mapping in ConvertIntoMethodParams and the LoadMethod name
        /// set by the filtering constructor.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0,
        }
        #endregion Enums
        #region Structs & Types
        /// <summary>
        /// Parameter names as string constants; the names ConvertIntoMethodParams sends are among
        /// them, though it writes them out as literals.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedByUserId";
            public const string UPDATED_BY_ID = "UpdatedByUserId";
            public const string CURRENT_USER_ID = "UserId";
            public const string INVOICE_ID = "InvoiceId";
            public const string PURCHASE_REQUEST_ORDER_ID = "PurchaseRequestOrderId";
            public const string SUPPLIER_ID = "SupplierId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string ITEM_CONTROL_TAG_ID = "ItemControlTagId";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USERNAME = "UserName";
            public const string FIRSTNAME = "FirstName";
            public const string MIDDLENAME = "MiddleName";
            public const string LASTNAME = "LastName";
            public const string STATUS = "Status";
            public const string GROUP_ID = "GroupId";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string SUPERVISOR_ID = "SupervisorId";
            public const string PHONE = "Phone";
            public const string COMMENT = "Comment";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
            public const string TERM = "Term";
            public const string TRANSACTION_LIMIT = "TransactionLimit";
            public const string PERIODIC_LIMIT = "PeriodicLimit";
            public const string OUT_OF_THE_OFFICE = "IsOutOfTheOffice";
            public const string ASSET_ASSIGNMENT_ID = "AssetAssignmentId";
            public const string FLEET_ASSIGNMENT_ID = "FleetAssignmentId";
            public const string CURRENT_APPROVAL_RULE_STEPID = "CurrentApprovalRuleStepId";
            public const string ATTRIBUTES = "Attributes";
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
            public const string LICENCE_TYPE = "LicenceType";
        }
        #endregion Structs & Types
        /// <summary>
        /// Builds an empty collection; no load parameters are passed and LoadMethod is not set
        /// here.
        /// </summary>
        public QvUserExportCollection() : base()
        {
        }

        /// <summary>
        /// The base constructor receives the converted pairs before this body runs, so an exception
        /// from ConvertIntoMethodParams stops construction before LoadMethod is ever assigned.
        /// </summary>
        public QvUserExportCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                // Any Filter value without its own case, such as a cast (Filter)5, loads with
                // "All".
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        #region Private Methods
        private static System.Collections.Generic.KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list yields null rather than an empty array, and this happens
            // before the filter is checked, so BySearchParameters with no arguments does not
            // throw.
            if (args.Count() == 0) return null;
            var keyValuePairList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Thirteen or fifteen arguments both fail here with a plain System.Exception.
                    if (args.Count() != 14)
                    {
                        throw new System.Exception("Wrong number of parameters!");
                    }
                    // Positions are fixed: args[0] to args[3] are the name parts, args[4] is
                    // DepartmentId and args[5] is GroupId, so swapping any two arguments sends
                    // values under the wrong names.
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("UserName", args[0]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("FirstName", args[1]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("MiddleName", args[2]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("LastName", args[3]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("DepartmentId", args[4]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("GroupId", args[5]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("Status", args[6]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("SupervisorId", args[7]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("IncludeArchived", args[8]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("TransactionLimit", args[9]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("PeriodicLimit", args[10]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("IsOutOfTheOffice", args[11]));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("Attributes", args[12]));
                    // This pair comes from configuration, not from args, and is inserted between
                    // Attributes and LicenceType; the result therefore holds fifteen pairs, and
                    // args[13] becomes LicenceType.
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("TableDateFormat", VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
                    keyValuePairList.Add(new System.Collections.Generic.KeyValuePair<string, object>("LicenceType", args[13]));
                    break;
            }
            // For a filter with no case here and at least one argument, the list stays empty and
            // an empty array is returned, unlike the null returned for no arguments.
            return keyValuePairList.ToArray();
        }
        #endregion Private Methods
    }
}
