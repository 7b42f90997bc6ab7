/*
 * Wraps one detail line of an integration run: the object it concerns, its external reference,
 * validation output, object details and a foreign key. It is tied to its parent run both by
 * IntegrationHistoryId and by the IntegrationMaster wrapper. Properties pass straight through to
 * Target, and Create forwards to the business object.
 */
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlIntegrationHistoryDetail
      : SlAuditBase<IntegrationHistoryDetail>, ISinglePrimaryKeyEntity
    {
        #region [ Constructors ]

        public SlIntegrationHistoryDetail() { }

        public SlIntegrationHistoryDetail(int id)
            : base(id)
        { }

        protected internal SlIntegrationHistoryDetail(IntegrationHistoryDetail historyDetail)
            : base(historyDetail)
        { }

        #endregion

        #region [ Auxiliar Enumerators ]

        public enum ValidationResult
        {
            Error,
            Success
        }
        public enum IntegrationOperation
        {
            Import,
            Export
        }

        #endregion

        #region [ Properties ]

        public int Id => Target.Id;

        public int IntegrationHistoryId 
        { 
            get { return Target.IntegrationHistoryId; } 
            set { Target.IntegrationHistoryId = value; }
        }
        /// <summary>
        /// Nullable, so a detail line can exist without pointing at a local object.
        /// </summary>
        public int? ObjectId
        {
            get { return Target.ObjectId; }
            set { Target.ObjectId = value; }
        }
        public string ExternalReference
        {
            get { return Target.ExternalReference; }
            set { Target.ExternalReference = value; }
        }
        public string ValidationResultMessage
        {
            // This property is backed by the business object's member spelled
            // ValicationResultMessage, so a search for one name will not find the other.
            get { return Target.ValicationResultMessage; }
            set { Target.ValicationResultMessage = value; }
        }
        public string ValidationMessages
        {
            get { return Target.ValidationMessages; }
            set { Target.ValidationMessages = value; }
        }
        public string ObjectDetails
        {
            get { return Target.ObjectDetails; }
            set { Target.ObjectDetails = value; }
        }
        public string ForeignKey
        {
            get { return Target.ForeignKey; }
            set { Target.ForeignKey = value; }
        }

        #endregion

        #region [ Navigation Properties ]

        /// <summary>
        /// The same parent link is also held as the IntegrationHistoryId key. Setting one of them
        /// in this class does not by itself update the other.
        /// </summary>
        public SlIntegrationHistory IntegrationMaster
        {
            get { return Target.IntegrationMaster; }
            set { Target.IntegrationMaster = value; }
        }

        #endregion
        #region [ Public Methods ]

        /// <summary>
        /// This is a plain cast by underlying value, so Error (0) and Success (1) must sit at the
        /// same numeric positions in the business object's result enum.
        /// </summary>
        public ValidationResult Create()
        {
            return (ValidationResult)Target.Create();
        }

        #endregion

        #region [ Implicit Converters ]

        public static implicit operator IntegrationHistoryDetail(SlIntegrationHistoryDetail slExternal) =>
            slExternal == null ? null : slExternal.Target;

        public static implicit operator SlIntegrationHistoryDetail(IntegrationHistoryDetail external) =>
            external == null ? null : new SlIntegrationHistoryDetail(external);

        #endregion
    }
}
