/*
 * Holds mileage statistics for one fleet item, read from stockroom.qvFleetItemMileageStatistics:
 * recent mileage averages, remaining-life figures and yearly mileage. A caller builds it with the
 * Filter constructor, which stores the filter and its arguments. Load then checks the argument
 * count and passes a named filter with three named parameters to the inherited Load overload. Each
 * value sits in a private field tagged with a VirtualColumn name and is exposed through a plain
 * read-write property.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	[Table("stockroom.qvFleetItemMileageStatistics")]
	public class QvFleetItemMileageStatistics : VolatileEntity
	{
		/// <summary>
		/// Filter name sent to the base Load. The next three constants are the parameter names it
		/// receives, in the order fleet item, life span, base.
		/// </summary>
		private const string BY_FLEET_ITEM_FILTER = "ByFleetItem";
		private const string FILTER_FLEET_ITEM = "FleetItemId";
		private const string FILTER_LIFE_SPAN = "LifeSpan";
		private const string FILTER_BASE = "Base";

		[VirtualColumn("AveragePast3Months")]
		private decimal averagePast3Months;
		public decimal AveragePast3Months
		{
			get { return averagePast3Months; }
			set { averagePast3Months = value; }
		}

		[VirtualColumn("AveragePast12Months")]
		private decimal averagePast12Months;
		public decimal AveragePast12Months
		{
			get { return averagePast12Months; }
			set { averagePast12Months = value; }
		}

		[VirtualColumn("RemainingLifeMonths12")]
		private decimal remainingLifeMonths12;
		public decimal RemainingLifeMonths12
		{
			get { return remainingLifeMonths12; }
			set { remainingLifeMonths12 = value; }
		}

		[VirtualColumn("RemainingLifeDays12")]
		private decimal remainingLifeDays12;
		public decimal RemainingLifeDays12
		{
			get { return remainingLifeDays12; }
			set { remainingLifeDays12 = value; }
		}

		/// <summary>
		/// This is the only nullable value here, so a row may carry no out-of-date date at all.
		/// </summary>
		[VirtualColumn("AgeOutOfDate12")]
		private DateTime? ageOutOfDate12;
		public DateTime? AgeOutOfDate12
		{
			get { return ageOutOfDate12; }
			set { ageOutOfDate12 = value; }
		}

		[VirtualColumn("RemainingLife")]
		private decimal remainingLife;
		public decimal RemainingLife
		{
			get { return remainingLife; }
			set { remainingLife = value; }
		}

		[VirtualColumn("MileagePreviousYear")]
		private decimal mileagePreviousYear;
		public decimal MileagePreviousYear
		{
			get { return mileagePreviousYear; }
			set { mileagePreviousYear = value; }
		}

		[VirtualColumn("MileageThisYear")]
		private decimal mileageThisYear;
		public decimal MileageThisYear
		{
			get { return mileageThisYear; }
			set { mileageThisYear = value; }
		}

		public QvFleetItemMileageStatistics()
		{
		}

		/// <summary>
		/// Only one filter exists. As the first member it is also the zero value that the filter
		/// field holds by default.
		/// </summary>
		public enum Filter
		{
			ByFleetItem,
		}
		private Filter filter;
		/// <summary>
		/// Set only by the Filter constructor. Load reads args.Length, so Load needs an instance
		/// built with that constructor rather than the parameterless one.
		/// </summary>
		private object[] args;
		public QvFleetItemMileageStatistics(Filter filter, params object[] args)
			: this()
		{
			this.filter = filter;
			this.args = args;
		}

		public override bool Load()
		{
			switch (filter)
			{
				case Filter.ByFleetItem:
					{
						// Exactly three positional arguments are required: args[0] goes to
						// FleetItemId, args[1] to LifeSpan and args[2] to Base. Passing two or
						// four throws before anything is loaded.
						if (args.Length != 3) throw new Exception("Wrong number of parameters!");
						return Load(BY_FLEET_ITEM_FILTER, new KeyValuePair<string, object>(FILTER_FLEET_ITEM, args[0]), new KeyValuePair<string, object>(FILTER_LIFE_SPAN, args[1]), new KeyValuePair<string, object>(FILTER_BASE, args[2]));
					}
				default:
					break;
			}
			// Reached only for a filter value outside the enum, and reports that nothing was
			// loaded.
			return false;
		}
	}
}
