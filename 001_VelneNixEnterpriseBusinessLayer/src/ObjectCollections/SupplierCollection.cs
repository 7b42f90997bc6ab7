/*
 * Builds the query parameters and load method name for a collection of Supplier objects, chosen by
 * a Filter value. The public filtered constructor sends its arguments through
 * ConvertIntoMethodParams, which checks the argument count and pairs each argument with a
 * SearchArgs key. Some filters also add values the caller does not pass: the current user's id, or
 * the IsSupplierCustomManagementEnabled application setting. The result goes to the base
 * constructor, and the constructor body then sets LoadMethod to the filter's name.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SupplierCollection : PersistentEntityCollection<Supplier>
    {
        #region Constructors

        /// <summary>
        /// Unlike the filtered constructor, this one sets LoadMethod to "All" explicitly, with an
        /// empty parameter array.
        /// </summary>
        public SupplierCollection() : base(new KeyValuePair<string, object>[] { })
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// ConvertIntoMethodParams runs inside the base constructor call, so an argument-count
        /// mismatch throws before this body sets LoadMethod. Application settings and the current
        /// user are read at this moment, so later changes do not affect an already built
        /// collection.
        /// </summary>
        public SupplierCollection(SupplierCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // Every one of the 21 Filter members has its own case, setting LoadMethod to the
            // member's exact name. For example, Filter.ForEmailParse gives "ForEmailParse".
            switch (filter)
            {
                case SupplierCollection.Filter.All:
                    LoadMethod = "All";
                    break;
                case SupplierCollection.Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case SupplierCollection.Filter.ByNameAndCode:
                    LoadMethod = "ByNameAndCode";
                    break;
                case SupplierCollection.Filter.ByUserCreated:
                    LoadMethod = "ByUserCreated";
                    break;
                case SupplierCollection.Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break;
                case SupplierCollection.Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case SupplierCollection.Filter.ExportBySearchParameters:
                    LoadMethod = "ExportBySearchParameters";
                    break;
                case SupplierCollection.Filter.ByIdCollection:
                    LoadMethod = "ByIdCollection";
                    break;
                case SupplierCollection.Filter.ByAutocompleteTerm:
                    LoadMethod = "ByAutocompleteTerm";
                    break;
                case SupplierCollection.Filter.IntegrationNotExisting:
                    LoadMethod = "IntegrationNotExisting";
                    break;
                case SupplierCollection.Filter.ByQuickSearchParameters:
                    LoadMethod = "ByQuickSearchParameters";
                    break;
                case SupplierCollection.Filter.ByCodeCompany:
                    LoadMethod = "ByCodeCompany";
                    break;
                case SupplierCollection.Filter.ByNameCodeCompany:
                    LoadMethod = "ByNameCodeCompany";
                    break;
                case SupplierCollection.Filter.BySearchParametersAndCompanyIdList:
                    LoadMethod = "BySearchParametersAndCompanyIdList";
                    break;
                case SupplierCollection.Filter.ForItemBySearchParametersAndCompanyIdList:
                    LoadMethod = "ForItemBySearchParametersAndCompanyIdList";
                    break;
                case SupplierCollection.Filter.ForPOByWorksOrderSearchParameters:
                    LoadMethod = "ForPOByWorksOrderSearchParameters";
                    break;
                case SupplierCollection.Filter.ForEmailParse:
                    LoadMethod = "ForEmailParse";
                    break;
                case SupplierCollection.Filter.ByIntegration:
                    LoadMethod = "ByIntegration";
                    break;
                case SupplierCollection.Filter.ByPunchOutEnabled:
                    LoadMethod = "ByPunchOutEnabled";
                    break;
                case SupplierCollection.Filter.ByOnlineCatalogUrl:
                    LoadMethod = "ByOnlineCatalogUrl";
                    break;
                case SupplierCollection.Filter.ByOnlineCatalogAndPunchOut:
                    LoadMethod = "ByOnlineCatalogAndPunchOut";
                    break;
                // Only reached by an int cast to Filter outside the declared members, which then
                // loads as "All".
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived classes pass prebuilt parameters directly, without the Filter switch or the
        /// count checks.
        /// </summary>
        protected SupplierCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Lets derived classes supply both the load method name and its parameters directly.
        /// </summary>
        protected SupplierCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        #endregion Constructors

        #region Public Enumerators

        /// <summary>
        /// Each member's name becomes the LoadMethod string, so renaming a member changes the
        /// method requested. The values are implicit, so inserting a member shifts the numbers of
        /// all members after it.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByUserCreated,
            ByOrderSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ByAutocompleteTerm,
            IntegrationNotExisting,
            ByQuickSearchParameters,
            ByCodeCompany,
            ExportBySearchParameters,
            ByNameCodeCompany,
            BySearchParametersAndCompanyIdList,
            ForItemBySearchParametersAndCompanyIdList,
            ForPOByWorksOrderSearchParameters,
            ForEmailParse,
            ByNameAndCode,
            ByIntegration,
            ByPunchOutEnabled,
            ByOnlineCatalogUrl,
            ByOnlineCatalogAndPunchOut
        }

        /// <summary>
        /// Each member has an explicit number from 1 to 11, so its integer value stays fixed even
        /// if the members are reordered.
        /// </summary>
        public enum StatusOfApproval
        {
            WaitingForApproval = 1,
            ForwardForApproval = 2,
            Approved = 3,
            Rejected = 4,
            CreatedbyYouApproved = 5,
            CreatedByYouRejected = 6,
            CreatedByYouWaitingForApproval = 7,
            CreatedByYouForwardedForApproval = 8,
            ApprovedByYou = 9,
            RejectedByYou = 10,
            ForwardedToYouForApproval = 11
        }

        #endregion Public Enumerators

        #region Private Methods

        #region Support Methods

        /// <summary>
        /// Each case requires an exact argument count and emits its pairs in a fixed order. Extra
        /// values are appended where the case needs them: the supplier approval setting or the
        /// current user's id.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(SupplierCollection.Filter filter, params object[] args)
        {
            // With no arguments it returns null for every filter except AllValid, before any count
            // check runs. AllValid needs no caller arguments but still gets its settings
            // parameter.
            if (args.Count() == 0 && !(filter == Filter.AllValid)) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Any arguments passed with All are ignored, and the result is an empty array.
                case SupplierCollection.Filter.All:
                    break;
                // Any arguments are ignored. The only parameter is
                // IsSupplierCustomManagementEnabled, sent under the IsSupplierApprovalEnabled key.
                case SupplierCollection.Filter.AllValid:

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
                    break;

                case SupplierCollection.Filter.ByNameAndCode:

                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[1]));

                    break;
                case SupplierCollection.Filter.ByUserCreated:

                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY_ID, args[0]));

                    break;
                // The four arguments are name, code, company id and include-archived, in that
                // order.
                case SupplierCollection.Filter.ByNameCodeCompany:
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[3]));
                    break;
                // The three arguments become SearchString, OnlyValid and CompanyId. The settings
                // flag and the current user's id are placed between OnlyValid and CompanyId,
                // giving five pairs.
                case SupplierCollection.Filter.ByOrderSearchParameters:

                    if (args.Count() != 3)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // The current user must be a User instance. Otherwise the as cast yields null
                    // and reading user.Id throws.
                    var user = User.CurrentUser as User;
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USERID, user.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    break;
                // One search string plus the supplier approval setting, giving two pairs.
                case SupplierCollection.Filter.ByQuickSearchParameters:

                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
                    break;
                // Both filters build identical parameters (search string, company id list and
                // settings flag) and differ only in the LoadMethod the constructor sets.
                case SupplierCollection.Filter.BySearchParametersAndCompanyIdList:
                case SupplierCollection.Filter.ForItemBySearchParametersAndCompanyIdList:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID_LIST, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
                    break;

                // Both filters take the same 21 positional arguments and differ only in
                // LoadMethod. The argument order is fixed: for example, args[0] is Code, args[2]
                // is Name, args[16] is CompanyId and args[18] is SearchString.
                case SupplierCollection.Filter.BySearchParameters:
                case SupplierCollection.Filter.ExportBySearchParameters:
                    if (args.Count() != 21)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ADDRESS, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FAX, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EMAIL, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PHONE, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMMENT, args[7]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CONTACT_NAME, args[8]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CONTACT_PHONE, args[9]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CONTACT_EMAIL, args[10]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM_ID, args[11]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENCY_ID, args[12]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[13]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FSRC, args[14]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SupplierApprovalStatusId, args[15]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[16]));
                    // The current user's id is inserted between CompanyId (args[16]) and
                    // Attributes (args[17]), giving 22 pairs in total. This case uses the "UserID"
                    // key, whereas ByOrderSearchParameters uses "UserId".
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[17]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[18]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[19]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NON_PO_SUPPLIER_STATUS, args[20]));
                    break;
                case SupplierCollection.Filter.ByIdCollection:

                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;

                // This case and the next two throw with a different message text from the other
                // cases.
                case SupplierCollection.Filter.ByAutocompleteTerm:

                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;

                // args[0] is the integration history id and args[1] the company code.
                case SupplierCollection.Filter.IntegrationNotExisting:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;

                // The code comes first and the company id second, the reverse of ForEmailParse's
                // company-first order.
                case SupplierCollection.Filter.ByCodeCompany:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[1]));
                    break;

                // The same five pairs as ByOrderSearchParameters, plus DepartmentId from args[3].
                // It requires four arguments and the same User-typed current user.
                case SupplierCollection.Filter.ForPOByWorksOrderSearchParameters:

                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    var usr = User.CurrentUser as User;
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USERID, usr.Id));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[3]));
                    break;

                // args[0] is the company id and args[1] the order number, sent under the
                // "OrderNumber" key.
                case SupplierCollection.Filter.ForEmailParse:

                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1]));
                    break;

                // Adds the current user's id under "UserID", read without the cast used in
                // ByOrderSearchParameters.
                case SupplierCollection.Filter.ByIntegration:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FILTER_INTEGRATION, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    break;

                // An empty call has already returned null above, so this check only throws. Any
                // argument given with this filter is rejected.
                case SupplierCollection.Filter.ByPunchOutEnabled:
                    if (args.Count() != 0)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    break;

                case SupplierCollection.Filter.ByOnlineCatalogUrl:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLINE_CATALOG_URL, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.IS_SUPPLIER_APPROVAL_ENABLED, PcApplicationSettings.Instance.ApplicationSettings.IsSupplierCustomManagementEnabled));
                    break;
                // The single argument is sent under the SearchString key, with no settings flag.
                case SupplierCollection.Filter.ByOnlineCatalogAndPunchOut:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                   
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;
            }

            return methodParams.ToArray();
        }

        #endregion Support Methods

        #endregion Private Methods

        #region Internal Structs

        /// <summary>
        /// These strings are the keys of the pairs passed to the base class. USER_ID ("UserID") and
        /// USERID ("UserId") differ only in letter case and are used by different filters.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedByUserId";
            public const string SEARCH_STRING = "SearchString";
            public const string COMPANY_ID_LIST = "CompanyIdList";
            public const string ONLY_VALID = "OnlyValid";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string ADDRESS = "Address";
            public const string STATUS = "Status";
            public const string FAX = "Fax";
            public const string EMAIL = "Email";
            public const string PHONE = "Phone";
            public const string COMMENT = "Comment";
            public const string CONTACT_NAME = "ContactName";
            public const string CONTACT_EMAIL = "ContactEmail";
            public const string CONTACT_PHONE = "ContactPhone";
            public const string TERM_ID = "TermId";
            public const string CURRENCY_ID = "CurrencyId";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string TERM = "Term";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string FSRC = "FSRC";
            /// <summary>
            /// The key sent for this constant is "ApprovalStatusId". BySearchParameters fills it
            /// from args[15].
            /// </summary>
            public const string SupplierApprovalStatusId = "ApprovalStatusId";
            public const string IS_SUPPLIER_APPROVAL_ENABLED = "IsSupplierApprovalEnabled";
            public const string USER_ID = "UserID";
            public const string COMPANY_CODE = "CompanyCode";
            public const string COMPANY_ID = "CompanyId";
            public const string USERID = "UserId";
            public const string ATTRIBUTES = "Attributes";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string PURCHASE_ORDER_NUMBER = "OrderNumber";
            public const string IMPORTED_STATUS = "ImportedStatus";
            public const string FILTER_INTEGRATION = "Integration";
            public const string NON_PO_SUPPLIER_STATUS = "NonPOSupplierStatus";
            public const string ONLINE_CATALOG_URL = "OnlineCatalogUrl";
            public const string EARLY_PAYMENT_DISCOUNT = "EarlyPaymentDiscount";
            public const string IS_AUTOMATICALLY_PREPOPULATED = "IsAutomaticallyPrepopulated";
            public const string PERCENTAGE_OF_EARLY_PAYMENT_DISCOUNT = "PercentageOfEarlyPaymentDiscount";
            public const string APPLIED_TO_TOTAL_INCLUDING_VAT = "AppliedToTotalIncludingVAT";
        }

        #endregion Internal Structs
    }
}
