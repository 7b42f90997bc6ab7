/*
 * Keeps each user's on/off setting for getting one notification type over one channel, and uses
 * those settings to trim e-mail recipient lists. All rows sit in one static collection that is
 * loaded on its first read and kept. Create and Update clear that collection after a successful
 * write, so the next read loads it again with the change. UsersToEmail reads the collection for
 * the ids of users whose e-mail channel for the type is off, then looks up each address as a user
 * to drop those ids.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A user's subscription to one notification type on one channel (Notification.ChannelTypes).
    /// </summary>
    [Table("NotificationChannel")]
    public class NotificationChannel : ShAuditBase, ISinglePrimaryKeyEntity
    {
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        /// <summary>
        /// Shared by every instance; null means not loaded yet, or cleared after a write.
        /// </summary>
        private static NotificationChannelCollection allNotificationChannels;

        [Key]
        [Column("Id")]
        private int id;

        [Column("UserId")]
        private int userId;

        [Column("NotificationType")]
        private int notificationType;

        [Column("ChannelType")]
        private int channelType;

        [Column("IsActive")]
        private bool isActive;

        [VirtualColumn("UserEmail")]
        private string userEmail;

        public NotificationChannel()
        {
        }

        public NotificationChannel(int id)
        {
            this.id = id;
        }

        public int Id { get { return id; } set { id = value; } }
        public int UserId { get { return userId; } set { userId = value; } }
        public int NotificationType { get { return notificationType; } set { notificationType = value; } }
        public int ChannelType { get { return channelType; } set { channelType = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public string UserEmail { get { return userEmail; } set { userEmail = value; } }

        /// <summary>
        /// Every channel row, loaded once and kept; set it to null to have it loaded again on the
        /// next read.
        /// </summary>
        public static NotificationChannelCollection AllNotificationChannels
        {
            get
            {
                if (allNotificationChannels == null)
                {
                    // The field is set only after Load, and it is set whatever Load returns; it
                    // stays until null is assigned through the setter.
                    var channels = new NotificationChannelCollection();
                    channels.Load();
                    allNotificationChannels = channels;
                }
                return allNotificationChannels;
            }
            set { allNotificationChannels = value; }
        }

        /// <summary>
        /// The addresses of the list that are to be e-mailed about this notification type: all
        /// but those of users whose e-mail channel for the type is switched off. A null list
        /// gives null.
        /// </summary>
        public static List<string> UsersToEmail(List<string> userEmails, int notificationType)
        {
            if (userEmails == null)
                return null;

            // Only users with an inactive e-mail row for this type are collected, so a user with
            // no row for the type, or an active one, is still e-mailed.
            var switchedOff = AllNotificationChannels
                .Where(nc => nc.NotificationType == notificationType && nc.ChannelType == (int)Notification.ChannelTypes.Email && !nc.IsActive)
                .Select(nc => nc.UserId)
                .ToList();

            return userEmails.Where(email =>
            {
                // Each address costs one user load. An address that loads no user is kept, since
                // only a loaded user's id can match. Example: for ["a", "b"] where b's user has id
                // 7 and 7 is switched off, the result is ["a"].
                var user = new User(email);
                return !(user.Load() && switchedOff.Contains(user.Id));
            }).ToList();
        }

        /// <summary>
        /// Casts the enum by number to the int overload.
        /// </summary>
        public static List<string> UsersToEmail(List<string> userEmails, Notification.NotificationTypes notificationType)
        {
            return UsersToEmail(userEmails, (int)notificationType);
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            if (!Save())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NotificationChannel_AddError_Message"));
                return ValidationResult.Error;
            }
            // Cleared only on success, so the next read of AllNotificationChannels reloads and
            // includes the new row.
            AllNotificationChannels = null;
            return ValidationResult.Success;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            if (!base.Update())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NotificationChannel_EditError_Message"));
                return ValidationResult.Error;
            }
            // The same reload rule as Create, so the changed row is read again.
            AllNotificationChannels = null;
            return ValidationResult.Success;
        }
    }
}
