/*
 * Gives invoices whose lines are not tied to purchase orders their own line collection, and saves
 * those lines as its override of Invoice's SaveItems. Items is filled lazily from the invoice's
 * Id, and each line is stamped with that Id before it is saved.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// An invoice whose lines are not tied to a purchase order. It is stored as an Invoice and
    /// shares the Invoice attribute container; its lines are InvoiceItemWithoutPO.
    /// </summary>
    public class InvoiceWithoutPO : Invoice
    {
        #region Fields

        private InvoiceItemWithoutPOCollection items;

        #endregion

        #region Constructors

        public InvoiceWithoutPO()
        {
        }

        public InvoiceWithoutPO(int id) : base(id)
        {
        }

        public InvoiceWithoutPO(Guid guid) : base(guid)
        {
        }

        public InvoiceWithoutPO(Guid guid, Guid companyGuid) : base(guid, companyGuid)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base Items rather than overriding it, so code holding this object as an
        /// Invoice reads the base property, not this collection.
        /// </summary>
        public new InvoiceItemWithoutPOCollection Items
        {
            get
            {
                // With Id 0 there is nothing to query, so an unsaved invoice returns null here
                // unless a collection was assigned.
                if (items == null && Id != 0)
                {
                    items = new InvoiceItemWithoutPOCollection(InvoiceItemWithoutPOCollection.Filter.ByInvoice, Id);
                }

                return items;
            }
            set { items = value; }
        }

        /// <summary>
        /// BaseType is the direct parent of the runtime type. For this class that is Invoice, so
        /// the attributes come from the Invoice container.
        /// </summary>
        public override ShAttributeContainerDefinition ContainerDefinition => AttributeManager.ContainerManager.GetContainerByType(this.GetType().BaseType.FullName);

        #endregion

        #region Methods

        protected override bool SaveItems(List<string> validationMessages)
        {
            // The first line that fails stops the loop and returns false with its messages. Lines
            // saved before it are not undone here.
            foreach (InvoiceItemWithoutPO item in Items)
            {
                // Stamps each line with this invoice's Id so new lines point to it.
                item.InvoiceId = Id;
                if (!item.Save(out List<string> itemMessages))
                {
                    validationMessages.AddRange(itemMessages);
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
