/*
 * Ties one purchase request order to one account by storing both ids as mapped columns. Each
 * related object is built from its id the first time it is read, and cached after that. Assigning
 * an object through its property writes the id at the same time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The budget account an order is charged to.
    /// </summary>
    [Table("PurchaseRequestOrderAccount")]
    public class PurchaseRequestOrderAccount : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Stays 0 for an instance made with the parameterless constructor; only the id constructor
        /// sets it, and Id has no setter.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        private Account account;
        [Column("AccountId")]
        private int accountId;
        private PurchaseRequestOrder purchaseRequestOrder;
        [Column("PurchaseRequestOrderId")]
        private int purchaseRequestOrderId;

        #endregion

        #region Constructors

        public PurchaseRequestOrderAccount()
        {
        }

        public PurchaseRequestOrderAccount(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Account Account
        {
            // Builds the Account only when none is cached and the id is non-zero, so an unset id
            // of 0 yields null. Once built, the object is kept, so a later change to AccountId
            // alone leaves this getter returning the earlier object.
            get
            {
                if (account == null && accountId != 0)
                {
                    account = new Account(accountId);
                }

                return account;
            }
            set
            {
                // Assigning null sets the id to 0, which the getter reads as no account.
                accountId = value?.Id ?? 0;
                account = value;
            }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public PurchaseRequestOrder PurchaseRequestOrder
        {
            get
            {
                // Same rule as Account: an order id of 0 gives null, and a cached order is reused
                // even if PurchaseRequestOrderId changes afterwards.
                if (purchaseRequestOrder == null && purchaseRequestOrderId != 0)
                {
                    purchaseRequestOrder = new PurchaseRequestOrder(purchaseRequestOrderId);
                }

                return purchaseRequestOrder;
            }
            set
            {
                purchaseRequestOrderId = value?.Id ?? 0;
                purchaseRequestOrder = value;
            }
        }

        public int PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
            set { purchaseRequestOrderId = value; }
        }

        #endregion
    }
}
