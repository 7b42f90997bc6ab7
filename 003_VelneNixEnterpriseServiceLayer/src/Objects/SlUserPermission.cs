using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service-layer wrapper that ties one user to one permission. The permission's reach can be
    /// narrowed by department, company, category and location link collections.
    /// </summary>
    public class SlUserPermission : SlAuditBase<UserPermission>, ISinglePrimaryKeyEntity
    {
        #region Constructors

        public SlUserPermission()
        {
        }

        public SlUserPermission(int id)
            : base(id)
        {
        }

       protected internal SlUserPermission(UserPermission userPermission) :
            base(userPermission)
        {

        }

        #endregion

        #region Properties

        public int Id => Target.Id;

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public int PermissionId
        {
            get { return Target.PermissionId; }
            set { Target.PermissionId = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        /// <summary>
        /// Operation, ObjectType and AccessType are read-only here. They only change when a
        /// permission is assigned through the Permission setter.
        /// </summary>
        public SlPermission.PermissionOperation Operation => (SlPermission.PermissionOperation)Target.Operation;

        public SlPermission.PermissionObjectType ObjectType => EnumMap.ByName<SlPermission.PermissionObjectType>(Target.ObjectType);

        public SlPermission.PermissionAccessType AccessType => (SlPermission.PermissionAccessType)Target.AccessType;
        #endregion

        #region Property Links

        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = value; }
        }

        public SlPermission Permission
        {
            get { return (SlPermission)Target.Permission; }
            // The entity keeps its own copy of the permission's operation, object type and access
            // type, so this setter copies them across.
            set
            {
                Target.Permission = value;
                // These copies are read back through the Permission getter, so they must come
                // after the assignment above.
                Target.Operation = (BusinessLayer.Objects.Permission.PermissionOperation)Permission.Operation;
                Target.ObjectType = (BusinessLayer.Objects.Permission.PermissionObjectType)Permission.ObjectType;
                Target.AccessType = (BusinessLayer.Objects.Permission.PermissionAccessType)Permission.AccessType;
            }
        }

        #endregion

        #region Department Links

        /// <summary>
        /// An unsaved record (Id 0) returns null rather than an empty list. With load false, the
        /// wrapper reflects the in-memory collection as it stands. With load true, the collection
        /// is reloaded first, and null is returned if Load reports false.
        /// </summary>
        public IEnumerable<SlUserPermissionDepartment> GetUserPermissionDepartments(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return !load ?
                SlUserPermissionDepartmentCollection.FillList(Target.UserPermissionDepartments) :
                Target.UserPermissionDepartments.Load() ?
                SlUserPermissionDepartmentCollection.FillList(Target.UserPermissionDepartments) :
                null;
        }

        /// <summary>
        /// Unlike the single-item add, this passes the collection as is and does not create it when
        /// it is null.
        /// </summary>
        public void AddUserPermissionDepartments(IEnumerable<SlUserPermissionDepartment> items, bool clear = false)
        {
            SlUserPermissionDepartmentCollection.AddItems(Target.UserPermissionDepartments, items, clear);
        }

        /// <summary>
        /// Creates the collection on first use, so a new record can collect links before it is
        /// saved.
        /// </summary>
        public void AddUserPermissionDepartment(SlUserPermissionDepartment item)
        {
            if (Target.UserPermissionDepartments == null)
                Target.UserPermissionDepartments = new UserPermissionDepartmentCollection();

            Target.UserPermissionDepartments.Add(item);
        }

        public void RemoveUserPermissionDepartment(SlUserPermissionDepartment item)
        {
            // Does nothing when the collection was never created.
            Target.UserPermissionDepartments?.Remove(item);
        }

        #endregion

        #region Company Links

        /// <summary>
        /// Follows the same Id 0 and load rules as GetUserPermissionDepartments.
        /// </summary>
        public IEnumerable<SlUserPermissionCompany> GetUserPermissionCompanies(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return !load ?
                SlUserPermissionCompanyCollection.FillList(Target.UserPermissionCompanies) :
                Target.UserPermissionCompanies.Load() ?
                SlUserPermissionCompanyCollection.FillList(Target.UserPermissionCompanies) :
                null;
        }

        public void AddUserPermissionCompanies(IEnumerable<SlUserPermissionCompany> items, bool clear = false)
        {
            SlUserPermissionCompanyCollection.AddItems(Target.UserPermissionCompanies, items, clear);
        }

        public void AddUserPermissionCompany(SlUserPermissionCompany item)
        {
            if (Target.UserPermissionCompanies == null)
                Target.UserPermissionCompanies = new UserPermissionCompanyCollection();

            Target.UserPermissionCompanies.Add(item);
        }

        public void RemoveUserPermissionCompany(SlUserPermissionCompany item)
        {
            Target.UserPermissionCompanies?.Remove(item);
        }

        #endregion

        #region Category Links

        /// <summary>
        /// Follows the same Id 0 and load rules as GetUserPermissionDepartments.
        /// </summary>
        public IEnumerable<SlUserPermissionCategory> GetUserPermissionCategories(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return !load ?
                SlUserPermissionCategoryCollection.FillList(Target.UserPermissionCategories) :
                Target.UserPermissionCategories.Load() ?
                SlUserPermissionCategoryCollection.FillList(Target.UserPermissionCategories) :
                null;
        }

        public void AddUserPermissionCategories(IEnumerable<SlUserPermissionCategory> items, bool clear = false)
        {
            SlUserPermissionCategoryCollection.AddItems(Target.UserPermissionCategories, items, clear);
        }

        public void AddUserPermissionCategory(SlUserPermissionCategory item)
        {
            if (Target.UserPermissionCategories == null)
                Target.UserPermissionCategories = new UserPermissionCategoryCollection();

            Target.UserPermissionCategories.Add(item);
        }

        public void RemoveUserPermissionCategory(SlUserPermissionCategory item)
        {
            Target.UserPermissionCategories?.Remove(item);
        }

        #endregion

        #region Location Links

        /// <summary>
        /// Follows the same Id 0 and load rules as GetUserPermissionDepartments.
        /// </summary>
        public IEnumerable<SlUserPermissionLocation> GetUserPermissionLocations(bool load = false)
        {
            if (Target.Id == 0)
                return null;

            return !load ?
                SlUserPermissionLocationCollection.FillList(Target.UserPermissionLocations) :
                Target.UserPermissionLocations.Load() ?
                SlUserPermissionLocationCollection.FillList(Target.UserPermissionLocations) :
                null;
        }

        public void AddUserPermissionLocations(IEnumerable<SlUserPermissionLocation> items, bool clear = false)
        {
            SlUserPermissionLocationCollection.AddItems(Target.UserPermissionLocations, items, clear);

        }

        public void AddUserPermissionLocation(SlUserPermissionLocation item)
        {
            if (Target.UserPermissionLocations == null)
                Target.UserPermissionLocations = new UserPermissionLocationCollection();

            Target.UserPermissionLocations.Add(item);
        }

        public void RemoveUserPermissionLocation(SlUserPermissionLocation item)
        {
            Target.UserPermissionLocations?.Remove(item);
        }

        #endregion


        #region Conversion Operators

        /// <summary>
        /// A null wrapper converts to a null entity.
        /// </summary>
        public static implicit operator UserPermission(SlUserPermission userPermission)
        {
            return userPermission?.Target;
        }

        /// <summary>
        /// Each conversion builds a new wrapper, so two wrappers can share one entity. Compare the
        /// entities, not the wrappers.
        /// </summary>
        public static implicit operator SlUserPermission(UserPermission userPermission)
        {
            return userPermission != null ? new SlUserPermission(userPermission) : null;
        }

        #endregion
    }
}
