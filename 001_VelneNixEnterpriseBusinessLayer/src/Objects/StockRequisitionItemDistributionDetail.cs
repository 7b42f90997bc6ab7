/*
 * Ties one stock item instance to a requisition line's distribution, mapped to
 * stockroom.StockRequisitionItemDistributionDetail. Only the two link ids are Column fields. The
 * booking flag, identifier, information, operator, owner department and service date are
 * VirtualColumn fields with getters only, so nothing in this class can change them. The instance
 * object is built from its id on first read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One identified instance of a requisition line's distribution.
    /// </summary>
    [Table("stockroom.StockRequisitionItemDistributionDetail")]
    public class StockRequisitionItemDistributionDetail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("Booked")]
        private bool booked;
        [VirtualColumn("Identifier")]
        private string identifier;
        [VirtualColumn("Information")]
        private string information;
        [VirtualColumn("OperatorUserId")]
        private int? operatorUserId;
        [VirtualColumn("OwnerDepartmentId")]
        private int? ownerDepartmentId;
        [VirtualColumn("ServiceDate")]
        private DateTime? serviceDate;
        /// <summary>
        /// Cache for the instance object; stockItemInstanceInfoId holds the stored link.
        /// </summary>
        private StockItemInstanceInfo stockItemInstanceInfo;
        [Column("StockItemInstanceInfoId")]
        private int stockItemInstanceInfoId;
        [Column("StockRequisitionItemDistributionId")]
        private int stockRequisitionItemDistributionId;

        #endregion

        #region Constructors

        public StockRequisitionItemDistributionDetail()
        {
        }

        public StockRequisitionItemDistributionDetail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool Booked => booked;

        public string Identifier => identifier;

        public string Information => information;

        public int? OperatorUserId => operatorUserId;

        public int? OwnerDepartmentId => ownerDepartmentId;

        public DateTime? ServiceDate => serviceDate;

        public StockItemInstanceInfo StockItemInstanceInfo
        {
            get
            {
                // Zero means there is no instance, and the getter then returns null instead of
                // building one.
                if (stockItemInstanceInfo == null && stockItemInstanceInfoId != 0)
                {
                    stockItemInstanceInfo = new StockItemInstanceInfo(stockItemInstanceInfoId);
                }

                return stockItemInstanceInfo;
            }
            set
            {
                // A null value sets the id to 0. Setting StockItemInstanceInfoId on its own leaves
                // any cached object in place.
                stockItemInstanceInfoId = value?.Id ?? 0;
                stockItemInstanceInfo = value;
            }
        }

        public int StockItemInstanceInfoId
        {
            get { return stockItemInstanceInfoId; }
            set { stockItemInstanceInfoId = value; }
        }

        /// <summary>
        /// DistributionDetails on the parent builds its collection with the
        /// ByStockRequisitionItemDistribution filter and the parent's id.
        /// </summary>
        public int StockRequisitionItemDistributionId
        {
            get { return stockRequisitionItemDistributionId; }
            set { stockRequisitionItemDistributionId = value; }
        }

        #endregion
    }
}
