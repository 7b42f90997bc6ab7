/*
 * Builds a QvReportItemExpenditure collection from a Filter and a loose argument list. The
 * constructor first converts the arguments into named pairs for the PersistentEntityCollection
 * base, then picks a load method name. Two filters have conversion branches. Each of those
 * branches adds the current UTC time, the default zone's whole-hour offset and the current user's
 * id, which is read from User.CurrentUser rather than from the caller. The User alias points to
 * the business Objects type.
 */
using User = VelneNix.Enterprise.BusinessLayer.Objects.User;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Shared;
using System;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	/// <summary>
	/// A class that represents a collection of QvReportItemExpenditureCollection.
	/// </summary>
	public class QvReportItemExpenditureCollection : PersistentEntityCollection<QvReportItemExpenditure>
	{
		/// <summary>
		/// Each filter passed to the constructor chooses both the conversion branch and the load
		/// method name.
		/// </summary>
		public enum Filter { BySearchParameters, ByDepartment, ByCompany, BySearchParametersForExpenditureAndInvoiced }

		//----------------------------------------------------------------------------------

		#region Public Constructors
		public QvReportItemExpenditureCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))
		{
			switch (filter)
			{
				case Filter.BySearchParameters: this.LoadMethod = "BySearchParameters"; break;
				case Filter.BySearchParametersForExpenditureAndInvoiced: this.LoadMethod = "BySearchParametersForExpenditureAndInvoiced"; break;
				// ByDepartment and ByCompany reach this default and load with
				// "BySearchParameters". ConvertIntoMethodParams has no branch for them, so any
				// arguments yield an empty pair array.
				default: this.LoadMethod = "BySearchParameters"; break;
			}
		}

		#endregion Public Constructors


		//----------------------------------------------------------------------------------

		#region Private Static Interface

		/// <summary>
		/// Struct containing search options for 
		/// </summary>
		internal struct SearchArgs
		{
			public const string CODE = "Code";
			public const string NAME = "Name";
			public const string STATUS = "Status";
			public const string DEPARTMENT_ID = "DepartmentId";
			public const string COMPANY_ID = "CompanyId";
			public const string NOW = "Now";
			public const string OFFSET = "Offset";
			public const string FROM = "From";
			public const string TO = "To";
			public const string SUPPLIER_ID = "SupplierId";
			public const string DESCRIPTION = "Description";
			public const string CATEGORY_ID = "CategoryId";
			public const string USER_ID = "UserID";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
			public const string ITEM_ID = "ItemId";
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			// No arguments gives null; arguments with a filter that lacks a branch give an empty
			// array.
			if (args.Count() == 0) return null;

			var returnValue = new List<KeyValuePair<string, object>>();

			switch (filter)
			{
				case Filter.BySearchParameters:
					// Expected order: code, name, status, from, to, supplier id, description,
					// category id, include-archived. NOW and OFFSET are inserted after status and
					// the user id is added from the current user, giving thirteen pairs from nine
					// caller values.
					if (args.Count() != 9) throw new Exception("Wrong number of parameters for query!");

					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
					var utcNow = DateTime.UtcNow;
					var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
					// Hours keeps only the whole-hour part of the difference, so at UTC-6 it is
					// -6.
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[3]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[4]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[5]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[6]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[7]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[8]));


					break;

				case Filter.BySearchParametersForExpenditureAndInvoiced:
					// This branch takes company id then item id, and adds NOW, OFFSET and the
					// current user's id, giving five pairs.
					if (args.Count() != 2) throw new Exception("Wrong number of parameters for query!");

					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
					// utcNow and now were declared in the first case. A switch block is one scope,
					// so this case assigns them again instead of redeclaring them.
					utcNow = DateTime.UtcNow;
					now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
					returnValue.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));

					break;

			}

			return returnValue.ToArray();
		}
		#endregion Private Static Interface
	}
}
