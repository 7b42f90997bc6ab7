/*
 * Loads QvReportCompanyExpenditureBySupplier rows through a search that takes named parameters.
 * The public filter constructor turns nine positional values into named pairs with
 * ConvertIntoMethodParams. That call is the base constructor's argument, so a wrong count throws
 * before the base constructor starts. The method also adds the current UTC time, the default
 * zone's hour offset and the current user's Id, and callers pass none of these. Both public
 * constructors then set LoadMethod to "BySearchParameters", and the protected ones hand prebuilt
 * pairs straight to the base.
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
	/// A generic collection of <see cref="QvReportCompanyExpenditureBySupplier"/>
	/// </summary>
	[Serializable]
	public class QvReportCompanyExpenditureBySupplierCollection : PersistentEntityCollection<QvReportCompanyExpenditureBySupplier> {
		#region Constructors...
		/// <summary>
		/// The default constructor
		/// </summary>
		public QvReportCompanyExpenditureBySupplierCollection ()
			: base () {
			LoadMethod = "BySearchParameters";
		}

		/// <summary>
		/// Create the collection with parameters
		/// </summary>
		public QvReportCompanyExpenditureBySupplierCollection (Filter filter, params object[] args)
			: base ( ConvertIntoMethodParams ( filter, args ) ) {

			// Both branches choose the same load method, so every Filter value loads the same way.
			switch ( filter ) {
				case Filter.BySearchParameters : LoadMethod = "BySearchParameters"; break;
				default: LoadMethod = "BySearchParameters"; break;
			}
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvReportCompanyExpenditureBySupplierCollection ( params KeyValuePair<string, object>[] methodParams )
			: base ( methodParams ) {
		}

		/// <summary>
		/// Protected constructor
		/// </summary>
		protected QvReportCompanyExpenditureBySupplierCollection ( string methodName, params KeyValuePair<string, object>[] methodParams )
			: base ( methodName, methodParams ) {
		}
		#endregion
		/// <summary>
		/// Returns null for an empty args array, not an empty one. For BySearchParameters, nine
		/// args give twelve pairs, in the order they are added below.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
			if(args.Count() == 0) return null;
			var listOfParams = new List<KeyValuePair<string, object>>();
			switch ( filter ) {
				//selects...
				case Filter.BySearchParameters:
					// Any other count throws, so callers fill every slot and use null for filters
					// they skip; values, null included, go through unchanged.
					if(args.Count() == 9) {
						listOfParams.Add(new KeyValuePair<string, object>("Code", args[0]));
						listOfParams.Add(new KeyValuePair<string, object>("Name", args[1]));
						listOfParams.Add(new KeyValuePair<string, object>("Address", args[2]));
						listOfParams.Add(new KeyValuePair<string, object>("Phone", args[3]));
						listOfParams.Add(new KeyValuePair<string, object>("Status", args[4]));
						DateTime utcNow = DateTime.UtcNow;
						DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						listOfParams.Add(new KeyValuePair<string, object>("Now", utcNow));
						// Offset keeps only the Hours part of the difference, so minutes are lost:
						// a zone at UTC+10 gives 10, and one at UTC+5:30 gives 5.
						// ConvertTimeFromUtc applies the zone's daylight rule for this instant.
						listOfParams.Add(new KeyValuePair<string, object>("Offset", (localNow - utcNow).Hours));
						// Two computed pairs sit before this one, so from here the args indices
						// trail the pair positions: From is the eighth pair but reads args[5].
						listOfParams.Add(new KeyValuePair<string, object>("From", args[5]));
						listOfParams.Add(new KeyValuePair<string, object>("To", args[6]));
						listOfParams.Add(new KeyValuePair<string, object>("SupplierId", args[7]));
						// Taken from User.CurrentUser, not from args.
						listOfParams.Add(new KeyValuePair<string, object>("UserID", User.CurrentUser.Id));
						listOfParams.Add(new KeyValuePair<string, object>("IncludeArchived", args[8]));
					}
					else {
						throw new Exception("Wrong number of parameters for query!");
					}
					break;
				//default
				default:
					break;
			}

			// A Filter value outside the switch cases gives an empty array here.
			return listOfParams.ToArray();
		}

		/// <summary>
		/// The possible filter types to choose from
		/// </summary>
		public enum Filter {
			/// <summary>
			/// A collection of <see cref="QvReportCompanyExpenditureBySupplier"/> with Parameters: <see cref="SearchArgs.CODE"/>, <see cref="SearchArgs.NAME"/>, <see cref="SearchArgs.ADDRESS"/>, <see cref="SearchArgs.PHONE"/>, <see cref="SearchArgs.STATUS"/>, <see cref="SearchArgs.FROM"/>, <see cref="SearchArgs.TO"/>, <see cref="SearchArgs.SUPPLIER_ID"/>, <see cref="SearchArgs.INCLUDE_ARCHIVED"/>.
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
			/// These constants repeat the literal keys used in ConvertIntoMethodParams, so editing
			/// one here leaves the sent keys unchanged.
			/// </summary>
			public const string CODE = "Code";
			public const string NAME = "Name";
			public const string ADDRESS = "Address";
			public const string PHONE = "Phone";
			public const string STATUS = "Status";
			public const string NOW = "Now";
			public const string OFFSET = "Offset";
			public const string FROM = "From";
			public const string TO = "To";
			public const string SUPPLIER_ID = "SupplierId";
			public const string USER_ID = "UserID";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
		}
#pragma warning restore 1591
		#endregion
	}
}
