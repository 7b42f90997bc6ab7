/*
 * Holds one read-only row of charge-to data from the source that the Table attribute names as
 * qvChargeTo: charge name and description, company, delivery location, creator and modifier names
 * and dates, active and delete flags, and two spending amounts. Each private field carries a
 * VirtualColumn attribute naming its column. Each property only returns its field, so the class
 * has no setters and no logic of its own.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Charge-to codes with their spending, for lists and searches.
    /// </summary>
    [Table("qvChargeTo")]
    public class QvChargeTo : VolatileEntity
    {
        #region Fields

        [VirtualColumn("ChargeDescription")]
        private string chargeDescription;
        [VirtualColumn("ChargeName")]
        private string chargeName;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [VirtualColumn("CompanyName")]
        private string companyName;
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        [VirtualColumn("CreatedOn")]
        private DateTime? createdOn;
        [VirtualColumn("DeliveryLocationName")]
        private string deliveryLocationName;
        [VirtualColumn("IsActive")]
        private bool isActive;
        [VirtualColumn("IsDelete")]
        private bool isDelete;
        [VirtualColumn("ModifiedByName")]
        private string modifiedByName;
        [VirtualColumn("ModifiedOn")]
        private DateTime? modifiedOn;
        /// <summary>
        /// Both spending amounts are nullable decimals, so a row with no figure reads as null
        /// rather than 0. A caller that sums or compares them must decide how to treat null.
        /// </summary>
        [VirtualColumn("MonthlyExpenditureWithCurrency")]
        private decimal? monthlyExpenditureWithCurrency;
        [VirtualColumn("TotalExpenditureWithCurrency")]
        private decimal? totalExpenditureWithCurrency;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor sets nothing, so every field keeps its type's default until it is
        /// filled. A bare instance has null strings and dates, and reports both IsActive and
        /// IsDelete as false.
        /// </summary>
        public QvChargeTo()
        {
        }

        #endregion

        #region Properties

        public string ChargeDescription => chargeDescription;

        public string ChargeName => chargeName;

        public string CompanyCode => companyCode;

        public string CompanyName => companyName;

        public string CreatedByName => createdByName;

        public DateTime? CreatedOn => createdOn;

        public string DeliveryLocationName => deliveryLocationName;

        public bool IsActive => isActive;

        public bool IsDelete => isDelete;

        public string ModifiedByName => modifiedByName;

        public DateTime? ModifiedOn => modifiedOn;

        public decimal? MonthlyExpenditureWithCurrency => monthlyExpenditureWithCurrency;

        public decimal? TotalExpenditureWithCurrency => totalExpenditureWithCurrency;

        #endregion
    }
}
