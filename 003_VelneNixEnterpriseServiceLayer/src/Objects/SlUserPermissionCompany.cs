/*
 * Wraps the link between a user permission and a company. It forwards both keys and both
 * navigation wrappers to the business object in Target and adds the company code and name from it
 * as read-only values. Implicit operators convert between the wrapper and UserPermissionCompany
 * and pass null through.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlUserPermissionCompany
      : SlAuditBase<UserPermissionCompany>, ISinglePrimaryKeyEntity
    {
        #region [ Constructors ]

        public SlUserPermissionCompany() { }

        public SlUserPermissionCompany(int id)
            : base(id)
        { }

        protected internal SlUserPermissionCompany(UserPermissionCompany userPermissionCompany)
            : base(userPermissionCompany)
        { }

        #endregion

        #region [ Public Properties ]

        public int Id => Target.Id;

        public int UserPermissionId
        {
            get { return Target.UserPermissionId; }
            set { Target.UserPermissionId = value; }
        }

        public int CompanyId
        {
            get { return Target.CompanyId; }
            set { Target.CompanyId = value; }
        }
        /// <summary>
        /// The code and name are read from Target and cannot be changed through this link. The
        /// company itself is changed through CompanyId or Company.
        /// </summary>
        public string CompanyCode => Target.CompanyCode;
        public string CompanyName => Target.CompanyName;

        #endregion

        #region [ Navigation Properties ]

        public SlUserPermission UserPermission
        {
            get { return Target.UserPermission; }
            set { Target.UserPermission = value; }
        }

        /// <summary>
        /// Setting Company writes only Target.Company. CompanyId is a separate member, and this
        /// class does not keep the two in step.
        /// </summary>
        public SlCompany Company
        {
            get { return Target.Company; }
            set { Target.Company = value; }
        }

        #endregion

        #region [ Implicit Converters ]

        public static implicit operator UserPermissionCompany(SlUserPermissionCompany userPermissionCompany) =>
            userPermissionCompany == null ? null : userPermissionCompany.Target;

        /// <summary>
        /// A new wrapper is built on each conversion, all over the same business object.
        /// </summary>
        public static implicit operator SlUserPermissionCompany(UserPermissionCompany userPermissionCompany) =>
            userPermissionCompany == null ? null : new SlUserPermissionCompany(userPermissionCompany);

        #endregion
    }
}
