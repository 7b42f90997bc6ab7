/*
 * Loads QvWorksOrder rows by search, taking its filters as typed constructor arguments instead of
 * a positional object array. The public constructor packs its twelve arguments, in declared order,
 * into an array for ConvertIntoMethodParams. That method runs as the base constructor's argument
 * and gives each value a name, and LoadMethod is then set to "BySearchParameters". Unset filters
 * travel as DBNull.Value, and the protected constructors hand prebuilt pairs straight to the base.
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
	/// A generic collection of <see cref="QvWorksOrder"/>
	/// </summary>
	[Serializable]
	public class QvWorksOrderCollection : PersistentEntityCollection<QvWorksOrder> {
		#region Constructors...
		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvWorksOrderCollection(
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
			
			// Set after the base constructor has taken the pairs.
			LoadMethod = "BySearchParameters";
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvWorksOrderCollection ( params KeyValuePair<string, object>[] methodParams )
			: base ( methodParams ) {
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvWorksOrderCollection ( string methodName, params KeyValuePair<string, object>[] methodParams )
			: base ( methodName, methodParams ) {
		}
		#endregion
		/// <summary>
		/// Order matters: each position maps to one fixed key, so the array built by the public
		/// constructor must keep the parameter order.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args) {
			// An empty array gives null. The public constructor always passes twelve values, so it
			// never reaches this branch.
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			// Twelve is the only accepted count; any other count throws.
			if(args.Count()  != 12) {
				throw new Exception("Wrong number of parameters!");
			}

			// userId is a non-nullable int, so it is sent as is without a DBNull check.
			listOfParams.Add(new KeyValuePair<string, object> ( "UserId", args [ 0 ] ));
			// A null nullable argument boxes to a null reference, so ?? replaces it: a null
			// companyId becomes ("CompanyId", DBNull.Value), while a statusId of 3 stays 3. Empty
			// strings are not null and pass through unchanged.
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

			// Twelve pairs come out, one per argument and in argument order. No clock or
			// current-user pairs are added here, unlike in the report collections.
			return listOfParams.ToArray();
		}

		#region Args...
		/// <summary>
		/// This struct defines the list of valid args that can be passed into the constructor.
		/// </summary>
#pragma warning disable 1591
		internal struct SearchArgs {
			/// <summary>
			/// These repeat the literal keys in ConvertIntoMethodParams, including "WONO" for the
			/// works order number, so editing them does not change what is sent.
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
