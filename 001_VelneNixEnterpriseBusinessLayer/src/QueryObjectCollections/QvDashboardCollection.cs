/*
 * Wraps a query for QvDashboard rows belonging to one user. The constructor packs the user id into
 * one named pair, "UserId", and hands it to the PersistentEntityCollection base. It then selects
 * the "BySearchParameters" load method.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
	public class QvDashboardCollection : PersistentEntityCollection<QvDashboard>
	{

		#region Public Constructors
		public QvDashboardCollection(int userId)
			: base(ConvertIntoMethodParams(userId))
		{
			this.LoadMethod = "BySearchParameters";
		}

		#endregion Public Constructors


		//----------------------------------------------------------------------------------

		#region Private Static Interface

		/// <summary>
		/// Struct containing search options for 
		/// </summary>
		internal struct SearchArgs
		{
			public const string USER_ID = "UserId";
		}

		private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
		{
			// The constructor always passes exactly one argument, so it can reach neither the null
			// return nor the count exception, and the result is a one-pair array.
			if (args.Count() == 0) return null;

			var returnValue = new List<KeyValuePair<string, object>>();

			if (args.Count() != 1)
				throw new Exception("Wrong number of parameters!");

			returnValue.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));

			return returnValue.ToArray();
		}
		#endregion Private Static Interface
	}
}
