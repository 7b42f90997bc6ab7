/*
 * Wraps an invoice status comment entity for the service layer, and every property reads or writes
 * the wrapped Target. The status properties convert between the service-layer and entity enums.
 * User and Invoice cast the related entities back to wrappers. ShortComment and RestComment split
 * the stored text at its fourth semicolon, using the private recursive IndexOfNth. Save returns
 * the entity's own result, and the implicit operators let the wrapper and the entity be passed
 * interchangeably, with null mapping to null.
 */
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using Entities = VelneNix.Enterprise.BusinessLayer.Objects;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlInvoiceStatusComment : SlObject<Entities.InvoiceStatusComment>, ISinglePrimaryKeyEntity
    {
        public int Id
        {
            get { return Target.Id; }
        }

        public int InvoiceId
        {
            get { return Target.InvoiceId; }
            set { Target.InvoiceId = value; }
        }

        public string Comment
        {
            get { return Target.Comment; }
            set { Target.Comment = value; }
        }

        public DateTime DTS
        {
            get { return Target.DTS; }
            set { Target.DTS = value; }
        }

        /// <summary>
        /// Converts by underlying numeric value in both directions, so SlInvoice.StatusPosted and
        /// Entities.Invoice.StatusPosted must keep matching numbers; ApprovalStatus below follows
        /// the same rule.
        /// </summary>
        public SlInvoice.StatusPosted PostingStatus
        {
            get { return (SlInvoice.StatusPosted)Target.PostingStatus; }
            set { Target.PostingStatus = (Entities.Invoice.StatusPosted)value; }
        }

        public SlInvoice.StatusApproval ApprovalStatus
        {
            get { return (SlInvoice.StatusApproval)Target.ApprovalStatus; }
            set { Target.ApprovalStatus = (Entities.Invoice.StatusApproval)value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public string ShortComment
        {
            get
            {
                // For "a;b;c;d;e" the fourth semicolon is at index 7, giving "a;b;c;d". With fewer
                // than four semicolons the search yields -1 and the whole comment is returned.
                // Comment must be non-null, since IndexOf is called on it.
                int indexOf = IndexOfNth(Comment, ';', 4);
                if (indexOf > 0)
                {
                    return Comment.Substring(0, indexOf);
                }
                return Comment;
            }
        }

        public string RestComment
        {
            get
            {
                // Same split as ShortComment: "a;b;c;d;e" yields "e", and text with fewer than
                // four semicolons yields an empty string rather than null.
                int indexOf = IndexOfNth(Comment, ';', 4);
                if (indexOf > 0)
                {
                    return Comment.Substring(indexOf + 1);
                }
                return string.Empty;
            }
        }

        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = value; }
        }

        public SlInvoice Invoice
        {
            get { return (SlInvoice)Target.Invoice; }
            set { Target.Invoice = value; }
        }

        public SlInvoiceStatusComment()
        {
        }

        public SlInvoiceStatusComment(int id) : base(id)
        {
        }

        protected internal SlInvoiceStatusComment(Entities.InvoiceStatusComment invoiceStatusComment) : base(invoiceStatusComment)
        {
        }

        public bool Save()
        {
            return Target.Save();
        }

        /// <summary>
        /// Finds the nth occurrence by recursing past each hit. For nth 4 in "a;b;c;d;e" it finds
        /// 1, then searches from 2, 4 and 6 and returns 7. A miss at any step returns -1 at once.
        /// </summary>
        private static int IndexOfNth(string str, char c, int nth, int startPosition = 0)
        {
            int index = str.IndexOf(c, startPosition);
            if (index >= 0 && nth > 1)
            {
                return IndexOfNth(str, c, nth - 1, index + 1);
            }
            return index;
        }

        public static implicit operator Entities.InvoiceStatusComment(SlInvoiceStatusComment slInvoiceStatusComment)
        {
            return ReferenceEquals(slInvoiceStatusComment, null) ? null : slInvoiceStatusComment.Target;
        }

        public static implicit operator SlInvoiceStatusComment(Entities.InvoiceStatusComment invoiceStatusComment)
        {
            // Each conversion from an entity builds a new wrapper object, so converting the same
            // entity twice gives two distinct wrappers.
            return ReferenceEquals(invoiceStatusComment, null) ? null : new SlInvoiceStatusComment(invoiceStatusComment);
        }
    }
}
