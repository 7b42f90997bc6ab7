/*
 * Builds ReportFilter collections loaded in full or for one report. Arguments are converted into
 * named pairs by ConvertIntoMethodParams for the base constructor, and then LoadMethod is chosen
 * from the filter.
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
	public class ReportFilterCollection: PersistentEntityCollection<ReportFilter>
	{
		public enum Filter { All, ByReport };

		public ReportFilterCollection()
			: base()
		{
			this.LoadMethod = "All";
		}

		public ReportFilterCollection(ReportFilterCollection.Filter filter, params object[] args)
			: base(ReportFilterCollection.ConvertIntoMethodParams(filter, args))
		{
			// An undeclared Filter value falls back to "All".
			switch (filter)
			{
				case ReportFilterCollection.Filter.All:
					this.LoadMethod = "All";
					break;
				case ReportFilterCollection.Filter.ByReport:
					this.LoadMethod = "ByReport";
					break;
				default:
					this.LoadMethod = "All";
					break;
			}
		}

		protected ReportFilterCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{
		}

		protected ReportFilterCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{
		}
		
		
		
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ReportFilterCollection.Filter filter, params object[] args)
		{
			// Zero arguments returns null, so no parameters reach the base and no count check
			// runs.
			if (args.Count() == 0)
			{
				return null;
			}

			List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

			switch (filter)
			{
				case ReportFilterCollection.Filter.All:					
					break;
				// Exactly one argument is required; it becomes the "ReportID" pair as given.
				case ReportFilterCollection.Filter.ByReport:
					if(args.Count() != 1)
						throw new Exception("Wrong number of parameters!");
					methodParams.Add(new KeyValuePair<string, object>("ReportID", args[0]));
					break;				
			}
			return methodParams.ToArray();
		}

		internal struct SearchArgs
		{
			public const string REPORT_ID = "ReportID";
		}
	}
}
