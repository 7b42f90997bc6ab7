using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// An address that gets a blind copy of a user's e-mails of one kind.
    /// </summary>
    [Table("shared.UserBccEmailDetail")]
    public class UserBccEmailDetail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [VirtualColumn("Email")]
        private string email;
        [VirtualColumn("EventId")]
        private int? eventId;
        [VirtualColumn("ObjectType")]
        private int objectType;

        #endregion

        #region Constructors

        public UserBccEmailDetail()
        {
        }

        public UserBccEmailDetail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Email => email;

        public int? EventId => eventId;

        public int ObjectType => objectType;

        #endregion
    }
}
