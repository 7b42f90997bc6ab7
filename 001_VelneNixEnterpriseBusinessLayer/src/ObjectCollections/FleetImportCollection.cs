/*
 * Builds FleetImport collections whose load is chosen by a Filter value. The public constructor
 * first turns positional arguments into named key/value pairs through ConvertIntoMethodParams and
 * hands them to the PersistentEntityCollection base. Only after that does it store the matching
 * LoadMethod string. The converter fixes the argument count and order for each filter, and the key
 * strings it writes are the same values collected in SearchArgs. The protected constructors skip
 * the filter mapping and take prepared pairs, optionally with an explicit method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
	public class FleetImportCollection: PersistentEntityCollection<FleetImport>
	{
		public enum Filter { All, AllValid, BySearchParameters, Revisions, ByStatus, ByFleetImportNumber, AllAuthorizedBySearchParameters };

		/// <summary>
		/// The parameterless form loads with the "All" method and passes no method parameters to
		/// the base.
		/// </summary>
		public FleetImportCollection()
			: base()
		{
			this.LoadMethod = "All";
		}

		public FleetImportCollection(FleetImportCollection.Filter filter, params object[] args)
			: base(FleetImportCollection.ConvertIntoMethodParams(filter, args))
		{
			// This runs after the base constructor, so a filter whose arguments fail validation
			// throws before LoadMethod is set and no collection is created. Revisions is the one
			// filter whose method name differs from its enum name, since it loads through
			// "ByFleetImport".
			switch (filter)
			{
				case FleetImportCollection.Filter.All:
					this.LoadMethod = "All";
					break;
				case FleetImportCollection.Filter.AllValid:
					this.LoadMethod = "AllValid";
					break;
				case FleetImportCollection.Filter.BySearchParameters:
					this.LoadMethod = "BySearchParameters";
					break;
				case FleetImportCollection.Filter.ByStatus:
					this.LoadMethod = "ByStatus";
					break;
				case FleetImportCollection.Filter.Revisions:
					this.LoadMethod = "ByFleetImport";
					break;
				case FleetImportCollection.Filter.ByFleetImportNumber:
					this.LoadMethod = "ByFleetImportNumber";
					break;
				case FleetImportCollection.Filter.AllAuthorizedBySearchParameters:
					this.LoadMethod = "AllAuthorizedBySearchParameters";
					break;
				// Reached only for a Filter value outside the declared members, such as an integer
				// cast to the enum.
				default:
					this.LoadMethod = "All";
					break;
			}
		}

		/// <summary>
		/// Passes ready-made pairs straight to the base without setting LoadMethod here.
		/// </summary>
		protected FleetImportCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{
		}

		protected FleetImportCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(FleetImportCollection.Filter filter, params object[] args)
		{
			// No arguments means no parameters: null is returned for every filter before the
			// switch. A filter that needs arguments therefore gets no count check when called with
			// none.
			if (args.Count() == 0)
			{
				return null;
			}

			List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

			switch (filter)
			{
				// All and AllValid take no parameters. Any arguments given to them are ignored and
				// an empty array results, not null.
				case FleetImportCollection.Filter.All:
					break;
				case FleetImportCollection.Filter.AllValid:
					break;
				case FleetImportCollection.Filter.BySearchParameters:
					// Takes eight arguments in fixed order: user id, import number, person name,
					// date from, date to, status, type, subtype. The first two pass through as
					// given, and a null in any of the other six becomes DBNull.Value. For example,
					// (7, "F1", null, ...) yields PersonName = DBNull.Value.
					if (args.Count() != 8)
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));
					methodParams.Add(new KeyValuePair<string, object>("ImportNumber", args[1]));
					methodParams.Add(new KeyValuePair<string, object>("PersonName", args[2] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("ImportDateFrom", args[3] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("ImportDateTo", args[4] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("Status", args[5] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("Type", args[6] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("SubType", args[7] ?? DBNull.Value));
					break;
				case FleetImportCollection.Filter.Revisions:
					if (args.Count() != 1)
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>("GroupNumber", args[0]));
					break;
				case FleetImportCollection.Filter.ByStatus:
					// Takes six arguments. The four middle user ids may be null and become
					// DBNull.Value, while the current user id first and the status last are passed
					// exactly as given.
					if (args.Count() != 6)
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>("UserId", args[0]));
					methodParams.Add(new KeyValuePair<string, object>("ImporterUserId", args[1] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("ApproverUserId", args[2] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("ForwardedUserId", args[3] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("RejecterUserId", args[4] ?? DBNull.Value));
					methodParams.Add(new KeyValuePair<string, object>("Status", args[5]));
					break;
				case FleetImportCollection.Filter.ByFleetImportNumber:
					if (args.Count() != 1)
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>("ImportNumber", args[0]));
					break;
				case FleetImportCollection.Filter.AllAuthorizedBySearchParameters:
					if (args.Count() != 0)
					{
						throw new Exception("Wrong number of parameters!");
					}
					throw new NotImplementedException("UPDATE THIS RELATIVE TO FIELDS ON OBJECT - Update SP and UI");
				default:
					break;
			}
			return methodParams.ToArray();
		}

		/// <summary>
		/// Holds the key names used by the converter above. The converter writes the same strings
		/// as literals, so renaming a key in one place requires the same change in the other.
		/// </summary>
		internal struct SearchArgs
		{
			public const string CURRENT_USER_ID = "UserId";
			public const string IMPORTER_USER_ID = "ImporterUserId";
			public const string APPROVER_USER_ID = "ApproverUserId";
			public const string FORWARDED_USER_ID = "ForwardedUserId";
			public const string REJECTER_USER_ID = "RejecterUserId";
			public const string STATUS = "Status";
			public const string TYPE = "Type";
			public const string SUBTYPE = "SubType";
			public const string IMPORT_NUMBER = "ImportNumber";
			public const string GROUP_NUMBER = "GroupNumber";
			public const string PERSON_NAME = "PersonName";
			public const string IMPORT_DATE_FROM = "ImportDateFrom";
			public const string IMPORT_DATE_TO = "ImportDateTo";
		}
	}
}
