/*
 * Maps one row of GroupPermissionCompany, which ties a group permission to a company. Company and
 * GroupPermission are built lazily from their ids, while CompanyCode and CompanyName are
 * VirtualColumn fields exposed read-only.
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
    /// A group permission narrowed to a company.
    /// </summary>
    [Table("GroupPermissionCompany")]
    public class GroupPermissionCompany : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private Company company;
        /// <summary>
        /// Marked VirtualColumn rather than Column and given no setter; no code here assigns it, so
        /// it stays null unless filled from outside this class.
        /// </summary>
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [Column("CompanyId")]
        private int companyId;
        [VirtualColumn("CompanyName")]
        private string companyName;
        private GroupPermission groupPermission;
        [Column("GroupPermissionId")]
        private int groupPermissionId;

        #endregion

        #region Constructors

        public GroupPermissionCompany()
        {
        }

        public GroupPermissionCompany(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Built from companyId on first read and cached, returning null while companyId is 0;
        /// setting it copies the Id, or 0 for null.
        /// </summary>
        public Company Company
        {
            get
            {
                if (company == null && companyId != 0)
                {
                    company = new Company(companyId);
                }

                return company;
            }
            set
            {
                companyId = value?.Id ?? 0;
                company = value;
            }
        }

        public string CompanyCode => companyCode;

        public int CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        public string CompanyName => companyName;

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
        /// GroupPermission.SaveScopes sets this to the owning permission's Id before each Save.
        /// </summary>
        public int GroupPermissionId
        {
            get { return groupPermissionId; }
            set { groupPermissionId = value; }
        }

        #endregion
    }
}
