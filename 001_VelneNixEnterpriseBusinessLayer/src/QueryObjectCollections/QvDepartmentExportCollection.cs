/*
 * Builds a QvDepartmentExport collection from a Filter and a loose argument list. The public
 * filtered constructor first turns the arguments into named key/value pairs for the base class,
 * then maps the filter to a load method name. The protected constructors pass pairs, and
 * optionally a method name, straight through to the base. Only BySearchParameters produces pairs,
 * adding the current UTC time and the default zone's hour offset to the caller's twelve values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	/// <summary>
	/// A class that represents a collection of QvDepartmentExports.
	/// </summary>
	public class QvDepartmentExportCollection : PersistentEntityCollection<QvDepartmentExport>
	{
		/// <summary>
		/// Each value picks the LoadMethod name of the same spelling in the filtered constructor.
		/// </summary>
		public enum Filter { All, AllValid, BySearchParameters }

		//----------------------------------------------------------------------------------

		#region Public Constructors
		public QvDepartmentExportCollection()
			: base()
		{

		}

		/// <summary>
		/// ConvertIntoMethodParams runs in the base call before the switch, so a wrong argument
		/// count throws before any LoadMethod is set.
		/// </summary>
		public QvDepartmentExportCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))
		{
			switch (filter)
			{
				case Filter.All: LoadMethod = "All"; break;
				case Filter.AllValid: LoadMethod = "AllValid"; break;
				case Filter.BySearchParameters: LoadMethod = "BySearchParameters"; break;
				// Reached only for an integer cast to Filter outside its three names; such a
				// collection loads with "All".
				default: LoadMethod = "All"; break;
			}
		}

		#endregion Public Constructors



		//----------------------------------------------------------------------------------

		#region Protected Constructors

		protected QvDepartmentExportCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
		protected QvDepartmentExportCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
		#endregion Protected Constructors



		//----------------------------------------------------------------------------------

		#region Private Static Interface

		/// <summary>
		/// Struct containing search options for 
		/// </summary>
		internal struct SearchArgs
		{
			//Constructor arguments
			public const string COMPANY_ID = "CompanyId";
			public const string ACCOUNT_ID = "AccountID";
			public const string USER_CREATED_ID = "CreatedById";
			public const string SEARCH_STRING = "SearchString";
			public const string ONLY_VALID = "OnlyValid";
			public const string USER_ID = "UserId";
			public const string CODE = "Code";
			public const string NAME = "Name";
			public const string LOCATION = "Location";
			public const string ACCOUNT_LIMIT = "AccountLimit";
			public const string PARENT_ID = "ParentDepartmentId";
			public const string STATUS = "Status";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
			public const string ID_COLLECTION = "IdCollection";
			public const string NOW = "Now";
			public const string OFFSET = "Offset";
			public const string ID = "Id";
			public const string TERM = "Term";
			public const string ACCOUNTLIMITFROM = "AccountLimitFrom";
			public const string ACCOUNTLIMITTO = "AccountLimitTo";
			public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
			public const string ATTRIBUTES = "Attributes";
			public const string IMPORTED_STATUS = "ImportedStatus";
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			// With no arguments the base receives null; with arguments but a filter other than
			// BySearchParameters, the switch adds nothing and an empty array is returned.
			if (args.Count() == 0) return null;

			var returnValue = new List<KeyValuePair<string, object>>();
			switch (filter)
			{
				case Filter.BySearchParameters:
					// Callers must supply twelve values in this order: code, name, company id,
					// location, account limit, status, parent id, limit from, limit to,
					// include-archived, attributes, imported status. Any other count throws.
					if (args.Count() != 12)
						throw new Exception("Wrong number of parameters!");

					var utcNow = DateTime.UtcNow;
					// now is utcNow shifted into PcStaticProxy.DefaultTimeZone, so their
					// difference is that zone's offset at this instant.
					var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[3]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_LIMIT, args[4]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_ID, args[6]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNTLIMITFROM, args[7]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNTLIMITTO, args[8]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[9]));
					// NOW and OFFSET are inserted between the tenth and eleventh caller values, so
					// the array holds fourteen pairs, with args[10] and args[11] after them.
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
					// TimeSpan.Hours keeps only the whole-hour part: a zone five hours behind UTC
					// gives -5, and a +5:30 zone gives 5.
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[10]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[11]));

					break;
			}

			return returnValue.ToArray();
		}
		#endregion Private Static Interface
	}
}
