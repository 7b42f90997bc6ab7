/*
 * Builds a loadable collection of QvPurchaseRequestOrder rows, with the query picked by a Filter
 * value. A caller passes the filter and a flat list of arguments. The constructor first hands
 * these to ConvertIntoMethodParams, which checks the count for that filter and turns each
 * positional value into a pair named by a SearchArgs constant. It then sets LoadMethod to the
 * filter's name. Every filter also appends the current CSV table date format, and the search
 * filter inserts an approver setting; both are read from configuration singletons when the
 * collection is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	/// <summary>
	/// The base class receives the named pairs and the LoadMethod string; how the load runs is
	/// defined there. Each public constructor sets LoadMethod to one of the Filter member names, so
	/// those names and the loader's method names have to stay in step.
	/// </summary>
	public class QvPurchaseRequestOrderCollection : PersistentEntityCollection<QvPurchaseRequestOrder>
	{
		#region Enums

		/// <summary>
		/// Each member name is also the LoadMethod string, through nameof, so renaming a member
		/// changes which load method is requested.
		/// </summary>
		public enum Filter
		{
			BySearchParameters,
			ExpenditureAndInvoiced,
			ExpenditureForLast12Months,
		}

		#endregion

		#region Constructors

		/// <summary>
		/// No parameter pairs are built here, and the search by parameters is chosen as the load
		/// method.
		/// </summary>
		public QvPurchaseRequestOrderCollection() : base()
		{
			this.LoadMethod = nameof(Filter.BySearchParameters);
		}

		/// <summary>
		/// The base constructor runs first with the converted pairs, so a wrong argument count
		/// throws before LoadMethod is set. For a value outside the three members, such as
		/// (Filter)5 with some args, ConvertIntoMethodParams matches no case and returns an empty
		/// array. The default branch below then falls back to BySearchParameters.
		/// </summary>
		public QvPurchaseRequestOrderCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
		{
			switch (filter)
			{
				case Filter.BySearchParameters:
					this.LoadMethod = nameof(Filter.BySearchParameters);
					break;

				case Filter.ExpenditureAndInvoiced:
					this.LoadMethod = nameof(Filter.ExpenditureAndInvoiced);
					break;

				case Filter.ExpenditureForLast12Months:
					this.LoadMethod = nameof(Filter.ExpenditureForLast12Months);
					break;

				default:
					this.LoadMethod = nameof(Filter.BySearchParameters);
					break;
			}
		}

		/// <summary>
		/// Lets a derived class pass ready-made pairs straight to the base. This skips the count
		/// check and the configuration values that ConvertIntoMethodParams adds.
		/// </summary>
		protected QvPurchaseRequestOrderCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
		{
		}

		/// <summary>
		/// Passes a method name to the base along with the pairs. This body sets no LoadMethod
		/// itself.
		/// </summary>
		protected QvPurchaseRequestOrderCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Maps positional args to named pairs in the order each filter expects; position alone
		/// decides the key, so callers must keep that order. No args gives null rather than an
		/// empty array. A count other than 36, 8 or 7 for the matching filter throws a plain
		/// Exception. The result has more pairs than args: 38 for the search (36 plus two
		/// configuration values), 9 for ExpenditureAndInvoiced and 8 for
		/// ExpenditureForLast12Months.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			if (args.Count() == 0) return (null);

			List<KeyValuePair<string, object>> rv = new List<KeyValuePair<string, object>>();

			switch (filter)
			{
				case Filter.BySearchParameters:
					if (args.Count() != 36)
					{
						throw (new Exception("Wrong number of parameters!"));
					}
					else
					{
						// The user id goes in as given. args[1] through args[27] swap null for
						// DBNull.Value, so an unused criterion reaches the query as a database
						// null.
						rv.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[1] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_REQUISITION_NUMBER, args[2] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[3] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[4] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_CODE, args[5] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[6] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[9] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[10] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[11] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[12] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_FROM, args[13] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_TOTAL_TO, args[14] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[15] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.INTERNAL_COMMENTS, args[16] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_COMMENTS, args[17] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.FEDERALSUNSHINECLASIFICATION, args[18] ?? DBNull.Value));
						// This value does not come from args. The include-all-approvers flag is
						// read from application settings at build time and placed between args[18]
						// and args[19], so args[19] becomes the 21st pair.
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ISALLPPROVERSBYINCLUDE, PcApplicationSettings.Instance.ApplicationSettings.IsAllApproversByInclude));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.RECIPIENT, args[19] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[20] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[21] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[22] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATE_FROM, args[23] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATE_TO, args[24] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_DEPARTMENT_ID, args[25] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_NAME, args[26] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DOCUMENT_ATTACHED, args[27] ?? DBNull.Value));
						// From args[28] to args[35], values pass through without the DBNull swap,
						// so a null here reaches the base as a plain null.
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[28]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ARCHIVED_STATUS, args[29]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[30]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[31]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTEDON_DATE_FROM, args[32]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTEDON_DATE_TO, args[33]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_DEFAULTCODE, args[34]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_CATEGORY_ID, args[35]));
						// Appended last: the CSV date format from shared configuration, read when
						// the collection is built.
						rv.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
					}
					break;

				case Filter.ExpenditureAndInvoiced:
					// Eight values, in order: user id, search string, order date from and to,
					// object type id, object id, company id and graph type id.
					if (args.Count() != 8)
					{
						throw (new Exception("Wrong number of parameters!"));
					}
					else
					{
						rv.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[2] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[3] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_TYPE_ID, args[4] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[5] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[6] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.GRAPH_TYPE_ID, args[7] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
					}
					break;

				case Filter.ExpenditureForLast12Months:
					// Same layout as ExpenditureAndInvoiced without the graph type id, so seven
					// values.
					if (args.Count() != 7)
					{
						throw (new Exception("Wrong number of parameters!"));
					}
					else
					{
						rv.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[2] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[3] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_TYPE_ID, args[4] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.OBJECT_ID, args[5] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[6] ?? DBNull.Value));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
					}
					break;
			}

			// A Filter value that matched no case arrives here with an empty list and returns an
			// empty array.
			return (rv.ToArray());
		}

		#endregion

		#region Struct

		/// <summary>
		/// Names sent with each value. The string value, not the constant's name, goes into the
		/// pair, so editing a string changes the parameter the loader receives.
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
			public const string SUPPLIER_DEFAULTCODE = "SupplierDefaultCode";
			public const string TABLE_DATE_FORMAT = "TableDateFormat";
			public const string OBJECT_TYPE_ID = "ObjectTypeId";
			public const string OBJECT_ID = "ObjectId";
			public const string COMPANY_ID = "CompanyId";
			public const string SEARCH_STRING = "SearchString";
			public const string GRAPH_TYPE_ID = "GraphTypeId";
		}

		#endregion
	}
}
