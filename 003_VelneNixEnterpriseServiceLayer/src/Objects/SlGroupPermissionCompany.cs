/*
 * Wraps a GroupPermissionCompany business object, pairing a group permission id with a company id,
 * for service-layer callers. Properties pass through to Target, with the company name and code
 * read-only, and implicit operators convert between wrapper and business object; it has no save or
 * update methods of its own.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlGroupPermissionCompany : SlAuditBase<GroupPermissionCompany>, ISinglePrimaryKeyEntity
    {
        #region Contructors

        public SlGroupPermissionCompany()
        {
        }

        public SlGroupPermissionCompany(Int32 id) : base(id)
        {
        }

        protected internal SlGroupPermissionCompany(GroupPermissionCompany groupPermissionCompany) : base(groupPermissionCompany)
        {
        }

        #endregion

        #region Public properties

        public Int32 Id => Target.Id;

        public Int32 GroupPermissionId
        {
            get => Target.GroupPermissionId;
            set => Target.GroupPermissionId = value;
        }

        public Int32 CompanyId
        {
            get => Target.CompanyId;
            set => Target.CompanyId = value;
        }

        public String CompanyName => Target.CompanyName;

        public String CompanyCode => Target.CompanyCode;

        /// <summary>
        /// Getting or setting converts between SlGroupPermission and the type Target holds, using
        /// that type's conversions; the same applies to Company.
        /// </summary>
        public SlGroupPermission GroupPermission
        {
            get => Target.GroupPermission;
            set => Target.GroupPermission = value;
        }

        public SlCompany Company
        {
            get => Target.Company;
            set => Target.Company = value;
        }

        #endregion

        #region Operators overloads

        public static implicit operator GroupPermissionCompany(SlGroupPermissionCompany groupPermissionCompany)
        {
            // Null stays null; otherwise the wrapped business object itself is returned.
            return groupPermissionCompany == null ? null : groupPermissionCompany.Target;
        }

        public static implicit operator SlGroupPermissionCompany(GroupPermissionCompany groupPermissionCompany)
        {
            // Builds a new wrapper for each non-null business object.
            return groupPermissionCompany == null ? null : new SlGroupPermissionCompany(groupPermissionCompany);
        }

        #endregion
    }
}
