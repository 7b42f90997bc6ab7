/*
 * Builds a loadable collection of QvReportChargeToExpenditure rows for one of two queries chosen
 * by Filter. ConvertIntoMethodParams checks the argument count and names each positional value. It
 * also adds the current UTC time, the whole-hour offset of PcStaticProxy.DefaultTimeZone and the
 * current user's id. The constructor then sets LoadMethod to the filter name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	public class QvReportChargeToExpenditureCollection : PersistentEntityCollection<QvReportChargeToExpenditure>
	{
		#region Enums

		public enum Filter
		{
			BySearchParameters,
			BySearchParametersForExpenditureAndInvoiced
		}

		#endregion

		#region Constructors

		public QvReportChargeToExpenditureCollection() : base()
		{
			this.LoadMethod = nameof(Filter.BySearchParameters);
		}

		/// <summary>
		/// The pairs are built before this body runs, so a wrong count throws first. An undefined
		/// Filter value yields an empty array and the BySearchParameters load method.
		/// </summary>
		public QvReportChargeToExpenditureCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
		{
			switch (filter)
			{
				case Filter.BySearchParameters:
					this.LoadMethod = nameof(Filter.BySearchParameters);
					break;

				case Filter.BySearchParametersForExpenditureAndInvoiced:
					this.LoadMethod = nameof(Filter.BySearchParametersForExpenditureAndInvoiced);
					break;

				default:
					this.LoadMethod = nameof(Filter.BySearchParameters);
					break;
			}
		}

		protected QvReportChargeToExpenditureCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
		{
		}

		protected QvReportChargeToExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
		{
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// No args gives null. BySearchParameters needs 7 values and yields 10 pairs: name,
		/// description, status, delivery location, from, to and include-archived, plus now, offset
		/// and user id. The expenditure filter needs 2 values, company id and charge-to id, and
		/// yields 5 pairs.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			if (args.Count() == 0) return (null);

			List<KeyValuePair<string, object>> rv = new List<KeyValuePair<string, object>>();

			DateTime utcNow;
			DateTime utcNowToDefaultTimeZone;

			switch (filter)
			{
				case Filter.BySearchParameters:
					if (args.Count() == 7)
					{
						rv.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[1]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_ID, args[3]));
						utcNow = DateTime.UtcNow;
						// Hours keeps only the hour part of the difference. With a default zone at
						// UTC-5 the offset is -5, and at UTC+5:30 it is 5.
						utcNowToDefaultTimeZone = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						rv.Add(new KeyValuePair<string, object>(SearchArgs.NOW, DateTime.UtcNow));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, utcNowToDefaultTimeZone.Subtract(utcNow).Hours));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[4]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[5]));
						// Taken from User.CurrentUser at build time rather than from args.
						rv.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[6]));
					}
					else
					{
						throw (new Exception("Wrong number of parameters for query!"));
					}
					break;

				case Filter.BySearchParametersForExpenditureAndInvoiced:
					if (args.Count() == 2)
					{
						rv.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.CHARGETO_ID, args[1]));
						utcNow = DateTime.UtcNow;
						utcNowToDefaultTimeZone = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
						rv.Add(new KeyValuePair<string, object>(SearchArgs.NOW, DateTime.UtcNow));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, utcNowToDefaultTimeZone.Subtract(utcNow).Hours));
						rv.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
					}
					else
					{
						throw (new Exception("Wrong number of parameters for query!"));
					}
					break;
			}

			return (rv.ToArray());
		}

		#endregion

		#region Struct
		/// <summary>
		/// Parameter names for this collection. The user id key here is spelled UserID, unlike
		/// UserId in the order collections.
		/// </summary>
		internal struct SearchArgs
		{
			public const string NAME = "Name";
			public const string DESCRIPTION = "Description";
			public const string STATUS = "Status";
			public const string DELIVERY_LOCATION_ID = "DeliveryLocationId";
			public const string NOW = "Now";
			public const string OFFSET = "Offset";
			public const string FROM = "From";
			public const string TO = "To";
			public const string USER_ID = "UserID";
			public const string INCLUDE_ARCHIVED = "IncludeArchived";
			public const string COMPANY_ID = "CompanyId";
			public const string CHARGETO_ID = "ChargeToId";
		}
		#endregion
	}
}
