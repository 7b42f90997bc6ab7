using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// An application a user may use.
    /// </summary>
    [Table("UserApplication")]
    public class UserApplication : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        [Column("UserId")]
        private int userId;

        [Column("IsActive")]
        private bool isActive;

        #endregion

        #region Constructors

        public UserApplication()
        {
        }

        public UserApplication(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// The user who may use the application, and whether that is in force; ApplicationCollection
        /// lists them all, the active ones or a user's.
        /// </summary>
        public int UserId { get => userId; set => userId = value; }

        public bool IsActive { get => isActive; set => isActive = value; }

        #endregion
    }
}
