using CoreEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;

using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Service layer QvDepartmentTotalExpenditure
    /// </summary>
    public class SlQvDepartmentTotalExpenditure : SlObject<CoreEntities.QvDepartmentTotalExpenditure>
    {
        #region Filters

        /// <summary>
        /// Defines which filter should be used when retrieving latest orders
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Filter for a specific Department
            /// </summary>
            ByDepartment
        }

        #endregion

        /// <summary>
        /// Total
        /// </summary>
        public decimal TotalExpenditure
        {
            get
            {
                // Taken from the target as a single figure. SlQvDepartmentExpenditure, by
                // contrast, sums its twelve monthly values itself.
                return Target.TotalExpenditure;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SlQvDepartmentTotalExpenditure()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvDepartmentTotalExpenditure(CoreEntities.QvDepartmentTotalExpenditure qvDepartmentTotalExpenditure) :
                base(qvDepartmentTotalExpenditure)
        { }

        /// <summary>
        /// Constructor that is sent a filter and its arguments
        /// </summary>
        public SlQvDepartmentTotalExpenditure(Filter filter, params object[] args)
        {
            // Assigns targetEntity directly. ByDepartment is the only filter, and args go
            // unchanged to the business-layer constructor.
            this.targetEntity = new CoreEntities.QvDepartmentTotalExpenditure((CoreEntities.QvDepartmentTotalExpenditure.Filter)filter, args);
        }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvDepartmentTotalExpenditure(SlQvDepartmentTotalExpenditure slQvDepartmentTotalExpenditure)
        {
            // Null maps to null. Otherwise the wrapped target is returned.
            return slQvDepartmentTotalExpenditure == null ? null : slQvDepartmentTotalExpenditure.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvDepartmentTotalExpenditure(CoreEntities.QvDepartmentTotalExpenditure qvDepartmentTotalExpenditure)
        {
            // A null source yields null. Otherwise a new wrapper is built on each call.
            return qvDepartmentTotalExpenditure == null ? null : new SlQvDepartmentTotalExpenditure(qvDepartmentTotalExpenditure);
        }
    }
}
