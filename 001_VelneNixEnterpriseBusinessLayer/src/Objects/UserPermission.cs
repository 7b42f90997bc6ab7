/*
 * Holds a permission granted to a user, with its access type, object type and operation, and four
 * sets of scope rows that narrow it by department, company, category and location. The Permission
 * and User objects and the scope collections are built on first read. The collections are loaded
 * by this permission's id only when that id is nonzero. Save inserts the grant and then saves
 * whatever scopes were assigned. Update(...) snapshots the current scopes, updates the grant,
 * deletes the caller-supplied existing rows that belong to this grant, and saves the snapshot
 * under this id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A permission granted to a user.
    /// </summary>
    [Table("UserPermission")]
    public class UserPermission : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("AccessType")]
        private Permission.PermissionAccessType accessType;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("ObjectType")]
        private Permission.PermissionObjectType objectType;
        [Column("Operation")]
        private Permission.PermissionOperation operation;
        private Permission permission;
        [Column("PermissionId")]
        private int permissionId;
        private User user;
        [Column("UserId")]
        private int userId;
        /// <summary>
        /// Null until read or assigned. For a grant with Id 0, the getters return only what was
        /// assigned, which may be null.
        /// </summary>
        private UserPermissionCategoryCollection userPermissionCategories;
        private UserPermissionCompanyCollection userPermissionCompanies;
        private UserPermissionDepartmentCollection userPermissionDepartments;
        private UserPermissionLocationCollection userPermissionLocations;

        #endregion

        #region Constructors

        public UserPermission()
        {
        }

        public UserPermission(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public Permission.PermissionAccessType AccessType
        {
            get { return accessType; }
            set { accessType = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public Permission.PermissionObjectType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        public Permission.PermissionOperation Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        public Permission Permission
        {
            get
            {
                if (permission == null && permissionId != 0)
                {
                    permission = new Permission(permissionId);
                }

                return permission;
            }
            set
            {
                permissionId = value?.Id ?? 0;
                permission = value;
            }
        }

        public int PermissionId
        {
            get { return permissionId; }
            set { permissionId = value; }
        }

        public User User
        {
            get
            {
                if (user == null && userId != 0)
                {
                    user = new User(userId);
                }

                return user;
            }
            set
            {
                userId = value?.Id ?? 0;
                user = value;
            }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public UserPermissionCategoryCollection UserPermissionCategories
        {
            get
            {
                // Loads only with a nonzero Id. Once assigned or loaded, the collection is kept
                // and not reloaded.
                if (userPermissionCategories == null && Id != 0)
                {
                    userPermissionCategories = new UserPermissionCategoryCollection(UserPermissionCategoryCollection.Filter.ByUserPermission, Id);
                    userPermissionCategories.Load();
                }

                return userPermissionCategories;
            }
            set { userPermissionCategories = value; }
        }

        public UserPermissionCompanyCollection UserPermissionCompanies
        {
            get
            {
                if (userPermissionCompanies == null && Id != 0)
                {
                    userPermissionCompanies = new UserPermissionCompanyCollection(UserPermissionCompanyCollection.Filter.ByUserPermission, Id);
                    userPermissionCompanies.Load();
                }

                return userPermissionCompanies;
            }
            set { userPermissionCompanies = value; }
        }

        public UserPermissionDepartmentCollection UserPermissionDepartments
        {
            get
            {
                if (userPermissionDepartments == null && Id != 0)
                {
                    userPermissionDepartments = new UserPermissionDepartmentCollection(UserPermissionDepartmentCollection.Filter.ByUserPermission, Id);
                    userPermissionDepartments.Load();
                }

                return userPermissionDepartments;
            }
            set { userPermissionDepartments = value; }
        }

        public UserPermissionLocationCollection UserPermissionLocations
        {
            get
            {
                if (userPermissionLocations == null && Id != 0)
                {
                    userPermissionLocations = new UserPermissionLocationCollection(UserPermissionLocationCollection.Filter.ByUserPermission, Id);
                    userPermissionLocations.Load();
                }

                return userPermissionLocations;
            }
            set { userPermissionLocations = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the new permission with the department, company, category and location scopes it
        /// was given.
        /// </summary>
        public override bool Save()
        {
            // Reads the fields, not the properties, so nothing is loaded here. Unassigned scopes
            // are null and skipped. Scopes are saved only if the base Save succeeds.
            return base.Save() && SaveScopes(userPermissionDepartments, userPermissionCompanies, userPermissionCategories, userPermissionLocations);
        }

        /// <summary>
        /// Updates the permission and replaces its department, company, category and location
        /// scopes: the given existing rows of this permission are deleted and the scopes now held
        /// (the stored ones, read before, unless they were changed) are saved.
        /// </summary>
        public bool Update(UserPermissionDepartmentCollection existingDepartments, UserPermissionCompanyCollection existingCompanies,
            UserPermissionCategoryCollection existingCategories, UserPermissionLocationCollection existingLocations)
        {
            // These are taken before anything is deleted. Each property loads the stored rows if
            // no collection was assigned, so unchanged scopes are saved back. Needs a nonzero Id
            // or assigned collections, since a null collection makes ToList throw.
            var departments = UserPermissionDepartments.ToList();
            var companies = UserPermissionCompanies.ToList();
            var categories = UserPermissionCategories.ToList();
            var locations = UserPermissionLocations.ToList();

            // If the update fails, no scope row is deleted or saved.
            if (!Update())
            {
                return false;
            }

            // Only rows whose UserPermissionId equals this Id are deleted; other rows in the given
            // collections are left alone. The results of Delete are not checked.
            foreach (UserPermissionDepartment scope in existingDepartments.Where(scope => scope.UserPermissionId == Id)) scope.Delete();
            foreach (UserPermissionCompany scope in existingCompanies.Where(scope => scope.UserPermissionId == Id)) scope.Delete();
            foreach (UserPermissionCategory scope in existingCategories.Where(scope => scope.UserPermissionId == Id)) scope.Delete();
            foreach (UserPermissionLocation scope in existingLocations.Where(scope => scope.UserPermissionId == Id)) scope.Delete();

            return SaveScopes(departments, companies, categories, locations);
        }

        /// <summary>
        /// Sets each scope's UserPermissionId to this Id and saves it, in the order departments,
        /// companies, categories, locations. Stops and returns false at the first failed save,
        /// leaving the earlier rows saved. A null set counts as empty.
        /// </summary>
        private bool SaveScopes(IEnumerable<UserPermissionDepartment> departments, IEnumerable<UserPermissionCompany> companies,
            IEnumerable<UserPermissionCategory> categories, IEnumerable<UserPermissionLocation> locations)
        {
            foreach (UserPermissionDepartment scope in departments ?? Enumerable.Empty<UserPermissionDepartment>()) { scope.UserPermissionId = Id; if (!scope.Save()) return false; }
            foreach (UserPermissionCompany scope in companies ?? Enumerable.Empty<UserPermissionCompany>()) { scope.UserPermissionId = Id; if (!scope.Save()) return false; }
            foreach (UserPermissionCategory scope in categories ?? Enumerable.Empty<UserPermissionCategory>()) { scope.UserPermissionId = Id; if (!scope.Save()) return false; }
            foreach (UserPermissionLocation scope in locations ?? Enumerable.Empty<UserPermissionLocation>()) { scope.UserPermissionId = Id; if (!scope.Save()) return false; }

            return true;
        }

        #endregion
    }
}
