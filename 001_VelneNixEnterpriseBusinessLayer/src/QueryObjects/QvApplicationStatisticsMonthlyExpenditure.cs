/*
 * Holds one month of order spending from the qvApplicationStatisticsMonthlyExpenditure table,
 * identified by its Year and Month columns. Fields carry the column mapping and the properties
 * read or write them directly.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvApplicationStatisticsMonthlyExpenditure")]
    public class QvApplicationStatisticsMonthlyExpenditure : VolatileEntity
    {
        public QvApplicationStatisticsMonthlyExpenditure()
        {
        }

        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;
        [VirtualColumn("OrderCount")]
        private int orderCount;
        [VirtualColumn("Year")]
        private int year;
        [VirtualColumn("Month")]
        private int month;
        /// <summary>
        /// Average and median are stored as read from their own columns rather than derived from
        /// OrderTotal and OrderCount. For example, setting OrderTotal to 500 with OrderCount 5
        /// leaves OrderAverage at whatever value was loaded.
        /// </summary>
        [VirtualColumn("OrderAverage")]
        private decimal orderAverage;
        [VirtualColumn("OrderMedian")]
        private decimal orderMedian;

        public decimal OrderTotal { get => orderTotal; set => orderTotal = value; }
        public int OrderCount { get => orderCount; set => orderCount = value; }
        public int Year { get => year; set => year = value; }
        public int Month { get => month; set => month = value; }
        public decimal OrderAverage { get => orderAverage; set => orderAverage = value; }
        public decimal OrderMedian { get => orderMedian; set => orderMedian = value; }
    }
}
