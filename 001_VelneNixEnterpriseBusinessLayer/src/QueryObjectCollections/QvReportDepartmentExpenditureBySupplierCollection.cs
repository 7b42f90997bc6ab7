/*
 * Loads QvReportDepartmentExpenditureBySupplier rows through a search that takes named parameters.
 * The public filter constructor converts eleven positional values into named pairs with
 * ConvertIntoMethodParams. That call is the base constructor's argument, so a wrong count throws
 * before the base constructor starts. The conversion itself adds the current UTC time, the default
 * zone's hour offset and the current user's Id. Both public constructors set LoadMethod to
 * "BySearchParameters" once the base constructor returns, and the protected constructors pass
 * prebuilt pairs straight through.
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
	/// A generic collection of <see cref="QvReportDepartmentExpenditureBySupplier"/>
	/// </summary>
	[Serializable]
	public class QvReportDepartmentExpenditureBySupplierCollection : PersistentEntityCollection<QvReportDepartmentExpenditureBySupplier> {
		#region Constructors...
		/// <summary>
		/// The default constructor
		/// </summary>
		public QvReportDepartmentExpenditureBySupplierCollection ()
			: base () {
			// This path supplies no search pairs; it only chooses the load method.
			LoadMethod = "BySearchParameters";
		}

		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvReportDepartmentExpenditureBySupplierCollection (Filter filter, params object[] args)
			: base ( ConvertIntoMethodParams ( filter, args ) ) {

			// Either branch sets the same value, so the filter passed does not change the load
			// method.
			switch ( filter ) {
				case Filter.BySearchParameters : LoadMethod = "BySearchParameters"; break;
				default: LoadMethod = "BySearchParameters"; break;
			}
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvReportDepartmentExpenditureBySupplierCollection ( params KeyValuePair<string, object>[] methodParams )
			: base ( methodParams ) {
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvReportDepartmentExpenditureBySupplierCollection ( string methodName, params KeyValuePair<string, object>[] methodParams )
			: base ( methodName, methodParams ) {
		}
		#endregion
		/// <summary>
		/// An empty args array yields null. For BySearchParameters, eleven args become fourteen
		/// pairs, because Now, Offset and UserID are added here.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			switch ( filter ) {
				//selects...
				case Filter.BySearchParameters:
					// Every other count throws. Pass null for unused filters; values are forwarded
					// unchanged.
					if(args.Count() == 11) {
						listOfParams.Add(new KeyValuePair<string, object>("Code", args[0]));
						listOfParams.Add(new KeyValuePair<string, object>("Name", args[1]));
						listOfParams.Add(new KeyValuePair<string, object>("CompanyId", args[2]));
						listOfParams.Add(new KeyValuePair<string, object>("Location", args[3]));
						listOfParams.Add(new KeyValuePair<string, object>("AccountLimit", args[4]));
						listOfParams.Add(new KeyValuePair<string, object>("Status", args[5]));
						DateTime utcNow = DateTime.UtcNow;
						DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						listOfParams.Add(new KeyValuePair<string, object>("Now", utcNow));
						// Only the Hours component of the local-minus-UTC span is kept, and
						// minutes are dropped: UTC-5 gives -5, and UTC-3:30 gives -3.
						listOfParams.Add(new KeyValuePair<string, object>("Offset", (localNow - utcNow).Hours));
						// After the two computed pairs, the args indices lag the pair positions:
						// From reads args[6] but is the ninth pair.
						listOfParams.Add(new KeyValuePair<string, object>("From", args[6]));
						listOfParams.Add(new KeyValuePair<string, object>("To", args[7]));
						listOfParams.Add(new KeyValuePair<string, object>("SupplierId", args[8]));
						listOfParams.Add(new KeyValuePair<string, object>("UserID", User.CurrentUser.Id));
						// ParentDepartmentId and IncludeArchived come after the computed UserID
						// pair, but they still read args[9] and args[10].
						listOfParams.Add(new KeyValuePair<string, object>("ParentDepartmentId", args[9]));
						listOfParams.Add(new KeyValuePair<string, object>("IncludeArchived", args[10]));
					}
					else {
						throw new Exception("Wrong number of parameters for query!");
					}
					break;
				//default
				default:
					break;
			}

			// A Filter value not matched above gives an empty array, unlike the null returned for
			// no args.
			return listOfParams.ToArray();
		}

		/// <summary>
		/// The possible filter types to choose from
		/// </summary>
		public enum Filter {
			/// <summary>
			/// A collection of <see cref="QvReportDepartmentExpenditureBySupplier"/> with Parameters: <see cref="SearchArgs.COMPANY_ID"/>, <see cref="SearchArgs.CODE"/>, <see cref="SearchArgs.NAME"/>, <see cref="SearchArgs.LOCATION"/>, <see cref="SearchArgs.ACCOUNT_LIMIT"/>, <see cref="SearchArgs.STATUS"/>, <see cref="SearchArgs.FROM"/>, <see cref="SearchArgs.TO"/>, <see cref="SearchArgs.SUPPLIER_ID"/>, <see cref="SearchArgs.PARENT_DEPARTMENT_ID"/>, <see cref="SearchArgs.INCLUDE_ARCHIVED"/>.
			/// </summary>
			BySearchParameters
		}

		#region Args...
		/// <summary>
		/// This struct defines the list of valid args that can be passed into the constructor.
		/// </summary>
#pragma warning disable 1591
		internal struct SearchArgs {
			/// <summary>
			/// These constants restate the literal keys in ConvertIntoMethodParams, so a change
			/// here does not alter the keys sent.
			/// </summary>
			public const string COMPANY_ID = "CompanyId";
			public const string CODE = "Code";
			public const string NAME = "Name";
			public const string LOCATION = "Location";
			public const string ACCOUNT_LIMIT = "AccountLimit";
			public const string STATUS = "Status";
			public const string NOW = "Now";
			public const string OFFSET = "Offset";
			public const string FROM = "From";
			public const string TO = "To";
			public const string SUPPLIER_ID = "SupplierId";
			public const string USER_ID = "UserID";
			public const string PARENT_DEPARTMENT_ID = "ParentDepartmentId";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
		}
#pragma warning restore 1591
		#endregion
	}
}
