/*
 * Maps rows of qvMailStatus onto a DynamicVolatileEntity. Each protected field carries the
 * VirtualColumn name it binds to, and the public properties only read and write those fields. Both
 * constructors pass construction straight to the base class, one with a connection string and one
 * without.
 */
using System;

using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Shared.BusinessLayer.QueryObjects
{
    [Table("qvMailStatus")]
    public class ShQvMailStatus : DynamicVolatileEntity
    {
        public enum Filter { ByUniqueIdentifier };
        /// <summary>
        /// The explicit values fix the underlying integers. Because 0 is NotSent, a new instance's
        /// sentStatus reads as NotSent until it is set.
        /// </summary>
        public enum MailStatusEnum
        {
            NotSent = 0,
            SendingInProgress = 1,
            Failed = 2
        }

        [VirtualColumn("SentStatus")] protected MailStatusEnum sentStatus;
        [VirtualColumn("UniqueIdentifier")] protected Guid uniqueIdentifier;
        [VirtualColumn("ErrorMessage")] protected string errorMessage;
        [VirtualColumn("Email")] protected string email;
        [VirtualColumn("AtemptedRecipient")] protected string atemptedRecipient;

        public Guid UniqueIdentifier
        {
            get { return this.uniqueIdentifier; }
            set { this.uniqueIdentifier = value; }
        }

        public MailStatusEnum SentStatus
        {
            get { return this.sentStatus; }
            set { this.sentStatus = value; }
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

        public string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        public string AtemptedRecipient
        {
            get { return this.atemptedRecipient; }
            set { this.atemptedRecipient = value; }
        }

        public ShQvMailStatus() : base() { }
        /// <summary>
        /// Only the base class receives the connection string; this class never reads it.
        /// </summary>
        public ShQvMailStatus(string connectionString) : base(connectionString) { }
    }
}
