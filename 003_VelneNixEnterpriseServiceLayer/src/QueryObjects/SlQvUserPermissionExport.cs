/*
 * Shapes one user-permission row for export by forwarding identity, contact, permission,
 * department and company fields from the wrapped Target. Login and password dates come in two
 * forms. The nullable DateTime properties are converted from UTC into
 * PcStaticProxy.DefaultTimeZone, and the string properties are formatted with the configured CSV
 * table date format. The string forms format the stored value as is, without that time-zone
 * conversion, so the two forms of one date can disagree. Implicit operators convert to and from
 * the business object and pass null through.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BlObject = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvUserPermissionExport;
    
    [EntityRelatedTo(ReportEntityType.UsersPermissions)]
    public class SlQvUserPermissionExport : SlObject<BlObject>
    {
        [Invisible]
        public int UserId => Target.UserId;
        
        public string Email => Target.Email;
        
        public string FirstName => Target.FirstName;
        
        public string MiddleName => Target.MiddleName;
        
        public string LastName => Target.LastName;
        
        public string Phone => Target.Phone;
        
        public string Comment => Target.Comment;
        
        /// <summary>
        /// A missing date stays null. ConvertTimeFromUtc throws ArgumentException when the stored
        /// value's Kind is Local, so stored values must be UTC or Unspecified.
        /// </summary>
        [Invisible]
        public DateTime? FirstLoginDate => Target.FirstLoginDate.HasValue
            ? TimeZoneInfo.ConvertTimeFromUtc(Target.FirstLoginDate.Value, PcStaticProxy.DefaultTimeZone)
            : (DateTime?)null;
        
        [Invisible]
        public DateTime? LastLoginDate => Target.LastLoginDate.HasValue
            ? TimeZoneInfo.ConvertTimeFromUtc(Target.LastLoginDate.Value, PcStaticProxy.DefaultTimeZone)
            : (DateTime?)null;
        
        [Invisible]
        public DateTime? PasswordDate => Target.PasswordDate.HasValue
            ? TimeZoneInfo.ConvertTimeFromUtc(Target.PasswordDate.Value, PcStaticProxy.DefaultTimeZone)
            : (DateTime?)null;
        
        public string PermissionName => Target.PermissionName;
        
        public string AllPermission => Target.AllPermission;
        
        public string OwnPermission => Target.OwnPermission;
        
        public string ForSelectedDepartmentsPermission => Target.ForSelectedDepartmentsPermission;
        
        public string ForSelectedCompaniesPermission => Target.ForSelectedCompaniesPermission;
        
        public string DepartmentCode => Target.DepartmentCode;
        
        public string DepartmentName => Target.DepartmentName;
        
        public string DepartmentCompanyCode => Target.DepartmentCompanyCode;
        
        public string DepartmentCompanyName => Target.DepartmentCompanyName;
        
        public string CompanyCode => Target.CompanyCode;
        
        public string CompanyName => Target.CompanyName;
        
        public string UserFullName => Target.UserFullName;

        /// <summary>
        /// A missing date becomes an empty string rather than null. The format string is read from
        /// the configuration instance on each access.
        /// </summary>
        public string FirstLoginDateToString => 
            Target.FirstLoginDate.HasValue ? Target.FirstLoginDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
        /// <summary>
        /// The raw stored value is formatted here. For example, a stored 23:30 UTC prints with the
        /// UTC day, while LastLoginDate in a zone two hours ahead reads 01:30 on the next day.
        /// </summary>
        public string LastLoginDateToString => 
            Target.LastLoginDate.HasValue ? Target.LastLoginDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
        public string PasswordDateToString => 
            Target.PasswordDate.HasValue ? Target.PasswordDate.Value.ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : string.Empty;
        
        /// <inheritdoc />
        public SlQvUserPermissionExport()
        {
        }
        
        /// <inheritdoc />
        public SlQvUserPermissionExport(BlObject qvUserPermissionExport) : base(qvUserPermissionExport)
        {
        }
        
        /// <summary>
        /// A null wrapper gives a null business object.
        /// </summary>
        public static implicit operator BlObject(SlQvUserPermissionExport slQvUserPermissionExport) => 
            slQvUserPermissionExport?.Target;
        
        /// <summary>
        /// Each conversion allocates a new wrapper around the same business object.
        /// </summary>
        public static implicit operator SlQvUserPermissionExport(BlObject qvUserPermissionExport) =>
            qvUserPermissionExport == null ? null : new SlQvUserPermissionExport(qvUserPermissionExport);
    }
}
