/*
 * Records one run of an integration as a row of the IntegrationHistory table. The row holds which
 * integration ran, the kind of object, the operation, an email and a message. A caller fills the
 * properties and calls Create, which saves the row and turns a false result or an exception into
 * Error. IntegrationHistoryDetail rows point back to a run through its key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One run of an integration with an accounting system.
    /// </summary>
    [Table("IntegrationHistory")]
    public class IntegrationHistory : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Email")]
        private string email;
        [Column("Integration")]
        private ExternalReference.IntegrationType integration;
        [Column("Message")]
        private string message;
        /// <summary>
        /// The @ prefix lets the C# keyword object serve as the field name; the column and the
        /// property are named Object.
        /// </summary>
        [Column("Object")]
        private EntityType @object;
        [Column("Operation")]
        private IntegrationHistory.IntegrationOperation operation;

        #endregion

        #region Constructors

        public IntegrationHistory()
        {
        }

        public IntegrationHistory(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public ExternalReference.IntegrationType Integration
        {
            get { return integration; }
            set { integration = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public EntityType Object
        {
            get { return @object; }
            set { @object = value; }
        }

        public IntegrationHistory.IntegrationOperation Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the history row; the history is written by the integration jobs themselves, so no
        /// user permission is asked.
        /// </summary>
        public ValidationResult Create()
        {
            try
            {
                // Save is called on every call, with no Update branch, so Create is for writing
                // the row. A false return and a caught exception both give Error, and only the
                // exception is logged.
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
        /// No values are given, so the members take 0 to 3 in declaration order.
        /// </summary>
        public enum IntegrationOperation
        {
            Import,
            Export,
            Unpost,
            Connect
        }

        /// <summary>
        /// The order differs from the Imp classes: Error is 0, Success 1 and NoPermissions 2.
        /// Create never returns NoPermissions.
        /// </summary>
        public enum ValidationResult
        {
            Error,
            Success,
            NoPermissions
        }
    }
}
