/*
 * Wraps an order audit trail search over twenty-three typed filters. The constructor passes them
 * positionally to ConvertIntoMethodParams, which pairs each with a SearchArgs key, replaces nulls
 * with DBNull.Value and inserts one value read from application settings. The pairs go to the
 * PersistentEntityCollection base, and LoadMethod is set to "BySearchParameters". The using static
 * directives bring PurchaseOrderStatusGroup and FederalSunshineClasification into scope for the
 * constructor's parameter list. Because pairing is by index only, the constructor's argument order
 * and the indexes below must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;
using System.Data;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	public class QvOrderAuditTrailCollection : PersistentEntityCollection<QvOrderAuditTrail>
	{
		//----------------------------------------------------------------------------------

		#region Public Constructors

		public QvOrderAuditTrailCollection(int userId, string orderNumber, string requisitionNumber, string personName, string productName, string productCode, string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode, DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo, PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, FederalSunshineClasification federalSunshineClasification, string recipient, int requestedBy, int authorizedBy, DataTable attributes)
			: base(ConvertIntoMethodParams(userId, orderNumber, requisitionNumber, personName, productName, productCode, chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, status, internalComment, supplierComment, federalSunshineClasification, recipient, requestedBy, authorizedBy, attributes))
		{
			this.LoadMethod = "BySearchParameters";
		}

		#endregion Public Constructors



		//----------------------------------------------------------------------------------

		#region Protected Constructors

		protected QvOrderAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
		/// <summary>
		/// The protected constructors forward pairs, and optionally a method name, to the base
		/// without conversion or count checks.
		/// </summary>
		protected QvOrderAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
		#endregion Protected Constructors



		//----------------------------------------------------------------------------------

		#region Private Static Interface

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
		{
			// The public constructor always supplies twenty-three values, so it never reaches this
			// empty case.
			if (args.Count() == 0) return null;
			var returnValue = new List<KeyValuePair<string, object>>();

			// Any count other than twenty-three throws before a pair is built.
			if (args.Count() != 23)
				throw new Exception("Wrong number of parameters!");

			// userId is a boxed int, so unlike the following values it has no DBNull fallback.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
			// A null string argument such as orderNumber is stored as DBNull.Value under
			// "OrderNumber".
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_REQUISITION_NUMBER, args[2] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[3] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[4] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_CODE, args[5] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[6] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[9] ?? DBNull.Value));
			// The constructor's companyCode argument, args[10], is stored under the COMPANY_NAME
			// key.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[10] ?? DBNull.Value));
			// Nullable dates and totals box to null when empty. An open-ended range, with
			// orderDateFrom set and orderDateTo null, therefore sends DBNull.Value for the upper
			// bound.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[11] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[12] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_FROM, args[13] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_TO, args[14] ?? DBNull.Value));
			// status is a nullable enum; when it has no value it boxes to null and becomes
			// DBNull.Value.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[15] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.INTERNAL_COMMENTS, args[16] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_COMMENTS, args[17] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[18] ?? DBNull.Value));
			// This pair is not a caller value. It is read from PcApplicationSettings at
			// construction time and inserted between args[18] and args[19], giving twenty-four
			// pairs.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ISALLPPROVERSBYINCLUDE, PcApplicationSettings.Instance.ApplicationSettings.IsAllApproversByInclude));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.RECIPIENT, args[19] ?? DBNull.Value));
			// requestedBy and authorizedBy are ints, so they are never null and the fallback does
			// not apply.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[20] ?? DBNull.Value));
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[21] ?? DBNull.Value));
			// attributes has no DBNull fallback, so a null DataTable is stored as null.
			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[22]));

			return returnValue.ToArray();
		}
		#endregion Private Static Interface

		/// <summary>
		/// ConvertIntoMethodParams uses each of these twenty-four keys exactly once, one per pair.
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
			public const string ATTRIBUTES = "Attributes";
		}
	}
}
