/*
 * Records one item handled within an integration run as a row of IntegrationHistoryDetail. The row
 * holds the object and its external reference, a foreign key, and the run's result messages. It
 * links to a run through two keys, IntegrationHistoryId and the nullable IntegrationMasterId; only
 * the latter backs the IntegrationMaster property. Create saves the row and reports Error on a
 * false result or an exception.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One record handled in an integration run, with its result.
    /// </summary>
    [Table("IntegrationHistoryDetail")]
    public class IntegrationHistoryDetail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ExternalReference")]
        private string externalReference;
        [Column("ForeignKey")]
        private string foreignKey;
        [Column("IntegrationHistoryId")]
        private int integrationHistoryId;
        [Column("IntegrationMasterId")]
        private int? integrationMasterId;
        /// <summary>
        /// Has no Column attribute; it caches the object for IntegrationMaster, which the property
        /// keeps in step with integrationMasterId.
        /// </summary>
        private IntegrationHistory integrationMaster;
        [Column("ObjectDetails")]
        private string objectDetails;
        [Column("ObjectId")]
        private int? objectId;
        [Column("ValicationResultMessage")]
        private string valicationResultMessage;
        [Column("ValidationMessages")]
        private string validationMessages;

        #endregion

        #region Constructors

        public IntegrationHistoryDetail()
        {
        }

        public IntegrationHistoryDetail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string ExternalReference
        {
            get { return externalReference; }
            set { externalReference = value; }
        }

        public string ForeignKey
        {
            get { return foreignKey; }
            set { foreignKey = value; }
        }

        public int IntegrationHistoryId
        {
            get { return integrationHistoryId; }
            set { integrationHistoryId = value; }
        }

        public IntegrationHistory IntegrationMaster
        {
            get
            {
                // The object is built once, and only for a non-null, non-zero id. It is
                // constructed from the id alone and not loaded here, so its other properties keep
                // their defaults until something loads it. A null or zero id returns null.
                if (integrationMaster == null && integrationMasterId.HasValue && integrationMasterId.Value != 0)
                {
                    integrationMaster = new IntegrationHistory(integrationMasterId.Value);
                }

                return integrationMaster;
            }
            set
            {
                // Setting null clears the id too, so the getter will not rebuild an object.
                // Setting an object takes its Id, which is 0 for a run made with the parameterless
                // constructor, and 0 is then treated like no link.
                integrationMasterId = value?.Id;
                integrationMaster = value;
            }
        }

        public string ObjectDetails
        {
            get { return objectDetails; }
            set { objectDetails = value; }
        }

        public int? ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public string ValicationResultMessage
        {
            get { return valicationResultMessage; }
            set { valicationResultMessage = value; }
        }

        public string ValidationMessages
        {
            get { return validationMessages; }
            set { validationMessages = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the detail row; details is written by the integration jobs themselves, so no
        /// user permission is asked.
        /// </summary>
        public ValidationResult Create()
        {
            try
            {
                // Save runs on every call, with no Update branch. A false return and a caught
                // exception both give Error, and only the exception is logged.
                return Save() ? ValidationResult.Success : ValidationResult.Error;
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
                return ValidationResult.Error;
            }
        }

        #endregion

        /// <summary>
        /// Only Error (0) and Success (1); this class has no permission outcome.
        /// </summary>
        public enum ValidationResult
        {
            Error,
            Success
        }
    }
}
