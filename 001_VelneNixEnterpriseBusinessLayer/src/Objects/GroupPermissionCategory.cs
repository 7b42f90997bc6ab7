/*
 * Maps one row of GroupPermissionCategory, which ties a group permission to an item category and
 * optionally to a department. Category, Department and GroupPermission are built lazily from their
 * stored ids on first read and cached, and GroupPermission.SaveScopes sets GroupPermissionId
 * before saving the row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A group permission narrowed to an item category.
    /// </summary>
    [Table("GroupPermissionCategory")]
    public class GroupPermissionCategory : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private Category category;
        [Column("CategoryId")]
        private int categoryId;
        private Department department;
        /// <summary>
        /// Nullable, so a category scope may name no department; null and 0 both make Department
        /// return null.
        /// </summary>
        [Column("DepartmentId")]
        private int? departmentId;
        private GroupPermission groupPermission;
        [Column("GroupPermissionId")]
        private int groupPermissionId;

        #endregion

        #region Constructors

        public GroupPermissionCategory()
        {
        }

        public GroupPermissionCategory(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; only the id constructor sets it here.
        /// </summary>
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
            // Copies the Category's Id, or 0 for null, so the stored id and the cached object
            // agree.
            set
            {
                categoryId = value?.Id ?? 0;
                category = value;
            }
        }

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public Department Department
        {
            get
            {
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            // Passing null stores null rather than 0, keeping the optional column empty.
            set
            {
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public GroupPermission GroupPermission
        {
            get
            {
                if (groupPermission == null && groupPermissionId != 0)
                {
                    groupPermission = new GroupPermission(groupPermissionId);
                }

                return groupPermission;
            }
            set
            {
                groupPermissionId = value?.Id ?? 0;
                groupPermission = value;
            }
        }

        /// <summary>
        /// Changing the id leaves an already cached GroupPermission unchanged.
        /// </summary>
        public int GroupPermissionId
        {
            get { return groupPermissionId; }
            set { groupPermissionId = value; }
        }

        #endregion
    }
}
