namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{

    using CoreEntities = BusinessLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Base;

    /// <summary>
    /// Service layer SlQvApplicationStatisticsMonthlyExpenditure
    /// </summary>
    public class SlQvApplicationStatisticsMonthlyExpenditure : SlObject<CoreEntities.QvApplicationStatisticsMonthlyExpenditure>
    {
        /// <summary>
        /// How much has been spent on orders?
        /// </summary>
        public decimal OrderTotal
        {
            get
            {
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
        /// Year of the purchase.
        /// </summary>
        public int Year
        {
            get
            {
                return Target.Year;
            }
        }

        /// <summary>
        /// Month of the purchase.
        /// </summary>
        public int Month
        {
            get
            {
                // Passed through as an int. Nothing here checks that it lies between 1 and 12.
                return Target.Month;
            }
        }

        /// <summary>
        /// Average value of the orders.
        /// </summary>
        public decimal OrderAverage
        {
            get
            {
                // Read from the target, not derived here from OrderTotal and OrderCount. No
                // division takes place in this layer, even when OrderCount is zero.
                return Target.OrderAverage;
            }
        }

        /// <summary>
        /// Median value of the orders.
        /// </summary>
        public decimal OrderMedian
        {
            get
            {
                // Taken as stored from the target; the median is not computed here.
                return Target.OrderMedian;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SlQvApplicationStatisticsMonthlyExpenditure()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvApplicationStatisticsMonthlyExpenditure(CoreEntities.QvApplicationStatisticsMonthlyExpenditure
            dvObject) :
                base(dvObject)
        { }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvApplicationStatisticsMonthlyExpenditure(
            SlQvApplicationStatisticsMonthlyExpenditure dvObject)
        {
            // Null maps to null. Otherwise the wrapped target is returned.
            return dvObject == null ? null : dvObject.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvApplicationStatisticsMonthlyExpenditure(CoreEntities.QvApplicationStatisticsMonthlyExpenditure
            dvObject)
        {
            // A null source yields null. Otherwise a new wrapper is built on each conversion.
            return dvObject == null ? null : new SlQvApplicationStatisticsMonthlyExpenditure(dvObject);
        }
    }
}
