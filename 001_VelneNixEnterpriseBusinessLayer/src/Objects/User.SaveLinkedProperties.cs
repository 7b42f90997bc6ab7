/*
 * Brings the records linked to a user into line with the lists held on the object, and gives a
 * short text summary of the user. SaveLinkedProperties works through the user's permissions, then
 * four subset lists (departments, companies, locations, categories), then limits by department,
 * then BccRights. For each kind it loads what is stored for this user, deletes rows missing from
 * memory, saves new entries and updates matched ones. A failure never stops the run: each one
 * appends a localized message to the shared list, and the list decides the result. The subset
 * steps run only for a clone, and they read back the permissions written in the first step to find
 * their parent ids.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class User : ShAuditBase, IUser
    {
        /// <summary>
        /// Messages go into the caller's list, and the result is true only when that list is empty
        /// at the end. Any message already in the list before the call therefore also makes this
        /// return false, even if every save here succeeded.
        /// </summary>
        private bool SaveLinkedProperties(ref List<string> validationMessages)
        {
            // A null UserPermissions skips the whole permission step and leaves stored rows alone.
            // An empty list instead deletes every stored permission whose load succeeds.
            if (this.UserPermissions != null)
            {
                //load existing user permissions

                UserPermissionCollection existingUserPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, Id);
                // When this Load reports failure no deletions happen, but the add or update step
                // below still runs.
                if (existingUserPermissions.Load())
                {
                    //remove user permissions that no longer exist
                    foreach (UserPermission currentUserPermission in existingUserPermissions)
                    {
                        // Stored and in-memory permissions are matched on the Operation,
                        // ObjectType and AccessType triple, not by Id. A stored (View,
                        // ItemWithCategory, SpecificSubset) row survives if any in-memory entry
                        // carries the same three values.
                        if (!this.UserPermissions.Any(item =>
                            item.Operation == currentUserPermission.Operation &&
                            item.ObjectType == currentUserPermission.ObjectType &&
                            item.AccessType == currentUserPermission.AccessType))
                        {
                            // A failed delete adds a message and the loop goes on with the next
                            // stored permission.
                            if (!currentUserPermission.Delete())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                    "User_UserPermissionsDeleteError_Message"));
                            }
                        }
                    }
                }

                // The full permission catalogue turns each in-memory triple into a PermissionId.
                // If the catalogue fails to load, nothing is added or updated.
                var permissionCollection = new PermissionCollection(PermissionCollection.Filter.All);
                if (permissionCollection.Load())
                {
                    // These four collections are loaded once and passed to every
                    // UserPermission.Update call below. Their Load results are not checked.
                    var existingUserPDepartments = new UserPermissionDepartmentCollection(UserPermissionDepartmentCollection.Filter.ByUser, Id);
                    existingUserPDepartments.Load();

                    var existingUserPCompanies = new UserPermissionCompanyCollection(UserPermissionCompanyCollection.Filter.ByUser, Id);
                    existingUserPCompanies.Load();

                    var existingUserPCategory = new UserPermissionCategoryCollection(UserPermissionCategoryCollection.Filter.ByUser, Id);
                    existingUserPCategory.Load();

                    var existingUserPLocation = new UserPermissionLocationCollection(UserPermissionLocationCollection.Filter.ByUser, Id);
                    existingUserPLocation.Load(); 

                    //add or update user permissions
                    foreach (var userPermission in this.UserPermissions)
                    {
                        // An entry whose triple matches no catalogue permission gets p == null and
                        // is skipped with no message.
                        var p = permissionCollection.FirstOrDefault(item =>
                            item.Operation == userPermission.Operation &&
                            item.ObjectType == userPermission.ObjectType &&
                            item.AccessType == userPermission.AccessType);

                        if (p != null)
                        {
                            // Ownership and catalogue id are set before choosing between insert
                            // and update, so both paths write the right UserId and PermissionId.
                            userPermission.UserId = this.id;
                            userPermission.PermissionId = p.Id;
                            // For a clone the Id is cleared, so each permission goes through Save
                            // as a new row rather than Update on the row it was copied from.
                            if (this.IsClone)
                                userPermission.Id = 0;

                            // A nonzero Id means an existing row, which is updated together with
                            // the related subset collections loaded above.
                            if (userPermission.Id != 0)
                            {
                                if (!userPermission.Update(existingUserPDepartments, existingUserPCompanies,
                                    existingUserPCategory, existingUserPLocation))
                                    validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                        "User_UserPermissionsUpdateError_Message"));
                            }
                            else
                            {
                                if (!userPermission.Save())
                                {
                                    validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                        "User_UserPermissionsSaveError_Message"));
                                }
                            }
                        }
                    }
                }
            }

            // Department subsets are synchronized here only when the clone flag is set. Otherwise
            // this list is not touched by this method.
            if (this.UserPermissionDepartments != null && isClone)
            {
                var existingUserPDepartments = new UserPermissionDepartmentCollection(UserPermissionDepartmentCollection.Filter.ByUser, this.id);
                // Each stored row is loaded, then deleted if no in-memory entry has the same
                // UserPermissionId and DepartmentId. The check uses the in-memory UserPermissionId
                // values as they are before the remapping further down.
                if (existingUserPDepartments.Load())
                {
                    foreach (var department in existingUserPDepartments)
                    {
                        department.Load();
                        if (!this.UserPermissionDepartments.Any(a => a.UserPermissionId == department.UserPermissionId && a.DepartmentId == department.DepartmentId)) department.Delete();
                    }
                }

                // Entries are handled after the deletions, so the existence check below runs
                // against the collection loaded before any rows were deleted.
                foreach (var userPermissionDepartment in this.UserPermissionDepartments)
                {
                    // The user's permissions are loaded again for every entry, so they include
                    // rows written in the permission step above. If that load fails, the entry is
                    // neither saved nor updated.
                    var userPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, this.id);
                    if (userPermissions.Load())
                    {
                        // The linked UserPermission and its Permission are loaded so their
                        // ObjectType and Operation are known for the lookup that follows.
                        userPermissionDepartment.UserPermission.Load();
                        userPermissionDepartment.UserPermission.Permission.Load();
                        // The entry is re-pointed at this user's SpecificSubset permission with
                        // the same ObjectType and Operation, and keeps its old id when none is
                        // found. For example, an entry copied pointing at UserPermissionId 40
                        // (View on some type) becomes 75 if 75 is this user's SpecificSubset View
                        // permission on that type.
                        userPermissionDepartment.UserPermissionId = userPermissions.FirstOrDefault(a => a.UserId == this.id && a.AccessType == Permission.PermissionAccessType.SpecificSubset &&
                                                                     a.ObjectType == userPermissionDepartment.UserPermission.Permission.ObjectType && a.Operation == userPermissionDepartment.UserPermission.Permission.Operation)
                                                                     ?.Id ?? userPermissionDepartment.UserPermissionId;

                        // An entry with no stored row of the same UserPermissionId, DepartmentId
                        // and owning user is saved as new. A match is updated only when the
                        // entry's own Id is nonzero, and a match with Id 0 is left as it is.
                        if (!existingUserPDepartments.Any(a => a.UserPermissionId == userPermissionDepartment.UserPermissionId
                            && a.DepartmentId == userPermissionDepartment.DepartmentId && a.UserPermission.UserId == this.id))
                        {
                            // Every subset kind reports save and update failures with this same
                            // message key.
                            if (!userPermissionDepartment.Save())
                                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                            "User_SpecialPermissionLocation_Message"));
                        }
                        else
                        {
                            if (userPermissionDepartment.Id != 0)
                                if (!userPermissionDepartment.Update())
                                    validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                "User_SpecialPermissionLocation_Message"));
                        }
                    }
                }
            }

            // Company subsets follow the same clone-only pattern as departments: delete missing
            // rows, re-point each entry to this user's matching SpecificSubset permission, then
            // save or update.
            if (this.UserPermissionCompanies != null && isClone)
            {
                var existingUserPCompanies = new UserPermissionCompanyCollection(UserPermissionCompanyCollection.Filter.ByUser, this.id);
                // Stored company rows are matched on UserPermissionId and CompanyId before any
                // entry is remapped.
                if (existingUserPCompanies.Load())
                {
                    foreach (var company in existingUserPCompanies)
                    {
                        company.Load();
                        if (!this.UserPermissionCompanies.Any(a => a.UserPermissionId == company.UserPermissionId && a.CompanyId == company.CompanyId)) company.Delete();
                    }
                }

                foreach (var userPermissionCompany in this.UserPermissionCompanies)
                {
                    var userPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, this.id);
                    if (userPermissions.Load())
                    {
                        userPermissionCompany.UserPermission.Load();
                        userPermissionCompany.UserPermission.Permission.Load();
                        userPermissionCompany.UserPermissionId = userPermissions.FirstOrDefault(a => a.UserId == this.id && a.AccessType == Permission.PermissionAccessType.SpecificSubset &&
                                                                     a.ObjectType == userPermissionCompany.UserPermission.Permission.ObjectType && a.Operation == userPermissionCompany.UserPermission.Permission.Operation)
                                                                     ?.Id ?? userPermissionCompany.UserPermissionId;

                        if (!existingUserPCompanies.Any(a => a.UserPermissionId == userPermissionCompany.UserPermissionId
                            && a.CompanyId == userPermissionCompany.CompanyId && a.UserPermission.UserId == this.id))
                        {
                            if (!userPermissionCompany.Save())
                                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                            "User_SpecialPermissionLocation_Message"));
                        }
                        else
                        {
                            if (userPermissionCompany.Id != 0)
                                if (!userPermissionCompany.Update())
                                    validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                "User_SpecialPermissionLocation_Message"));
                        }
                    }
                }
            }

            // Location subsets use the same clone-only steps, matched on UserPermissionId and
            // LocationId.
            if (this.UserPermissionLocations != null && isClone)
            {
                var existingUserPLocations = new UserPermissionLocationCollection(UserPermissionLocationCollection.Filter.ByUser, this.id);
                if (existingUserPLocations.Load())
                {
                    foreach (var speciaLocation in existingUserPLocations)
                    {
                        speciaLocation.Load();
                        if (!this.UserPermissionLocations.Any(a => a.UserPermissionId == speciaLocation.UserPermissionId && a.LocationId == speciaLocation.LocationId))
                            speciaLocation.Delete();
                    }
                }

                // As above, the existence check runs against the location rows loaded before
                // deletions.
                foreach (var userPermissionLocation in this.UserPermissionLocations)
                {
                    var userPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, this.id);
                    if (userPermissions.Load())
                    {
                        userPermissionLocation.UserPermission.Load();
                        userPermissionLocation.UserPermission.Permission.Load();
                        userPermissionLocation.UserPermissionId = userPermissions.FirstOrDefault(a => a.UserId == this.id && a.AccessType == Permission.PermissionAccessType.SpecificSubset &&
                                                                     a.ObjectType == userPermissionLocation.UserPermission.Permission.ObjectType && a.Operation == userPermissionLocation.UserPermission.Permission.Operation)
                                                                     ?.Id ?? userPermissionLocation.UserPermissionId;

                        if (!existingUserPLocations.Any(a => a.UserPermissionId == userPermissionLocation.UserPermissionId
                            && a.LocationId == userPermissionLocation.LocationId && a.UserPermission.UserId == this.id))
                        {
                            if (!userPermissionLocation.Save())
                                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                            "User_SpecialPermissionLocation_Message"));
                        }
                        else
                        {
                            if (userPermissionLocation.Id != 0)
                                if (!userPermissionLocation.Update())
                                    validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                "User_SpecialPermissionLocation_Message"));
                        }
                    }
                }
            }

            // Category subsets follow the same clone-only pattern as the other subset lists.
            if (this.UserPermissionCategories != null && IsClone)
            {
                var existingUserPCategory = new UserPermissionCategoryCollection(UserPermissionCategoryCollection.Filter.ByUser, this.id);
                if (existingUserPCategory.Load())
                {
                    foreach (var category in existingUserPCategory)
                    {
                        category.Load();
                        if (!this.UserPermissionCategories.Any(a => a.UserPermissionId == category.UserPermissionId && a.CategoryId == category.CategoryId)) category.Delete();
                    }

                }

                foreach (var userPermissionCategory in this.UserPermissionCategories)
                {
                    var userPermissions = new UserPermissionCollection(UserPermissionCollection.Filter.ByUser, this.id);
                    if (userPermissions.Load())
                    {
                        // Unlike the other subset kinds, the parent permission is found with a
                        // fixed ItemWithCategory object type and View operation rather than from
                        // the entry's linked permission, so no linked records are loaded first.
                        userPermissionCategory.UserPermissionId = userPermissions.FirstOrDefault(a => a.UserId == this.id && a.AccessType == Permission.PermissionAccessType.SpecificSubset &&
                            a.ObjectType == Permission.PermissionObjectType.ItemWithCategory && a.Operation == Permission.PermissionOperation.View)?.Id ?? userPermissionCategory.UserPermissionId;

                        if (!existingUserPCategory.Any(a => a.UserPermissionId == userPermissionCategory.UserPermissionId && a.CategoryId == userPermissionCategory.CategoryId
                            && a.UserPermission.UserId == this.id))
                        {
                            if (!userPermissionCategory.Save())
                                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                            "User_SpecialPermissionLocation_Message"));
                        }
                        else
                        {
                            if (userPermissionCategory.Id != 0)
                                if (!userPermissionCategory.Update())
                                    validationMessages.Add(StaticProxy.Local.GetString("Admin",
                                "User_SpecialPermissionLocation_Message"));
                        }
                    }
                }
            }

            // Department limits are synchronized whether or not the user is a clone. Only rows
            // returned by the ValidByUser filter are compared or deleted.
            if (this.LimitsByDepartments != null)
            {
                var existingUserLByDepartment = new UserLimitByDepartmentCollection(UserLimitByDepartmentCollection.Filter.ValidByUser, this.id);
                if (existingUserLByDepartment.Load())
                {
                    foreach (var limitByDepartment in existingUserLByDepartment)
                    {
                        limitByDepartment.Load();
                        // A stored limit is kept when some entry matches its DepartmentId and its
                        // effective user id. That id is this.id for a clone or an entry with
                        // UserId 0, and the entry's own UserId otherwise. Example: clone with id
                        // 30, entry (UserId 12, department 5), stored row (30, 5) is kept.
                        if (!this.LimitsByDepartments.Any(a => (isClone || a.UserId == 0 ? this.id : a.UserId) == limitByDepartment.UserId && a.DepartmentId == limitByDepartment.DepartmentId)) limitByDepartment.Delete();
                    }
                }

                foreach (var limit in this.LimitsByDepartments)
                {
                    // UserId is set with the same rule used in the delete check, so the existence
                    // test below compares the same values.
                    limit.UserId = limit.UserId != 0 ? limit.UserId : this.id;
                    if (isClone) limit.UserId = this.id;

                    // Limits are matched on UserId and DepartmentId. An unmatched limit is saved
                    // as new; a matched one is updated only if its Id is nonzero.
                    if (!existingUserLByDepartment.Any(a => a.UserId == limit.UserId && a.DepartmentId == limit.DepartmentId))
                    {
                        if (!limit.Save())
                            validationMessages.Add(StaticProxy.Local.GetString("Admin",
                            "User_UserLimitByDepartment_Message"));
                    }
                    else
                    {
                        if (limit.Id != 0)
                            if (!limit.Update())
                                validationMessages.Add(StaticProxy.Local.GetString("Admin",
                            "User_UserLimitByDepartment_Message"));
                    }
                }
            }

            // BccRights is a single object, not a list, so it is saved directly whenever it is
            // present.
            if (this.BccRights != null)
            {
                // The user id is set before the audit trail call and the save, so both see the
                // current owner.
                this.BccRights.UserId = this.id;
                // The audit trail call runs before Save, so it happens even when the save then
                // fails.
                this.CreateUserAlertAuditTrail(validationMessages);
                if (!this.BccRights.Save())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_DataPurchaseOrderAlerts_Message"));
                }
            }

            // The list holds failures from every step, plus anything the caller put in before, so
            // one count decides success.
            return validationMessages.Count == 0;
        }

        /// <summary>
        /// Returns one "[Name] = value" line per field, writing the word null for missing text
        /// fields. IsSystem is always present, since it is written with its ToString.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            sb.AppendLine($"[FirstName] = {FirstName ?? "null"}");
            sb.AppendLine($"[LastName] = {LastName ?? "null"}");
            sb.AppendLine($"[Off Phone] = {OffPhone ?? "null"}");
            sb.AppendLine($"[Email] = {Email ?? "null"}");
            sb.AppendLine($"[IsSystem] = {IsSystem.ToString()}");

            return sb.ToString();
        }
    }
}
