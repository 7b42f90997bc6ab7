/*
 * Builds supplier export queries: the Filter value the caller chooses selects the load method, and
 * ConvertIntoMethodParams turns the caller's positional arguments into named pairs for the
 * PersistentEntityCollection base. Only the search mode produces pairs. It takes twenty caller
 * values and adds two itself, the current user's id and the configured CSV table date format, both
 * read at construction time. Values are passed as given, with no DBNull.Value substitution, so a
 * null argument stays null.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvSupplierExportCollection: PersistentEntityCollection<QvSupplierExport>
    {

        /// <summary>
        /// All has no case of its own: both the constructor and ConvertIntoMethodParams treat it
        /// like AllValid.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters
        }
        /// <summary>
        /// ConvertIntoMethodParams writes the matching string literals directly, so renaming a
        /// constant here doesn't change what is sent.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedByUserId";
            public const string SEARCH_STRING = "SearchString";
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
            public const string SupplierApprovalStatusId = "ApprovalStatusId";
            public const string IS_SUPPLIER_APPROVAL_ENABLED = "IsSupplierApprovalEnabled";
            public const string USER_ID = "UserID";
            public const string COMPANY_ID = "CompanyId";
            public const string ATTRIBUTES = "Attributes";
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
            public const string IMPORTED_STATUS = "ImportedStatus";
            public const string NON_PO_SUPPLIER_STATUS = "NonPOSupplierStatus";
        }
        /// <summary>
        /// The values are set explicitly from 1 to 11, so the numbers stay the same if members are
        /// reordered.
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
        /// <summary>
        /// Passes no parameters and loads "AllValid".
        /// </summary>
        public QvSupplierExportCollection() : base()
        {
            LoadMethod = "AllValid";
        }
        /// <summary>
        /// Only BySearchParameters gets its own load method; every other Filter value, including
        /// All, loads "AllValid". With AllValid and no args the base gets null; with args, an empty
        /// array.
        /// </summary>
        public QvSupplierExportCollection(Filter filter, params object[] args)
                    : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                default:
                    this.LoadMethod = "AllValid";
                    break;
            }
        }
        /// <summary>
        /// Both protected constructors pass straight through to the base and set no LoadMethod
        /// here; the second also hands the method name to the base.
        /// </summary>
        protected QvSupplierExportCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }
        protected QvSupplierExportCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// The count check covers caller arguments only: twenty values in, twenty-two pairs out.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> _Params = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.AllValid:
                    break;
                case Filter.BySearchParameters:
                    // A wrong count throws before any index is read. To add a caller value, change
                    // this number and the index of every later Add.
                    if (args.Count() != 20)
                        throw (new System.Exception("Wrong number of parameters!"));

                    _Params.Add(new KeyValuePair<string, object>("Code", args[0]));
                    _Params.Add(new KeyValuePair<string, object>("Address", args[1]));
                    _Params.Add(new KeyValuePair<string, object>("Name", args[2]));
                    _Params.Add(new KeyValuePair<string, object>("Status", args[3]));
                    _Params.Add(new KeyValuePair<string, object>("Fax", args[4]));
                    _Params.Add(new KeyValuePair<string, object>("Email", args[5]));
                    _Params.Add(new KeyValuePair<string, object>("Phone", args[6]));
                    _Params.Add(new KeyValuePair<string, object>("Comment", args[7]));
                    _Params.Add(new KeyValuePair<string, object>("ContactName", args[8]));
                    // Contact order is name, phone, email (args 8, 9, 10), not the SearchArgs
                    // declaration order; callers must pass them in this order.
                    _Params.Add(new KeyValuePair<string, object>("ContactPhone", args[9]));
                    _Params.Add(new KeyValuePair<string, object>("ContactEmail", args[10]));
                    _Params.Add(new KeyValuePair<string, object>("TermId", args[11]));
                    _Params.Add(new KeyValuePair<string, object>("CurrencyId", args[12]));
                    _Params.Add(new KeyValuePair<string, object>("IncludeArchived", args[13]));
                    _Params.Add(new KeyValuePair<string, object>("FSRC", args[14]));
                    _Params.Add(new KeyValuePair<string, object>("ApprovalStatusId", args[15]));
                    _Params.Add(new KeyValuePair<string, object>("CompanyId", args[16]));
                    // Comes from User.CurrentUser at construction, not from args, so args[17]
                    // after it is Attributes, not a user id.
                    _Params.Add(new KeyValuePair<string, object>("UserID", User.CurrentUser.Id));
                    _Params.Add(new KeyValuePair<string, object>("Attributes", args[17]));
                    // Comes from configuration, so callers never pass a date format; the last two
                    // caller values, args[18] and args[19], follow.
                    _Params.Add(new KeyValuePair<string, object>("TableDateFormat", ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
                    _Params.Add(new KeyValuePair<string, object>("ImportedStatus", args[18]));
                    _Params.Add(new KeyValuePair<string, object>("NonPOSupplierStatus", args[19]));
                    break;
            }

            return _Params.ToArray();
        }
    }
}
