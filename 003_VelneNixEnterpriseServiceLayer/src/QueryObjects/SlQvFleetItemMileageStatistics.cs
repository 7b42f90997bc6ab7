/*
 * Wraps the business-layer mileage statistics query object and forwards each read-only figure to
 * Target. Besides the usual wrapping constructor, it can build its own Target from a service-layer
 * Filter value plus arguments, which are handed to the business object unchanged.
 */
using System;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BlObject = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvFleetItemMileageStatistics;

    public class SlQvFleetItemMileageStatistics : SlObject<BlObject>
    {
        public decimal AveragePast3Months => Target.AveragePast3Months;

        public decimal AveragePast12Months => Target.AveragePast12Months;

        public decimal RemainingLifeMonths12 => Target.RemainingLifeMonths12;

        public decimal RemainingLifeDays12 => Target.RemainingLifeDays12;

        public DateTime? AgeOutOfDate12 => Target.AgeOutOfDate12;

        public decimal RemainingLife => Target.RemainingLife;

        public decimal MileagePreviousYear => Target.MileagePreviousYear;

        public decimal MileageThisYear => Target.MileageThisYear;

        /// <inheritdoc />
        public SlQvFleetItemMileageStatistics()
        {
        }

        /// <inheritdoc />
        public SlQvFleetItemMileageStatistics(BlObject dvObject) : base(dvObject)
        {
        }

        /// <summary>
        /// The enum cast maps by underlying value, not by name. ByFleetItem is 0, so it becomes
        /// whichever BlObject.Filter member has the value 0. Reordering either enum changes the
        /// mapping.
        /// </summary>
        public SlQvFleetItemMileageStatistics(Filter filter, params object[] args) =>
            targetEntity = new BlObject((BlObject.Filter)filter, args);

        public static implicit operator BlObject(SlQvFleetItemMileageStatistics dvObject) => dvObject?.Target;

        public static implicit operator SlQvFleetItemMileageStatistics(BlObject dvObject) => dvObject == null
            ? null
            : new SlQvFleetItemMileageStatistics(dvObject);

        public enum Filter
        {
            ByFleetItem,
        }
    }
}
