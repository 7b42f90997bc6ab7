/*
 * Service-layer wrapper over a business CommentStatus, which records for a comment and a user
 * whether it was seen and an optional notification id. Properties pass straight through to Target.
 * Implicit operators convert between wrapper and business object, and one method marks many
 * comments as seen through the business layer.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlCommentStatus : SlObject<CommentStatus>, ISinglePrimaryKeyEntity
    {
        #region Enumerators

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion
		
        #region Attributes

        public Int32 Id => Target.Id;

        /// <summary>
        /// Protected, so only this class and subclasses can read or set the comment link; outside
        /// callers see just UserId, Seen and NotificationId.
        /// </summary>
        protected Int32 CommentId
        {
            get { return Target.CommentId; }
            set { Target.CommentId = value; }
        }

        public Int32 UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public Boolean Seen
        {
            get { return Target.Seen; }
            set { Target.Seen = value; }
        }

        public Int32? NotificationId
        {
            get { return Target.NotificationId; }
            set { Target.NotificationId = value; }
        }

        #endregion

        #region Life Cycle

        public SlCommentStatus()
            : base()
        {
        }

        public SlCommentStatus(Int32 id)
            : base(id)
        {
        }

        protected internal SlCommentStatus(CommentStatus blObject)
            : base(blObject)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Works only from its three arguments, not from this instance's UserId, and returns the
        /// business layer's Boolean unchanged.
        /// </summary>
        public Boolean SetAllCommentsAsSeen(Int32 userId, Int32 entityId, Int32 entityType)
        {
            return Target.SetAllCommentsAsSeen(userId, entityId, entityType);
        }

        #endregion

        #region Operators

        public static implicit operator CommentStatus(SlCommentStatus slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator SlCommentStatus(CommentStatus blObject)
        {
            return blObject == null ? null : new SlCommentStatus(blObject);
        }

        #endregion
    }
}
