/*
 * Builds a collection of QvUserPermissionExport query rows, filtered by fourteen user search
 * values. The filter constructor converts the positional values into named pairs for the base
 * constructor, then sets LoadMethod only for BySearchParameters. Because the switch has no default
 * branch, any other Filter value leaves LoadMethod as the base left it. The parameterless
 * constructor supplies no parameters and sets no load method here.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvUserPermissionExportCollection : PersistentEntityCollection<QvUserPermissionExport>
    {
        public QvUserPermissionExportCollection() : base()
        {
        }
        /// <summary>
        /// The argument count is checked during the base call, before this switch runs.
        /// </summary>
        public QvUserPermissionExportCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// Returns null when empty. BySearchParameters takes exactly fourteen values and throws on
        /// any other count; a filter with no case returns an empty array.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.BySearchParameters:
                    {
                        if (args.Count() != 14) throw new System.Exception("Wrong number of parameters!");
                        // Positions 0 to 8 are user name, first, middle and last name, department,
                        // group, status, supervisor and the include-archived flag.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USERNAME, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FIRSTNAME, args[1]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.MIDDLENAME, args[2]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LASTNAME, args[3]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[4]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_ID, args[5]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[6]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPERVISOR_ID, args[7]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[8]));

                        // Positions 9 to 11 carry the transaction limit, the periodic limit and
                        // the out-of-office flag. The flag is sent under the key IsOutOfTheOffice
                        // rather than anything matching its constant's name.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSACTION_LIMIT, args[9]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PERIODIC_LIMIT, args[10]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OUT_OF_THE_OFFICE, args[11]));

                        // Positions 12 and 13 come last. Adding a value means raising the count in
                        // the check above and keeping every caller's argument order in step.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[12]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LICENCE_TYPE, args[13]));

                        break;
                    }
            }

            return methodParams.ToArray();
        }

        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// Private, unlike the internal SearchArgs in the other collections, so these key names
        /// can't be reused from outside this class.
        /// </summary>
        private struct SearchArgs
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
            public const string LICENCE_TYPE = "LicenceType";
        }
    }
}
