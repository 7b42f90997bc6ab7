/*
 * Maps a row that links a user permission to one company. Both links are stored as integer ids;
 * the company code and name are VirtualColumn fields that the class only exposes read-only. Each
 * reference property builds its object from the id on first read and caches it. Assigning an
 * object writes its Id back, so the object property and the id property share one pair of fields.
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
    /// A user permission narrowed to a company.
    /// </summary>
    [Table("UserPermissionCompany")]
    public class UserPermissionCompany : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Only the int constructor sets the key, so an instance made with the parameterless
        /// constructor keeps Id 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        private Company company;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [Column("CompanyId")]
        private int companyId;
        [VirtualColumn("CompanyName")]
        private string companyName;
        private UserPermission userPermission;
        [Column("UserPermissionId")]
        private int userPermissionId;

        #endregion

        #region Constructors

        public UserPermissionCompany()
        {
        }

        public UserPermissionCompany(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Company Company
        {
            get
            {
                // An id of 0 stands for no company, so the getter returns null instead of building
                // one. Once an object is built, later reads reuse it.
                if (company == null && companyId != 0)
                {
                    company = new Company(companyId);
                }

                return company;
            }
            set
            {
                // Assigning null clears the id to 0 rather than leaving the old one.
                companyId = value?.Id ?? 0;
                company = value;
            }
        }

        public string CompanyCode => companyCode;

        public int CompanyId
        {
            get { return companyId; }
            // Changing the id here does not drop a Company the getter has already cached, so the
            // getter keeps returning that object.
            set { companyId = value; }
        }

        public string CompanyName => companyName;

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
