/*
 * Maps a CommentStatus row that records, for one user and one comment, whether it has been seen,
 * with an optional notification id. Its only behaviour is a bulk call that marks all comments of
 * an entity as seen, through the ExSetCommentsAsSeen extension.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Whether a user has seen a comment.
    /// </summary>
    [Table("CommentStatus")]
    public class CommentStatus : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key, set through the id constructor or by loading; there is no setter.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("CommentId")]
        private int commentId;
        /// <summary>
        /// Nullable, so a status row can exist without a notification id.
        /// </summary>
        [Column("NotificationId")]
        private int? notificationId;
        [Column("Seen")]
        private bool seen;
        [Column("UserId")]
        private int userId;

        #endregion

        #region Constructors

        public CommentStatus()
        {
        }

        public CommentStatus(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int CommentId
        {
            get { return commentId; }
            set { commentId = value; }
        }

        public int? NotificationId
        {
            get { return notificationId; }
            set { notificationId = value; }
        }

        public bool Seen
        {
            get { return seen; }
            set { seen = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks every comment of the entity as seen by the user (ExCommentStatus's procedure).
        /// </summary>
        public bool SetAllCommentsAsSeen(int userId, int entityId, int entityType)
        {
            // The parameters shadow the instance's userId field, so this object's own UserId,
            // CommentId and other values play no part. The result is whatever the extension
            // reports.
            return this.ExSetCommentsAsSeen(userId, entityId, entityType);
        }

        #endregion
    }
}
