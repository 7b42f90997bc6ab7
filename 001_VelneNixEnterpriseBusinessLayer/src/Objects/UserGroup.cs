using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Links a user to a group.
    /// </summary>
    [Table("UserGroup")]
    public class UserGroup : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        [Column("UserId")]
        private int userId;

        [Column("GroupId")]
        private int groupId;

        #endregion

        #region Constructors

        public UserGroup()
        {
        }

        public UserGroup(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// The user and the group (role) linked; ShUserGroupCollection lists the links by either.
        /// </summary>
        public int UserId { get => userId; set => userId = value; }

        public int GroupId { get => groupId; set => groupId = value; }

        #endregion
    }
}
