/*
 * Wraps a business-layer User in a service-layer object. Nearly every property and method forwards
 * to Target, converting enums and related entities between the two layers by cast. The methods
 * that do more than forward add side effects after the business call returns: they reset the
 * shared notification-channel list, clear this user's integration invoice company cache entry,
 * raise create, update or archive notifications, and send welcome, reset or validation e-mails.
 * The welcome and password-reset flows write a fresh PasswordResetGuid and persist it before
 * mailing it. Implicit operators let code pass SlUser and User for each other, and each
 * User-to-SlUser conversion creates a new wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using Newtonsoft.Json;

    using VelneNix.Enterprise.BusinessLayer.Base;
    using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
    using VelneNix.Enterprise.BusinessLayer.Interfaces;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.Common.Infrastructure;
    using VelneNix.Enterprise.ServiceLayer.Base;
    using VelneNix.Enterprise.ServiceLayer.Email;
    using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
    using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Enums;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using static VelneNix.Shared.BusinessLayer.StaticProxy;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Shared.ServiceLayer.Attributes.Objects;
    using VelneNix.Shared.WebCommon.Metadata;

    using OtpNet;

    /// <summary>
    /// SL wrapper for <see cref="User"/>
    /// </summary>
    public class SlUser : SlAuditBase<User>, IUser, IGroup, IAttributeContainer
    {
        #region Gravity generated code

        #region Constants

        /// <summary>
        /// Resource key in the "Login" section for the message added when a reset request cannot be
        /// sent. RequestResetPassword uses it for all three of its failure paths, so a caller
        /// cannot tell from the message alone which step failed.
        /// </summary>
        private const string KEY_Login_Message_ErrorDuringSendingTheResetRequest = "Login_Message_ErrorDuringSendingTheResetRequest";
        /// <summary>
        /// Resource key in the "Login" section for the message SendValidationCode adds, both when
        /// the user fails IsValidUser and when the e-mail could not be sent.
        /// </summary>
        private const string KEY_Login_Message_ErrorDuringSendingTheValidationCode = "Login_Message_ErrorDuringSendingTheValidationCode";

        #endregion

        #region Properties

        /// <summary>
        /// Current user
        /// </summary>
        public static new SlUser CurrentUser
        {
            // Returns the stored object as is when it is already an SlUser. Otherwise it casts to
            // User and lets the implicit User-to-SlUser operator below wrap it, which yields a new
            // wrapper on every read. When nothing is stored the result is null, because null is
            // not SlUser and the operator maps null to null. Two reads can therefore give
            // different SlUser instances over the same User.
            get { if (User.CurrentUser is SlUser) return User.CurrentUser as SlUser; else return (User)User.CurrentUser; }
            // Whatever User.CurrentUser keeps after this assignment decides which branch the
            // getter takes on the next read.
            set { User.CurrentUser = value; }
        }

        /// <summary>
        /// Gets or sets the password date
        /// </summary>
        public DateTime? PasswordDate
        {
            // Like most properties in this region, this is a plain pass-through to Target. Reads
            // and writes touch only the in-memory business object, and the wrapper itself saves
            // nothing. Persisting goes through Update, UpdateWithoutAuditTrail, UpdateProfile or
            // Create below.
            get { return Target.PasswordDate; }
            set { Target.PasswordDate = value; }
        }

        /// <summary>
        /// Gets or sets the count login failed
        /// </summary>
        public Int32 CountLoginFailed
        {
            // Failed-login counter exposed as stored. No method in this class sets it directly.
            get { return Target.CountLoginFailed; }
            set { Target.CountLoginFailed = value; }
        }

        /// <summary>
        /// Gets or sets the is locked
        /// </summary>
        public Boolean IsLocked
        {
            // Lock flag. Unlock below goes through Target.Unlock instead of writing false here, so
            // its validation messages and the update notification come with it.
            get { return Target.IsLocked; }
            set { Target.IsLocked = value; }
        }

        /// <summary>
        /// Gets or sets the email
        /// </summary>
        [Required]
        [DataType(DataType.EmailAddress)]
        [StringLength(100)]
        [CustomFieldSelectorExportColumn("CustomField_User_ExportEmail")]
        public String Email
        {
            // Carries the data-annotation rules used by model validation (required, e-mail format,
            // at most 100 characters) and is marked as an export column. It is also the address
            // every e-mail method in this class sends to: Create, SendWelcomeEmail,
            // RequestResetPassword, SendValidationCode and ResetPasswordEmailConfirmation.
            get { return Target.Email; }
            set { Target.Email = value; }
        }

        /// <summary>
        /// Gets or sets the is system
        /// </summary>
        public Boolean IsSystem
        {
            // IsSystem makes HasAnyStockRequisitionOnBehalfOfOtherUserRights return true without
            // querying. It also makes RequestResetPassword refuse to issue a reset token.
            // SendValidationCode does not look at it.
            get { return Target.IsSystem; }
            set { Target.IsSystem = value; }
        }

        /// <summary>
        /// Gets or sets the last login fail
        /// </summary>
        public DateTime? LastLoginFailed
        {
            get { return Target.LastLoginFailed; }
            set { Target.LastLoginFailed = value; }
        }

        /// <summary>
        /// Gets or sets the last login proxy
        /// </summary>
        public LoginProxy LastLoginProxy
        {
            get { return Target.LastLoginProxy; }
            set { Target.LastLoginProxy = value; }
        }

        /// <summary>
        /// Gets the user ID
        /// </summary>
        [CustomFieldSelectorExportColumn("CustomField_User_ExportId")]
        public new Int32 Id
        {
            // Hides the base Id with a read-only view of Target.Id. The nested collection getters
            // below treat 0 here as a user without an Id and return null.
            get { return Target.Id; }
        }

        /// <summary>
        /// Gets the user UserName
        /// </summary>
        public String Username
        {
            // Read-only through this wrapper; there is no setter to change the username.
            get { return Target.Username; }
        }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        [Required]
        public String Password
        {
            // Marked [Required], and data-annotation validation rejects null and, by default,
            // empty strings, so edits through a validated model must supply a value. The string is
            // handed to Target unchanged; this class does no hashing or other processing of it.
            get { return Target.Password; }
            set { Target.Password = value; }
        }

        /// <summary>
        /// Gets or sets the first name
        /// </summary>
        [Required]
        [StringLength(50)]
        public String FirstName
        {
            get { return Target.FirstName; }
            set { Target.FirstName = value; }
        }

        /// <summary>
        /// Gets or sets the middle name
        /// </summary>
        [StringLength(50)]
        public String MiddleName
        {
            get { return Target.MiddleName; }
            set { Target.MiddleName = value; }
        }

        /// <summary>
        /// Gets or sets the last name
        /// </summary>
        [Required]
        [StringLength(50)]
        public String LastName
        {
            get { return Target.LastName; }
            set { Target.LastName = value; }
        }

        /// <summary>
        /// Gets or sets the off phone
        /// </summary>
        [StringLength(20)]
        public String OffPhone
        {
            get { return Target.OffPhone; }
            set { Target.OffPhone = value; }
        }

        /// <summary>
        /// Gets or sets the comment
        /// </summary>
        [StringLength(200)]
        public String Comment
        {
            get { return Target.Comment; }
            set { Target.Comment = value; }
        }

        /// <summary>
        /// Gets or sets the department Id
        /// </summary>
        [Required]
        public Int32? DepartmentId
        {
            // Nullable but [Required]: null is a legal value for the property, yet it fails
            // data-annotation validation.
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }

        /// <summary>
        /// Gets or sets the supervisor Id
        /// </summary>
        public Int32? SupervisorId
        {
            get { return Target.SupervisorId; }
            set { Target.SupervisorId = value; }
        }

        /// <summary>
        /// Gets or sets the title Id
        /// </summary>
        public Int32? TitleId
        {
            get { return Target.TitleId; }
            set { Target.TitleId = value; }
        }

        /// <summary>
        /// Gets or sets the location
        /// </summary>
        [StringLength(200)]
        public String Location
        {
            get { return Target.Location; }
            set { Target.Location = value; }
        }

        /// <summary>
        /// Gets or sets the ship to
        /// </summary>
        [StringLength(200)]
        public String ShipTo
        {
            get { return Target.ShipTo; }
            set { Target.ShipTo = value; }
        }

        /// <summary>
        /// Gets or sets the custom location
        /// </summary>
        public String CustomLocation
        {
            get { return Target.CustomLocation; }
            set { Target.CustomLocation = value; }
        }

        /// <summary>
        /// Gets or sets the user group ID
        /// </summary>
        public Int32 GroupId
        {
            // Plain group id. IsSupportViewUser below works from GroupName, not from this id.
            get { return Target.GroupId; }
            set { Target.GroupId = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is admin
        /// </summary>
        public Boolean IsAdmin
        {
            get { return Target.IsAdmin; }
            set { Target.IsAdmin = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is active
        /// </summary>
        public Boolean IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is archived
        /// </summary>
        public Boolean IsDeleted
        {
            // Stored flag only. Archiving with its notification and cache work goes through
            // Archive below, not through this setter.
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        /// <summary>
        /// User Account ID.
        /// </summary>
        public Int32 AccountId
        {
            get { return Target.AccountId; }
            set { Target.AccountId = value; }
        }

        /// <summary>
        /// Gets or sets the first login date
        /// </summary>
        public DateTime? FirstLoginDate
        {
            get { return Target.FirstLoginDate; }
            set { Target.FirstLoginDate = value; }
        }

        /// <summary>
        /// Gets or sets the last login date
        /// </summary>
        public DateTime? LastLoginDate
        {
            get { return Target.LastLoginDate; }
            set { Target.LastLoginDate = value; }
        }

        /// <summary>
        /// Gets the full name
        /// </summary>
        [CustomFieldSelectorExportColumn("CustomField_User_ExportFullName")]
        public String FullName
        {
            get { return Target.FullName; }
        }

        /// <summary>
        /// Gets or sets the password reset GUID
        /// </summary>
        public Guid PasswordResetGuid
        {
            // Token that SendWelcomeEmail and RequestResetPassword replace with Guid.NewGuid() and
            // save before mailing it as text. Create mails whatever value this holds after
            // Target.Create returns, without generating one itself.
            get { return Target.PasswordResetGuid; }
            set { Target.PasswordResetGuid = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is splash screen disabled
        /// </summary>
        public Boolean IsSplashScreenDisabled
        {
            get { return Target.IsSplashScreenDisabled; }
            set { Target.IsSplashScreenDisabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is tool tip enabled
        /// </summary>
        public Boolean IsTooltipEnabled
        {
            get { return Target.IsTooltipEnabled; }
            set { Target.IsTooltipEnabled = value; }
        }

        /// <summary>
        /// Indicates whether user is in the office or not.
        /// </summary>
        public Boolean OutOfTheOffice
        {
            get { return Target.OutOfTheOffice; }
            set { Target.OutOfTheOffice = value; }
        }

        /// <summary>
        /// The date from which user is not in the office.
        /// </summary>
        public DateTime? OutOfTheOfficeFrom
        {
            // From and To are nullable and stored as given; this wrapper does not compare them to
            // each other.
            get { return Target.OutOfTheOfficeFrom; }
            set { Target.OutOfTheOfficeFrom = value; }
        }

        /// <summary>
        /// The date until when user is not in the office.
        /// </summary>
        public DateTime? OutOfTheOfficeTo
        {
            get { return Target.OutOfTheOfficeTo; }
            set { Target.OutOfTheOfficeTo = value; }
        }

        /// <summary>
        /// Indicates whether user should approve the proxy permissions (pr, wo, ai) if proxy is out of the office.
        /// </summary>
        public Boolean InheritApprovePermissions
        {
            get { return Target.InheritApprovePermissions; }
            set { Target.InheritApprovePermissions = value; }
        }

        /// <summary>
        /// Proxy.
        /// </summary>
        public Int32? ProxyId
        {
            // ProxyId can be set here, but the proxy name, e-mail, department and permission flags
            // next to it are read from Target as they stand, and ProxyEmail has no setter.
            get { return Target.ProxyId; }
            set { Target.ProxyId = value; }
        }

        /// <summary>
        /// Proxy Full Name.
        /// </summary>
        public String ProxyFullName
        {
            get { return Target.ProxyFullName; }
            set { Target.ProxyFullName = value; }
        }

        /// <summary>
        /// Proxy Email.
        /// </summary>
        public String ProxyEmail
        {
            // ProxyEmail, ProxyInheritApprovePermissions, CompanyId and ProxyDepartmentName have
            // getters only, so they cannot be changed through this wrapper.
            get { return Target.ProxyEmail; }
        }

        /// <summary>
        /// Indicates whether proxy should approve the proxy permissions (pr, wo, ai) if user is out of the office.
        /// </summary>
        public Boolean ProxyInheritApprovePermissions
        {
            get { return Target.ProxyInheritApprovePermissions; }
        }

        /// <summary>
        /// User Company ID.
        /// </summary>
        public Int32 CompanyId
        {
            get { return Target.CompanyId; }
        }

        /// <summary>
        /// User LanguageName
        /// </summary>
        public String LanguageName
        {
            get { return Target.LanguageName; }
            set { Target.LanguageName = value; }
        }

        /// <summary>
        /// Proxy department name
        /// </summary>
        public String ProxyDepartmentName
        {
            get { return Target.ProxyDepartmentName; }
        }

        /// <summary>
        /// True it uses exists and it's not the system.
        /// </summary>
        public Boolean IsValidUser
        {
            // Gate for RequestResetPassword and SendValidationCode. When false, both add their
            // localized error and return false before touching any token or secret.
            get { return Target.IsValidUser; }
        }

        /// <summary>
        /// Department name. This is only used when performing operations like update centralized purchase requisitions or purchase orders
        /// starting from another type of element (i.e. Units of Measure, Payment Terms, etc.)
        /// </summary>
        public String DepartmentName
        {
            get { return Target.DepartmentName; }
            set { Target.DepartmentName = value; }
        }

        /// <summary>
        /// Department full path name
        /// </summary>
        public String FullDepartmentName
        {
            get { return Target.FullDepartmentName; }
        }

        /// <summary>
        /// Code of the Department. This is only used when performing operations like update centralized purchase requisitions or purchase orders
        /// starting from another type of element (i.e. Units of Measure, Payment Terms, etc.)
        /// </summary>
        public String DepartmentCode
        {
            get { return Target.DepartmentCode; }
            set { Target.DepartmentCode = value; }
        }

        /// <summary>
        /// Code of the Company. This is only used when performing operations like update centralized purchase requisitions or purchase orders
        /// starting from another type of element (i.e. Units of Measure, Payment Terms, etc.)
        /// </summary>
        public String CompanyCode
        {
            get { return Target.CompanyCode; }
            set { Target.CompanyCode = value; }
        }

        /// <summary>
        /// User group name
        /// </summary>
        public String GroupName
        {
            get { return Target.GroupName; }
            set { Target.GroupName = value; }
        }

        /// <summary>
        /// Supervisor full name
        /// </summary>
        public String SupervisorFullName
        {
            get { return Target.SupervisorFullName; }
            set { Target.SupervisorFullName = value; }
        }

        /// <summary>
        /// Title name
        /// </summary>
        public String TitleName
        {
            get { return Target.TitleName; }
            set { Target.TitleName = value; }
        }

        /// <summary>
        /// Gets or sets the lower limit amount
        /// </summary>
        [DisplayNameLocalized]
        public Decimal? LowerLimit
        {
            get { return Target.LowerLimit; }
            set { Target.LowerLimit = value; }
        }

        /// <summary>
        /// Gets or sets Time Zone
        /// </summary>
        public String TimeZoneId
        {
            // TimeZoneInfo below has no setter, so this id string is the settable time-zone value
            // exposed here. UpdateProfile also takes one as timezoneId.
            get { return Target.TimeZoneId; }
            set { Target.TimeZoneId = value; }
        }

        /// <summary>
        /// Gets or sets user language
        /// </summary>
        public Int32? Language
        {
            // Nullable number, separate from LanguageName above. UpdateProfile takes the language
            // in this numeric form.
            get { return Target.Language; }
            set { Target.Language = value; }
        }

        /// <summary>
        /// Gets or sets Token for one time use only
        /// </summary>
        public String OneTimeOnlyToken
        {
            // Stored and returned unchanged. Unlike PasswordResetGuid, no method in this class
            // generates or replaces it.
            get { return Target.OneTimeOnlyToken; }
            set { Target.OneTimeOnlyToken = value; }
        }

        /// <summary>
        /// Gets the TimeZoneInfo.
        /// </summary>
        public TimeZoneInfo TimeZoneInfo
        {
            get { return Target.TimeZoneInfo; }
        }

        /// <summary>
        /// Transaction limit
        /// </summary>
        [DisplayNameLocalized]
        public Decimal? TransactionLimit
        {
            // Nullable amounts passed through as is. The wrapper keeps null and 0 distinct and
            // applies no rounding or range check.
            get { return Target.TransactionLimit; }
            set { Target.TransactionLimit = value; }
        }

        /// <summary>
        /// Periodic limit
        /// </summary>
        [DisplayNameLocalized]
        public Decimal? PeriodicLimit
        {
            get { return Target.PeriodicLimit; }
            set { Target.PeriodicLimit = value; }
        }

        /// <summary>
        /// Indicates whether auditing the entity when save
        /// </summary>
        public Boolean DontUpdateAuditTrail
        {
            get { return Target.DontUpdateAuditTrail; }
            set { Target.DontUpdateAuditTrail = value; }
        }

        /// <summary>
        /// Indicates that the user is attempting to login, this is kinda hack to support the event raised properly when off there are logins with different SSO
        /// mechanisms. 
        /// </summary>
        public Boolean IsLogin
        {
            // UpdateWithoutAuditTrail takes its own isLogin argument and passes that to Target.
            // This property only exposes the stored flag.
            get { return Target.IsLogin; }
            set { Target.IsLogin = value; }
        }

        /// <summary>
        /// Gets or sets if the user uses SSO for authentication
        /// </summary>
        public Boolean UseSSO
        {
            get { return Target.UseSSO; }
            set { Target.UseSSO = value; }
        }

        /// <summary>
        /// Gets or sets the SSO provider that this user is assigned to 
        /// </summary>
        public String SSOProvider
        {
            get { return Target.SSOProvider; }
            set { Target.SSOProvider = value; }
        }

        /// <summary>
        /// Gets or sets the reason why the user was archived
        /// </summary>
        public ArchiveReason ReasonForArchiving
        {
            // Converts between SlUser.ArchiveReason and User.ArchiveReason by their underlying
            // int, so both enums must keep the same numbers. A stored number with no name here
            // passes through as an unnamed enum value instead of throwing; for example 0, since
            // this enum starts at Resigned = 1.
            get { return (ArchiveReason)Target.ReasonForArchiving; }
            set { Target.ReasonForArchiving = (User.ArchiveReason)value; }
        }

        /// <summary>
        /// Gets or sets the if the user uses MFA for authentication
        /// </summary>
        public Boolean UseMFA
        {
            // Stored flag only. SendValidationCode does not check it and sends a code whenever the
            // user passes IsValidUser.
            get { return Target.UseMFA; }
            set { Target.UseMFA = value; }
        }

        /// <summary>
        /// Gets or sets the MFA secret
        /// </summary>
        public String MFASecret
        {
            // SendValidationCode decodes this value as Base32 to get the TOTP key, so whatever is
            // stored here must be Base32 text. GenerateSecret below returns a new secret from the
            // business layer.
            get { return Target.MFASecret; }
            set { Target.MFASecret = value; }
        }

        /// <summary>
        /// Gets or sets the channel type for MFA secret
        /// </summary>
        public MFAChannelType? MFAChannel
        {
            // Nullable cast in both directions: null stays null, and any other value keeps its
            // number (Email 0, Authenticator 1). User.MFAChannelType must number its members the
            // same way.
            get { return (MFAChannelType?)Target.MFAChannel; }
            set { Target.MFAChannel = (User.MFAChannelType?)value; }
        }

        /// <summary>
        /// Gets or sets the MFA RestoreCodes
        /// </summary>
        public string MFARestoreCodes
        {
            get { return Target.MFARestoreCodes; }
            set { Target.MFARestoreCodes = value; }
        }

        /// <summary>
        /// Gets or sets the licence type assigned to the user.
        /// </summary>
        public EnterpriseLicence EnterpriseLicenceType
        {
            // Same by-number enum conversion as ReasonForArchiving, applied to the licence type.
            get { return (EnterpriseLicence)Target.EnterpriseLicenceType; }
            set { Target.EnterpriseLicenceType = (User.EnterpriseLicence)value; }
        }

        /// <summary>
        /// MS Teams channel url.
        /// </summary>
        public String MSTeamsChannelUrl
        {
            get { return Target.MSTeamsChannelUrl; }
            set { Target.MSTeamsChannelUrl = value; }
        }

        /// <summary>
        /// Slack channel url.
        /// </summary>
        public String SlackChannelUrl
        {
            get { return Target.SlackChannelUrl; }
            set { Target.SlackChannelUrl = value; }
        }

        /// <summary>
        /// Approver name
        /// </summary>
        public string ApproverName
        {
            get { return Target.ApproverName; }
        }

        public bool IsSupportUser
        {
            get { return Target.IsSupportUser; }
        }

        /// <summary>
        /// User GUID
        /// </summary>
        public Guid Guid
        {
            get { return Target.Guid; }
        }

        /// <summary>
        /// True if the user belongs to the support view role.
        /// </summary>
        public bool IsSupportViewUser
        {
            // Compares GroupName with the role name looked up in the "Admin" resources on every
            // read, using ordinary case-sensitive string equality. The result therefore depends on
            // what that lookup returns for the active resources. A null GroupName gives false
            // unless the lookup also returns null.
            get { return GroupName == Local.GetString("Admin", "SupportView_Role_Name"); }
        }

        public bool HasViewPermissionForItem
        {
            // Each Has...Permission... property from here on reads a flag from Target on every
            // access. The wrapper keeps no copy, so a read reflects whatever the business object
            // holds at that moment.
            get { return Target.HasViewPermissionForItem; }
        }

        public bool HasAddPermissionForItem
        {
            get { return Target.HasAddPermissionForItem; }
        }

        public bool HasEditPermissionForItem
        {
            get { return Target.HasEditPermissionForItem; }
        }

        public bool HasDeletePermissionForItem
        {
            get { return Target.HasDeletePermissionForItem; }
        }

        public bool HasViewPermissionForCompany
        {
            get { return Target.HasViewPermissionForCompany; }
        }

        public bool HasAddPermissionForCompany
        {
            get { return Target.HasAddPermissionForCompany; }
        }

        public bool HasEditPermissionForCompany
        {
            get { return Target.HasEditPermissionForCompany; }
        }

        public bool HasDeletePermissionForCompany
        {
            get { return Target.HasDeletePermissionForCompany; }
        }

        public bool HasViewPermissionForDepartment
        {
            get { return Target.HasViewPermissionForDepartment; }
        }

        public bool HasAddPermissionForDepartment
        {
            get { return Target.HasAddPermissionForDepartment; }
        }

        public bool HasEditPermissionForDepartment
        {
            get { return Target.HasEditPermissionForDepartment; }
        }

        public bool HasDeletePermissionForDepartment
        {
            get { return Target.HasDeletePermissionForDepartment; }
        }

        public bool HasViewPermissionForDelivery
        {
            get { return Target.HasViewPermissionForDelivery; }
        }

        public bool HasAddPermissionForDelivery
        {
            get { return Target.HasAddPermissionForDelivery; }
        }

        public bool HasEditPermissionForDelivery
        {
            get { return Target.HasEditPermissionForDelivery; }
        }

        public bool HasDeletePermissionForDelivery
        {
            get { return Target.HasDeletePermissionForDelivery; }
        }

        public bool HasViewPermissionForSupplier
        {
            get { return Target.HasViewPermissionForSupplier; }
        }

        public bool HasAddPermissionForSupplier
        {
            get { return Target.HasAddPermissionForSupplier; }
        }

        public bool HasEditPermissionForSupplier
        {
            get { return Target.HasEditPermissionForSupplier; }
        }

        public bool HasDeletePermissionForSupplier
        {
            get { return Target.HasDeletePermissionForSupplier; }
        }

        public bool HasViewPermissionForChargeTo
        {
            get { return Target.HasViewPermissionForChargeTo; }
        }

        public bool HasAddPermissionForChargeTo
        {
            get { return Target.HasAddPermissionForChargeTo; }
        }

        public bool HasEditPermissionForChargeTo
        {
            get { return Target.HasEditPermissionForChargeTo; }
        }

        public bool HasDeletePermissionForChargeTo
        {
            get { return Target.HasDeletePermissionForChargeTo; }
        }

        public bool HasViewPermissionForGeneralLedger
        {
            get { return Target.HasViewPermissionForGeneralLedger; }
        }

        public bool HasAddPermissionForGeneralLedger
        {
            get { return Target.HasAddPermissionForGeneralLedger; }
        }

        public bool HasEditPermissionForGeneralLedger
        {
            get { return Target.HasEditPermissionForGeneralLedger; }
        }

        public bool HasDeletePermissionForGeneralLedger
        {
            get { return Target.HasDeletePermissionForGeneralLedger; }
        }

        /// <summary>
        /// Purchase requisitions and purchase orders expose only add, edit and delete flags in this
        /// block; there is no view flag for them here.
        /// </summary>
        public bool HasAddPermissionForPR
        {
            get { return Target.HasAddPermissionForPR; }
        }

        public bool HasEditPermissionForPR
        {
            get { return Target.HasEditPermissionForPR; }
        }

        public bool HasDeletePermissionForPR
        {
            get { return Target.HasDeletePermissionForPR; }
        }

        public bool HasAddPermissionForPO
        {
            get { return Target.HasAddPermissionForPO; }
        }

        public bool HasEditPermissionForPO
        {
            get { return Target.HasEditPermissionForPO; }
        }

        public bool HasDeletePermissionForPO
        {
            get { return Target.HasDeletePermissionForPO; }
        }

        public bool HasViewPermissionForRole
        {
            get { return Target.HasViewPermissionForRole; }
        }

        public bool HasAddPermissionForRole
        {
            get { return Target.HasAddPermissionForRole; }
        }

        public bool HasEditPermissionForRole
        {
            get { return Target.HasEditPermissionForRole; }
        }

        public bool HasDeletePermissionForRole
        {
            get { return Target.HasDeletePermissionForRole; }
        }

        public bool HasViewPermissionForCurrency
        {
            get { return Target.HasViewPermissionForCurrency; }
        }

        public bool HasAddPermissionForCurrency
        {
            get { return Target.HasAddPermissionForCurrency; }
        }

        public bool HasEditPermissionForCurrency
        {
            get { return Target.HasEditPermissionForCurrency; }
        }

        public bool HasDeletePermissionForCurrency
        {
            get { return Target.HasDeletePermissionForCurrency; }
        }

        public bool HasViewPermissionForUser
        {
            get { return Target.HasViewPermissionForUser; }
        }

        public bool HasAddPermissionForUser
        {
            get { return Target.HasAddPermissionForUser; }
        }

        public bool HasEditPermissionForUser
        {
            get { return Target.HasEditPermissionForUser; }
        }

        public bool HasDeletePermissionForUser
        {
            get { return Target.HasDeletePermissionForUser; }
        }

        public bool HasViewPermissionForGLCode
        {
            get { return Target.HasViewPermissionForGLCode; }
        }

        public bool HasAddPermissionForGLCode
        {
            get { return Target.HasAddPermissionForGLCode; }
        }

        public bool HasEditPermissionForGLCode
        {
            get { return Target.HasEditPermissionForGLCode; }
        }

        public bool HasDeletePermissionForGLCode
        {
            get { return Target.HasDeletePermissionForGLCode; }
        }

        public bool HasViewPermissionForTax
        {
            get { return Target.HasViewPermissionForTax; }
        }

        public bool HasAddPermissionForTax
        {
            get { return Target.HasAddPermissionForTax; }
        }

        public bool HasEditPermissionForTax
        {
            get { return Target.HasEditPermissionForTax; }
        }

        public bool HasDeletePermissionForTax
        {
            get { return Target.HasDeletePermissionForTax; }
        }

        public bool HasViewPermissionForTerm
        {
            get { return Target.HasViewPermissionForTerm; }
        }

        public bool HasAddPermissionForTerm
        {
            get { return Target.HasAddPermissionForTerm; }
        }

        public bool HasEditPermissionForTerm
        {
            get { return Target.HasEditPermissionForTerm; }
        }

        public bool HasDeletePermissionForTerm
        {
            get { return Target.HasDeletePermissionForTerm; }
        }

        public bool HasViewPermissionForCategory
        {
            get { return Target.HasViewPermissionForCategory; }
        }

        public bool HasAddPermissionForCategory
        {
            get { return Target.HasAddPermissionForCategory; }
        }

        public bool HasEditPermissionForCategory
        {
            get { return Target.HasEditPermissionForCategory; }
        }

        public bool HasDeletePermissionForCategory
        {
            get { return Target.HasDeletePermissionForCategory; }
        }

        public bool HasAddPermissionForItemAccount
        {
            get { return Target.HasAddPermissionForItemAccount; }
        }

        public bool HasViewPermissionForItemAccount
        {
            get { return Target.HasViewPermissionForItemAccount; }
        }

        public bool HasEditPermissionForItemAccount
        {
            get { return Target.HasEditPermissionForItemAccount; }
        }

        public bool HasDeletePermissionForItemAccount
        {
            get { return Target.HasDeletePermissionForItemAccount; }
        }

        public bool HasAddPermissionForItemBundle
        {
            get { return Target.HasAddPermissionForItemBundle; }
        }

        public bool HasViewPermissionForItemBundle
        {
            get { return Target.HasViewPermissionForItemBundle; }
        }

        public bool HasEditPermissionForItemBundle
        {
            get { return Target.HasEditPermissionForItemBundle; }
        }

        public bool HasDeletePermissionForItemBundle
        {
            get { return Target.HasDeletePermissionForItemBundle; }
        }

        public bool HasViewPermissionForRequisitionReason
        {
            get { return Target.HasViewPermissionForRequisitionReason; }
        }

        public bool HasAddPermissionForRequisitionReason
        {
            get { return Target.HasAddPermissionForRequisitionReason; }
        }

        public bool HasEditPermissionForRequisitionReason
        {
            get { return Target.HasEditPermissionForRequisitionReason; }
        }

        public bool HasDeletePermissionForRequisitionReason
        {
            get { return Target.HasDeletePermissionForRequisitionReason; }
        }

        public bool HasViewPermissionForAM
        {
            get { return Target.HasViewPermissionForAM; }
        }

        public bool HasAddPermissionForAM
        {
            get { return Target.HasAddPermissionForAM; }
        }

        public bool HasEditPermissionForAM
        {
            get { return Target.HasEditPermissionForAM; }
        }

        public bool HasDeletePermissionForAM
        {
            get { return Target.HasDeletePermissionForAM; }
        }

        public bool HasViewPermissionForAssetAssignmentReason
        {
            get { return Target.HasViewPermissionForAssetAssignmentReason; }
        }

        public bool HasAddPermissionForAssetAssignmentReason
        {
            get { return Target.HasAddPermissionForAssetAssignmentReason; }
        }

        public bool HasEditPermissionForAssetAssignmentReason
        {
            get { return Target.HasEditPermissionForAssetAssignmentReason; }
        }

        public bool HasDeletePermissionForAssetAssignmentReason
        {
            get { return Target.HasDeletePermissionForAssetAssignmentReason; }
        }

        public bool HasViewPermissionForFM
        {
            get { return Target.HasViewPermissionForFM; }
        }

        public bool HasAddPermissionForFM
        {
            get { return Target.HasAddPermissionForFM; }
        }

        public bool HasEditPermissionForFM
        {
            get { return Target.HasEditPermissionForFM; }
        }

        public bool HasDeletePermissionForFM
        {
            get { return Target.HasDeletePermissionForFM; }
        }

        public bool HasViewPermissionForFleetAssignmentReason
        {
            get { return Target.HasViewPermissionForFleetAssignmentReason; }
        }

        public bool HasAddPermissionForFleetAssignmentReason
        {
            get { return Target.HasAddPermissionForFleetAssignmentReason; }
        }

        public bool HasEditPermissionForFleetAssignmentReason
        {
            get { return Target.HasEditPermissionForFleetAssignmentReason; }
        }

        public bool HasDeletePermissionForFleetAssignmentReason
        {
            get { return Target.HasDeletePermissionForFleetAssignmentReason; }
        }

        public bool HasViewPermissionForUserTitle
        {
            get { return Target.HasViewPermissionForUserTitle; }
        }

        public bool HasAddPermissionForUserTitle
        {
            get { return Target.HasAddPermissionForUserTitle; }
        }

        public bool HasEditPermissionForUserTitle
        {
            // UserTitle exposes view, add and edit flags only; this class has no delete
            // counterpart for it.
            get { return Target.HasEditPermissionForUserTitle; }
        }

        public bool HasViewPermissionForUnitOfMeasure
        {
            get { return Target.HasViewPermissionForUnitOfMeasure; }
        }

        public bool HasAddPermissionForUnitOfMeasure
        {
            get { return Target.HasAddPermissionForUnitOfMeasure; }
        }

        public bool HasEditPermissionForUnitOfMeasure
        {
            get { return Target.HasEditPermissionForUnitOfMeasure; }
        }

        public bool HasDeletePermissionForUnitOfMeasure
        {
            get { return Target.HasDeletePermissionForUnitOfMeasure; }
        }

        public bool HasViewPermissionForItemMaker
        {
            get { return Target.HasViewPermissionForItemMaker; }
        }

        public bool HasAddPermissionForItemMaker
        {
            get { return Target.HasAddPermissionForItemMaker; }
        }

        public bool HasEditPermissionForItemMaker
        {
            get { return Target.HasEditPermissionForItemMaker; }
        }

        public bool HasDeletePermissionForItemMaker
        {
            get { return Target.HasDeletePermissionForItemMaker; }
        }

        public bool HasViewPermissionForUnitOfMeasureType
        {
            get { return Target.HasViewPermissionForUnitOfMeasureType; }
        }

        public bool HasAddPermissionForUnitOfMeasureType
        {
            get { return Target.HasAddPermissionForUnitOfMeasureType; }
        }

        public bool HasEditPermissionForUnitOfMeasureType
        {
            get { return Target.HasEditPermissionForUnitOfMeasureType; }
        }

        public bool HasDeletePermissionForUnitOfMeasureType
        {
            get { return Target.HasDeletePermissionForUnitOfMeasureType; }
        }

        /// <summary>
        /// Free-text flags are forwarded for supplier, item, department and delivery location only.
        /// Other object types go through HasUseFreeTextPermission with an object type.
        /// </summary>
        public bool HasUserFreeTextPermissionForSupplier
        {
            get { return Target.HasUserFreeTextPermissionForSupplier; }
        }

        public bool HasUserFreeTextPermissionForItem
        {
            get { return Target.HasUserFreeTextPermissionForItem; }
        }

        public bool HasUserFreeTextPermissionForDepartment
        {
            get { return Target.HasUserFreeTextPermissionForDepartment; }
        }

        public bool HasUserFreeTextPermissionForDeliveryLocation
        {
            get { return Target.HasUserFreeTextPermissionForDeliveryLocation; }
        }

        public bool HasAdminConsolePermissions
        {
            get { return Target.HasAdminConsolePermissions; }
        }

        /// <summary>
        /// The HasAny... and HasAllOrSpecific... properties are forwarded unchanged. Their
        /// per-department counterparts are the methods taking a departmentId further down.
        /// </summary>
        public bool HasAnyGRNRights
        {
            get { return Target.HasAnyGRNRights; }
        }

        public bool HasAnyEditPurchaseOrderRights
        {
            get { return Target.HasAnyEditPurchaseOrderRights; }
        }

        public bool HasAnyEditPurchaseRequisitionRights
        {
            get { return Target.HasAnyEditPurchaseRequisitionRights; }
        }

        public bool HasAnyOrderBehalfRights
        {
            get { return Target.HasAnyOrderBehalfRights; }
        }

        public bool HasAnyOrderCancellationRights
        {
            get { return Target.HasAnyOrderCancellationRights; }
        }

        public bool HasAnyOrderViewRights
        {
            get { return Target.HasAnyOrderViewRights; }
        }

        public bool HasAnyViewInvoiceRights
        {
            get { return Target.HasAnyViewInvoiceRights; }
        }

        public bool HasAnyAdministerInvoiceRights
        {
            get { return Target.HasAnyAdministerInvoiceRights; }
        }

        public bool HasAnyApproveInvoiceRights
        {
            get { return Target.HasAnyApproveInvoiceRights; }
        }

        public bool HasAnyWorksOrderViewRights
        {
            get { return Target.HasAnyWorksOrderViewRights; }
        }

        public bool HasAnyWorksOrderBehalfRights
        {
            get { return Target.HasAnyWorksOrderBehalfRights; }
        }

        public bool HasAllOrSpecificWorksOrderOnBehalfRights
        {
            get { return Target.HasAllOrSpecificWorksOrderOnBehalfRights; }
        }

        public bool HasAddPermissionForWorksOrder
        {
            get { return Target.HasAddPermissionForWorksOrder; }
        }

        public bool HasEditPermissionForWorksOrder
        {
            get { return Target.HasEditPermissionForWorksOrder; }
        }

        /// <summary>
        /// Department-scoped check forwarded with departmentId unchanged. No check of the id
        /// happens here, so 0 or an unknown id gets whatever answer Target gives.
        /// </summary>
        public bool HasAddPermissionForWorksOrderByDepartment(int departmentId)
        {
            return Target.HasAddPermissionForWorksOrderByDepartment(departmentId);
        }

        public bool HasApprovePermissionForWorksOrderByDepartment(int departmentId)
        {
            return Target.HasApprovePermissionForWorksOrderByDepartment(departmentId);
        }

        public bool HasAnyStockRequisitionEditRights
        {
            get { return Target.HasAnyStockRequisitionEditRights; }
        }

        public bool HasAnyStockRequisitionOnBehalfRights
        {
            get { return Target.HasAnyStockRequisitionOnBehalfRights; }
        }

        public bool HasAllOrSpecificStockRequisitionOnBehalfRights
        {
            get { return Target.HasAllOrSpecificStockRequisitionOnBehalfRights; }
        }

        public bool HasOwnStockRequisitionOnBehalfRights
        {
            get { return Target.HasOwnStockRequisitionOnBehalfRights; }
        }

        public bool HasAllOrSpecificStockRequisitionViewRights
        {
            get { return Target.HasAllOrSpecificStockRequisitionViewRights; }
        }

        /// <summary>
        /// True if stock requisitions can be requested on behalf of at least one user other than the current one.
        /// </summary>
        public bool HasAnyStockRequisitionOnBehalfOfOtherUserRights
        {
            get
            {
                // A system user counts as able to act for others without the query below being
                // run.
                if (IsSystem)
                    return true;

                // Loads the users for whom personal stock requisitions may be requested, passing
                // CurrentUser.Id and null as the filter arguments. The query is keyed on the
                // logged-in user, not on this instance, so only the IsSystem check above reads
                // this instance.
                IEnumerable<SlUser> requestedByUsers = SlUserCollection.Load(new SlObjectCollectionDescriptor(), SlUserCollection.Filter.PersonalStockRequisitionRequestedByUsers, new Object[] { CurrentUser.Id, null });

                // True only when the result contains a user other than the current one. With
                // current Id 5, a result of users 5 and 9 gives true, just user 5 gives false, and
                // an empty or null result gives false. CurrentUser is read again for each element
                // compared.
                return requestedByUsers != null && requestedByUsers.Any(u => u.Id != CurrentUser.Id);
            }
        }

        public bool HasAnyStockRequisitionCancelRights
        {
            get { return Target.HasAnyStockRequisitionCancelRights; }
        }

        public bool HasAnyStockRequisitionViewRights
        {
            get { return Target.HasAnyStockRequisitionViewRights; }
        }

        public bool HasAnyStockEditRights
        {
            get { return Target.HasAnyStockEditRights; }
        }

        public bool HasAnyStockViewRights
        {
            get { return Target.HasAnyStockViewRights; }
        }

        public bool HasAnyStockManageRights
        {
            get { return Target.HasAnyStockManageRights; }
        }

        public bool HasAnyAssetAssignmentEditRights
        {
            get { return Target.HasAnyAssetAssignmentEditRights; }
        }

        public bool HasAnyAssetAssignmentApproveRights
        {
            get { return Target.HasAnyAssetAssignmentApproveRights; }
        }

        public bool HasAnyAssetAssignmentOnBehalfRights
        {
            get { return Target.HasAnyAssetAssignmentOnBehalfRights; }
        }

        public bool HasAnyAssetAssignmentCancelRights
        {
            get { return Target.HasAnyAssetAssignmentCancelRights; }
        }

        public bool HasAnyAssetAssignmentAddRights
        {
            get { return Target.HasAnyAssetAssignmentAddRights; }
        }

        public bool HasAnyAssetAssignmentViewRights
        {
            get { return Target.HasAnyAssetAssignmentViewRights; }
        }

        public bool HasAnyAssetAddRights
        {
            get { return Target.HasAnyAssetAddRights; }
        }

        public bool HasAnyAssetEditRights
        {
            get { return Target.HasAnyAssetEditRights; }
        }

        public bool HasAnyAssetViewRights
        {
            get { return Target.HasAnyAssetViewRights; }
        }

        public bool HasAnyFleetAssignmentEditRights
        {
            get { return Target.HasAnyFleetAssignmentEditRights; }
        }

        public bool HasAnyFleetAssignmentApproveRights
        {
            get { return Target.HasAnyFleetAssignmentApproveRights; }
        }

        public bool HasAnyFleetAssignmentOnBehalfRights
        {
            get { return Target.HasAnyFleetAssignmentOnBehalfRights; }
        }

        public bool HasAnyFleetAssignmentCancelRights
        {
            get { return Target.HasAnyFleetAssignmentCancelRights; }
        }

        public bool HasAnyFleetAssignmentAddRights
        {
            get { return Target.HasAnyFleetAssignmentAddRights; }
        }

        public bool HasAnyFleetAssignmentViewRights
        {
            get { return Target.HasAnyFleetAssignmentViewRights; }
        }

        public bool HasAnyFleetAddRights
        {
            get { return Target.HasAnyFleetAddRights; }
        }

        public bool HasAnyFleetEditRights
        {
            get { return Target.HasAnyFleetEditRights; }
        }

        public bool HasAnyFleetViewRights
        {
            get { return Target.HasAnyFleetViewRights; }
        }

        public bool HasViewPermissionForImportFleetManagerFuelCost
        {
            get { return Target.HasViewPermissionForImportFleetManagerFuelCost; }
        }

        public bool HasAddPermissionForImportFleetManagerFuelCost
        {
            get { return Target.HasAddPermissionForImportFleetManagerFuelCost; }
        }

        public bool HasEditPermissionForImportFleetManagerFuelCost
        {
            get { return Target.HasEditPermissionForImportFleetManagerFuelCost; }
        }

        public bool HasApprovePermissionForImportFleetManagerFuelCost
        {
            get { return Target.HasApprovePermissionForImportFleetManagerFuelCost; }
        }

        public bool HasViewPermissionForImportFleetManagerVehicle
        {
            get { return Target.HasViewPermissionForImportFleetManagerVehicle; }
        }

        public bool HasAddPermissionForImportFleetManagerVehicle
        {
            get { return Target.HasAddPermissionForImportFleetManagerVehicle; }
        }

        public bool HasEditPermissionForImportFleetManagerVehicle
        {
            get { return Target.HasEditPermissionForImportFleetManagerVehicle; }
        }

        public bool HasApprovePermissionForImportFleetManagerVehicle
        {
            get { return Target.HasApprovePermissionForImportFleetManagerVehicle; }
        }

        /// <summary>
        /// Module-level summary flags from here to the end of the region are forwarded from Target
        /// with no logic added.
        /// </summary>
        public bool HasFleetImportPermissions
        {
            get { return Target.HasFleetImportPermissions; }
        }

        public bool HasStockRoomPermissions
        {
            get { return Target.HasStockRoomPermissions; }
        }

        public bool HasAssetManagerPermissions
        {
            get { return Target.HasAssetManagerPermissions; }
        }

        public bool HasFleetManagerPermissions
        {
            get { return Target.HasFleetManagerPermissions; }
        }

        public bool HasAdministerVelneNixRights
        {
            get { return Target.HasAdministerVelneNixRights; }
        }

        public bool HasAdministerStockRoomRights
        {
            get { return Target.HasAdministerStockRoomRights; }
        }

        public bool HasAdministerAssetManagerRights
        {
            get { return Target.HasAdministerAssetManagerRights; }
        }

        public bool HasAdministerFleetManagerRights
        {
            get { return Target.HasAdministerFleetManagerRights; }
        }

        public bool HasAdministerStockRoomStockAndOrderingRights
        {
            get { return Target.HasAdministerStockRoomStockAndOrderingRights; }
        }

        public bool HasAdministerStockRoomWarehousingRights
        {
            get { return Target.HasAdministerStockRoomWarehousingRights; }
        }

        public bool HasViewPermissionForFleetItemFinancialDetails
        {
            get { return Target.HasViewPermissionForFleetItemFinancialDetails; }
        }

        public bool HasAddPermissionForAdvanceReport
        {
            get { return Target.HasAddPermissionForAdvanceReport; }
        }

        public bool HasEditPermissionForAdvanceReport
        {
            get { return Target.HasEditPermissionForAdvanceReport; }
        }

        public bool HasViewPermissionForAdvanceReport
        {
            get { return Target.HasViewPermissionForAdvanceReport; }
        }

        public bool HasSpecificDepartmentEditPurchaseOrderRights
        {
            get { return Target.HasSpecificDepartmentEditPurchaseOrderRights; }
        }

        public bool HasSpecificDepartmentViewPurchaseOrderRights
        {
            get { return Target.HasSpecificDepartmentViewPurchaseOrderRights; }
        }

        public bool HasSpecificDepartmentOnBehalfPurchaseOrderRights
        {
            get { return Target.HasSpecificDepartmentOnBehalfPurchaseOrderRights; }
        }

        #endregion

        #region Constructor

        public SlUser() { }

        /// <summary>
        /// Passes the id to the base constructor. The constructors that follow call base() instead
        /// and then assign targetEntity to a User they build.
        /// </summary>
        public SlUser(int id) : base(id) { }


        public SlUser(Guid guid): base()
        {
            this.targetEntity = new User(guid);
        }

        public SlUser(Guid guid, Guid companyGuid) : base()
        {
            this.targetEntity = new User(guid, companyGuid);
        }

        /// <summary>
        /// The Guid, Guid-and-company and username constructors hand their arguments to the
        /// matching User constructor and store the result as targetEntity. What is loaded, and
        /// when, is decided by User.
        /// </summary>
        public SlUser(String username): base()
        {
            this.targetEntity = new User(username);
        }

        /// <summary>
        /// Creates a new SlUser from a Gravity Object.
        /// </summary>
        protected internal SlUser(User user): base()
        {
            // Wraps an existing User without copying it, so the wrapper and the caller share one
            // object and changes made through either are seen by both. The implicit User-to-SlUser
            // operator creates wrappers through this constructor.
            this.targetEntity = user;
        }


        /// <summary>
        /// Creates a new SlUser from the specified filter and arguments.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="args">The arguments.</param>
        public SlUser(Filter filter, params Object[] args): base()
        {
            // Converts the filter by its underlying int, so AccountOwner (0), ByGuid (1) and
            // ByGuidAndCompanyGuid (2) must match User.Filter's numbers. args are passed on
            // unchanged.
            this.targetEntity = new User((User.Filter)filter, args);
        }

        #endregion

        #region Methods

        /// <summary>
        /// SendValidationCode decodes MFASecret as Base32, so a secret produced here and stored
        /// there must be Base32 text.
        /// </summary>
        public static string GenerateSecret()
        {
            return User.GenerateSecret();
        }

        public static string GenerateRestoreCodes()
        {
            return User.GenerateRestoreCodes();
        }

        /// <summary>
        /// The result is the business-layer Permission enum, not SlPermission. Cast it by number
        /// before passing it to the permission-check methods below, which take the SlPermission
        /// types.
        /// </summary>
        public static Permission.PermissionObjectType ConvertEntityTypeToPermissionObjectType(EntityType entityType)
        {
            return User.ConvertEntityTypeToPermissionObjectType(entityType);
        }

        /// <summary>Gets all attributes in the ShSlAttribute format. Not the PersistentEntity format.</summary>
        public new IEnumerable<ShSlAttribute> GetAttributes()
        {
            // Builds a new list on each call, so callers may add to or remove from the result
            // without changing Target.Attributes. The entries are whatever the cast returns for
            // each attribute.
            List<ShSlAttribute> sl = new List<ShSlAttribute>();

            foreach (ShAttribute shAtt in Target.Attributes)
            {
                ShSlAttribute t = (ShSlAttribute)shAtt;
                sl.Add(t);
            }

            return sl;
        }


        public new IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            // GetAttributes runs once here. Where then filters that list lazily, so IsSearchable
            // is read for each attribute when the result is enumerated, not when this method
            // returns.
            var All = GetAttributes();
            return All.Where(m => m.IsSearchable);
        }


        public new IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            // Same as GetSearchableAttributes, filtered on IsExportable.
            var All = GetAttributes();
            return All.Where(m => m.IsExportable);
        }


        public new void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            // With clear true the existing attributes are removed first, so the call replaces the
            // set. With false it appends, and nothing in this method stops an attribute already
            // present from being added again.
            if (clear)
                Target.Attributes.Clear();

            // attributes must not be null, because foreach over null throws
            // NullReferenceException. With clear true, the collection has already been emptied by
            // the time that happens.
            foreach (ShSlAttribute sl in attributes)
            {
                Target.Attributes.Add(sl);
            }
        }

        /// <summary>
        /// Add a new attribute
        /// </summary>
        public new void AddAttribute(ShSlAttribute attribute)
        {
            // Adds directly to Target.Attributes, with no duplicate check in this method.
            Target.Attributes.Add(attribute);
        }


        public new bool Update()
        {
            // The cast selects PersistentEntity's Update rather than any Update that User itself
            // declares. The two cache resets below run whether or not the save succeeded.
            bool successful = ((PersistentEntity)Target).Update();
            // Setting this user's entry to null drops the cached integration invoice companies, so
            // the next reader does not get a value cached before this save.
            Cache.SetIntegrationInvoiceCompanies(this.Id, null);
            NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed

            return successful;
        }

        /// <summary>
        /// Change User Password
        /// </summary>
        public Boolean ChangePassword()
        {
            return Target.ChangePassword();
        }

        /// <summary>
        /// Logs the user out of the session.
        /// </summary>
        public Boolean LogOut(String key)
        {
            return Target.LogOut(key);
        }

        /// <summary>
        /// Indicate if the user is logged out of the session.
        /// </summary>
        public Boolean IsUserLoggedOutOfSession(String authTokenValue)
        {
            return Target.IsUserLoggedOutOfSession(authTokenValue);
        }

        /// <summary>
        /// Update the user without Auditing trail
        /// </summary>
        public Boolean UpdateWithoutAuditTrail(Boolean isLogin)
        {
            // isLogin goes to Target unchanged. As in Update(), both caches are reset even when
            // the save fails.
            bool successful = Target.UpdateWithoutAuditTrail(isLogin);
            Cache.SetIntegrationInvoiceCompanies(this.Id, null);
            NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed

            return successful;
        }


        /// <summary>
        /// Archive users that match the strings
        /// </summary>
        public Int32 ArchiveUsers(String searchString, out String errorMessages)
        {
            // The users archived are the ones Target matches against searchString; the count and
            // errorMessages come straight from it. Afterwards only the notification-channel list
            // is reset, and this user's integration cache entry is left alone.
            Int32 result = Target.ArchiveUsersThatContainString(searchString, out errorMessages);

            NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed

            return result;
        }

        /// <summary>
        /// Update the user profile
        /// </summary>
        public Boolean UpdateProfile(String firstName, String middleName, String lastName, String officePhone, String location, Int32? supervisorId, String timezoneId, Int32? language, String inMSTeamsUrl = null, String inSlackUrl = null, String shipTo = null)
        {
            // All fields go to Target in one call. Unlike Update, this method resets no cache and
            // raises no notification. The three trailing optional values default to null, and
            // Target decides what null means for each.
            Boolean success = Target.UpdateProfile(firstName, middleName, lastName, officePhone, location, supervisorId, timezoneId, language, inMSTeamsUrl, inSlackUrl, shipTo);

            return success;
        }

        /// <summary>
        /// User will be able to update their notification preferences, for non-system admin
        /// </summary>
        public Boolean UpdateNotifications(IEnumerable<SlNotificationChannel> notificationChannels, out List<String> validationMessages)
        {
            // Each SlNotificationChannel is cast to NotificationChannel as Target enumerates the
            // sequence. notificationChannels must not be null, since Select on a null source
            // throws ArgumentNullException.
            bool result = Target.UpdateNotifications(notificationChannels.Select(nc => (NotificationChannel)nc), out validationMessages);

            // The shared channel list is dropped only on success, so a rejected update leaves the
            // cached list in place.
            if (result)
            {
                NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed
            }

            return result;
        }


        public ValidationResult UpdateMFASettings(out List<String> validationMessages)
        {
            // Casts Target's result to this class's ValidationResult by number. validationMessages
            // is filled only by Target, and nothing else happens on success.
            return (ValidationResult)Target.UpdateMFASettings(out validationMessages); 
        }

        public SlQvUserExpenditure GetQvUserMonthlyExpendByDepartment(int departmentId)
        {
            // Returns Target's expenditure object cast to the service wrapper type; departmentId
            // is passed through unchanged.
            return (SlQvUserExpenditure)Target.GetQvUserMonthlyExpendByDepartment(departmentId);
        }

        /// <summary>
        /// Creates user
        /// </summary>
        public ValidationResult Create(out List<String> validationMessages, Boolean sendEmail = false, Boolean isBatch = false, Boolean copyPermissionsFromRole = false)
        {
            // sendEmail is used only here and is not passed to Target; isBatch and
            // copyPermissionsFromRole are.
            ValidationResult result = (ValidationResult)Target.Create(out validationMessages, isBatch, copyPermissionsFromRole);

            // Everything below runs only on Success. NoPermissions, NameNotUnique,
            // LicenseLimitReached and Error return at once with Target's messages.
            if (result == ValidationResult.Success)
            {
                NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed
                // The create notification fires before the welcome e-mail, so it is raised even if
                // sending then fails.
                NotifyOnCreate();

                if (sendEmail)
                {
                    // The send result is ignored, so Create still returns Success when the e-mail
                    // fails. The token mailed is PasswordResetGuid as Target.Create left it.
                    EmailProxy.SendWelcomeEmail(this.Email, this.PasswordResetGuid.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike Create, this always issues and saves a new token before sending. It returns Error
        /// if the save fails or the e-mail cannot be sent. When the save succeeds but sending
        /// fails, the new token stays stored although no e-mail went out.
        /// </summary>
        public ValidationResult SendWelcomeEmail()
        {
            // Gets the database version of the user, instead of the cached one in case it has been serialized to disk
            Target.Load();

            // The new Guid replaces the previous token. It has to be saved by the Update below
            // before it is mailed, which fixes the order of these steps.
            Target.PasswordResetGuid = Guid.NewGuid();

            // This is the business object's own save; unlike this class's Update(), it resets no
            // cache and raises no notification.
            if (Target.Update())
            {
                if (EmailProxy.SendWelcomeEmail(this.Email, this.PasswordResetGuid.ToString()))
                {
                    return ValidationResult.Success;
                }
            }

            return ValidationResult.Error;
        }

        public void LoadLinkedUserPermissions()
        {
            Target.LoadLinkedUserPermissions();
        }

        /// <summary>
        /// Loads the department and location user permissions
        /// </summary>
        public void LoadDepartmentAndLocationUserPermissions()
        {
            Target.LoadDepartmentAndLocationUserPermissions();
        }

        /// <summary>
        /// Updates the user
        /// </summary>
        public ValidationResult Update(out List<String> validationMessages, Boolean isBatch = false, Boolean copyPermissionsFromRole = false)
        {
            // Same by-number result cast as Create. On Success the update notification fires
            // first, then this user's integration cache entry and the shared channel list are
            // cleared.
            ValidationResult result = (ValidationResult)Target.Update(out validationMessages, isBatch, copyPermissionsFromRole);

            if (result == ValidationResult.Success)
            {
                NotifyOnUpdate();
                Cache.SetIntegrationInvoiceCompanies(this.Id, null);
                NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed
            }

            return result;
        }

        /// <summary>
        /// Archives a user
        /// </summary>
        public ValidationResult Archive(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Archive(out validationMessages);

            if (result == ValidationResult.Success)
            {
                // The archive notification and the channel reset happen only on Success.
                NotifyOnArchive();

                NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed
            }

            // Runs for every outcome, outside the Success block, so this user's integration cache
            // entry is dropped even when archiving fails.
            Cache.SetIntegrationInvoiceCompanies(this.Id, null);

            return result;
        }

        /// <summary>
        /// Unlocks a user
        /// </summary>
        public ValidationResult Unlock(out List<String> validationMessages)
        {
            ValidationResult result = (ValidationResult)Target.Unlock(out validationMessages);
            // Only a successful unlock raises the update notification; no cache is reset here.
            if (result == ValidationResult.Success) NotifyOnUpdate();
            return result;
        }


        /// <summary>
        /// Returns true only when all of these hold: the user is valid and not a system user, the
        /// new token is saved, and the reset e-mail is sent. Every failure adds the same localized
        /// message and returns false.
        /// </summary>
        public bool RequestResetPassword(out List<string> validationMessages)
        {
            // The list is always created, so callers get an empty list rather than null when the
            // request succeeds.
            validationMessages = new List<String>();
            // Invalid and system users are refused before any token is generated, so nothing is
            // saved for them.
            if (!Target.IsValidUser || Target.IsSystem)
            {
                validationMessages.Add(Local.GetString("Login", KEY_Login_Message_ErrorDuringSendingTheResetRequest));
                return false;
            }
            else
            {
                // The new token replaces the old one and is saved before the e-mail, so the mailed
                // value is the stored one.
                Target.PasswordResetGuid = Guid.NewGuid();
                if (Target.Update())
                {
                    // If sending fails after a successful save, the new token stays stored
                    // although no e-mail went out.
                    bool success = EmailProxy.SendPasswordResetRequestEmail(this.Email, this.PasswordResetGuid.ToString());
                    if (success) return true;
                    else
                    {
                        validationMessages.Add(Local.GetString("Login", KEY_Login_Message_ErrorDuringSendingTheResetRequest));
                        return false;
                    }
                }
                else
                {
                    validationMessages.Add(Local.GetString("Login", KEY_Login_Message_ErrorDuringSendingTheResetRequest));
                    return false;
                }
            }
        }

        /// <summary>
        /// E-mails the TOTP code for the current one-hour window, computed from MFASecret. Users
        /// failing IsValidUser are refused; unlike RequestResetPassword, system users are not.
        /// </summary>
        public bool SendValidationCode(out List<string> validationMessages)
        {
            validationMessages = new List<String>();

            if (!Target.IsValidUser)
            {
                validationMessages.Add(Local.GetString("Login", KEY_Login_Message_ErrorDuringSendingTheValidationCode));
                return false;
            }
            else
            {
                // MFASecret must be Base32 text. The decoded bytes are the TOTP key, so the same
                // secret yields the same code throughout one time window.
                byte[] secretKey = Base32Encoding.ToBytes(Target.MFASecret);

                // Uses 3600-second steps, SHA-1 and 6 digits. Codes change on boundaries of Unix
                // time divided by 3600, not one hour after sending. For example, a code sent at
                // 10:59 UTC belongs to the 10:00 window, so a checker using the same settings
                // without a drift allowance rejects it from 11:00. Any checker must use these
                // exact parameters, or its codes will not match.
                var totp = new Totp(secretKey, 3600, OtpHashMode.Sha1, 6);

                //Gets only current TOTP code that is valid
                var validCode = totp.ComputeTotp();

                // The code always goes to the account's e-mail address; MFAChannel is not
                // consulted here.
                bool success = EmailProxy.SendValidationCodeEmail(this.Email, validCode);
                if (success) return true;
                else
                {
                    validationMessages.Add(Local.GetString("Login", KEY_Login_Message_ErrorDuringSendingTheValidationCode));
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends an e-mail confirmation that password was reset.
        /// </summary>
        public Boolean ResetPasswordEmailConfirmation()
        {
            // Sends only the confirmation to Email; no token or user data changes here.
            return EmailProxy.SendPasswordResetConfirmationEmail(this.Email);
        }

        /// <summary>
        /// Licences left
        /// </summary>
        public static Int32 GetLicenseUsersLeft()
        {
            return User.GetLicenseUsersLeft();
        }

        /// <summary>
        /// Get the active users and the max users for the license.
        /// </summary>
        public static void GetUsersCount(out Int32 activeUsersCount, out Int32 maxUsersCount)
        {
            // Both outputs start at 0 and are then passed by ref, so any count User.GetUsersCount
            // does not set is reported as 0.
            activeUsersCount = 0;
            maxUsersCount = 0;
            User.GetUsersCount(ref activeUsersCount, ref maxUsersCount);
        }

        public ValidationResult CreateAdmin(out List<String> validationMessages)
        {
            // The channel list is reset whatever the outcome, and no create notification is
            // raised, unlike Create.
            ValidationResult result = (ValidationResult)Target.CreateAdmin(out validationMessages);
            NotificationChannel.AllNotificationChannels = null; // This will be cleared to force its reload next time it is needed
            return result;
        }

        /// <summary>
        /// Check if user can view a specific department or not.
        /// </summary>
        public bool CanOrderViewByDepartment(int departmentId)
        {
            // The department checks from here to HasManagePermissionOnLocation pass the id
            // unchanged and add no logic of their own.
            return Target.CanOrderViewByDepartment(departmentId);
        }


        /// <summary>
        /// Check if user can receive order in a specific department or not.
        /// </summary>
        public bool CanReceiveOrderByDepartment(int departmentId)
        {
            return Target.CanReceiveOrderByDepartment(departmentId);
        }


        /// <summary>
        /// Check if user can order on behalf in a specific department or not.
        /// </summary>
        public bool CanOrderOnBehalfByDepartment(int departmentId)
        {
            return Target.CanOrderOnBehalfByDepartment(departmentId);
        }


        public bool CanRequisitionOnBehalfByDepartment(int departmentId)
        {
            return Target.CanRequisitionOnBehalfByDepartment(departmentId);
        }

        public bool CanRequisitionViewByDepartment(int departmentId)
        {
            return Target.CanRequisitionViewByDepartment(departmentId);
        }

        public bool CanAssetAssignOnBehalfByDepartment(int departmentId)
        {
            return Target.CanAssetAssignOnBehalfByDepartment(departmentId);
        }

        public bool CanFleetAssignOnBehalfByDepartment(int departmentId)
        {
            return Target.CanFleetAssignOnBehalfByDepartment(departmentId);
        }

        public bool CanFleetItemEditByDepartment(int departmentId)
        {
            return Target.CanFleetItemEditByDepartment(departmentId);
        }

        public bool CanFleetItemViewByDepartment(int departmentId)
        {
            return Target.CanFleetItemViewByDepartment(departmentId);
        }


        /// <summary>
        /// Check if user has add permission in a specific object.
        /// </summary>
        public bool HasAddPermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            // Both enums are cast by number to their Permission counterparts, so SlPermission's
            // members must keep the same values. accessType defaults to Any when omitted, and the
            // same holds for the permission checks that follow.
            return Target.HasAddPermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        /// <summary>
        /// Check if user has edit permission in a specific object.
        /// </summary>
        public bool HasEditPermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            return Target.HasEditPermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        /// <summary>
        /// Check if user has view permission in a specific object.
        /// </summary>
        public bool HasViewPermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            return Target.HasViewPermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        /// <summary>
        /// Check if user has delete permission in a specific object.
        /// </summary>
        public bool HasDeletePermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            return Target.HasDeletePermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        /// <summary>
        /// Check if user has approve permission in a specific object.
        /// </summary>
        public bool HasApprovePermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            return Target.HasApprovePermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        /// <summary>
        /// Check if user has cancel permission in a specific object.
        /// </summary>
        public bool HasCancelPermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            return Target.HasCancelPermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        /// <summary>
        /// Check if user has use free text permission in a specific object.
        /// </summary>
        public bool HasUseFreeTextPermission(SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType = SlPermission.PermissionAccessType.Any)
        {
            return Target.HasUseFreeTextPermission(
                (Permission.PermissionObjectType)objectType,
                (Permission.PermissionAccessType)accessType);
        }

        public bool HasCompleteInvoicingPermission(int departmentId)
        {
            return Target.HasCompleteInvoicingPermission(departmentId);
        }

        public bool HasAnyCompleteInvoicingPermission
        {
            get { return Target.HasAnyCompleteInvoicingPermission; }
        }

        /// <summary>
        /// Get user permissions departments by permission
        /// </summary>
        public IEnumerable<UserPermissionDepartment> GetUserPermissionDepartmentsByPermission(SlPermission.PermissionOperation operation, SlPermission.PermissionObjectType objectType)
        {
            // Enums are cast by number. The result is business-layer UserPermissionDepartment
            // objects, not service wrappers.
            return Target.GetUserPermissionDepartmentsByPermission((Permission.PermissionOperation)operation, (Permission.PermissionObjectType)objectType);
        }

        public IEnumerable<UserPermissionCompany> GetUserPermissionCompaniesByPermission(SlPermission.PermissionOperation operation, SlPermission.PermissionObjectType objectType)
        {
            // Same as the department variant, but the result is business-layer
            // UserPermissionCompany objects.
            return Target.GetUserPermissionCompaniesByPermission((Permission.PermissionOperation)operation, (Permission.PermissionObjectType)objectType);
        }

        public void LoadLinkedDataForSaveUser()
        {
            Target.LoadLinkedDataForSaveUser();
        }

        public bool AddAccountOwnerMissingPermissions()
        {
            // Returns Target's result; nothing is cached or notified here.
            return Target.AddAccountOwnerMissingPermissions();
        }

        public bool HasManagePermissionOnLocation(int locationId)
        {
            return Target.HasManagePermissionOnLocation(locationId);
        }

        #endregion

        #region Implicit Cast

        /// <summary>
        /// Implicit cast between <see cref="SlUser"/> to <see cref="User"/>
        /// </summary>
        public static implicit operator User(SlUser slUser)
        {
            // Maps null to null. Otherwise it returns the same User the wrapper holds, not a copy,
            // so changes made to it show through the wrapper.
            return slUser == null ? null : slUser.Target;
        }

        /// <summary>
        /// Implicit cast between <see cref="User"/> to <see cref="SlUser"/>
        /// </summary>
        public static implicit operator SlUser(User user)
        {
            // Each conversion makes a new SlUser through the protected internal constructor. Two
            // conversions of one User give distinct wrappers sharing the same Target, so a
            // reference comparison of them can be false.
            return user == null ? null : new SlUser(user);
        }


        #endregion

        #region Avoid Cast

        /// <summary>
        /// Related objects in this region are converted between layer types on every access; none
        /// are cached in the wrapper.
        /// </summary>
        public SlQvUserTotalExpenditure QvUserTotalExpend { get { return (SlQvUserTotalExpenditure)Target.QvUserTotalExpend; } }
        /// <summary>
        /// QvUserExpend can be written back to Target; the total-expenditure view above is
        /// read-only.
        /// </summary>
        public SlQvUserExpenditure QvUserExpend { get { return (SlQvUserExpenditure)Target.QvUserExpend; } set { Target.QvUserExpend = (QvUserExpenditure)value; } }
        public SlAccount Account
        {
            get { return (SlAccount)Target.Account; }
            // Getters cast the business object to the service type, and setters hand the service
            // object back to Target through the conversion between the two types.
            set { Target.Account = value; }
        }

        public SlDepartment Department
        {
            get { return (SlDepartment)Target.Department; }
            set { Target.Department = value; }
        }

        public SlUser Supervisor
        {
            // The cast goes through the implicit operator above, so each read wraps the supervisor
            // in a new SlUser, and a missing supervisor reads as null.
            get { return (SlUser)Target.Supervisor; }
            // Assigning uses the implicit SlUser-to-User operator, so setting null passes null to
            // Target.
            set { Target.Supervisor = value; }
        }

        public SlUserTitle Title
        {
            get { return (SlUserTitle)Target.Title; }
            set { Target.Title = value; }
        }

        public SlUserBccEmailHeader BccRights
        {
            get { return (SlUserBccEmailHeader)Target.BccRights; }
            set { Target.BccRights = value; }
        }

        public bool IsClone
        {
            get { return Target.IsClone; }
            set { Target.IsClone = value; }
        }
        #endregion

        #region Nested Collections

        #region UserPermission

        /// <summary>Gets all associated <see cref="SlUserPermission"/></summary>
        public IEnumerable<SlUserPermission> GetUserPermissions(bool load = false)
        {
            // A user with Id 0 gets null, not an empty list. For example, after new SlUser() and
            // AddUserPermission, this still returns null while Target.Id is 0.
            if (this.Target.Id == 0)
                return null;

            // Without load, this wraps what Target already holds in memory. With load, it reloads
            // first and returns null if Load reports failure, so null means either no Id or a
            // failed load.
            if (!load) 
                return SlUserPermissionCollection.FillList(this.Target.UserPermissions);
            return this.Target.UserPermissions.Load() ? SlUserPermissionCollection.FillList(this.Target.UserPermissions) : null;
        }

        /// <summary>Add a range of <see cref="SlUserPermission"/> as associated</summary>
        public void AddUserPermissions(IEnumerable<SlUserPermission> items, bool clear = false)
        {
            // Unlike AddUserPermission, this does not create the collection when it is missing;
            // Target.UserPermissions goes to AddItems as is. clear decides whether existing
            // entries are dropped first.
            SlUserPermissionCollection.AddItems(this.Target.UserPermissions, items, clear);
        }

        /// <summary>Add a new <see cref="SlUserPermission"/> as associated</summary>
        public void AddUserPermission(SlUserPermission item)
        {
            // Creates the collection when it is missing, then adds the item straight to Target's
            // collection.
            if (this.Target.UserPermissions == null)
                this.Target.UserPermissions = new UserPermissionCollection();

            this.Target.UserPermissions.Add(item);
        }

        /// <summary>Remove a <see cref="SlUserPermission"/> as associated</summary>
        public void RemoveUserPermission(SlUserPermission item)
        {
            // Removing when there is no collection does nothing. What happens for an item that is
            // not present is up to Remove.
            if (this.Target.UserPermissions != null) 
                this.Target.UserPermissions.Remove(item);
        }

        #endregion

        #region UserPermissionDepartment

        /// <summary>Gets all associated <see cref="SlUserPermissionDepartment"/></summary>
        public IEnumerable<SlUserPermissionDepartment> GetUserPermissionDepartments(bool load = false)
        {
            // Same rules as GetUserPermissions: null while Id is 0, an in-memory wrap without
            // load, and null when a requested Load fails.
            if (this.Target.Id == 0)
                return null;

            if (!load)
                return SlUserPermissionDepartmentCollection.FillList(this.Target.UserPermissionDepartments);
            return this.Target.UserPermissionDepartments.Load() ? SlUserPermissionDepartmentCollection.FillList(this.Target.UserPermissionDepartments) : null;
        }

        /// <summary>Add a range of <see cref="SlUserPermissionDepartment"/> as associated</summary>
        public void AddUserPermissionDepartments(IEnumerable<SlUserPermissionDepartment> items, bool clear = false)
        {
            // Hands the possibly missing collection to AddItems as is; only the single-item add
            // below creates it.
            SlUserPermissionDepartmentCollection.AddItems(this.Target.UserPermissionDepartments, items, clear);
        }

        /// <summary>Add a new <see cref="SlUserPermissionDepartment"/> as associated</summary>
        public void AddUserPermissionDepartment(SlUserPermissionDepartment item)
        {
            if (this.Target.UserPermissionDepartments == null)
                this.Target.UserPermissionDepartments = new UserPermissionDepartmentCollection();

            this.Target.UserPermissionDepartments.Add(item);
        }

        /// <summary>Remove a <see cref="SlUserPermissionDepartment"/> as associated</summary>
        public void RemoveUserPermissionDepartment(SlUserPermissionDepartment item)
        {
            if (this.Target.UserPermissionDepartments != null)
                this.Target.UserPermissionDepartments.Remove(item);
        }

        #endregion

        #region UserPermissionCompany

        /// <summary>Gets all associated <see cref="SlUserPermissionCompany"/></summary>
        public IEnumerable<SlUserPermissionCompany> GetUserPermissionCompanies(bool load = false)
        {
            // Same Id, load and null rules as the other nested getters, applied to the company
            // permissions.
            if (this.Target.Id == 0)
                return null;

            if (!load)
                return SlUserPermissionCompanyCollection.FillList(this.Target.UserPermissionCompanies);
            return this.Target.UserPermissionCompanies.Load() ? SlUserPermissionCompanyCollection.FillList(this.Target.UserPermissionCompanies) : null;
        }

        /// <summary>Add a range of <see cref="SlUserPermissionCompany"/> as associated</summary>
        public void AddUserPermissionCompanies(IEnumerable<SlUserPermissionCompany> items, bool clear = false)
        {
            SlUserPermissionCompanyCollection.AddItems(this.Target.UserPermissionCompanies, items, clear);
        }

        /// <summary>Add a new <see cref="SlUserPermissionCompany"/> as associated</summary>
        public void AddUserPermissionCompany(SlUserPermissionCompany item)
        {
            if (this.Target.UserPermissionCompanies == null)
                this.Target.UserPermissionCompanies = new UserPermissionCompanyCollection();

            this.Target.UserPermissionCompanies.Add(item);
        }

        /// <summary>Remove a <see cref="SlUserPermissionCompany"/> as associated</summary>
        public void RemoveUserPermissionCompany(SlUserPermissionCompany item)
        {
            if (this.Target.UserPermissionCompanies != null)
                this.Target.UserPermissionCompanies.Remove(item);
        }

        #endregion

        #region UserPermissionCategory

        /// <summary>Gets all associated <see cref="SlUserPermissionCategory"/></summary>
        public IEnumerable<SlUserPermissionCategory> GetUserPermissionCategories(bool load = false)
        {
            // Same Id, load and null rules as the other nested getters, applied to the category
            // permissions.
            if (this.Target.Id == 0)
                return null;

            if (!load)
                return SlUserPermissionCategoryCollection.FillList(this.Target.UserPermissionCategories);
            return this.Target.UserPermissionCategories.Load() ? SlUserPermissionCategoryCollection.FillList(this.Target.UserPermissionCategories) : null;
        }

        /// <summary>Add a range of <see cref="SlUserPermissionCategory"/> as associated</summary>
        public void AddUserPermissionCategories(IEnumerable<SlUserPermissionCategory> items, bool clear = false)
        {
            SlUserPermissionCategoryCollection.AddItems(this.Target.UserPermissionCategories, items, clear);
        }

        /// <summary>Add a new <see cref="SlUserPermissionCategory"/> as associated</summary>
        public void AddUserPermissionCategory(SlUserPermissionCategory item)
        {
            if (this.Target.UserPermissionCategories == null)
                this.Target.UserPermissionCategories = new UserPermissionCategoryCollection();

            this.Target.UserPermissionCategories.Add(item);
        }

        /// <summary>Remove a <see cref="SlUserPermissionCategory"/> as associated</summary>
        public void RemoveUserPermissionCategory(SlUserPermissionCategory item)
        {
            if (this.Target.UserPermissionCategories != null)
                this.Target.UserPermissionCategories.Remove(item);
        }

        #endregion

        #region UserPermissionLocation
        /// <summary>Gets all associated <see cref="SlUserPermissionLocation"/></summary>
        public IEnumerable<SlUserPermissionLocation> GetUserPermissionLocations(bool load = false)
        {
            // Same Id, load and null rules as the other nested getters, applied to the location
            // permissions.
            if (this.Target.Id == 0)
                return null;

            if (!load)
                return SlUserPermissionLocationCollection.FillList(this.Target.UserPermissionLocations);
            return this.Target.UserPermissionLocations.Load() ? SlUserPermissionLocationCollection.FillList(this.Target.UserPermissionLocations) : null;
        }

        /// <summary>Add a range of <see cref="SlUserPermissionLocation"/> as associated</summary>
        public void AddUserPermissionLocations(IEnumerable<SlUserPermissionLocation> items, bool clear = false)
        {
            SlUserPermissionLocationCollection.AddItems(this.Target.UserPermissionLocations, items, clear);
        }

        /// <summary>Add a new <see cref="SlUserPermissionLocation"/> as associated</summary>
        public void AddUserPermissionLocation(SlUserPermissionLocation item)
        {
            if (this.Target.UserPermissionLocations == null)
                this.Target.UserPermissionLocations = new UserPermissionLocationCollection();

            this.Target.UserPermissionLocations.Add(item);
        }

        /// <summary>Remove a <see cref="SlUserPermissionLocation"/> as associated</summary>
        public void RemoveUserPermissionLocation(SlUserPermissionLocation item)
        {
            if (this.Target.UserPermissionLocations != null)
                this.Target.UserPermissionLocations.Remove(item);
        }
        #endregion

        #region UserLimitByDepartment

        /// <summary>Add a range of <see cref="SlUserLimitByDepartment"/> as associated</summary>
        public void AddUserLimitByDepartments(IEnumerable<SlUserLimitByDepartment> items, bool clear = false)
        {
            // On Target the collection is named LimitsByDepartments. As with the other range adds,
            // a missing collection goes to AddItems as is.
            SlUserLimitByDepartmentCollection.AddItems(this.Target.LimitsByDepartments, items, clear);
        }

        /// <summary>Add a new <see cref="SlUserLimitByDepartment"/> as associated</summary>
        public void AddUserLimitByDepartment(SlUserLimitByDepartment limitItem)
        {
            if (this.Target.LimitsByDepartments == null)
                this.Target.LimitsByDepartments = new UserLimitByDepartmentCollection();

            this.Target.LimitsByDepartments.Add(limitItem);
        }

        /// <summary>Remove a <see cref="SlUserLimitByDepartment"/> as associated</summary>
        public void RemoveLimitByDepartment(SlUserLimitByDepartment item)
        {
            if (Target.LimitsByDepartments != null)
                Target.LimitsByDepartments.Remove(item);
        }

        /// <summary>Gets all associated <see cref="SlUserLimitByDepartment"/></summary>
        public IEnumerable<SlUserLimitByDepartment> GetUserLimitByDepartments(bool load = false)
        {
            // Placed after the add and remove methods, but it follows the same rules: null while
            // Id is 0, and null when a requested load fails.
            if (this.Target.Id == 0)
                return null;

            if (!load) 
                return SlUserLimitByDepartmentCollection.FillList(this.Target.LimitsByDepartments);
            return this.Target.LimitsByDepartments.Load() ? SlUserLimitByDepartmentCollection.FillList(this.Target.LimitsByDepartments) : null;
        }

        #endregion

        #region Companies for ordering
        public IEnumerable<SlCompany> GetCompaniesForOrdering(bool load = false)
        {
            // This class has no add or remove methods for ordering companies, only this getter
            // with the usual Id 0 and load rules.
            if (this.Target.Id == 0)
                return null;

            if (!load)
                return SlCompanyCollection.FillList(this.Target.CompaniesForOrdering);
            return this.Target.CompaniesForOrdering.Load() ? SlCompanyCollection.FillList(this.Target.CompaniesForOrdering) : null;
        }
        #endregion

        #endregion

        #region Container

        public VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition
        {
            get
            {
                return this.Target.ContainerDefinition;
            }

        }

        public ShAttributeCollection Attributes
        {
            get
            {
                return this.Target.Attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)

        {

            // Does nothing when Target has no attribute collection; loadValues is passed through
            // unchanged.
            if (this.Attributes != null) this.Attributes.Load(loadValues);

        }

        #endregion

        #region Enums

        /// <summary>
        /// Values start at 1, so default(ArchiveReason) is 0 and has no name. The numbers must
        /// equal User.ArchiveReason's, because ReasonForArchiving casts by value.
        /// </summary>
        public enum ArchiveReason : int
        {
            Resigned = 1,
            Retired = 2,
            Dismissed = 3,
            Other = 4,

        }

        /// <summary>
        /// Cast by value to User.EnterpriseLicence in EnterpriseLicenceType, so the numbers must
        /// stay aligned.
        /// </summary>
        public enum EnterpriseLicence : int
        {
            Enterprise = 1,
            WorksOrder = 2,

        }

        /// <summary>
        /// Used by the filter constructor, which casts to User.Filter by number.
        /// </summary>
        public enum Filter : int
        {
            AccountOwner = 0,
            ByGuid = 1,
            ByGuidAndCompanyGuid = 2,

        }

        /// <summary>
        /// Email is 0, so default(MFAChannelType) is Email. The MFAChannel property is nullable, so
        /// an unset channel reads as null rather than Email.
        /// </summary>
        public enum MFAChannelType : int
        {
            Email = 0,
            Authenticator = 1,

        }

        /// <summary>
        /// Every result-returning method here casts Target's result to this enum by number. Only
        /// Success (4) triggers the follow-up work in Create, Update, Archive and Unlock.
        /// default(ValidationResult) is NoPermissions (0), so an uninitialized value reads as a
        /// permission failure, not success.
        /// </summary>
        public enum ValidationResult : int
        {
            NoPermissions = 0,
            NameNotUnique = 1,
            LicenseLimitReached = 2,
            Error = 3,
            Success = 4,

        }

        #endregion
        #endregion

    }
}
