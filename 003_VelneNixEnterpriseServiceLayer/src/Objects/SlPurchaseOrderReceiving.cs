/*
 * Wraps a PurchaseOrderReceiving business object, which carries a ReceivingNumber or ReturnNumber
 * and an ActionType of Receiving or Return against a purchase order, and forwards its fields
 * through Target. ActionType converts by number between this class's ActionTypeEnum and the
 * business layer's. The filter constructor builds the entity from a Filter and arguments, and Save
 * hands persistence to Target. GetPurchaseOrderReceivingDetails wraps the entity's detail
 * collection and reloads it only when asked, for a record that has an id. The implicit operators
 * convert between wrapper and entity and keep null as null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.Common;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlPurchaseOrderReceiving : SlObject<PurchaseOrderReceiving>
    {
        #region Attributes
        public int Id
        {
            get
            {
                return Target.Id;
            }
        }

        public int PurchaseOrderId
        {
            get
            {
                return Target.PurchaseOrderId;
            }
            set
            {
                Target.PurchaseOrderId = value;
            }
        }

        public string ReceivingNumber
        {
            get
            {
                return Target.ReceivingNumber;
            }
            set
            {
                Target.ReceivingNumber = value;
            }
        }

        public string ReturnNumber
        {
            get
            {
                return Target.ReturnNumber;
            }
            set
            {
                Target.ReturnNumber = value;
            }
        }

        /// <summary>
        /// Both directions are numeric casts, so Receiving stays 1 and Return stays 2 only while
        /// the business enum uses the same numbers. A stored value with no member here, such as 3,
        /// comes back as an unnamed ActionTypeEnum.
        /// </summary>
        public ActionTypeEnum ActionType
        {
            get
            {
                return (ActionTypeEnum)Target.ActionType;
            }
            set
            {
                Target.ActionType = (PurchaseOrderReceiving.ActionTypeEnum)value;
            }
        }

        public DateTime? ActionDate
        {
            get
            {
                return Target.ActionDate;
            }
            set
            {
                Target.ActionDate = value;
            }
        }

        public string Comment
        {
            get
            {
                return Target.Comment;
            }
            set
            {
                Target.Comment = value;
            }
        }

        /// <summary>
        /// CreatedOn, PurchaseOrderNumber and CreatedByName have getters only, so this layer cannot
        /// set them.
        /// </summary>
        public DateTime CreatedOn
        {
            get
            {
                return Target.CreatedOn;
            }
        }
        public string PurchaseOrderNumber
        {
            get
            {
                return Target.PurchaseOrderNumber;
            }
        }
        public string CreatedByName
        {
            get
            {
                return Target.CreatedByName;
            }
        }

        #endregion

        #region ForeignkeyNavigationProperties

        public SlPurchaseRequestOrder PurchaseOrder
        {
            get
            {
                return Target.PurchaseOrder;
            }
            set
            {
                Target.PurchaseOrder = value;
            }
        }

        #endregion

        #region Get Multiple Objects

        /// <summary>
        /// Load runs only when Id is not 0 and reload is true. Its result does not change what is
        /// returned, because every branch builds the list from the same
        /// Target.PurchaseOrderReceivingDetails.
        /// </summary>
        public IEnumerable<SlPurchaseOrderReceivingDetails> GetPurchaseOrderReceivingDetails(bool reload = false)
        {
            // An id of 0 skips loading, whatever reload says.
            if (Target.Id == 0)
                return SlPurchaseOrderReceivingDetailsCollection.FillList(Target.PurchaseOrderReceivingDetails);
            if (!reload)
                return SlPurchaseOrderReceivingDetailsCollection.FillList(Target.PurchaseOrderReceivingDetails);
            if (Target.PurchaseOrderReceivingDetails.Load())
                return SlPurchaseOrderReceivingDetailsCollection.FillList(Target.PurchaseOrderReceivingDetails);
            return SlPurchaseOrderReceivingDetailsCollection.FillList(Target.PurchaseOrderReceivingDetails);
        }

        #endregion

        #region Constructors
        public SlPurchaseOrderReceiving() { }
        public SlPurchaseOrderReceiving(int id) : base(id) { }

        /// <summary>
        /// The service Filter is cast by number into PurchaseOrderReceiving.Filter, so
        /// ByPurchaseOrder, which is 0, must line up with the business enum's member at 0; args are
        /// passed on unchanged.
        /// </summary>
        public SlPurchaseOrderReceiving(Filter filter, params object[] args)
        {
            // Assigns the base's targetEntity directly, after the parameterless base constructor
            // has run.
            targetEntity = new PurchaseOrderReceiving((PurchaseOrderReceiving.Filter)filter, args);
        }
        protected internal SlPurchaseOrderReceiving(PurchaseOrderReceiving purchaseOrderReceiving) : base(purchaseOrderReceiving)
        {
        }
        #endregion

        #region Business Methods

        public static implicit operator PurchaseOrderReceiving(SlPurchaseOrderReceiving slPurchaseOrderReceiving)
        {
            return slPurchaseOrderReceiving == null ? null : slPurchaseOrderReceiving.Target;
        }

        public static implicit operator SlPurchaseOrderReceiving(PurchaseOrderReceiving purchaseOrderReceiving)
        {
            return purchaseOrderReceiving == null ? null : new SlPurchaseOrderReceiving(purchaseOrderReceiving);
        }

        #endregion

        /// <summary>
        /// Returns whatever Target.Save reports and gives back no validation messages, unlike the
        /// Create and Update methods on SlShipmentItemDistribution.
        /// </summary>
        public bool Save()
        {
            return Target.Save();
        }

        #region Enums
        public enum Filter
        {
            ByPurchaseOrder
        }

        public enum ActionTypeEnum
        {
            Receiving = 1,
            Return = 2
        }
        #endregion
    }
}
