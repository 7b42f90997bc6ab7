/*
 * Loads users through a persistent-entity collection base class by choosing a named load method
 * and its named parameters from a Filter value. The Filter constructor hands positional arguments
 * to ConvertIntoMethodParams, whose key/value pairs go to the base constructor before the
 * constructor body sets LoadMethod to the filter's name. Each filter checks its own argument
 * count, so a wrong count throws before the object exists. Approver filters also add the current
 * user's id, and many add the current UTC time plus the default time zone's whole-hour offset.
 * SearchArgs supplies the key strings for every pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Shared.Managers;
using VelneNix.Enterprise.BusinessLayer.Shared;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A user collection whose query is chosen by the LoadMethod string. The parameterless
    /// constructor loads "All" with no parameters. The Filter constructor sets both the method name
    /// and its parameter list.
    /// </summary>
    public class UserCollection : PersistentEntityCollection<User>
    {
        /// <summary>
        /// Passes nothing to the base and selects "All". This matches what the Filter constructor
        /// ends up with for Filter.All called without arguments.
        /// </summary>
        public UserCollection() : base()
        {
            LoadMethod = "All";
        }
        /// <summary>
        /// The base initializer runs ConvertIntoMethodParams before this body, so a wrong argument
        /// count throws before LoadMethod is ever set. Example: new UserCollection(Filter.ByGroup,
        /// 5) first sends GroupId=5 to the base, then sets LoadMethod to "ByGroup".
        /// </summary>
        public UserCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // Each declared Filter member maps to the string spelled exactly like its own name. A
            // new member needs a case here, or it silently loads "All", and a case in
            // ConvertIntoMethodParams, or it sends an empty parameter array.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;

                case Filter.AllValidProxyUser:
                    LoadMethod = "AllValidProxyUser";
                    break;

                case Filter.InvoiceApprovers:
                    LoadMethod = "InvoiceApprovers";
                    break;

                case Filter.PurchaseOrderApprovers:
                    LoadMethod = "PurchaseOrderApprovers";
                    break;

                case Filter.PurchaseOrderSpecificApprovers:
                    LoadMethod = "PurchaseOrderSpecificApprovers";
                    break;

                case Filter.PurchaseOrderAllApprovers:
                    LoadMethod = "PurchaseOrderAllApprovers";
                    break;

                case Filter.PurchaseOrderAllSpecificApprovers:
                    LoadMethod = "PurchaseOrderAllSpecificApprovers";
                    break;

                case Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break;

                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;

                case Filter.ByIdCollection:
                    LoadMethod = "ByIdCollection";
                    break;

                case Filter.ByGroup:
                    LoadMethod = "ByGroup";
                    break;

                case Filter.ByDepartmentSearchParameters:
                    LoadMethod = "ByDepartmentSearchParameters";
                    break;

                case Filter.StockRequisitionApprovers:
                    LoadMethod = "StockRequisitionApprovers";
                    break;

                case Filter.StockRequisitionSpecificApprovers:
                    LoadMethod = "StockRequisitionSpecificApprovers";
                    break;

                case Filter.StockRequisitionAllApprovers:
                    LoadMethod = "StockRequisitionAllApprovers";
                    break;

                case Filter.StockRequisitionAllSpecificApprovers:
                    LoadMethod = "StockRequisitionAllSpecificApprovers";
                    break;

                case Filter.AssetAssignmentApprovers:
                    LoadMethod = "AssetAssignmentApprovers";
                    break;

                case Filter.AssetAssignmentSpecificApprovers:
                    LoadMethod = "AssetAssignmentSpecificApprovers";
                    break;

                case Filter.AssetAssignmentAllApprovers:
                    LoadMethod = "AssetAssignmentAllApprovers";
                    break;

                case Filter.AssetAssignmentAllSpecificApprovers:
                    LoadMethod = "AssetAssignmentAllSpecificApprovers";
                    break;

                case Filter.FleetAssignmentApprovers:
                    LoadMethod = "FleetAssignmentApprovers";
                    break;

                case Filter.FleetAssignmentSpecificApprovers:
                    LoadMethod = "FleetAssignmentSpecificApprovers";
                    break;

                case Filter.FleetAssignmentAllApprovers:
                    LoadMethod = "FleetAssignmentAllApprovers";
                    break;

                case Filter.FleetAssignmentAllSpecificApprovers:
                    LoadMethod = "FleetAssignmentAllSpecificApprovers";
                    break;

                case Filter.ByAutocompleteTerm:
                    LoadMethod = "ByAutocompleteTerm";
                    break;
                case Filter.ByEmailAutocompleteTerm:
                    LoadMethod = "ByEmailAutocompleteTerm";
                    break;
                case Filter.Supervisors:
                    LoadMethod = "Supervisors";
                    break;

                case Filter.SupplierApprovers:
                    LoadMethod = "SupplierApprovers";
                    break;

                case Filter.SupplierAllApprovers:
                    LoadMethod = "SupplierAllApprovers";
                    break;
                
                case Filter.ByValidSearchParameters:
                    LoadMethod = "ByValidSearchParameters";
                    break;

                case Filter.ByAssignmentSearchParameters:
                    LoadMethod = "ByAssignmentSearchParameters";
                    break;

                case Filter.FleetImportApprovers:
                    LoadMethod = "FleetImportApprovers";
                    break;

                case Filter.AssetImportApprovers:
                    LoadMethod = "AssetImportApprovers";
                    break;
                case Filter.PersonalStockRequisitionRequestedByUsers:
                    LoadMethod = "PersonalStockRequisitionRequestedByUsers";
                    break;
                case Filter.PersonalReturnRequestedByUsers:
                    LoadMethod = "PersonalReturnRequestedByUsers";
                    break;
                case Filter.AllValidPotentialAccountOwners:
                    LoadMethod = "AllValidPotentialAccountOwners";
                    break;
                case Filter.AssetLookupUsers:
                    LoadMethod = "AssetLookupUsers";
                    break;
                
                case Filter.WorksOrderApprovers:
                    LoadMethod = "WorksOrderApprovers";
                    break;
                case Filter.WorksOrderAllApprovers:
                    LoadMethod = "WorksOrderAllApprovers";
                    break;
                case Filter.AllNonSystemUsers:
                    LoadMethod = "AllNonSystemUsers";
                    break;

                case Filter.ByApplicationId:
                    LoadMethod = "ByApplicationId";
                    break;

                // Reached only by a value outside the declared members, such as an integer cast to
                // Filter. It falls back to loading all users.
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Hands already named parameters straight to the base and leaves LoadMethod unset in this
        /// class. Being protected, it can only be reached from this type or a derived type.
        /// </summary>
        protected UserCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {

        }
        /// <summary>
        /// Same as the constructor above, but also hands a method name to the base. This class body
        /// does not assign LoadMethod here either.
        /// </summary>
        protected UserCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {

        }
        /// <summary>
        /// Chooses both the load method name and how the positional args are read. The switches
        /// match by member, not by position, so declaration order does not matter to them.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            AllValidProxyUser,
            InvoiceApprovers,
            PurchaseOrderApprovers,
            PurchaseOrderSpecificApprovers,
            PurchaseOrderAllApprovers,
            PurchaseOrderAllSpecificApprovers,
            ByOrderSearchParameters,
            BySearchParameters,
            ByGroup,
            ByIdCollection,
            ByDepartmentSearchParameters,
            StockRequisitionApprovers,
            StockRequisitionSpecificApprovers,
            StockRequisitionAllApprovers,
            StockRequisitionAllSpecificApprovers,
            AssetAssignmentApprovers,
            AssetAssignmentSpecificApprovers,
            AssetAssignmentAllApprovers,
            AssetAssignmentAllSpecificApprovers,
            FleetAssignmentApprovers,
            FleetAssignmentSpecificApprovers,
            FleetAssignmentAllApprovers,
            FleetAssignmentAllSpecificApprovers,
            ByAutocompleteTerm,
            Supervisors,
            SupplierApprovers,
            SupplierAllApprovers,
            ByValidSearchParameters,
            ByAssignmentSearchParameters,
            FleetImportApprovers,
            AssetImportApprovers,
            ByEmailAutocompleteTerm,
            PersonalStockRequisitionRequestedByUsers,
            PersonalReturnRequestedByUsers,
            AllValidPotentialAccountOwners,
            AssetLookupUsers,
            WorksOrderApprovers,
            WorksOrderAllApprovers,
            AllNonSystemUsers,
            ByApplicationId
        }

        #region search arguments

        /// <summary>
        /// Key strings for the pairs built by ConvertIntoMethodParams. The base receives these
        /// exact strings as parameter names, so changing a value changes the key that is passed on.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedByUserId";
            public const string UPDATED_BY_ID = "UpdatedByUserId";
            public const string USER_ID = "UserId";
            public const string INVOICE_ID = "InvoiceId";
            public const string PURCHASE_REQUEST_ORDER_ID = "PurchaseRequestOrderId";
            public const string SUPPLIER_ID = "SupplierId";
            /// <summary>
            /// Key for the UTC instant sent with the approver filters that also send OFFSET.
            /// </summary>
            public const string NOW = "Now";
            /// <summary>
            /// Key for the whole-hour difference between the default time zone and UTC, taken at
            /// the same instant as NOW.
            /// </summary>
            public const string OFFSET = "Offset";
            public const string ITEM_TAG_OBJECT_TYPE = "ItemTagObjectType";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string COMPANY_ID = "CompanyId";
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
            /// <summary>
            /// Key for the single value passed by ByIdCollection, forwarded without inspecting its
            /// type.
            /// </summary>
            public const string ID_COLLECTION = "IdCollection";
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
            public const string TERM = "Term";
            public const string TRANSACTION_LIMIT = "TransactionLimit";
            public const string PERIODIC_LIMIT = "PeriodicLimit";
            public const string OUT_OF_THE_OFFICE = "IsOutOfTheOffice";
            public const string ASSET_ASSIGNMENT_ID = "AssetAssignmentId";
            public const string FLEET_ASSIGNMENT_ID = "FleetAssignmentId";
            /// <summary>
            /// Key for the approval rule step id sent by the step-based approver filters and by
            /// both supplier filters.
            /// </summary>
            public const string CURRENT_APPROVAL_RULE_STEPID = "CurrentApprovalRuleStepId";
            public const string ATTRIBUTES = "Attributes";
            public const string WORKS_ORDER_ID = "WorksOrderId";
            public const string IS_ACTIVE = "IsActive";
            public const string IS_DELETE = "IsDelete";
            /// <summary>
            /// Key for the licence type, sent only by BySearchParameters and defaulted according to
            /// the Requesting module's visibility.
            /// </summary>
            public const string LICENCE_TYPE = "LicenceType";
            /// <summary>
            /// Key for the application id, sent only by ByApplicationId and defaulted the same way
            /// as the licence type.
            /// </summary>
            public const string APPLICATION_ID = "ApplicationId";
        }
        #endregion

        #region conversion

        /// <summary>
        /// Turns the positional args of a filter into named parameters. Each filter expects a fixed
        /// count and order, and a wrong count throws. With no args at all, null is returned (the
        /// import approvers aside, which take none), so every other case below runs only when at
        /// least one argument was given.
        /// </summary>
        static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params Object[] args)
        {
            // An empty args array yields null rather than an empty array, so the base receives no
            // parameters; the import approvers still send the current user's id.
            if (args.Count() == 0 && filter != Filter.FleetImportApprovers && filter != Filter.AssetImportApprovers) return null;

            // Pairs are appended in a fixed order for each filter, and the ToArray call at the end
            // keeps that order.
            var methodParams = new List<KeyValuePair<string, object>>();
            // There is no default branch. A value outside the enum adds nothing and yields an
            // empty array rather than null.
            switch (filter)
            {
                // When args are given, All ignores them and returns an empty array. With no args
                // it would have returned null at the guard above.
                case Filter.All:
                    break;
                case Filter.AllValid:
                    // Needs exactly four args, read in this order: search string, IsActive,
                    // IsDelete, company id.
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_ACTIVE, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_DELETE, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[3]));
                    break;
                case Filter.AllNonSystemUsers:
                    // Any count is accepted. Only args[0] is forwarded, as SearchString, and the
                    // rest are dropped.
                    if (args.Count() > 0)
                    {
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    }
                    break;
                case Filter.AllValidProxyUser:
                    // Needs exactly three args. The first becomes SearchString and the third
                    // becomes UserId, in that order.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));
                    break;
                case Filter.InvoiceApprovers:
                    // Needs one arg, the invoice id. The user id is not taken from the caller.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // The current user's id is read from User.CurrentUser when the collection is
                    // built, and it is added before the invoice id.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;
                case Filter.PurchaseOrderApprovers:
                    // Needs two args: the purchase request order id, then the current approval
                    // rule step id.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // A single UtcNow reading feeds both the converted local time and NOW, so the
                    // offset is not skewed by time passing between two separate reads.
                    DateTime utcNow = DateTime.UtcNow;
                    DateTime now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_REQUEST_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    // OFFSET is the whole-hour part of the default zone's offset at this instant,
                    // including any daylight saving then in effect. For UTC+2 the difference is
                    // 2:00 and 2 is sent. For UTC+5:30, TimeSpan.Hours gives 5 and the minutes are
                    // dropped. For UTC-8 it sends -8.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
                    break;
                case Filter.PurchaseOrderSpecificApprovers:
                    // Needs three args: order id, item tag object type, step id. NOW and OFFSET
                    // are not sent for this filter.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now2 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_REQUEST_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[2]));
                    break;
                case Filter.ByOrderSearchParameters:
                    // Needs three args, in this order: search string, only-valid flag, company id.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    break;
                case Filter.ByApplicationId:
                    // Uses the same first three keys as ByOrderSearchParameters, plus
                    // ApplicationId from args[3]. The default for that last value depends on
                    // whether the Requesting module is visible.
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));

                    if (!ModuleManager.GetModuleVisibility("Requesting"))
                    {
                        // With Requesting hidden, null or the string "0" becomes "1", and any
                        // other value passes through. String.Equals(object) is true only for a
                        // string, so a boxed integer 0 is sent unchanged.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, (args[3] != null && !"0".Equals(args[3])) ? args[3] : "1"));
                    }
                    else
                    {
                        // With Requesting visible, only null is replaced, by "0". An explicit "0"
                        // is kept.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, args[3] != null ? args[3] : "0"));
                    }
                    
                    break;
                case Filter.BySearchParameters:
                    // Needs fifteen positional args, mapped in exactly this order. Inserting a
                    // field means shifting every later index here and at each caller.
                    if (args.Count() != 15)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USERNAME, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FIRSTNAME, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.MIDDLENAME, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LASTNAME, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPERVISOR_ID, args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[8]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSACTION_LIMIT, args[9]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PERIODIC_LIMIT, args[10]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OUT_OF_THE_OFFICE, args[11]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[12]));
                    // SearchString sits at index 13, after Attributes, not at the front as in the
                    // other search filters.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[13]));
                    // LicenceType uses the same Requesting-dependent default as ApplicationId. For
                    // example, with the module hidden, args[14] of null or "0" sends "1", while
                    // "2" sends "2".
                    if (!ModuleManager.GetModuleVisibility("Requesting"))
                    {
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LICENCE_TYPE, (args[14] != null && !"0".Equals(args[14])) ? args[14] : "1"));
                    }
                    else
                    {
                        // With Requesting visible, a null licence type becomes "0" and every other
                        // value is kept.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LICENCE_TYPE, args[14] != null ? args[14] : "0"));
                    }
                    break;
                case Filter.ByGroup:
                    // Needs one arg, the group id.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_ID, args[0]));
                    break;

                case Filter.ByDepartmentSearchParameters:
                    // Needs three args: department id, search string, only-valid flag. The
                    // department comes first here, while ByOrderSearchParameters starts with the
                    // search string.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    break;

                case Filter.ByIdCollection:
                    // Needs one arg holding the whole id collection, forwarded as a single value.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;

                case Filter.StockRequisitionApprovers:
                    // Mirrors PurchaseOrderApprovers with a stock requisition id: two args, then
                    // the current user, the step id, NOW and the hour OFFSET.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow3 = DateTime.UtcNow;
                    DateTime now3 = TimeZoneInfo.ConvertTimeFromUtc(utcNow3, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow3));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now3 - utcNow3).Hours));
                    break;
                case Filter.StockRequisitionSpecificApprovers:
                    // Needs three args: requisition id, item tag object type, step id. No time
                    // values are sent.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[2]));
                    break;
                case Filter.StockRequisitionAllApprovers:
                    // Needs one arg, the requisition id. No step id is sent, but NOW and OFFSET
                    // are.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow4 = DateTime.UtcNow;
                    DateTime now4 = TimeZoneInfo.ConvertTimeFromUtc(utcNow4, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow4));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now4 - utcNow4).Hours));
                    break;
                case Filter.StockRequisitionAllSpecificApprovers:
                    // Needs two args: requisition id and item tag object type. Neither a step id
                    // nor any time value is sent.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now5 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    break;
                case Filter.AssetAssignmentApprovers:
                    // Asset assignment version of the approver pattern. It takes two args, and NOW
                    // and OFFSET come from one UtcNow reading.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow6 = DateTime.UtcNow;
                    DateTime now6 = TimeZoneInfo.ConvertTimeFromUtc(utcNow6, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow6));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now6 - utcNow6).Hours));
                    break;
                case Filter.AssetAssignmentSpecificApprovers:
                    // Needs three args: asset assignment id, item tag object type, step id.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now7 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[2]));
                    break;
                case Filter.AssetAssignmentAllApprovers:
                    // Needs one arg, the asset assignment id. It adds the current user, NOW and
                    // OFFSET.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow8 = DateTime.UtcNow;
                    DateTime now8 = TimeZoneInfo.ConvertTimeFromUtc(utcNow8, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow8));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now8 - utcNow8).Hours));
                    break;
                case Filter.AssetAssignmentAllSpecificApprovers:
                    // Needs two args: asset assignment id, then item tag object type.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now9 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    break;
                case Filter.FleetAssignmentApprovers:
                    // Fleet assignment version of the approver pattern: two args, the assignment
                    // id then the step id, followed by NOW and OFFSET.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow10 = DateTime.UtcNow;
                    DateTime now10 = TimeZoneInfo.ConvertTimeFromUtc(utcNow10, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow10));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now10 - utcNow10).Hours));
                    break;
                case Filter.FleetAssignmentSpecificApprovers:
                    // Needs three args: fleet assignment id, item tag object type, step id.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now11 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[2]));
                    break;
                case Filter.FleetAssignmentAllApprovers:
                    // Needs one arg, the fleet assignment id. It adds the current user, NOW and
                    // OFFSET.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow12 = DateTime.UtcNow;
                    DateTime now12 = TimeZoneInfo.ConvertTimeFromUtc(utcNow12, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow12));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now12 - utcNow12).Hours));
                    break;
                case Filter.FleetAssignmentAllSpecificApprovers:
                    // Needs two args: fleet assignment id, then item tag object type.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now13 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    break;
                case Filter.PersonalStockRequisitionRequestedByUsers:
                    // Needs two args. Here UserId comes from args[0], not from the current user,
                    // and the search string follows.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    break;
                case Filter.PersonalReturnRequestedByUsers:
                    // Uses the same layout as the stock requisition variant above: args[0] as
                    // UserId, args[1] as SearchString.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    break;
                // Both autocomplete filters share one conversion, a single arg sent as Term. Only
                // the LoadMethod set in the constructor tells them apart.
                case Filter.ByAutocompleteTerm:
                case Filter.ByEmailAutocompleteTerm:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
                case Filter.Supervisors:
                    // Requires exactly three args, but only args[0] is forwarded, as SearchString.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;
                case Filter.PurchaseOrderAllApprovers:
                    // Needs one arg, the purchase request order id. It adds the current user, NOW
                    // and OFFSET.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow14 = DateTime.UtcNow;
                    DateTime now14 = TimeZoneInfo.ConvertTimeFromUtc(utcNow14, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_REQUEST_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow14));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now14 - utcNow14).Hours));
                    break;
                case Filter.PurchaseOrderAllSpecificApprovers:
                    // Needs two args: order id, then item tag object type.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime now15 = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_REQUEST_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_TAG_OBJECT_TYPE, args[1]));
                    break;
                
                case Filter.SupplierApprovers:
                    // Needs two args: the step id first, then the supplier id, which is the
                    // reverse of the approver filters above where the object id leads. No current
                    // user id is sent.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[1]));
                    break;

                case Filter.SupplierAllApprovers:
                    // Uses the same keys and order as SupplierApprovers. Only LoadMethod differs
                    // between the two.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[1]));
                    break;

                case Filter.ByValidSearchParameters:
                    // Needs one arg, the search string.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;

                case Filter.ByAssignmentSearchParameters:
                    // Uses the same layout as ByDepartmentSearchParameters: department id, search
                    // string, only-valid flag.
                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[2]));
                    break;

                case Filter.FleetImportApprovers:
                    // Accepts exactly zero args. Because the guard lets an empty array through
                    // only for the two import filters, any argument given here throws.
                    if (args.Count() != 0)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    break;
                
                case Filter.AssetImportApprovers:
                    // Same zero-argument rule and the same single UserId pair as
                    // FleetImportApprovers.
                    if (args.Count() != 0)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    break;
                // Any args are ignored and an empty array is returned, unlike the null produced
                // when no args are given.
                case Filter.AllValidPotentialAccountOwners:
                    break;
                case Filter.AssetLookupUsers:
                    // Optional search string. Only args[0] is forwarded and further args are
                    // dropped.
                    if (args.Count() > 0)
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;
                
                case Filter.WorksOrderApprovers:
                    // Works order version of the approver pattern: two args, the order id then the
                    // step id, with NOW and OFFSET from one UtcNow reading.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow16 = DateTime.UtcNow;
                    DateTime now16 = TimeZoneInfo.ConvertTimeFromUtc(utcNow16, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_APPROVAL_RULE_STEPID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow16));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now16 - utcNow16).Hours));
                    break;
                case Filter.WorksOrderAllApprovers:
                    // Needs one arg, the works order id. It sends the current user, NOW and OFFSET
                    // but no step id.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow17 = DateTime.UtcNow;
                    DateTime now17 = TimeZoneInfo.ConvertTimeFromUtc(utcNow17, PcStaticProxy.DefaultTimeZone);
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow17));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now17 - utcNow17).Hours));
                    break;
            }
            // Returns a new array. A filter that adds nothing gives an empty array, which the base
            // receives differently from the null returned for empty args.
            return methodParams.ToArray();
        }
        #endregion conversion
    }
}
