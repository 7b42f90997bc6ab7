/*
 * Maps one row of shared.UserBccEmailDetail: a blind-copy address, the header it belongs to, an
 * optional event id and an object type. The id can only be set through the constructor, and the
 * other values are plain read-write properties. UserBccEmailHeader.Save sets HeaderId and saves
 * these rows.
 */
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
        [Column("HeaderId")]
        private int headerId;
        [Column("Email")]
        private string email;
        /// <summary>
        /// Nullable, so an address may be stored with no event.
        /// </summary>
        [Column("EventId")]
        private int? eventId;
        [Column("ObjectType")]
        private int objectType;

        #endregion

        #region Constructors

        public UserBccEmailDetail()
        {
        }

        /// <summary>
        /// Id has no setter, so this constructor is the only way to give an instance a known id.
        /// </summary>
        public UserBccEmailDetail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// The user's header (UserBccEmailHeader) the address belongs to.
        /// </summary>
        public int HeaderId { get => headerId; set => headerId = value; }

        public string Email { get => email; set => email = value; }

        public int? EventId { get => eventId; set => eventId = value; }

        public int ObjectType { get => objectType; set => objectType = value; }

        #endregion
    }
}
