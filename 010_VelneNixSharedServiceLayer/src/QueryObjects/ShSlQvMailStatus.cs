/*
 * Wraps one business-layer mail-status row. Its unique identifier, sent status, error message,
 * email and attempted recipient are read-write properties that pass straight through to the
 * wrapped object. Implicit conversions move between the wrapper and the business row, mapping null
 * to null. ShSlQvMailStatusCollection relies on them to wrap loaded rows and to unwrap items it
 * adds.
 */
namespace VelneNix.Shared.ServiceLayer.QueryObjects
{

    public class ShSlQvMailStatus : Base.SlDynamicVolatileObject<BusinessLayer.QueryObjects.ShQvMailStatus>
    {
        public System.Guid UniqueIdentifier
        {
            get
            {
                return Target.UniqueIdentifier;
            }
            set
            {
                Target.UniqueIdentifier = value;
            }
        }

        /// <summary>
        /// The status enum is the business layer's own type, not a service-layer copy, so callers
        /// compare against its members directly.
        /// </summary>
        public VelneNix.Shared.BusinessLayer.QueryObjects.ShQvMailStatus.MailStatusEnum SentStatus
        {
            get
            {
                return Target.SentStatus;
            }
            set
            {
                Target.SentStatus = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return Target.ErrorMessage;
            }
            set
            {
                Target.ErrorMessage = value;
            }
        }

        public string Email
        {
            get
            {
                return Target.Email;
            }
            set
            {
                Target.Email = value;
            }
        }

        public string AtemptedRecipient
        {
            get
            {
                return Target.AtemptedRecipient;
            }
            set
            {
                Target.AtemptedRecipient = value;
            }
        }

        public ShSlQvMailStatus() : 
                base()
        {
        }

        public ShSlQvMailStatus(string connectionString) : 
                base(connectionString)
        {
        }

        /// <summary>
        /// This constructor is public, unlike the protected internal wrapping constructors of the
        /// entity wrappers, so any caller can wrap an existing business row.
        /// </summary>
        public ShSlQvMailStatus(VelneNix.Shared.BusinessLayer.QueryObjects.ShQvMailStatus mailStatus) : 
                base(mailStatus)
        {
        }

        /// <summary>
        /// Returns the wrapped row itself, not a copy.
        /// </summary>
        public static implicit operator VelneNix.Shared.BusinessLayer.QueryObjects.ShQvMailStatus(ShSlQvMailStatus qvMailStatus)
        {
            if ((qvMailStatus != null))
            {
                return qvMailStatus.Target;
            }
            else
            {
                return null;
            }
        }

        public static implicit operator ShSlQvMailStatus(VelneNix.Shared.BusinessLayer.QueryObjects.ShQvMailStatus qvMailStatus)
        {
            if ((qvMailStatus != null))
            {
                return new ShSlQvMailStatus(qvMailStatus);
            }
            else
            {
                return null;
            }
        }
    }
}
