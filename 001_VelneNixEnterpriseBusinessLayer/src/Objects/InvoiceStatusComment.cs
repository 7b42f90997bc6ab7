/*
 * Holds one status note for an invoice: the approval and posting states, the comment text, a
 * timestamp, and the invoice and user it belongs to, each mapped to a column of the
 * InvoiceStatusComment table. The Invoice and User references are not mapped themselves. They
 * follow the stored ids: each is built from its id on first read, and assigning one writes its Id
 * back.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A comment left when an invoice's approval or posting state changed.
    /// </summary>
    [Table("InvoiceStatusComment")]
    public class InvoiceStatusComment : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ApprovalStatus")]
        private Invoice.StatusApproval approvalStatus;
        [Column("Comment")]
        private string comment;
        [Column("DTS")]
        private DateTime dTS;
        /// <summary>
        /// Not mapped: only invoiceId is stored, and this caches the object that the Invoice
        /// property builds or receives.
        /// </summary>
        private Invoice invoice;
        [Column("InvoiceId")]
        private int invoiceId;
        [Column("PostingStatus")]
        private Invoice.StatusPosted postingStatus;
        private User user;
        [Column("UserId")]
        private int userId;

        #endregion

        #region Constructors

        public InvoiceStatusComment()
        {
        }

        public InvoiceStatusComment(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Invoice.StatusApproval ApprovalStatus
        {
            get { return approvalStatus; }
            set { approvalStatus = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public DateTime DTS
        {
            get { return dTS; }
            set { dTS = value; }
        }

        public Invoice Invoice
        {
            get
            {
                // Built with new Invoice(invoiceId) only on the first read with a nonzero id, then
                // cached. This getter does not load it. With id 0 the getter returns null.
                if (invoice == null && invoiceId != 0)
                {
                    invoice = new Invoice(invoiceId);
                }

                return invoice;
            }
            set
            {
                // Assigning null sets the id to 0, so a later read returns null.
                invoiceId = value?.Id ?? 0;
                invoice = value;
            }
        }

        public int InvoiceId
        {
            get { return invoiceId; }
            // Setting the id alone leaves any cached Invoice in place, so Invoice can still return
            // the object built for the old id.
            set { invoiceId = value; }
        }

        public Invoice.StatusPosted PostingStatus
        {
            get { return postingStatus; }
            set { postingStatus = value; }
        }

        public User User
        {
            get
            {
                // Same rule as Invoice: a nonzero userId gives a cached new User and 0 gives null.
                // UserId's setter does not reset the cache.
                if (user == null && userId != 0)
                {
                    user = new User(userId);
                }

                return user;
            }
            set
            {
                userId = value?.Id ?? 0;
                user = value;
            }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion
    }
}
