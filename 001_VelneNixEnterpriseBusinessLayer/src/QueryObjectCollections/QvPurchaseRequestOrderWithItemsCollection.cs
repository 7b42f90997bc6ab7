/*
 * Builds a loadable collection of QvPurchaseRequestOrderWithItem rows for a single
 * search-by-parameters query. The public constructor takes 36 typed criteria and passes them, in
 * order, to ConvertIntoMethodParams. That method pairs each value with a SearchArgs name, and the
 * constructor then sets LoadMethod. Two application-setting flags and the CSV table date format
 * are read from configuration singletons while the pairs are built, so they reflect the settings
 * at construction time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;


namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	/// <summary>
	/// There is no Filter enum here; the only load method this class sets is BySearchParameters.
	/// </summary>
	public class QvPurchaseRequestOrderWithItemsCollection : PersistentEntityCollection<QvPurchaseRequestOrderWithItem>
	{
		#region Constructors

		/// <summary>
		/// The order of this argument list fixes the pair order, because ConvertIntoMethodParams
		/// reads by index. productCode, 26th in the list, lands at args[25], and companyCode goes
		/// in under the CompanyName key. requestedBy and authorizedBy are plain ints, so they
		/// always box to a value. Nullable ones such as orderDateFrom box to null when empty and
		/// then become DBNull.Value.
		/// </summary>
		public QvPurchaseRequestOrderWithItemsCollection(int userId, string orderNumber, string requisitionNumber, string personName, string productName,
														 string chargeToName, string supplierName, string departmentName, string deliveryLocationName, string companyCode,
														 DateTime? orderDateFrom, DateTime? orderDateTo, decimal? orderTotalFrom, decimal? orderTotalTo,
														 PurchaseRequestOrder.PurchaseOrderStatusGroup? status, string internalComment, string supplierComment, FederalSunshineClasification federalSunshineClasification,
														 string recipient, int requestedBy, int authorizedBy, int? categoryId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, int? parentDepartmentId, string productCode,
														 string documentName, string documentAttached, DataTable attributes, string archivedStatus, DateTime? budgetDateFrom, DateTime? budgetDateTo,
														 DateTime? requestedDateFrom, DateTime? requestedDateTo, string supplierDefaultCode, int? masterCategoryId) : base(ConvertIntoMethodParams(userId, orderNumber, requisitionNumber, personName, productName,
																																															 chargeToName, supplierName, departmentName, deliveryLocationName, companyCode, orderDateFrom, orderDateTo, orderTotalFrom, orderTotalTo, status,
																																															 internalComment, supplierComment, federalSunshineClasification, recipient, requestedBy, authorizedBy, categoryId, deliveryDateFrom, deliveryDateTo,
																																															 parentDepartmentId, productCode, documentName, documentAttached, attributes, archivedStatus, budgetDateFrom, budgetDateTo, requestedDateFrom, requestedDateTo,
																																															 supplierDefaultCode, masterCategoryId))
		{
			// A literal string rather than nameof, so it has to match the loader's method name
			// exactly.
			this.LoadMethod = "BySearchParameters";
		}

		/// <summary>
		/// Lets a derived class pass ready-made pairs straight to the base. This skips the count
		/// check and the settings values that ConvertIntoMethodParams adds.
		/// </summary>
		protected QvPurchaseRequestOrderWithItemsCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
		{
		}

		/// <summary>
		/// Passes a method name to the base along with the pairs. This body sets no LoadMethod
		/// itself.
		/// </summary>
		protected QvPurchaseRequestOrderWithItemsCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
		{
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Called only from the public constructor, which always passes 36 values, so with that
		/// call neither the null return nor the throw is reached. The 36 args produce 39 pairs: the
		/// caller's values, two application flags and the date format.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
		{
			if (args.Count() == 0) return (null);

			List<KeyValuePair<string, object>> rv = new List<KeyValuePair<string, object>>();

			if (args.Count() != 36)
			{
				throw (new Exception("Wrong number of parameters!"));
			}
			else
			{
				// The user id goes in as given. args[1] through args[27] swap null for
				// DBNull.Value, so an empty criterion reaches the query as a database null.
				rv.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_REQUISITION_NUMBER, args[2] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[3] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[4] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[5] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[6] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[7] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[8] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[9] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[10] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[11] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_FROM, args[12] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_TO, args[13] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[14] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.INTERNAL_COMMENTS, args[15] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_COMMENTS, args[16] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[17] ?? DBNull.Value));
				// This value comes from application settings, not args, and sits between args[17]
				// and args[18].
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ISALLPPROVERSBYINCLUDE, PcApplicationSettings.Instance.ApplicationSettings.IsAllApproversByInclude));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.RECIPIENT, args[18] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[19] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[20] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[21] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATE_FROM, args[22] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATE_TO, args[23] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_DEPARTMENT_ID, args[24] ?? DBNull.Value));
				// Product code comes from args[25] here, not args[5] as in
				// QvPurchaseRequestOrderCollection, because this constructor lists it later.
				rv.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_CODE, args[25] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[26] ?? DBNull.Value));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_ATTACHED, args[27] ?? DBNull.Value));
				// From args[28] on, values pass through unchanged. The attributes DataTable, or a
				// null archived status or date, reaches the base exactly as given.
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[28]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.ARCHIVED_STATUS, args[29]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[30]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[31]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTEDON_DATE_FROM, args[32]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTEDON_DATE_TO, args[33]));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_DEFAULTCODE, args[34]));
				// A second application flag that the other collections here do not send. It is
				// inserted between args[34] and args[35], so args[35] becomes the 38th pair.
				rv.Add(new KeyValuePair<string, object>(SearchArgs.IS_ORIGINAL_ITEM_INCLUDED_IN_REPORT, PcApplicationSettings.Instance.ApplicationSettings.IsOriginalItemIncludedInReport));
				rv.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_CATEGORY_ID, args[35]));
				// Appended last: the CSV date format from shared configuration.
				rv.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
			}
						
			return (rv.ToArray());
		}

		#endregion

		#region Struct

		/// <summary>
		/// Parameter names sent with each pair. Most of them repeat the order collection's
		/// SearchArgs, but this struct is separate, so an edit to one is not seen by the other.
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
			public const string CATEGORY_ID = "CategoryId";
			public const string MASTER_CATEGORY_ID = "MasterCategoryId";
			public const string DELIVERY_DATE_FROM = "DeliveryDateFrom";
			public const string DELIVERY_DATE_TO = "DeliveryDateTo";
			public const string PARENT_DEPARTMENT_ID = "ParentDepartmentId";
			public const string DOCUMENT_NAME = "DocumentName";
			public const string DOCUMENT_ATTACHED = "DocumentAttached";
			public const string ATTRIBUTES = "Attributes";
			public const string ARCHIVED_STATUS = "ArchivedStatus";
			public const string BUDGET_DATEFROM = "BudgetDateFrom";
			public const string BUDGET_DATETO = "BudgetDateTo";
			public const string REQUESTEDON_DATE_FROM = "RequestedOnDateFrom";
			public const string REQUESTEDON_DATE_TO = "RequestedOnDateTo";
			public const string IS_ORIGINAL_ITEM_INCLUDED_IN_REPORT = "IsOriginalItemIncludedInReport";
			public const string SUPPLIER_DEFAULTCODE = "SupplierDefaultCode";
			public const string TABLE_DATE_FORMAT = "TableDateFormat";
		}

		#endregion
	}
}
