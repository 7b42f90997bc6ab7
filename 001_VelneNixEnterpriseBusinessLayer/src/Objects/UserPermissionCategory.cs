/*
 * Maps a scope row that narrows a user permission to one item category, and optionally to one
 * department. The Category, Department and UserPermission objects are built from their stored ids
 * on first read and then kept. CategoryCode and CategoryName are read-only values marked as
 * virtual columns, and nothing in this class sets them. UserPermission.SaveScopes overwrites
 * UserPermissionId before saving these rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A user permission narrowed to an item category.
    /// </summary>
    [Table("UserPermissionCategory")]
    public class UserPermissionCategory : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private Category category;
        /// <summary>
        /// Has no setter here, so it cannot be changed through the property.
        /// </summary>
        [VirtualColumn("CategoryCode")]
        private string categoryCode;
        [Column("CategoryId")]
        private int categoryId;
        [VirtualColumn("CategoryName")]
        private string categoryName;
        private Department department;
        /// <summary>
        /// Nullable: null means the category scope is not tied to a department.
        /// </summary>
        [Column("DepartmentId")]
        private int? departmentId;
        private UserPermission userPermission;
        [Column("UserPermissionId")]
        private int userPermissionId;

        #endregion

        #region Constructors

        public UserPermissionCategory()
        {
        }

        public UserPermissionCategory(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Category Category
        {
            get
            {
                if (category == null && categoryId != 0)
                {
                    category = new Category(categoryId);
                }

                return category;
            }
            set
            {
                categoryId = value?.Id ?? 0;
                category = value;
            }
        }

        public string CategoryCode => categoryCode;

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public string CategoryName => categoryName;

        public Department Department
        {
            get
            {
                // Both a null id and 0 give a null Department.
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            set
            {
                // Unlike the other setters, assigning null keeps the id null instead of storing 0.
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public UserPermission UserPermission
        {
            get
            {
                if (userPermission == null && userPermissionId != 0)
                {
                    userPermission = new UserPermission(userPermissionId);
                }

                return userPermission;
            }
            set
            {
                // Assigning null stores id 0. Changing UserPermissionId later does not clear an
                // object already cached.
                userPermissionId = value?.Id ?? 0;
                userPermission = value;
            }
        }

        public int UserPermissionId
        {
            get { return userPermissionId; }
            set { userPermissionId = value; }
        }

        #endregion
    }
}
