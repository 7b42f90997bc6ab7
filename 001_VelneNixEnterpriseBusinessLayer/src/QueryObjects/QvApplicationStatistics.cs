/*
 * Holds one row of application-wide statistics from the qvApplicationStatistics table. It covers
 * order totals and counts, requisition count, licences used, user count, base currency and start
 * date, plus the same figures restricted to the last 24 hours. Each private field carries a
 * VirtualColumn attribute naming its source column. Each public property reads or writes that
 * field, so the class itself computes nothing.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvApplicationStatistics")]
    public class QvApplicationStatistics : VolatileEntity
    {
        /// <summary>
        /// The empty constructor leaves every field at its default (0, null or DateTime.MinValue),
        /// so a fresh instance reads as zeroed statistics until its fields are filled.
        /// </summary>
        public QvApplicationStatistics()
        {
        }

        [VirtualColumn("OrderTotal")]
        private decimal orderTotal;
        [VirtualColumn("OrderCount")]
        private int orderCount;
        [VirtualColumn("LicencesUsed")]
        private int licencesUsed;
        [VirtualColumn("NumberOfUsers")]
        private int numberOfUsers;
        [VirtualColumn("BaseCurrency")]
        private string baseCurrency;
        [VirtualColumn("RequisitionCount")]
        private int requisitionCount;
        [VirtualColumn("StartDate")]
        private DateTime startDate;
        /// <summary>
        /// The 24-hour figures are independent columns. Nothing here ties them to the matching
        /// lifetime totals, so each pair is only as consistent as the values supplied.
        /// </summary>
        [VirtualColumn("UsersInLast24hours")]
        private int usersInLast24hours;
        [VirtualColumn("OrderCountInLast24hours")]
        private int orderCountInLast24hours;
        [VirtualColumn("OrderTotalInLast24hours")]
        private decimal orderTotalInLast24hours;
        [VirtualColumn("RequisitionCountInLast24hours")]
        private int requisitionCountInLast24hours;

        /// <summary>
        /// Every property has a setter, so callers can overwrite any figure after the row is
        /// loaded.
        /// </summary>
        public decimal OrderTotal { get => orderTotal; set => orderTotal = value; }
        public int OrderCount { get => orderCount; set => orderCount = value; }
        public int LicencesUsed { get => licencesUsed; set => licencesUsed = value; }
        public int NumberOfUsers { get => numberOfUsers; set => numberOfUsers = value; }
        public string BaseCurrency { get => baseCurrency; set => baseCurrency = value; }
        public int RequisitionCount { get => requisitionCount; set => requisitionCount = value; }
        public DateTime StartDate { get => startDate; set => startDate = value; }
        public int UsersInLast24hours { get => usersInLast24hours; set => usersInLast24hours = value; }
        public int OrderCountInLast24hours { get => orderCountInLast24hours; set => orderCountInLast24hours = value; }
        public decimal OrderTotalInLast24hours { get => orderTotalInLast24hours; set => orderTotalInLast24hours = value; }
        public int RequisitionCountInLast24hours { get => requisitionCountInLast24hours; set => requisitionCountInLast24hours = value; }
    }
}
