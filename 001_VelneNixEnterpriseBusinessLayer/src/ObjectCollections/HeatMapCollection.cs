/*
 * Builds HeatMap collections loaded in full, by URL, or by URL and time. ConvertIntoMethodParams
 * turns positional arguments into named pairs for the PersistentEntityCollection base, and then
 * the public constructor sets the LoadMethod string that matches the filter. SearchArgs holds key
 * strings matching those the converter writes.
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
	public class HeatMapCollection: PersistentEntityCollection<HeatMap>
	{
		public enum Filter { All, ByUrl, ByUrlAndTime };
		
		public HeatMapCollection()
			: base()
		{
			this.LoadMethod = "All";
		}

		public HeatMapCollection(HeatMapCollection.Filter filter, params object[] args)
			: base(HeatMapCollection.ConvertIntoMethodParams(filter, args))
		{
			// Runs after the base constructor has received the converted parameters, so a count
			// error thrown there stops construction before any method name is set.
			switch (filter)
			{
				case HeatMapCollection.Filter.All:
					this.LoadMethod = "All";
					break;
				case HeatMapCollection.Filter.ByUrl:
					this.LoadMethod = "ByUrl";
					break;
				case HeatMapCollection.Filter.ByUrlAndTime:
					this.LoadMethod = "ByUrlAndTime";
					break;
				default:
					this.LoadMethod = "All";
					break;
			}
		}

		protected HeatMapCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{
		}

		protected HeatMapCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{
		}

		
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(HeatMapCollection.Filter filter, params object[] args)
		{
			// With no arguments, null is returned before the filter is examined, so ByUrl or
			// ByUrlAndTime called bare pass no count check.
			if (args.Count() == 0)
			{
				return null;
			}

			List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

			switch (filter)
			{
				case HeatMapCollection.Filter.All:					
					break;
				case HeatMapCollection.Filter.ByUrl:
					if (args.Count() != 1)
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>("Url", args[0]));
					break;			
				// Takes exactly two arguments, URL then time, passed through unchanged. Unlike the
				// optional fleet import fields, nulls are not turned into DBNull here.
				case HeatMapCollection.Filter.ByUrlAndTime:
					if (args.Count() != 2)
					{
						throw new Exception("Wrong number of parameters!");
					}
					methodParams.Add(new KeyValuePair<string, object>("Url", args[0]));
					methodParams.Add(new KeyValuePair<string, object>("Time", args[1]));
					break;
			}
			return methodParams.ToArray();
		}

		internal struct SearchArgs
		{
			public const string USER_ID = "UserId";
			public const string URL = "Url";
			public const string TIME = "Time";
		}
	}
}
