/*
 * Loads QvWorksOrderWithItem rows by search, with the filters given as typed constructor
 * arguments. The public constructor places its twelve arguments, in declared order, into an object
 * array and passes it to ConvertIntoMethodParams. That method is evaluated as the base
 * constructor's argument and pairs each value with a fixed name, and LoadMethod is then set to
 * "BySearchParameters". Null filters are sent as DBNull.Value, and the protected constructors pass
 * ready-made pairs to the base.
 */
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
	/// A generic collection of <see cref="QvWorksOrderWithItem"/>
	/// </summary>
	[Serializable]
	public class QvWorksOrderWithItemCollection : PersistentEntityCollection<QvWorksOrderWithItem> {
		#region Constructors...
		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvWorksOrderWithItemCollection(
			int userId, 
			string worksOrderNumber, 
			int? requestedById, 
			int? departmentId,
			int? companyId, 
			int? statusId, 
			string itemName, 
			string itemComment, 
			DateTime? requestedDateFrom, 
			DateTime? requestedDateTo, 
			DateTime? requestedDeliveryDateFrom, 
			DateTime? requestedDeliveryDateTo)
			: base(ConvertIntoMethodParams(new object[] { 
				userId, 
				worksOrderNumber, 
				requestedById, 
				departmentId, 
				companyId, 
				statusId, 
				itemName, 
				itemComment, 
				requestedDateFrom, 
				requestedDateTo, 
				requestedDeliveryDateFrom, 
				requestedDeliveryDateTo 
			})) {
			
			// Runs once the base constructor has received the pairs.
			LoadMethod = "BySearchParameters";
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvWorksOrderWithItemCollection ( params KeyValuePair<string, object>[] methodParams )
			: base ( methodParams ) {
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvWorksOrderWithItemCollection ( string methodName, params KeyValuePair<string, object>[] methodParams )
			: base ( methodName, methodParams ) {
		}
		#endregion
		/// <summary>
		/// Position alone picks each key, so the public constructor's array must follow the
		/// parameter order exactly.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args) {
			// Empty input yields null. The public constructor always sends twelve values, so this
			// branch is not reached from it.
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			// Only exactly twelve values are accepted; other counts throw.
			if(args.Count()  != 12) {
				throw new Exception("Wrong number of parameters!");
			}

			// userId is a plain int and cannot be null, so no DBNull substitution is applied.
			listOfParams.Add(new KeyValuePair<string, object> ( "UserId", args [ 0 ] ));
			// A null string or a null nullable boxes to null and becomes DBNull.Value: a null
			// departmentId gives ("DepartmentId", DBNull.Value), and a departmentId of 7 gives 7.
			// An empty string is not null and is sent as is.
			listOfParams.Add(new KeyValuePair<string, object> ( "WONO", args[1] ?? DBNull.Value ));
			listOfParams.Add(new KeyValuePair<string, object> ( "RequestedById", args[2] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "DepartmentId", args[3] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "CompanyId", args[4] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "StatusId", args[5] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "ItemName", args[6] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "ItemComment", args[7] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "RequestedDateFrom", args[8] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "RequestedDateTo", args[9] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "RequestedDeliveryDateFrom", args[10] ?? DBNull.Value));
			listOfParams.Add(new KeyValuePair<string, object> ( "RequestedDeliveryDateTo", args[11] ?? DBNull.Value));

			// Returns twelve pairs in argument order; no time, offset or current-user pairs are
			// added.
			return listOfParams.ToArray();
		}

		#region Args...
		/// <summary>
		/// This struct defines the list of valid args that can be passed into the constructor.
		/// </summary>
#pragma warning disable 1591
		internal struct SearchArgs {
			/// <summary>
			/// These constants repeat the literal keys in ConvertIntoMethodParams, "WONO" among
			/// them, so a change here leaves the sent keys unchanged.
			/// </summary>
			public const string USER_ID = "UserId";
			public const string WORKS_ORDER_NUMBER = "WONO";
			public const string REQUESTED_BY_ID = "RequestedById";
			public const string DEPARTMENT_ID = "DepartmentId";
			public const string COMPANY_ID = "CompanyId";
			public const string STATUS_ID = "StatusId";
			public const string ITEM_NAME = "ItemName";
			public const string ITEM_COMMENT = "ItemComment";
			public const string REQUESTED_DATE_FROM = "RequestedDateFrom";
			public const string REQUESTED_DATE_TO = "RequestedDateTo";
			public const string REQUESTED_DELIVERY_DATE_FROM = "RequestedDeliveryDateFrom";
			public const string REQUESTED_DELIVERY_DATE_TO = "RequestedDeliveryDateTo";
		}
#pragma warning restore 1591
		#endregion
	}
}
