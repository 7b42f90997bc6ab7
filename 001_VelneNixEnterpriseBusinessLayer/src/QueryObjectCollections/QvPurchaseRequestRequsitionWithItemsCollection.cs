/*
 * Turns purchase request and requisition filters into named search values for the base
 * PersistentEntityCollection, in the same way as the collection without items. The difference is
 * that there is no ProductCode key, and a trailing Attributes value is taken unchanged from the
 * last argument. ConvertIntoMethodParams demands exactly twenty-two values. It coalesces every
 * value except the user id and the attributes to DBNull.Value, and adds the AllApproversInclude
 * flag from PcApplicationSettings between FSRC and Recipient. Protected constructors let derived
 * types pass a ready parameter array and an optional method name instead.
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
    /// Collection of QvPurchaseRequestRequsitionWithItems rows filtered by the values built in
    /// ConvertIntoMethodParams.
    /// </summary>
    public class QvPurchaseRequestRequsitionWithItemsCollection : PersistentEntityCollection<QvPurchaseRequestRequsitionWithItems>
    {

        /// <summary>
        /// Arguments are forwarded by position, so their order must mirror the index order read in
        /// ConvertIntoMethodParams. LoadMethod is assigned after the base constructor has received
        /// the converted array.
        /// </summary>
        public QvPurchaseRequestRequsitionWithItemsCollection(int userId, string orderNumber, string requisitionNumber, string personName, string productName, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, FederalSunshineClasification federalSunshineClasification, string recipient, string requestedBy, string authorizedBy) : base(ConvertIntoMethodParams(userId, orderNumber, requisitionNumber, personName, productName, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, status, internalComment, supplierComment, federalSunshineClasification, recipient, requestedBy, authorizedBy))
        {
            LoadMethod = "BySearchParameters";
        }


        /// <summary>
        /// Hands a prebuilt parameter array to the base with no conversion, no settings read and no
        /// LoadMethod assignment.
        /// </summary>
        protected QvPurchaseRequestRequsitionWithItemsCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Same as above, but also passes a method name through to the base constructor.
        /// </summary>
        protected QvPurchaseRequestRequsitionWithItemsCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Returns null for no values and throws for any count but 22. The result holds 23 pairs:
        /// 22 from args and 1 from settings.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;
            var list = new List<KeyValuePair<string, object>>();
            if (args.Count() == 22)
            {
                // The user id at index 0 is kept as is, since an int can never be null.
                list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_REQUISITION_NUMBER, args[2] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[3] ?? DBNull.Value));
                // Indices sit one lower than in the collection without items from here on, because
                // there is no ProductCode entry, e.g. chargeToName is args[5] here but args[6]
                // there.
                list.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[4] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[5] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[6] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[7] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[8] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[9] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[10] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[11] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_FROM, args[12] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_TO, args[13] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[14] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.INTERNAL_COMMENTS, args[15] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_COMMENTS, args[16] ?? DBNull.Value));
                // Index 17 carries federalSunshineClasification under the key FSRC.
                list.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[17] ?? DBNull.Value));
                // Read from the PcApplicationSettings singleton during construction, not from the
                // caller. The value in force at that moment is the one sent.
                list.Add(new KeyValuePair<string, object>(SearchArgs.ISALLPPROVERSBYINCLUDE, PcApplicationSettings.Instance.ApplicationSettings.IsAllApproversByInclude));
                // After the settings entry, each pair sits one position past its arg index, e.g.
                // args[18] is the 20th pair.
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECIPIENT, args[18] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[19] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[20] ?? DBNull.Value));
                // Index 21 is added without DBNull substitution, so a null there stays null under
                // Attributes.
                list.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[21]));
            }
            else
            {
                // Thrown for any count other than 0 or 22.
                throw new Exception("Wrong number of parameters!");
            }
            return list.ToArray();
        }

        /// <summary>
        /// Key names for each search value. ATTRIBUTES is the only key absent from the collection
        /// without items, and PRODUCT_CODE is absent here.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string PURCHASE_ORDER_NUMBER = "OrderNumber";
            public const string PURCHASE_ORDER_REQUISITION_NUMBER = "RequisitionNumber";
            public const string PERSON_NAME = "PersonName";
            public const string PRODUCT_NAME = "ProductName";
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
            public const string ATTRIBUTES = "Attributes";
        }
    }
}
