/*
 * Builds the filter for an order approval search and hands it to the generic entity collection
 * base. The public constructor passes its 24 arguments to ConvertIntoMethodParams. That method
 * pairs the arguments with SearchArgs keys and inserts one extra pair read from application
 * settings, giving 25 pairs for the base constructor. LoadMethod is then set to
 * "BySearchParameters". Argument position is what links each value to its key, so the constructor
 * call, the indexes and the count of 24 have to stay in step.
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
   /// Typed collection of QvOrderApproval items built on PersistentEntityCollection from the named
   /// pairs produced below.
   /// </summary>
   public class QvOrderApprovalCollection : PersistentEntityCollection<QvOrderApproval>
   {
      #region Constructors

      /// <summary> Constructor of the class OrderApproval Collection </summary>
      public QvOrderApprovalCollection(
         int userId, string orderNumber, string requisitionNumber, string personName, string productName,
         string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName,
         string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom,
         decimal? orderTotalTo, PurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment,
         string supplierComment, Supplier.FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy, string includeArchived, DataTable attributes) :
         base(ConvertIntoMethodParams(
            userId, orderNumber, requisitionNumber, personName, productName,
            productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom,
            orderDateTo, orderTotalFrom, orderTotalTo, status, internalComment, supplierComment, federalSunshineClasification,
            recipient, requestedBy, authorizedBy, includeArchived, attributes))
      {
         // Set after the base constructor has received the 25-pair array. The name is fixed
         // whatever filters the caller supplied.
         LoadMethod = "BySearchParameters";
      }

      /// <summary> Constructor of the class OrderApproval Collection </summary>
      protected QvOrderApprovalCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
      {
      }

      /// <summary>Constructor of the class OrderApproval Collection</summary>
      protected QvOrderApprovalCollection(string methodName, params KeyValuePair<string, object>[] methodParams) :
         base(methodName, methodParams)
      {
      }

      #endregion

      #region Class Methods

      /// <summary>
      /// Turns positional arguments into named pairs in argument order, except that the
      /// AllApproversInclude pair is inserted after FSRC. From Recipient onward, each output
      /// position is therefore one higher than the argument index: args[19] (recipient) lands at
      /// position 20 of the returned array.
      /// </summary>
      private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
      {
         // An empty argument list gives null. Any count other than 24 throws, so adding a
         // constructor parameter without updating this check fails on first use.
         if(args.Count() == 0) return null;

         var filterParameters = new List<KeyValuePair<string, object>>();

         if(args.Count() != 24)
            throw new Exception("Wrong number of parameters!");

         // userId is a boxed int and never null, so no DBNull substitution is applied.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_REQUISITION_NUMBER, args[2] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[3] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[4] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_CODE, args[5] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[6] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[9] ?? DBNull.Value));
         // The companyCode argument is sent under the CompanyName key.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[10] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[11] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[12] ?? DBNull.Value));
         // Each range bound is handled on its own. A search with only orderTotalTo = 500 sends
         // ("OrderTotalFrom", DBNull.Value) and ("OrderTotalTo", 500).
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_FROM, args[13] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_TO, args[14] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[15] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.INTERNAL_COMMENTS, args[16] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_COMMENTS, args[17] ?? DBNull.Value));
         // The enum parameter is not nullable, so its boxed value is never null and the ??
         // fallback does not apply.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[18] ?? DBNull.Value));
         // This value is not taken from the arguments. It is read from the application settings
         // singleton each time a collection is built, so a change to the setting affects later
         // searches without any caller changing.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ISALLPPROVERSBYINCLUDE, PcApplicationSettings.Instance.ApplicationSettings.IsAllApproversByInclude));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.RECIPIENT, args[19] ?? DBNull.Value));
         // requestedBy and authorizedBy are ints, so they are always sent as numbers, including 0,
         // and never as DBNull.Value.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[20] ?? DBNull.Value));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[21] ?? DBNull.Value));
         // includeArchived and attributes are passed as given with no DBNull substitution, so a
         // null string or table stays null.
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[22]));
         filterParameters.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[23]));

         return filterParameters.ToArray();
      }

      #endregion

      #region Struct SearchArgs

      /// <summary>Internal class used for keys of dictionary passed to stored procedures as set of parameters.</summary>
      internal struct SearchArgs
      {
         /// <summary>
         /// Key names for the pairs. Changing a value changes the name the receiver gets, and every
         /// constant here has a matching Add in ConvertIntoMethodParams.
         /// </summary>
         public const string USER_ID = "UserId";
         public const string PURCHASE_ORDER_NUMBER = "OrderNumber";
         public const string PURCHASE_ORDER_REQUISITION_NUMBER = "RequisitionNumber";
         public const string PERSON_NAME = "PersonName";
         public const string PRODUCT_NAME = "ProductName";
         public const string PRODUCT_CODE = "ProductCode";
         public const string CHARGE_TO_NAME = "ChargeToName";
         public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
         public const string ORDER_DATE_FROM = "OrderDateFrom";
         public const string ORDER_DATE_TO = "OrderDateTo";
         public const string ORDER_TOTAL_FROM = "OrderTotalFrom";
         public const string ORDER_TOTAL_TO = "OrderTotalTo";
         public const string SUPPLIER_NAME = "SupplierName";
         public const string DEPARTMENT_NAME = "DepartmentName";
         public const string COMPANY_NAME = "CompanyName";
         public const string STATUS = "Status";
         public const string INTERNAL_COMMENTS = "InternalComments";
         public const string SUPPLIER_COMMENTS = "SupplierComments";
         public const string FEDERALSUNSHINECLASIFICATION = "FSRC";
         /// <summary>
         /// Key for the settings value added in ConvertIntoMethodParams. It has no matching
         /// constructor parameter.
         /// </summary>
         public const string ISALLPPROVERSBYINCLUDE = "AllApproversInclude";
         public const string RECIPIENT = "Recipient";
         public const string AUTHORIZED_BY = "AuthorizedBy";
         public const string REQUESTED_BY = "RequestedBy";
         public const string ATTRIBUTES = "Attributes";
         public const string INCLUDE_ARCHIVED = "IncludeArchived";
      }

      #endregion
   }
}
