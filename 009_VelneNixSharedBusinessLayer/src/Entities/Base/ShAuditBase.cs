using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
    using BusinessLayer.Audit.Enumeration;
    using BusinessLayer.Entities.Base;
    using BusinessLayer.Interfaces;
    using BusinessLayer.Audit.Interfaces;
    using Metadata;
    using DAL;

    /// <summary>
    /// Represents a <see cref="PersistentEntity"/> but also holds metadata related with user-audit
    /// </summary>
    public abstract class ShAuditBase : PersistentEntity, IAudible
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        public ShAuditBase()
        {
        }
        #region Private Fields



        /// <summary>
        /// The field, not the property, carries the column mapping, so renaming the field leaves
        /// the stored column name unchanged.
        /// </summary>
        [Column("CreatedBy")]
        protected int createdById;
        /// <summary>
        /// Id of user who created this instance.
        /// </summary>
        public int CreatedById
        {
            get { return createdById; }
            set { createdById = value; }
        }


        [Column("CreatedOn")]
        protected DateTime createdOn;
        /// <summary>
        /// Date at which it has been created.
        /// </summary>
        public DateTime CreatedOn
        {
            get { return this.createdOn; }
            set { this.createdOn = value; }
        }

        [Column("ModifiedBy")]
        protected int? modifiedById;
        /// <summary>
        /// Id of user who modify this instance.
        /// </summary>
        public int? ModifiedById
        {
            get { return this.modifiedById; }
            set { this.modifiedById = value; }
        }

        [Column("ModifiedOn")]
        protected DateTime? modifiedOn = null;
        /// <summary>
        /// Date at which it has been modified.
        /// </summary>
        public DateTime? ModifiedOn
        {
            get
            {
                return this.modifiedOn;
            }
            set { this.modifiedOn = value; }
        }



        /// <summary>
        /// A virtual column is read from query results and is not one of the stored columns of the
        /// table.
        /// </summary>
        [VirtualColumn("CreatedByName")]
        protected string createdByName = null;
        /// <summary>
        /// User name of user who created this instance.
        /// </summary>
        public string CreatedByName
        {
            get { return this.createdByName; }
            set { this.createdByName = value; }
        }

        [VirtualColumn("ModifiedByName")]
        protected string modifiedByName = null;
        /// <summary>
        /// User name of user who modified this instance.
        /// </summary>
        public string ModifiedByName
        {
            get { return this.modifiedByName; }
            set { this.modifiedByName = value; }
        }
        #endregion Private Fields


        #region Protected Methods

        /// <summary>
        ///  Invoked before the creation of the instance.
        /// </summary>
        protected override void ApplyCreateChanges()
        {
            // Stored in UTC; anything that displays it must convert it to local time.
            this.CreatedOn = DateTime.UtcNow;
            // Requires a current user; unlike the update path, an id of -1 is stored as it is.
            this.CreatedById = StaticProxy.UserManager.CurrentUser.Id;
        }

        /// <summary>
        /// Invoked before the modification of the instance.
        /// </summary>
        protected override void ApplyUpdateChanges()
        {
            this.ModifiedOn = DateTime.UtcNow;
            // A current-user id of -1 is stored as 1, so every modification records some user id.
            this.ModifiedById = StaticProxy.UserManager.CurrentUser.Id.Equals(-1) ? 1 : StaticProxy.UserManager.CurrentUser.Id;
        }
        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Instructs the <see cref="AuditTrailManager"/> to create an audit trail event
        /// </summary>
        /// <param name="comment"></param>
        /// <param name="eventMessage"></param>
        public virtual void ApplyCommentAuditTrail(string comment, string eventMessage)
        {
            // Nothing is audited when the comment is empty, no audit manager is set, or comment
            // auditing is turned off; the eventMessage argument is not used.
            if (!string.IsNullOrEmpty(comment) && StaticProxy.AuditTrailManager != null && IsCommentAuditTrailEnabled)
            {
                StaticProxy.AuditTrailManager.Audit(this, comment, AuditableAction.Comment);
            }
        }


        #endregion Public Methods

    }
}
