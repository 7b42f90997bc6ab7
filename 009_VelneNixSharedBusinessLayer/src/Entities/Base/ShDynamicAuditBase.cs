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
    /// Represents a <see cref="DynamicPersistentEntity"/> but also holds metadata related with user-audit
    /// </summary>
    public abstract class ShDynamicAuditBase : DynamicPersistentEntity, IAudible
    {
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="connectionString"></param>
        public ShDynamicAuditBase(string connectionString) : base(connectionString)
        {
        }
        #region Private Fields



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



        [VirtualColumn("CreatedByName")]
        protected string createdByName = null;
        /// <summary>
        /// User name of user who created this instance.
        /// </summary>
        public string CreatedByName => createdByName;

        [VirtualColumn("ModifiedByName")]
        protected string modifiedByName = null;
        /// <summary>
        /// User name of user who modified this instance.
        /// </summary>
        public string ModifiedByName => modifiedByName;


        /// <summary>
        /// These fields are declared but not read or written by this class.
        /// </summary>
        private IUser createdBy;
        private IUser modifiedBy;

        #endregion Private Fields



        #region Protected Methods

        /// <summary>
        ///  Invoked before the creation of the instance.
        /// </summary>
        protected override void ApplyCreateChanges()
        {
            // Same rules as ShAuditBase: UTC time and the raw current-user id.
            this.CreatedOn = DateTime.UtcNow;
            this.CreatedById = StaticProxy.UserManager.CurrentUser.Id;
        }

        /// <summary>
        /// Invoked before the modification of the instance.
        /// </summary>
        protected override void ApplyUpdateChanges()
        {
            this.ModifiedOn = DateTime.UtcNow;
            // A current-user id of -1 is stored as 1, the same as in ShAuditBase.
            this.ModifiedById = StaticProxy.UserManager.CurrentUser.Id.Equals(-1) ? 1 : StaticProxy.UserManager.CurrentUser.Id;
        }
        #endregion Protected Methods

    }
}
