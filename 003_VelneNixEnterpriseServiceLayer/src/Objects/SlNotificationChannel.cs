/*
 * Wraps a NotificationChannel business object, held as Target by the audit base, and exposes its
 * fields as properties that read and write Target with no state of their own. Create and Update
 * run the business-layer operation and cast its result into the local ValidationResult. Only on
 * Success do they fire the base notification and then set the static
 * NotificationChannel.AllNotificationChannels to null. The implicit operators let callers pass
 * either type where the other is expected, and null maps to null both ways.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlNotificationChannel : SlAuditBase<NotificationChannel>, ISinglePrimaryKeyEntity
    {
        #region Enums
        /// <summary>
        /// Named channel numbers start at 1, but nothing in this class checks ChannelType against
        /// them, so any int can be stored.
        /// </summary>
        public enum Channels
        {
            UI = 1,
            Email = 2,
            MSTeams = 3,
            Slack = 4
        }
        /// <summary>
        /// Member order matters because Create and Update cast a number into this enum: 0 is
        /// NoPermissions, 1 is Error and 2 is Success, so reordering the members changes what each
        /// result means.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
        #endregion

        #region Constructors
        public SlNotificationChannel() { }
        public SlNotificationChannel(int id) : base(id) { }

        protected internal SlNotificationChannel(NotificationChannel notificationChannel) : base(notificationChannel)
        {

        }
        #endregion

        #region Attributes

        public int Id
        {
            get
            {
                return Target.Id;
            }
            set
            {
                Target.Id = value;
            }
        }
        public bool IsActive
        {
            get
            {
                return Target.IsActive;
            }
            set
            {
                Target.IsActive = value;
            }
        }
        public int UserId
        {
            get
            {
                return Target.UserId;
            }
            set
            {
                Target.UserId = value;
            }
        }
        public int NotificationType
        {
            get
            {
                return Target.NotificationType;
            }
            set
            {
                Target.NotificationType = value;
            }
        }
        public int ChannelType
        {
            get
            {
                return Target.ChannelType;
            }
            set
            {
                Target.ChannelType = value;
            }
        }
        public string UserEmail
        {
            get
            {
                return Target.UserEmail;
            }
            set
            {
                Target.UserEmail = value;
            }
        }

        /// <summary>
        /// The stored int is cast without a range check, so a value with no named NotificationTypes
        /// member still reaches ToLocalizedString as an unnamed enum value.
        /// </summary>
        public string NotificationTypeToString
        {
            get
            {
                SlNotification.NotificationTypes lastNotificationType = (SlNotification.NotificationTypes)NotificationType;
                return lastNotificationType.ToLocalizedString();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// On a failed create neither the notification nor the static reset runs, and
        /// validationMessages is whatever Target.Create assigned.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages);
            if (result == ValidationResult.Success)
            {
                NotifyOnCreate();
                // The static is set to null only after a successful write, and after the
                // notification, so the next reader finds null there instead of a set that predates
                // the change.
                NotificationChannel.AllNotificationChannels = null;
            }
            return result;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages);
            if (result == ValidationResult.Success)
            {
                NotifyOnUpdate();
                NotificationChannel.AllNotificationChannels = null;
            }
            return result;
        }

        public static implicit operator NotificationChannel(SlNotificationChannel slNotificationChannel)
        {
            return slNotificationChannel == null ? null : slNotificationChannel.Target;
        }
        /// <summary>
        /// A new wrapper is built on each conversion, so two conversions of the same entity give
        /// distinct wrapper objects.
        /// </summary>
        public static implicit operator SlNotificationChannel(NotificationChannel notificationChannel)
        {
            return notificationChannel == null ? null : new SlNotificationChannel(notificationChannel);
        }
        #endregion
    }
}
