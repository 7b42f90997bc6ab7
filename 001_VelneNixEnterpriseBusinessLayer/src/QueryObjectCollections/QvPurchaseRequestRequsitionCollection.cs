/*
 * Builds the search arguments for purchase request and requisition rows from twenty-two caller
 * filters plus one value read from application settings. The public constructor passes its filters
 * by position to ConvertIntoMethodParams, which emits twenty-three named pairs, setting null
 * filters to DBNull.Value. It inserts the AllApproversInclude flag from PcApplicationSettings
 * between the FSRC and Recipient entries. Two protected constructors let derived types hand the
 * base PersistentEntityCollection a ready-made parameter array, optionally with a method name,
 * bypassing this conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    /// Collection of QvPurchaseRequestRequsition rows, loaded by the search values built below.
    /// </summary>
    public class QvPurchaseRequestRequsitionCollection : PersistentEntityCollection<QvPurchaseRequestRequsition>
    {

        /// <summary>
        /// Status is a nullable PurchaseOrderStatusGroup, so an unset status is boxed as null and
        /// later sent as DBNull.Value. The companyCode argument ends up under the CompanyName key.
        /// </summary>
        public QvPurchaseRequestRequsitionCollection(int userId, string orderNumber, string requisitionNumber, string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, FederalSunshineClasification federalSunshineClasification, string recipient, string requestedBy, string authorizedBy) : base(ConvertIntoMethodParams(userId, orderNumber, requisitionNumber, personName, productName, productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, status, internalComment, supplierComment, federalSunshineClasification, recipient, requestedBy, authorizedBy))
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Passes a prebuilt key/value array straight to the base. It does not set LoadMethod, so
        /// that is left to the derived type or to the base default.
        /// </summary>
        protected QvPurchaseRequestRequsitionCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Like the constructor above, but also forwards a method name to the base. No filter
        /// conversion or settings lookup happens here.
        /// </summary>
        protected QvPurchaseRequestRequsitionCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Requires exactly 22 values and produces 23 pairs, because one entry comes from settings
        /// rather than from args. An empty call returns null.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;
            var list = new List<KeyValuePair<string, object>>();
            if (args.Count() == 22)
            {
                // Only the user id at index 0 skips the null check; every other caller value in
                // this method is coalesced to DBNull.Value.
                list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_REQUISITION_NUMBER, args[2] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[3] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[4] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_CODE, args[5] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[6] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[9] ?? DBNull.Value));
                // Index 10 is the companyCode parameter, sent under the CompanyName key.
                list.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[10] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[11] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[12] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_FROM, args[13] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_TO, args[14] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[15] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.INTERNAL_COMMENTS, args[16] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_COMMENTS, args[17] ?? DBNull.Value));
                // Index 18 holds federalSunshineClasification and is sent under the short key
                // FSRC.
                list.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[18] ?? DBNull.Value));
                // Not taken from args: the flag is read from the PcApplicationSettings singleton
                // each time a collection is built. A settings change therefore affects only
                // collections created afterwards.
                list.Add(new KeyValuePair<string, object>(SearchArgs.ISALLPPROVERSBYINCLUDE, PcApplicationSettings.Instance.ApplicationSettings.IsAllApproversByInclude));
                // After the inserted settings entry, list positions run one ahead of arg indices,
                // e.g. args[19] becomes the 21st pair.
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECIPIENT, args[19] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[20] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[21] ?? DBNull.Value));
            }
            else
            {
                // Any count other than 0 or 22 throws, e.g. 21 values.
                throw new Exception("Wrong number of parameters!");
            }
            return list.ToArray();
        }

        /// <summary>
        /// Key names for the search values. PURCHASE_ORDER_NUMBER and
        /// PURCHASE_ORDER_REQUISITION_NUMBER go out as OrderNumber and RequisitionNumber, and
        /// FEDERALSUNSHINECLASIFICATION as FSRC.
        /// </summary>
        internal struct SearchArgs
        {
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
            public const string ISALLPPROVERSBYINCLUDE = "AllApproversInclude";
            public const string RECIPIENT = "Recipient";
            public const string AUTHORIZED_BY = "AuthorizedBy";
            public const string REQUESTED_BY = "RequestedBy";

        }
    }
}
