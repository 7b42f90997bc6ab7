/*
 * Builds the filter for an invoice audit-trail search and hands it to the generic entity
 * collection base. The public constructor passes its 21 arguments, in declaration order, to
 * ConvertIntoMethodParams. That method pairs each argument with a key from SearchArgs and returns
 * the pairs as the array the base constructor receives. LoadMethod is set to "BySearchParameters"
 * afterwards. Position is the only link between a constructor parameter and its key, so the
 * constructor's argument list, the indexes in ConvertIntoMethodParams and the count check of 21
 * must change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
   /// <summary>
   /// Typed collection of QvInvoiceAuditTrail items whose constructor arguments are turned into
   /// named key/value pairs for the PersistentEntityCollection base.
   /// </summary>
   public class QvInvoiceAuditTrailCollection : PersistentEntityCollection<QvInvoiceAuditTrail>
   {
      #region Constructors

      /// <summary>
      /// Null strings and empty nullable arguments (dates, approval status, posted status) reach
      /// the base as DBNull.Value. userId and federalSunshineClasification are value types that are
      /// boxed, so they are never null.
      /// </summary>
      public QvInvoiceAuditTrailCollection(int userId, string invoiceNumber, string supplierName,
         string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo,
         Invoice.StatusApproval? status, string departmentName, string chargeToName, string generalLedgerCode,
         string taxCode, string companyCode, Invoice.StatusPosted? postedStatus, Supplier.FederalSunshineClasification federalSunshineClasification,
         string notes, string authorizedBy, string forwardedTo, string rejectedBy, string postedBy,
         string createdBy, DataTable attributes) :
         base(ConvertIntoMethodParams(
            userId, invoiceNumber, supplierName, orderNumber,
            invoiceDateFrom, invoiceDateTo, status, departmentName, chargeToName, generalLedgerCode, taxCode,
            companyCode, postedStatus, federalSunshineClasification, notes, authorizedBy, forwardedTo, rejectedBy,
            postedBy, createdBy, attributes))
      {
         // Runs after the base constructor has received the parameter array. The name is fixed and
         // does not depend on which filters were left null.
         LoadMethod = "BySearchParameters";
      }

      /// <summary>Constructor of the class QvInvoiceAuditTrailCollection</summary>
      protected QvInvoiceAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) :
             base(methodParams)
      {
      }

      /// <summary>Constructor of the class QvInvoiceAuditTrailCollection</summary>
      protected QvInvoiceAuditTrailCollection(string methodName, params System.Collections.Generic.KeyValuePair<string, object>[] methodParams) :
       base(methodName, methodParams)
      {
      }

      #endregion

      #region Class Methods

      /// <summary>
      /// Maps positional arguments to named pairs, with index i going to the i-th key below. For
      /// example, args[4] (invoiceDateFrom) becomes ("InvoiceDateFrom", DBNull.Value) when the date
      /// is null, or ("InvoiceDateFrom", boxed DateTime) when it is set. The returned array holds
      /// 21 pairs in argument order.
      /// </summary>
      private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
      {
         // An empty argument list gives null instead of an array. Any count other than 21 throws
         // below, so a constructor that adds or drops a parameter fails on first use until this
         // count is updated.
         if(args.Count() == 0) return null;

         var filterParameters = new List<KeyValuePair<string, object>>();

         if(args.Count() != 21)
            throw new Exception("Wrong number of parameters!");

         // userId is a boxed int, so it is passed without a DBNull substitution.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[2] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER, args[3] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_FROM, args[4] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_DATE_TO, args[5] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[6] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[7] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[8] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.GENERAL_LEDGER_CODE, args[9] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[10] ?? DBNull.Value));
         // The companyCode argument is sent under the CompanyName key.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[11] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_STATUS, args[12] ?? DBNull.Value));
         // A non-nullable enum is boxed and never null, so the ?? fallback does not apply to this
         // argument.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[13] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.NOTES, args[14] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[15] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.FORWARDED_TO, args[16] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.REJECTED_BY, args[17] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.POSTED_BY, args[18] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY, args[19] ?? DBNull.Value));
         // The attributes DataTable is passed as given, so a null table stays null rather than
         // becoming DBNull.Value.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[20]));

         return filterParameters.ToArray();
      }

      #endregion

      #region Struct SearchArgs

      /// <summary>
      /// Key names for the pairs. Each of the 21 constants is used once in ConvertIntoMethodParams,
      /// and changing a value changes the name the receiver gets.
      /// </summary>
      internal struct SearchArgs
      {
         public const string USER_ID = "UserId";
         public const string INVOICE_NUMBER = "InvoiceNumber";
         public const string SUPPLIER_NAME = "SupplierName";
         public const string ORDER_NUMBER = "OrderNumber";
         public const string INVOICE_DATE_FROM = "InvoiceDateFrom";
         public const string INVOICE_DATE_TO = "InvoiceDateTo";
         public const string STATUS = "Status";
         public const string DEPARTMENT_NAME = "DepartmentName";
         public const string CHARGE_TO_NAME = "ChargeToName";
         public const string GENERAL_LEDGER_CODE = "GeneralLedgerCode";
         public const string TAX_CODE = "TaxCode";
         public const string COMPANY_NAME = "CompanyName";
         public const string POSTED_STATUS = "PostedStatusID";
         public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
         public const string NOTES = "Notes";
         public const string AUTHORIZED_BY = "AuthorizedBy";
         public const string FORWARDED_TO = "ForwardedTo";
         public const string REJECTED_BY = "RejectedBy";
         public const string POSTED_BY = "PostedBy";
         public const string CREATED_BY = "CreatedBy";
         public const string ATTRIBUTES = "Attributes";
      }

      #endregion
   }
}
