using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One receipt or return of goods against a purchase order, with its lines.
    /// </summary>
    [Table("PurchaseOrderReceiving")]
    public class PurchaseOrderReceiving : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        private const string BY_PURCHASE_ORDER_FILTER = "ByPurchaseOrder";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ActionDate")]
        private DateTime? actionDate;
        [Column("ActionType")]
        private PurchaseOrderReceiving.ActionTypeEnum actionType;
        [Column("Comment")]
        private string comment;
        private PurchaseRequestOrder purchaseOrder;
        [Column("PurchaseOrderId")]
        private int purchaseOrderId;
        [VirtualColumn("PurchaseOrderNumber")]
        private string purchaseOrderNumber;
        private PurchaseOrderReceivingDetailsCollection purchaseOrderReceivingDetails;
        [Column("ReceivingNumber")]
        private string receivingNumber;
        [Column("ReturnNumber")]
        private string returnNumber;
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public PurchaseOrderReceiving()
        {
        }

        public PurchaseOrderReceiving(int id)
        {
            this.id = id;
        }

        public PurchaseOrderReceiving(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public DateTime? ActionDate
        {
            get { return actionDate; }
            set { actionDate = value; }
        }

        public PurchaseOrderReceiving.ActionTypeEnum ActionType
        {
            get { return actionType; }
            set { actionType = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public PurchaseRequestOrder PurchaseOrder
        {
            get
            {
                // Read when first asked for: the numbering reads the order's company.
                if (purchaseOrder == null && purchaseOrderId != 0)
                {
                    purchaseOrder = new PurchaseRequestOrder(purchaseOrderId);
                    purchaseOrder.Load();
                }

                return purchaseOrder;
            }
            set
            {
                purchaseOrderId = value?.Id ?? 0;
                purchaseOrder = value;
            }
        }

        public int PurchaseOrderId
        {
            get { return purchaseOrderId; }
            set { purchaseOrderId = value; }
        }

        public string PurchaseOrderNumber => purchaseOrderNumber;

        /// <summary>
        /// The detail lines; loaded by receiving for a saved row, empty for a new one.
        /// </summary>
        public PurchaseOrderReceivingDetailsCollection PurchaseOrderReceivingDetails
        {
            get
            {
                if (purchaseOrderReceivingDetails == null)
                {
                    purchaseOrderReceivingDetails = Id != 0
                        ? new PurchaseOrderReceivingDetailsCollection(PurchaseOrderReceivingDetailsCollection.Filter.ByPurchaseOrderReceiving, Id)
                        : new PurchaseOrderReceivingDetailsCollection();
                }

                return purchaseOrderReceivingDetails;
            }
            set { purchaseOrderReceivingDetails = value; }
        }

        public string ReceivingNumber
        {
            get { return receivingNumber; }
            set { receivingNumber = value; }
        }

        public string ReturnNumber
        {
            get { return returnNumber; }
            set { returnNumber = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByPurchaseOrder:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_PURCHASE_ORDER_FILTER, new KeyValuePair<string, object>("PurchaseOrder", args[0]));
            }

            return false;
        }

        /// <summary>
        /// Adds one detail line per order item, keyed by the order item's id, with the quantity
        /// received or returned.
        /// </summary>
        public void AddItemsFromOrder(Dictionary<int, decimal> itemsByQuantity)
        {
            foreach (var itemQuantity in itemsByQuantity)
            {
                PurchaseOrderReceivingDetails.Add(new PurchaseOrderReceivingDetails
                {
                    PurchaseRequestOrderItemId = itemQuantity.Key,
                    ReceivedQty = itemQuantity.Value
                });
            }
        }

        /// <summary>
        /// The next number of the PurchaseOrderReceiving numbering scheme of the order's company, made with the
        /// order's company and department codes as the order's own numbers are; empty, with a message, when no
        /// scheme applies or it can't be moved on.
        /// </summary>
        public string GenerateReceivingNumber(out List<string> validationMessages)
        {
            return GenerateNumber("PurchaseOrderReceiving", NumberScheme.SchemeType.PurchaseOrderReceiving, out validationMessages);
        }

        /// <summary>
        /// The next number of the PurchaseOrderReturn numbering scheme of the order's company, made as
        /// GenerateReceivingNumber makes its number.
        /// </summary>
        public string GenerateReturnNumber(out List<string> validationMessages)
        {
            return GenerateNumber("PurchaseOrderReturn", NumberScheme.SchemeType.PurchaseOrderReturn, out validationMessages);
        }

        private string GenerateNumber(string tableName, NumberScheme.SchemeType type, out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            var scheme = NumberScheme.GetScheme(tableName, type, PurchaseOrder.CompanyId);
            string number = scheme?.GenerateNumber(PurchaseOrder.CompanyCode, PurchaseOrder.DepartmentCode);
            if (string.IsNullOrEmpty(number))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_NotFound_Message"));
                return string.Empty;
            }

            return number;
        }

        /// <summary>
        /// Saves the receiving and then its detail lines, which need the new receiving's id.
        /// </summary>
        public override bool Save()
        {
            if (!base.Save())
            {
                return false;
            }

            foreach (PurchaseOrderReceivingDetails detail in PurchaseOrderReceivingDetails)
            {
                detail.PurchaseOrderReceivingId = Id;
                if (!detail.Save())
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        public enum ActionTypeEnum
        {
            Receiving = 1,
            Return = 2
        }

        public enum Filter
        {
            ByPurchaseOrder
        }
    }
}
