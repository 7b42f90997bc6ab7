namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.Attributes.Objects;
    using VelneNix.Shared.BusinessLayer.DAL;
    using VelneNix.Shared.ServiceLayer.Attributes.Objects;

    /// <summary>
    /// Adding a user, the user's own settings (profile, notification channels, second factor),
    /// the user's spending and the companies the user orders for.
    /// </summary>
    public partial class User
    {
        #region Create

        /// <summary>
        /// Adds the user with a new account, its attribute values, its permissions, limits and
        /// alert rights (or, in a batch that asks for it, the permissions of its role) and its
        /// default notification channels, in one transaction. Refused without the add-user
        /// permission, when the licence has no seat left (addresses of the two in-house domains
        /// aside, as for CreateAdmin), for a user name already taken and for an inactive admin.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages, bool isBatch = false, bool copyPermissionsFromRole = false)
        {
            validationMessages = new List<string>();
            User currentUser = (User)CurrentUser;

            if (!currentUser.HasAddPermissionForUser)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!this.Email.ToLower().EndsWith(OMITTED_PCMAIL_DOMAIN) && !this.Email.ToLower().EndsWith(OMITTED_PLMAIL_DOMAIN))
            {
                if (GetLicenseUsersLeft() <= 0)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_LicenseLimitReached_Message"));
                    return ValidationResult.LicenseLimitReached;
                }
            }

            User userWithSameName = new User(this.Username);
            if (userWithSameName.Load() && userWithSameName.Id != this.Id)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            if (this.IsAdmin && !this.IsActive)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CantSetAdminAsInactive_Message"));
                return ValidationResult.NoPermissions;
            }

            // The welcome e-mail sent after a create links to the password reset by this guid.
            if (this.PasswordResetGuid == Guid.Empty)
                this.PasswordResetGuid = Guid.NewGuid();

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    this.Account.Save();
                    this.AccountId = this.Account.Id;

                    if (!this.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_AddError_Message"));
                        context.Transaction.Rollback();
                        return ValidationResult.Error;
                    }

                    this.CreateNewAccountAuditTrail(validationMessages);

                    if (Attributes != null)
                    {
                        foreach (ShAttribute attribute in Attributes)
                        {
                            foreach (ShSlAttributeValue attributeValue in ((ShSlAttribute)attribute).GetValues(false))
                            {
                                var value = (ShAttributeValue)attributeValue;
                                value.ContainerId = Id;
                                if (value.Id == 0)
                                    value.Save();
                                else
                                    value.Update();
                            }
                        }
                    }

                    if (isBatch && copyPermissionsFromRole)
                    {
                        if (!this.CopyPermissionsFromGroup(this.groupId))
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CopyPermissionsError_Message"));
                            context.Transaction.Rollback();
                            return ValidationResult.Error;
                        }
                    }
                    else if (!isBatch)
                    {
                        if (!this.SaveLinkedProperties(ref validationMessages))
                        {
                            context.Transaction.Rollback();
                            return ValidationResult.Error;
                        }
                    }

                    CreateDefaultNotificationChannels();

                    context.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception x)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(x);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        #region The user's own settings

        /// <summary>
        /// Stores the profile fields (the channel URLs are cleared when null) and, once stored,
        /// holds them on this user as well. False when the store fails.
        /// </summary>
        public bool UpdateProfile(string firstName, string middleName, string lastName, string officePhone, string location, int? supervisorId, string timezoneId, int? language, string inMSTeamsUrl = null, string inSlackUrl = null, string shipTo = null)
        {
            try
            {
                if (!this.UpdateUserProfile(firstName, middleName, lastName, officePhone, location, supervisorId, timezoneId, language, inMSTeamsUrl, inSlackUrl, shipTo))
                    return false;
            }
            catch (Exception x)
            {
                StaticProxy.Logger.Log(x);
                return false;
            }

            this.firstName = firstName;
            this.middleName = middleName;
            this.lastName = lastName;
            this.offPhone = officePhone;
            this.location = location;
            if (this.supervisorId != supervisorId)
                this.supervisor = null;
            this.supervisorId = supervisorId;
            this.timeZoneId = timezoneId;
            this.language = language;
            this.msTeamsChannelUrl = inMSTeamsUrl;
            this.slackChannelUrl = inSlackUrl;
            this.shipTo = shipTo;
            return true;
        }

        /// <summary>
        /// Sets the user's notification channels as given: each switches the user's row for its
        /// notification type and channel on or off, and one the user has no row for yet is added
        /// for the user. All in one transaction; false, with a message, when a row is not stored.
        /// </summary>
        public bool UpdateNotifications(IEnumerable<NotificationChannel> notificationChannels, out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            List<NotificationChannel> ownChannels = NotificationChannel.AllNotificationChannels.Where(channel => channel.UserId == Id).ToList();

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    foreach (NotificationChannel channel in notificationChannels)
                    {
                        NotificationChannel stored = ownChannels.FirstOrDefault(item => item.NotificationType == channel.NotificationType && item.ChannelType == channel.ChannelType);
                        bool saved;
                        if (stored == null)
                        {
                            channel.UserId = Id;
                            saved = channel.Save();
                        }
                        else
                        {
                            stored.IsActive = channel.IsActive;
                            saved = stored.Update();
                        }

                        if (!saved)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "NotificationChannel_EditError_Message"));
                            context.Transaction.Rollback();
                            return false;
                        }
                    }

                    context.Transaction.Commit();
                    return true;
                }
                catch (Exception x)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(x);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "NotificationChannel_EditError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Stores the second-factor settings as the user holds them (UseMFA, the secret, the
        /// channel and the restore codes).
        /// </summary>
        public ValidationResult UpdateMFASettings(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            try
            {
                if (this.UpdateAdvancedSecuritySettings())
                    return ValidationResult.Success;
            }
            catch (Exception x)
            {
                StaticProxy.Logger.Log(x);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
            return ValidationResult.Error;
        }

        #endregion

        #region Spending and companies

        /// <summary>
        /// The spending on the user's account over the last twelve months, loaded when first read.
        /// </summary>
        public QvUserExpenditure QvUserExpend
        {
            get
            {
                if (qvUserExpend == null)
                {
                    qvUserExpend = new QvUserExpenditure(QvUserExpenditure.Filter.ByMonths, AccountId);
                    qvUserExpend.Load();
                }
                return qvUserExpend;
            }
            set { qvUserExpend = value; }
        }

        public QvUserTotalExpenditure QvUserTotalExpend
        {
            get
            {
                if (qvUserTotalExpend == null)
                {
                    qvUserTotalExpend = new QvUserTotalExpenditure(QvUserTotalExpenditure.Filter.ByUserAccount, AccountId);
                    qvUserTotalExpend.Load();
                }
                return qvUserTotalExpend;
            }
        }

        /// <summary>
        /// The spending on the user's account for one department over the last twelve months.
        /// </summary>
        public QvUserExpenditure GetQvUserMonthlyExpendByDepartment(int departmentId)
        {
            var expenditure = new QvUserExpenditure(QvUserExpenditure.Filter.ByDepartmentMonths, AccountId, departmentId);
            expenditure.Load();
            return expenditure;
        }

        /// <summary>
        /// The companies the user may order for; the caller loads it. Null for a user not stored.
        /// </summary>
        public CompanyCollection CompaniesForOrdering
        {
            get { return companiesForOrdering ?? (id != 0 ? companiesForOrdering = new CompanyCollection(CompanyCollection.Filter.ForOrderingByUser, id) : null); }
        }

        #endregion
    }
}
