/*>>>SUMMARY<<<
* Service Layer object for PurchaseRequestOrderAccount.
*/
using System;
using System.Data.Common;

using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service Layer object for PurchaseRequestOrderAccount.
    /// </summary>
    public class SlPurchaseRequestOrderAccount : SlObject<PurchaseRequestOrderAccount>, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Gets the unique identifier in the data source.
        /// </summary>
        public Int32 Id { get { return this.Target.Id; } }
        /// <summary>
        /// Gets or sets the value of the PurchaseRequestOrderId property.
        /// </summary>
        public Int32 PurchaseRequestOrderId 
        {
            // Both accessors go straight to Target, so a set is seen at once by any other holder
            // of the same business object.
            get { return this.Target.PurchaseRequestOrderId; }
            set { this.Target.PurchaseRequestOrderId = value; }
        }
        /// <summary>
        /// AccountId is written through to Target with no check against the Account object property
        /// below, and this wrapper does not keep the two in step.
        /// </summary>
        public Int32 AccountId
        {
            get { return this.Target.AccountId; }
            set { this.Target.AccountId = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SlPurchaseRequestOrderAccount() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">(System.Int32) The unique identifier.</param>
        public SlPurchaseRequestOrderAccount(Int32 id) : base(id) { }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        protected internal SlPurchaseRequestOrderAccount(VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrderAccount account) : base(account) { }

        /// <summary>
        /// Returns an instance of the type PurchaseRequestOrderAccount from the instance of the SlPurchaseRequestOrderAccount type.
        /// </summary>
        /// <param name="slAccount">(SlPurchaseRequestOrderAccount) The instance.</param>
        public static implicit operator PurchaseRequestOrderAccount(SlPurchaseRequestOrderAccount slAccount)
        {
            // A null wrapper converts to null rather than throwing, and a non-null one hands back
            // its own Target, not a copy.
            return slAccount == null ? null : slAccount.Target;
        }
        /// <summary>
        /// Returns an instance of the type SlPurchaseRequestOrderAccount from the instance of the PurchaseRequestOrderAccount type.
        /// </summary>
        /// <param name="account">(PurchaseRequestOrderAccount) The instance.</param>
        public static implicit operator SlPurchaseRequestOrderAccount(PurchaseRequestOrderAccount account)
        {
            // Each conversion builds a new wrapper, so two conversions of the same business object
            // give two different wrapper references over one Target. Null stays null.
            return account == null ? null : new SlPurchaseRequestOrderAccount(account);
        }

        /// <summary>
        /// Get's or set's the object for the property Account.
        /// </summary>
        public SlAccount Account { get { return this.Target.Account; } set { this.Target.Account = value; } }
        /// <summary>
        /// Get's or set's the object for the property PurchaseRequestOrder.
        /// </summary>
        public SlPurchaseRequestOrder PurchaseRequestOrder { get { return this.Target.PurchaseRequestOrder; } set { this.Target.PurchaseRequestOrder = value; } }
    }
}
