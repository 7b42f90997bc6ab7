using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
	/// <summary>
	/// A generic collection of <see cref="QvReportOrdersInvoiceStatus"/>
	/// </summary>
	[Serializable]
	public class QvReportOrdersInvoiceStatusCollection : PersistentEntityCollection<QvReportOrdersInvoiceStatus> {
		#region Constructors...
		/// <summary>
		/// The default constructor
		/// </summary>
		public QvReportOrdersInvoiceStatusCollection ()
			: base () {
			// The parameterless constructor names the load method but adds no parameters; any
			// parameters must be supplied before loading.
			LoadMethod = "BySearchParameters";
		}

		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvReportOrdersInvoiceStatusCollection (Filter filter, params object[] args)
			: base ( ConvertIntoMethodParams ( filter, args ) ) {

			// Every filter value, including ones not yet listed, loads through
			// "BySearchParameters", so a new Filter member still hits the same query unless a case
			// is added here.
			switch ( filter ) {
				case Filter.BySearchParameters : LoadMethod = "BySearchParameters"; break;
				default: LoadMethod = "BySearchParameters"; break;
			}
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvReportOrdersInvoiceStatusCollection ( params KeyValuePair<string, object>[] methodParams )
			: base ( methodParams ) {
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvReportOrdersInvoiceStatusCollection ( string methodName, params KeyValuePair<string, object>[] methodParams )
			: base ( methodName, methodParams ) {
		}
		#endregion
		/// <summary>
		/// Maps positional constructor arguments to named query parameters. An empty argument list
		/// returns null rather than an empty array, so the base receives no parameter set at all.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
			// Count() on the params array only counts the arguments; a call with no arguments
			// after the filter ends up here.
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			switch ( filter ) {
				//selects...
				case Filter.BySearchParameters:
					// Exactly 13 arguments are required, in the order written below; the position
					// of each argument decides which parameter name it gets.
					if(args.Count() == 13) {
						// Values are passed through unchanged; a null argument stays null here,
						// unlike the works order collections, which turn null into DBNull.
						listOfParams.Add(new KeyValuePair<string, object>("UserID", args[0]));
						listOfParams.Add(new KeyValuePair<string, object>("InvoiceNumber", args[1]));
						listOfParams.Add(new KeyValuePair<string, object>("SupplierName", args[2]));
						listOfParams.Add(new KeyValuePair<string, object>("OrderNumber", args[3]));
						listOfParams.Add(new KeyValuePair<string, object>("OrderDateFrom", args[4]));
						listOfParams.Add(new KeyValuePair<string, object>("OrderDateTo", args[5]));
						listOfParams.Add(new KeyValuePair<string, object>("DepartmentName", args[6]));
						listOfParams.Add(new KeyValuePair<string, object>("CompanyId", args[7]));
						listOfParams.Add(new KeyValuePair<string, object>("DeliveryLocationName", args[8]));
						listOfParams.Add(new KeyValuePair<string, object>("RequestedBy", args[9]));
						listOfParams.Add(new KeyValuePair<string, object>("ValueFrom", args[10]));
						listOfParams.Add(new KeyValuePair<string, object>("ValueTo", args[11]));
						listOfParams.Add(new KeyValuePair<string, object>("ApprovedBy", args[12]));
					}
					else {
						// Any other count fails the whole construction, because this runs inside
						// the base constructor call.
						throw new Exception("Wrong number of parameters for query!");
					}
					break;
				//default
				default:
					// An unknown filter yields an empty, non-null parameter array.
					break;
			}

			return listOfParams.ToArray();
		}

		/// <summary>
		/// The possible filter types to choose from
		/// </summary>
		public enum Filter {
			/// <summary>
			/// A collection of <see cref="QvReportOrdersInvoiceStatus"/> with Parameters: <see cref="SearchArgs.USER_ID"/>, <see cref="SearchArgs.INVOICE_NUMBER"/>, <see cref="SearchArgs.SUPPLIER_NAME"/>, <see cref="SearchArgs.ORDER_NUMBER"/>, <see cref="SearchArgs.ORDER_DATE_FROM"/>, <see cref="SearchArgs.ORDER_DATE_TO"/>, <see cref="SearchArgs.DEPARTMENT_NAME"/>, <see cref="SearchArgs.COMPANY_ID"/>, <see cref="SearchArgs.DELIVERY_LOCATION_NAME"/>, <see cref="SearchArgs.REQUESTED_BY"/>, <see cref="SearchArgs.VALUE_FROM"/>, <see cref="SearchArgs.VALUE_TO"/>, <see cref="SearchArgs.APPROVED_BY"/>.
			/// </summary>
			BySearchParameters
		}

		#region Args...
		/// <summary>
		/// This struct defines the list of valid args that can be passed into the constructor.
		/// </summary>
#pragma warning disable 1591
		public struct SearchArgs {
			/// <summary>
			/// These strings must match the names used in ConvertIntoMethodParams, because the
			/// query reads its parameters by name.
			/// </summary>
			public const string USER_ID = "UserID";
			public const string INVOICE_NUMBER = "InvoiceNumber";
			public const string SUPPLIER_NAME = "SupplierName";
			public const string ORDER_NUMBER = "OrderNumber";
			public const string ORDER_DATE_FROM = "OrderDateFrom";
			public const string ORDER_DATE_TO = "OrderDateTo";
			public const string DEPARTMENT_NAME = "DepartmentName";
			public const string COMPANY_ID = "CompanyId";
			public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
			public const string REQUESTED_BY = "RequestedBy";
			public const string VALUE_FROM = "ValueFrom";
			public const string VALUE_TO = "ValueTo";
			public const string APPROVED_BY = "ApprovedBy";
		}
#pragma warning restore 1591
		#endregion
	}
}
