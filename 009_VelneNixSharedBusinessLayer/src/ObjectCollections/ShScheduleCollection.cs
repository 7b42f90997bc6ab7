/*
 * Loads schedules through the base persistent collection, where the only supported load is all of
 * them. Every filter value sets LoadMethod to All.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Shared.BusinessLayer.ObjectCollections
{
	public class ShScheduleCollection : PersistentEntityCollection<ShSchedule>
	{

		#region Enumerations

		public enum Filter
		{
			All
		}
		#endregion

		#region Inner Classes
		#endregion

		#region Constructors
		public ShScheduleCollection() : base() {}

		/// <summary>
		/// Any args passed here are discarded by ConvertIntoMethodParams.
		/// </summary>
		public ShScheduleCollection(Filter filter, params object[] args)
			: base(ConvertIntoMethodParams(filter, args))

		{
			switch (filter)
			{
				case Filter.All:
					LoadMethod = "All";
					break;
				default:
					LoadMethod = "All";
					break;
			}

		}

		protected ShScheduleCollection(params KeyValuePair<string, object>[] methodParams)
			: base(methodParams)
		{

		}

		protected ShScheduleCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
			: base(methodName, methodParams)
		{

		}
		#endregion

		#region Private

		/// <summary>
		/// Args are never turned into parameters. No args gives null and any args give an empty
		/// array, so the base receives either null or zero parameters.
		/// </summary>
		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
		{
			if (args.Count() == 0)
			{
				return null;
			}

			List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

			return methodParams.ToArray();
		}
		#endregion

	}

}
