/*
 * Compares an old and a new snapshot of a user's permissions and records the differences as one
 * audit trail entry; it also creates the default notification channels for a new user.
 * CreateUserPermissionAuditTrail diffs plain permissions first, then their department, company,
 * location and category scopes, and joins the localized text for each change into a single
 * semicolon-separated message. The internal Get*Name helpers build the display names for scoped
 * entries, and some of them load the entity from storage when the scope row carries no name. The
 * message is appended to LastAuditTrailMessage and saved as one ShAuditTrail record.
 * CreateDefaultNotificationChannels saves a set of channel rows for every notification type except
 * None.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class User : ShAuditBase, IUser, IGroup
    {
        #region Methods
        /// <summary>
        /// Callers must pass a non-null newUserData whenever oldUserData is non-null, because it is
        /// dereferenced without a check. validationMessages must be non-null for the case where the
        /// save fails. The order of the sections below fixes the order of the fragments in the
        /// saved message: permissions removed, then added, then each scope kind, removals before
        /// additions.
        /// </summary>
        private void CreateUserPermissionAuditTrail(User oldUserData, User newUserData, List<string> validationMessages)
        {
            // When auditing is disabled, nothing is compared, appended or saved.
            if (IsAuditTrailEnabled)
            {
                // Without an old snapshot, such as for a user being created, there is nothing to
                // diff, so no permission entries are written.
                if (oldUserData != null)
                {
                    // Each fragment is appended as ";fragment". String.Format renders the initial
                    // null as empty, so null then A gives ";A", and adding B gives ";A;B". The
                    // leading separator is trimmed before saving.
                    string message = null;

                    // Both lists must be present; if either is null, this whole section is skipped
                    // and no removals are reported.
                    if (oldUserData.UserPermissions != null && newUserData.UserPermissions != null)
                    {
                        foreach (UserPermission item in oldUserData.UserPermissions)
                        {
                            // Permissions are matched on the Operation, ObjectType and AccessType
                            // triple, not on Id. A permission re-created under a new Id with the
                            // same triple therefore counts as unchanged. A null result from
                            // FirstOrDefault means the old permission is gone.
                            UserPermission userPermission = newUserData.UserPermissions.Where(nup => (nup.Operation == item.Operation) && (nup.ObjectType == item.ObjectType) && (nup.AccessType == item.AccessType)).FirstOrDefault();

                            if (userPermission == null)
                            {
                                // A permission whose resolved name is blank or whitespace is left
                                // out of the message entirely.
                                string permissionName = GetFullPermissionName(item, true);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    // The localized template comes from the Admin resource set,
                                    // and its {0} placeholder receives the permission name.
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_RemovedPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // This is the reverse pass: each new permission whose triple has no match in
                    // the old list is reported as added.
                    if (newUserData.UserPermissions != null && oldUserData.UserPermissions != null)
                    {
                        foreach (UserPermission item in newUserData.UserPermissions)
                        {
                            UserPermission userPermission = oldUserData.UserPermissions.Where(nup => (nup.Operation == item.Operation) && (nup.ObjectType == item.ObjectType) && (nup.AccessType == item.AccessType)).FirstOrDefault();

                            if (userPermission == null)
                            {
                                string permissionName = GetFullPermissionName(item, true);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_AddedPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // Department scopes are matched on the UserPermissionId and DepartmentId pair.
                    // Because this uses the permission Id rather than the triple, a permission
                    // whose Id changed between snapshots shows all its department scopes as
                    // removed and then added.
                    if (oldUserData.UserPermissionDepartments != null && newUserData.UserPermissionDepartments != null)
                    {
                        foreach (UserPermissionDepartment item in oldUserData.UserPermissionDepartments)
                        {
                            UserPermissionDepartment currentPermission = newUserData.UserPermissionDepartments.Where(nupd => (nupd.UserPermissionId == item.UserPermissionId) && nupd.DepartmentId == item.DepartmentId).FirstOrDefault();
                            if (currentPermission == null)
                            {
                                // The removed scope points at a permission of the old snapshot, so
                                // the permission is looked up there by Id. This relies on
                                // oldUserData.UserPermissions being non-null whenever department
                                // scopes exist.
                                UserPermission currentUserPermission = oldUserData.UserPermissions.Where(up => up.Id == item.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                // The department name is built before the blank-name check, so a
                                // department may be loaded even when the entry is then skipped.
                                string departmentName = GetFullDepartmentName(item);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_RemovedDepartmentPermissionAuditTrail_Message");
                                    // In the department templates, {0} receives the department
                                    // text and {1} the permission name.
                                    string messageFormated = string.Format(messageWithParam, departmentName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // This is the addition pass for department scopes. The permission is resolved
                    // in the new snapshot, which must have a non-null UserPermissions list
                    // whenever department scopes are present.
                    if (oldUserData.UserPermissionDepartments != null && newUserData.UserPermissionDepartments != null)
                    {
                        foreach (UserPermissionDepartment item in newUserData.UserPermissionDepartments)
                        {
                            UserPermissionDepartment currentPermission = oldUserData.UserPermissionDepartments.Where(nupd => (nupd.UserPermissionId == item.UserPermissionId) && nupd.DepartmentId == item.DepartmentId).FirstOrDefault();
                            if (currentPermission == null)
                            {
                                UserPermission currentUserPermission = newUserData.UserPermissions.Where(up => up.Id == item.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                string departmentName = GetFullDepartmentName(item);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_AddedDepartmentPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, departmentName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // CREATING PERMISSION ADDED/REMOVED SECTION

                    if (oldUserData.UserPermissionCompanies != null && newUserData.UserPermissionCompanies != null)
                    {
                        // Removed company scopes are matched on UserPermissionId and CompanyId.
                        foreach (UserPermissionCompany oldCompanyPermission in oldUserData.UserPermissionCompanies)
                        {
                            // A null result means the company scope no longer exists in the new
                            // snapshot.
                            UserPermissionCompany newCompanyPermission = newUserData.UserPermissionCompanies.Where(nupd => (nupd.UserPermissionId == oldCompanyPermission.UserPermissionId) && nupd.CompanyId == oldCompanyPermission.CompanyId).FirstOrDefault();
                            if (newCompanyPermission == null)
                            {
                                UserPermission currentUserPermission = oldUserData.UserPermissions.Where(up => up.Id == oldCompanyPermission.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                // The company text comes only from fields on the scope row;
                                // nothing is loaded for it.
                                string companyName = GetFullCompanyName(oldCompanyPermission);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_RemovedCompanyPermissionAuditTrail_Message");
                                    // In the company templates, {0} receives the company text and
                                    // {1} the permission name.
                                    string messageFormated = string.Format(messageWithParam, companyName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    if (oldUserData.UserPermissionCompanies != null && newUserData.UserPermissionCompanies != null)
                    {
                        // Added company scopes use the same key, and the permission is looked up
                        // in the new snapshot.
                        foreach (UserPermissionCompany newCompanyPermission in newUserData.UserPermissionCompanies)
                        {
                            // A null result means the company scope is new, so it is reported as
                            // added.
                            UserPermissionCompany oldCompanyPermission = oldUserData.UserPermissionCompanies.Where(nupd => (nupd.UserPermissionId == newCompanyPermission.UserPermissionId) && nupd.CompanyId == newCompanyPermission.CompanyId).FirstOrDefault();
                            if (oldCompanyPermission == null)
                            {
                                UserPermission currentUserPermission = newUserData.UserPermissions.Where(up => up.Id == newCompanyPermission.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                string companyName = GetFullCompanyName(newCompanyPermission);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_AddedCompanyPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, companyName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // Location scopes are matched on the UserPermissionId and LocationId pair.
                    // This section follows the same removal-then-addition pattern as the company
                    // section.
                    if (oldUserData.UserPermissionLocations != null && newUserData.UserPermissionLocations != null)
                    {
                        foreach (UserPermissionLocation oldLocationPermission in oldUserData.UserPermissionLocations)
                        {
                            UserPermissionLocation newLocationPermission = newUserData.UserPermissionLocations.Where(nupd => (nupd.UserPermissionId == oldLocationPermission.UserPermissionId) && nupd.LocationId == oldLocationPermission.LocationId).FirstOrDefault();
                            if (newLocationPermission == null)
                            {
                                UserPermission currentUserPermission = oldUserData.UserPermissions.Where(up => up.Id == oldLocationPermission.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                // GetFullLocationName always loads the DeliveryLocation, so each
                                // changed location costs one load. The load happens even when the
                                // permission name turns out blank.
                                string locationName = GetFullLocationName(oldLocationPermission);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_RemovedLocationPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, locationName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    if (oldUserData.UserPermissionLocations != null && newUserData.UserPermissionLocations != null)
                    {
                        foreach (UserPermissionLocation newLocationPermission in newUserData.UserPermissionLocations)
                        {
                            // A new location scope with no old counterpart on both
                            // UserPermissionId and LocationId is reported as added.
                            UserPermissionLocation oldLocationPermission = oldUserData.UserPermissionLocations.Where(nupd => (nupd.UserPermissionId == newLocationPermission.UserPermissionId) && nupd.LocationId == newLocationPermission.LocationId).FirstOrDefault();
                            if (oldLocationPermission == null)
                            {
                                // The permission for an added location is resolved in the new
                                // snapshot by Id, because the scope refers to a permission of that
                                // snapshot.
                                UserPermission currentUserPermission = newUserData.UserPermissions.Where(up => up.Id == newLocationPermission.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                string locationName = GetFullLocationName(newLocationPermission);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_AddedLocationPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, locationName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // Category scopes are matched on the UserPermissionId and CategoryId pair.
                    if (oldUserData.UserPermissionCategories != null && newUserData.UserPermissionCategories != null)
                    {
                        foreach (UserPermissionCategory oldCategoryPermission in oldUserData.UserPermissionCategories)
                        {
                            UserPermissionCategory currentPermission = newUserData.UserPermissionCategories.Where(nupd => (nupd.UserPermissionId == oldCategoryPermission.UserPermissionId) && nupd.CategoryId == oldCategoryPermission.CategoryId).FirstOrDefault();
                            if (currentPermission == null)
                            {
                                UserPermission currentUserPermission = oldUserData.UserPermissions.Where(up => up.Id == oldCategoryPermission.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                // The category text uses the names on the scope row when present,
                                // otherwise the Category is loaded.
                                string categoryName = GetFullCategoryName(oldCategoryPermission);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_RemovedCategoryPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, categoryName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    if (oldUserData.UserPermissionCategories != null && newUserData.UserPermissionCategories != null)
                    {
                        foreach (UserPermissionCategory newCategoryPermission in newUserData.UserPermissionCategories)
                        {
                            // This is the addition pass for categories; it is keyed the same way
                            // as the removal pass.
                            UserPermissionCategory currentPermission = oldUserData.UserPermissionCategories.Where(nupd => (nupd.UserPermissionId == newCategoryPermission.UserPermissionId) && nupd.CategoryId == newCategoryPermission.CategoryId).FirstOrDefault();
                            if (currentPermission == null)
                            {
                                UserPermission currentUserPermission = newUserData.UserPermissions.Where(up => up.Id == newCategoryPermission.UserPermissionId).FirstOrDefault();
                                string permissionName = GetFullPermissionName(currentUserPermission, false);
                                string categoryName = GetFullCategoryName(newCategoryPermission);
                                if (!string.IsNullOrWhiteSpace(permissionName))
                                {
                                    // In the category templates, {0} receives the category text
                                    // and {1} the permission name.
                                    string messageWithParam = StaticProxy.Local.GetString("Admin", "UserPermissions_AddedCategoryPermissionAuditTrail_Message");
                                    string messageFormated = string.Format(messageWithParam, categoryName, permissionName);
                                    message = string.Format("{0};{1}", message, messageFormated);
                                }
                            }
                        }
                    }

                    // message is still null when no difference produced a fragment. In that case
                    // no audit record is written and LastAuditTrailMessage is left untouched.
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        // This removes the leading separator added by the first fragment, so
                        // ";A;B" becomes "A;B".
                        message = message.TrimStart(';');
                        // LastAuditTrailMessage collects messages across calls on this instance.
                        // Each new message is appended after a semicolon unless the field is still
                        // blank.
                        if (string.IsNullOrWhiteSpace(LastAuditTrailMessage))
                        {
                            LastAuditTrailMessage = message;
                        }
                        else
                        {
                            LastAuditTrailMessage = string.Format("{0};{1}", LastAuditTrailMessage, message);
                        }
                        // Only this call's message is saved, not the accumulated
                        // LastAuditTrailMessage, and the record is tagged with the instance's
                        // AuditAction.
                        ShAuditTrail auditTrail = new ShAuditTrail(this, message, AuditAction);
                        if (!auditTrail.Save())
                        {
                            // A false return from Save is reported by adding a localized
                            // validation message. No exception is thrown here, so the caller
                            // decides how to react.
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "UserPermissionAuditTrail_Error_Message"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Id must already identify a saved user and User.CurrentUser must be set, because both are
        /// read for every row. For N notification types other than None, this saves 4N rows. None
        /// of the Save results is checked.
        /// </summary>
        private void CreateDefaultNotificationChannels()
        {
            // CREATING THE DEFAULT CHANNELS FOR THE NEW USER.
            IEnumerable<Notification.NotificationTypes> arrayOfTypes = Enum.GetValues(typeof(Notification.NotificationTypes)).Cast<Notification.NotificationTypes>().Where(t => t != Notification.NotificationTypes.None);
            // Enum.GetValues yields every defined NotificationTypes value; None is filtered out
            // above, so it gets no channels.
            foreach (Notification.NotificationTypes type in arrayOfTypes)
            {
                // EMAIL CHANNEL
                NotificationChannel emailChannel = new NotificationChannel();
                // The email channel is created active.
                emailChannel.ChannelType = (int)Notification.ChannelTypes.Email;
                // CreatedById records the signed-in user performing the action, while UserId below
                // is the user who owns the channel.
                emailChannel.CreatedById = User.CurrentUser.Id;
                emailChannel.CreatedOn = DateTime.UtcNow;
                emailChannel.IsActive = true;
                emailChannel.NotificationType = (int)type;
                emailChannel.UserId = Id;
                emailChannel.Save();

                // IN APP CHANNEL
                NotificationChannel internalChannel = new NotificationChannel();
                // The in-app channel is also created active.
                internalChannel.ChannelType = (int)Notification.ChannelTypes.InApp;
                internalChannel.CreatedById = User.CurrentUser.Id;
                internalChannel.CreatedOn = DateTime.UtcNow;
                internalChannel.IsActive = true;
                internalChannel.NotificationType = (int)type;
                internalChannel.UserId = Id;
                internalChannel.Save();

                // WHATSAPP CHANNEL
                NotificationChannel whatsAppChannel = new NotificationChannel();
                whatsAppChannel.ChannelType = (int)Notification.ChannelTypes.WhatsApp;
                whatsAppChannel.CreatedById = User.CurrentUser.Id;
                whatsAppChannel.CreatedOn = DateTime.UtcNow;
                // The WhatsApp channel is saved but inactive by default.
                whatsAppChannel.IsActive = false;
                whatsAppChannel.NotificationType = (int)type;
                whatsAppChannel.UserId = Id;
                whatsAppChannel.Save();

                // SMS CHANNEL
                NotificationChannel smsChannel = new NotificationChannel();
                smsChannel.ChannelType = (int)Notification.ChannelTypes.SMS;
                smsChannel.CreatedById = User.CurrentUser.Id;
                smsChannel.CreatedOn = DateTime.UtcNow;
                // The SMS channel is saved but inactive by default, like WhatsApp.
                smsChannel.IsActive = false;
                smsChannel.NotificationType = (int)type;
                smsChannel.UserId = Id;
                smsChannel.Save();
            }
        }

        /// <summary>
        /// Returns "Name (Code) - Company". For example, Sales, S01 and Main give "Sales (S01) -
        /// Main". The values come from the scope row when it has a department name, otherwise from
        /// a Department loaded by DepartmentId.
        /// </summary>
        internal static string GetFullDepartmentName(UserPermissionDepartment currentUserPermissionDepartment)
        {
            string name = null; string code = null; string company = null;
            // Only the department name decides the source; code and company are copied as they
            // are. An empty code therefore shows as "Sales () - Main".
            if (!string.IsNullOrEmpty(currentUserPermissionDepartment.DepartmentName))
            {
                name = currentUserPermissionDepartment.DepartmentName;
                code = currentUserPermissionDepartment.DepartmentCode;
                company = currentUserPermissionDepartment.CompanyName;
            }
            else
            {
                // This fallback performs one load per call, which the audit diff triggers for each
                // changed department scope.
                Department department = new Department(currentUserPermissionDepartment.DepartmentId);
                department.Load();
                name = department.Name;
                code = department.Code;
                company = department.CompanyName;
            }

            string departmentName = string.Format("{0} ({1}) - {2}", name, code, company);
            return departmentName;
        }

        /// <summary>
        /// Returns "Name (Code)" using only the scope row's fields, with no fallback load. When
        /// CompanyName is empty, both values stay null and the result is " ()", because
        /// String.Format renders null as empty.
        /// </summary>
        internal static string GetFullCompanyName(UserPermissionCompany currentUserPermissionCompany)
        {
            string name = null; string code = null;
            if (!string.IsNullOrEmpty(currentUserPermissionCompany.CompanyName))
            {
                name = currentUserPermissionCompany.CompanyName;
                code = currentUserPermissionCompany.CompanyCode;
            }

            string companyName = string.Format("{0} ({1})", name, code);
            return companyName;
        }

        /// <summary>
        /// Always loads the DeliveryLocation by LocationId. The company name is appended in
        /// parentheses only when the location has a CompanyId, giving "Dock 3 (Main)" rather than
        /// just "Dock 3".
        /// </summary>
        internal static string GetFullLocationName(UserPermissionLocation currentUserPermissionLocation)
        {
            string locationName = null;
            DeliveryLocation location = new DeliveryLocation(currentUserPermissionLocation.LocationId);
            location.Load();
            if (location.CompanyId.HasValue)
            {
                locationName = string.Format("{0} ({1})", location.Name, location.CompanyName);
            }
            else
            {
                locationName = location.Name;
            }

            return locationName;
        }

        /// <summary>
        /// Returns "Name (Code)", such as "Food (C10)". The values come from the scope row when it
        /// carries a category name, otherwise from a Category loaded by CategoryId.
        /// </summary>
        internal static string GetFullCategoryName(UserPermissionCategory currentUserPermissionCategory)
        {
            string name = null; string code = null;
            if (!string.IsNullOrEmpty(currentUserPermissionCategory.CategoryName))
            {
                name = currentUserPermissionCategory.CategoryName;
                code = currentUserPermissionCategory.CategoryCode;
            }
            else
            {
                Category category = new Category(currentUserPermissionCategory.CategoryId);
                category.Load();
                name = category.Name;
                code = category.Code;
            }

            // As with departments, an empty code still keeps the parentheses, for example "Food
            // ()".
            string categoryName = string.Format("{0} ({1})", name, code);
            return categoryName;
        }
        #endregion
    }
}
