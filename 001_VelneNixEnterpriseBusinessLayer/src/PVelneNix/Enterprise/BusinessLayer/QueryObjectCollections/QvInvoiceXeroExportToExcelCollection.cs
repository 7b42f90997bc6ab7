/*
 * A loadable collection of invoice export query rows, filtered by thirteen search values. The
 * public constructor turns those values into named parameters and selects the "BySearchParameters"
 * load. ConvertIntoMethodParams maps the values strictly by position, sends each null filter as
 * DBNull, and adds the shared decimal-places setting as a final parameter. The protected
 * constructors hand ready-made parameter arrays straight to the base collection.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class QvInvoiceXeroExportToExcelCollection : VelneNix.Shared.BusinessLayer.Entities.Base.PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.QueryObjects.QvInvoiceXeroExportToExcel>
    {
        /// <summary>
        /// Values are forwarded in this exact order, and ConvertIntoMethodParams maps them by index
        /// alone. Reordering either side silently binds values to the wrong names. Nullable dates
        /// and statuses arrive as null objects when unset.
        /// </summary>
        public QvInvoiceXeroExportToExcelCollection(int userId, string invoiceNumber, string supplierName,
            string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusApproval? status,
            string departmentName, string chargeToName, string generalLedgerCode, string taxCode, string companyCode, 
		VelneNix.Enterprise.BusinessLayer.Objects.Invoice.StatusPosted? postedStatus)
             : base(ConvertIntoMethodParams(userId, invoiceNumber, supplierName, orderNumber,
                invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode, companyCode, postedStatus))
        {
            // Set after the base constructor has taken the parameters; this name selects which
            // load the base runs.
            LoadMethod = "BySearchParameters";
        }

	protected QvInvoiceXeroExportToExcelCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected QvInvoiceXeroExportToExcelCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        #region " Search Args "

        /// <summary>
        /// Parameter names sent with the load; the posted status key is "PostedStatusID", not the
        /// argument's own name.
        /// </summary>
        internal struct SearchArgs
        {
              public const String USER_ID = "UserId";
              public const String INVOICE_NUMBER = "InvoiceNumber";
              public const String SUPPLIER_NAME = "SupplierName";
              public const String ORDER_NUMBER = "OrderNumber";
              public const String INVOICE_DATE_FROM = "InvoiceDateFrom";
              public const String INVOICE_DATE_TO = "InvoiceDateTo";
              public const String STATUS = "Status";
              public const String DEPARTMENT_NAME = "DepartmentName";
              public const String CHARGE_TO_NAME = "ChargeToName";
              public const String GENERAL_LEDGER_CODE = "GeneralLedgerCode";
              public const String TAX_CODE = "TaxCode";
              public const String COMPANY_CODE = "CompanyCode";
              public const String POSTED_STATUS = "PostedStatusID"; 
              public const String NUMBER_OF_DECIMALS = "NumberOfDecimals"; 
        }

        #endregion

        #region " Overrides "

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            // A call with no values returns null. The public constructor always passes thirteen,
            // so it never takes this branch.
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> searchParams = new List<KeyValuePair<string, object>>();

            // Exactly thirteen values are required; any other count throws before a single pair is
            // built.
            if (args.Count() != 13)
                throw new Exception("Wrong number of parameters!");

            // The user id is passed as given with no DBNull mapping; it comes from an int, so it
            // cannot be null here.
            searchParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
             // Each null filter becomes DBNull.Value, so it is still sent as a named parameter,
             // but as SQL NULL.
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[2] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER, args[3] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_FROM, args[4] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_TO, args[5] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[6] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[7] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[8] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[11] ?? DBNull.Value));
             searchParams.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS, args[12] ?? DBNull.Value));
            // Not supplied by the caller: the decimal-places setting is read when the collection
            // is built and appended last, giving fourteen pairs in all.
            searchParams.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_DECIMALS, VelneNix.Shared.BusinessLayer.StaticProxy.DecimalPlaces));

            return searchParams.ToArray();
        }

        #endregion
    }
}
