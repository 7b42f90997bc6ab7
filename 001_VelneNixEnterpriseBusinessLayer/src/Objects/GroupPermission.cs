/*
 * Stores a permission granted to a group, with its access type, object type and operation, and
 * four child sets of scopes that narrow it to departments, companies, categories and locations.
 * Each scope set is loaded lazily by this permission's Id and written together with the
 * permission. Save inserts the permission and then any scopes it was given, Update rewrites the
 * permission and replaces the stored scopes, and Delete removes the scopes before the permission.
 * Group and Permission are likewise built lazily from their stored ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A permission granted to a group.
    /// </summary>
    [Table("GroupPermission")]
    public class GroupPermission : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("AccessType")]
        private Permission.PermissionAccessType accessType;
        private Group group;
        [Column("GroupId")]
        private int groupId;
        /// <summary>
        /// Scope caches; each stays null until it is set or until its getter loads it for a
        /// non-zero Id.
        /// </summary>
        private GroupPermissionCategoryCollection groupPermissionCategories;
        private GroupPermissionCompanyCollection groupPermissionCompanies;
        private GroupPermissionDepartmentCollection groupPermissionDepartments;
        private GroupPermissionLocationCollection groupPermissionLocations;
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

        #endregion

        #region Constructors

        public GroupPermission()
        {
        }

        public GroupPermission(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; only the id constructor sets it here.
        /// </summary>
        public int Id => id;

        public Permission.PermissionAccessType AccessType
        {
            get { return accessType; }
            set { accessType = value; }
        }

        public Group Group
        {
            get
            {
                if (group == null && groupId != 0)
                {
                    group = new Group(groupId);
                }

                return group;
            }
            set
            {
                groupId = value?.Id ?? 0;
                group = value;
            }
        }

        public int GroupId
        {
            get { return groupId; }
            set { groupId = value; }
        }

        /// <summary>
        /// Loads the categories stored under this Id on first read; with Id 0 and nothing assigned
        /// it returns null. The other three scope getters follow the same rule.
        /// </summary>
        public GroupPermissionCategoryCollection GroupPermissionCategories
        {
            get
            {
                if (groupPermissionCategories == null && Id != 0)
                {
                    groupPermissionCategories = new GroupPermissionCategoryCollection(GroupPermissionCategoryCollection.Filter.ByGroupPermission, Id);
                    groupPermissionCategories.Load();
                }

                return groupPermissionCategories;
            }
            set { groupPermissionCategories = value; }
        }

        public GroupPermissionCompanyCollection GroupPermissionCompanies
        {
            get
            {
                if (groupPermissionCompanies == null && Id != 0)
                {
                    groupPermissionCompanies = new GroupPermissionCompanyCollection(GroupPermissionCompanyCollection.Filter.ByGroupPermission, Id);
                    groupPermissionCompanies.Load();
                }

                return groupPermissionCompanies;
            }
            set { groupPermissionCompanies = value; }
        }

        public GroupPermissionDepartmentCollection GroupPermissionDepartments
        {
            get
            {
                if (groupPermissionDepartments == null && Id != 0)
                {
                    groupPermissionDepartments = new GroupPermissionDepartmentCollection(GroupPermissionDepartmentCollection.Filter.ByGroupPermission, Id);
                    groupPermissionDepartments.Load();
                }

                return groupPermissionDepartments;
            }
            set { groupPermissionDepartments = value; }
        }

        public GroupPermissionLocationCollection GroupPermissionLocations
        {
            get
            {
                if (groupPermissionLocations == null && Id != 0)
                {
                    groupPermissionLocations = new GroupPermissionLocationCollection(GroupPermissionLocationCollection.Filter.ByGroupPermission, Id);
                    groupPermissionLocations.Load();
                }

                return groupPermissionLocations;
            }
            set { groupPermissionLocations = value; }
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

        /// <summary>
        /// Built from permissionId on first read and cached; the setter stores the Id, or 0 for
        /// null.
        /// </summary>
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

        #endregion

        #region Methods

        /// <summary>
        /// Saves the new permission with the department, company, category and location scopes it
        /// was given.
        /// </summary>
        public override bool Save()
        {
            // Uses the fields, not the getters, so Save never loads stored scopes and an
            // unassigned set is skipped. Scopes are saved only after base.Save returns true, and
            // each takes this Id first.
            return base.Save() && SaveScopes(groupPermissionDepartments, groupPermissionCompanies, groupPermissionCategories, groupPermissionLocations);
        }

        /// <summary>
        /// Updates the permission and replaces its stored scopes with those it holds now (the
        /// stored ones, read before, unless they were changed).
        /// </summary>
        public override bool Update()
        {
            // The scopes are read before anything is deleted, so a set never assigned is loaded
            // from storage now and saved again below. With Id 0 and no sets assigned the getters
            // return null and ToList throws.
            var departments = GroupPermissionDepartments.ToList();
            var companies = GroupPermissionCompanies.ToList();
            var categories = GroupPermissionCategories.ToList();
            var locations = GroupPermissionLocations.ToList();

            if (!base.Update())
                return false;

            // A fresh instance has no cached sets, so its getters load what is stored and
            // Delete(false) removes only those scopes. Example: stored departments A and B with
            // the list set to [C] end with only C saved.
            if (!new GroupPermission(Id).Delete(false))
                return false;

            return SaveScopes(departments, companies, categories, locations);
        }

        /// <summary>
        /// Deletes the permission with its scopes.
        /// </summary>
        public override bool Delete()
        {
            // The public delete always removes the permission along with its scopes.
            return Delete(true);
        }

        /// <summary>
        /// Deletes the stored scopes, and with withPermission the permission too.
        /// </summary>
        private bool Delete(bool withPermission)
        {
            // Cast lets the four scope types share one list for the check below.
            var scopes = GroupPermissionDepartments.Cast<PersistentEntity>().Concat(GroupPermissionCompanies)
                .Concat(GroupPermissionCategories).Concat(GroupPermissionLocations).ToList();
            // All stops at the first scope whose Delete fails, leaving the later scopes and the
            // permission in place and returning false.
            return scopes.All(scope => scope.Delete()) && (!withPermission || base.Delete());
        }

        private bool SaveScopes(IEnumerable<GroupPermissionDepartment> departments, IEnumerable<GroupPermissionCompany> companies,
            IEnumerable<GroupPermissionCategory> categories, IEnumerable<GroupPermissionLocation> locations)
        {
            // Saves in a fixed order, departments, companies, categories, locations; the first
            // failed Save returns false and scopes saved before it stay saved.
            foreach (var scope in departments ?? Enumerable.Empty<GroupPermissionDepartment>()) { scope.GroupPermissionId = Id; if (!scope.Save()) return false; }
            foreach (var scope in companies ?? Enumerable.Empty<GroupPermissionCompany>()) { scope.GroupPermissionId = Id; if (!scope.Save()) return false; }
            foreach (var scope in categories ?? Enumerable.Empty<GroupPermissionCategory>()) { scope.GroupPermissionId = Id; if (!scope.Save()) return false; }
            foreach (var scope in locations ?? Enumerable.Empty<GroupPermissionLocation>()) { scope.GroupPermissionId = Id; if (!scope.Save()) return false; }
            return true;
        }

        #endregion
    }
}
