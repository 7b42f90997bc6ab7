namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{

    using CoreEntities = BusinessLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Base;

    /// <summary>
    /// Service layer QvApplicationStatisticsQuery
    /// </summary>
    public class SlQvApplicationStatistics : SlObject<CoreEntities.QvApplicationStatistics>
    {
        /// <summary>
        /// How much has been spent on orders?
        /// </summary>
        public decimal OrderTotal
        {
            get
            {
                // Passed through unchanged. This layer does no rounding or currency conversion.
                return Target.OrderTotal;
            }
        }

        /// <summary>
        /// How many orders are there in the system?
        /// </summary>
        public int OrderCount
        {
            get
            {
                return Target.OrderCount;
            }
        }

        /// <summary>
        /// How many users are registered in the system?
        /// </summary>
        public int NumberOfUsers
        {
            get
            {
                return Target.NumberOfUsers;
            }
        }

        /// <summary>
        /// How many licences are used?
        /// </summary>
        public int LicencesUsed
        {
            get
            {
                return Target.LicencesUsed;
            }
        }

        /// <summary>
        /// What is the base currency of the application?
        /// </summary>
        public string BaseCurrency
        {
            get
            {
                return Target.BaseCurrency;
            }
        }

        /// <summary>
        /// How many stock requisitions are there in the system?
        /// </summary>
        public int RequisitionCount
        {
            get
            {
                return Target.RequisitionCount;
            }
        }

        /// <summary>
        /// When did the application start?
        /// </summary>
        public System.DateTime StartDate
        {
            get
            {
                // Returned as stored, with no time zone conversion.
                return Target.StartDate;
            }
        }

        /// <summary>
        /// How many users are have logged on in the last 24hours?
        /// </summary>
        public int UsersInLast24hours
        {
            get
            {
                return Target.UsersInLast24hours;
            }
        }

        /// <summary>
        /// How many stock requisition are submitted in last 24 hours
        /// </summary>
        public int OrderCountInLast24hours
        {
            get
            {
                return Target.OrderCountInLast24hours;
            }
            set
            {
                // Writes straight into the target. Anyone holding the business-layer object from
                // the implicit conversion sees the new count.
                Target.OrderCountInLast24hours = value;
            }
        }

        /// <summary>
        /// How much is spent for orders in last 24 hours?
        /// </summary>
        public decimal OrderTotalInLast24hours
        {
            get
            {
                return Target.OrderTotalInLast24hours;
            }

            set
            {
                // Same write-through as OrderCountInLast24hours. Only the three 24-hour figures
                // are settable; every other member is read-only.
                Target.OrderTotalInLast24hours = value;
            }
        }

        /// <summary>
        /// How much is stock requisitions are created in last 24 hours?
        /// </summary>
        public int RequisitionCountInLast24hours
        {
            get
            {
                return Target.RequisitionCountInLast24hours;
            }
            set
            {
                // Write-through to the target, like the other 24-hour setters.
                Target.RequisitionCountInLast24hours = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SlQvApplicationStatistics()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvApplicationStatistics(CoreEntities.QvApplicationStatistics dvObject) :
            base(dvObject)
        { }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvApplicationStatistics(SlQvApplicationStatistics dvObject)
        {
            // Null maps to null. Otherwise the wrapped target itself is returned, so the setters
            // here and on the business-layer object affect the same data.
            return dvObject == null ? null : dvObject.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvApplicationStatistics(CoreEntities.QvApplicationStatistics dvObject)
        {
            // A null source yields null. A non-null source gets a fresh wrapper on each call.
            return dvObject == null ? null : new SlQvApplicationStatistics(dvObject);
        }
    }
}
