using CoreEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;

using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Service layer QvDepartmentExpenditure
    /// </summary>
    public class SlQvDepartmentExpenditure : SlObject<CoreEntities.QvDepartmentExpenditure>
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
            ByDepartment,
            /// <summary>
            /// Filter for pending orders by account
            /// </summary>
            ForPendingOrdersByAccount
        }

        #endregion

        /// <summary>
        /// Jan
        /// </summary>
        public decimal MonthlyExpenditure01
        {
            get
            {
                // Each month property passes the target's value through unchanged. All twelve
                // together feed TotalExpenditure.
                return Target.MonthlyExpenditure01;
            }
        }

        /// <summary>
        /// Feb
        /// </summary>
        public decimal MonthlyExpenditure02
        {
            get
            {
                return Target.MonthlyExpenditure02;
            }
        }

        /// <summary>
        /// Mar
        /// </summary>
        public decimal MonthlyExpenditure03
        {
            get
            {
                return Target.MonthlyExpenditure03;
            }
        }

        /// <summary>
        /// Apr
        /// </summary>
        public decimal MonthlyExpenditure04
        {
            get
            {
                return Target.MonthlyExpenditure04;
            }
        }

        /// <summary>
        /// May
        /// </summary>
        public decimal MonthlyExpenditure05
        {
            get
            {
                return Target.MonthlyExpenditure05;
            }
        }

        /// <summary>
        /// Jun
        /// </summary>
        public decimal MonthlyExpenditure06
        {
            get
            {
                return Target.MonthlyExpenditure06;
            }
        }

        /// <summary>
        /// Jul
        /// </summary>
        public decimal MonthlyExpenditure07
        {
            get
            {
                return Target.MonthlyExpenditure07;
            }
        }

        /// <summary>
        /// Aug
        /// </summary>
        public decimal MonthlyExpenditure08
        {
            get
            {
                return Target.MonthlyExpenditure08;
            }
        }

        /// <summary>
        /// Sep
        /// </summary>
        public decimal MonthlyExpenditure09
        {
            get
            {
                return Target.MonthlyExpenditure09;
            }
        }

        /// <summary>
        /// Oct
        /// </summary>
        public decimal MonthlyExpenditure10
        {
            get
            {
                return Target.MonthlyExpenditure10;
            }
        }

        /// <summary>
        /// Nov
        /// </summary>
        public decimal MonthlyExpenditure11
        {
            get
            {
                return Target.MonthlyExpenditure11;
            }
        }

        /// <summary>
        /// Dec
        /// </summary>
        public decimal MonthlyExpenditure12
        {
            get
            {
                return Target.MonthlyExpenditure12;
            }
        }

        /// <summary>
        /// Total Expenditure
        /// </summary>
        public decimal TotalExpenditure
        {
            get
            {
                // Recomputed from the twelve monthly values on every read rather than stored.
                // Example: 1200.50 in January, 300 in March and zero elsewhere gives 1500.50.
                // Decimal addition is always checked, so a sum beyond decimal's range throws
                // OverflowException instead of wrapping.
                return Target.MonthlyExpenditure01 + Target.MonthlyExpenditure02 + Target.MonthlyExpenditure03 + Target.MonthlyExpenditure04
                    + Target.MonthlyExpenditure05 + Target.MonthlyExpenditure06 + Target.MonthlyExpenditure07 + Target.MonthlyExpenditure08
                    + Target.MonthlyExpenditure09 + Target.MonthlyExpenditure10 + Target.MonthlyExpenditure11 + Target.MonthlyExpenditure12;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SlQvDepartmentExpenditure()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvDepartmentExpenditure(CoreEntities.QvDepartmentExpenditure qvDepartmentExpenditure) :
                base(qvDepartmentExpenditure)
        { }

        /// <summary>
        /// Constructor that is sent a filter and its arguments
        /// </summary>
        public SlQvDepartmentExpenditure(Filter filter, params object[] args)
        {
            // Sets targetEntity directly instead of chaining to base(target). The business-layer
            // constructor receives the filter and the raw args unchanged. How many args are needed
            // and what they mean depends on the Filter value chosen.
            this.targetEntity = new CoreEntities.QvDepartmentExpenditure((CoreEntities.QvDepartmentExpenditure.Filter)filter, args);
        }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvDepartmentExpenditure(SlQvDepartmentExpenditure slQvDepartmentExpenditure)
        {
            // Null maps to null. Otherwise the wrapped target is returned.
            return slQvDepartmentExpenditure == null ? null : slQvDepartmentExpenditure.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvDepartmentExpenditure(CoreEntities.QvDepartmentExpenditure qvDepartmentExpenditure)
        {
            // A null source yields null. Otherwise a new wrapper is built on each call.
            return qvDepartmentExpenditure == null ? null : new SlQvDepartmentExpenditure(qvDepartmentExpenditure);
        }
    }
}
