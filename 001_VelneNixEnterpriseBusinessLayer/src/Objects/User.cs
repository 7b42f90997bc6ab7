namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using System.Web;
    using NodaTime;
    using OtpNet;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Audit.Metadata;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    /// <summary>
    /// The User Business Class.
    /// </summary>
    [Table("User_Master")]
    [AuditableEntity(Operation = VelneNix.Shared.BusinessLayer.Audit.Enumeration.AuditableAction.User, EntityType = (int)VelneNix.Enterprise.BusinessLayer.Base.EntityType.User, IsBrowsable = true, IsNotifyEnabled = true, UrlTemplate = "Administration/User/{0}")]
    [UrlPath("Administration/User")]
    [FilePathAttibute(@"Users")]
    public partial class User : VelneNix.Shared.BusinessLayer.Entities.Base.ShAuditBase,
                        VelneNix.Shared.BusinessLayer.Interfaces.IUser,
                        System.IDisposable,
                        VelneNix.Enterprise.BusinessLayer.Interfaces.IGroup,
                        VelneNix.Shared.BusinessLayer.Interfaces.ISinglePrimaryKeyEntity,
                        VelneNix.Shared.BusinessLayer.Attributes.Interfaces.IAttributeContainer,
                        VelneNix.Enterprise.BusinessLayer.Interfaces.IGuidIdentifiable
    {
        private const string EMPTY_PERMISSION_VALUE = "00000000";
        private const string OMITTED_PCMAIL_DOMAIN = "@velnenix.com";
        private const string OMITTED_PLMAIL_DOMAIN = "@zenrovex.com";
        private const string BY_USERNAME_FILTER = "ByUserName";
        private const string FILTER_USERNAME = "Username";
        private const string ACCOUNT_OWNER_FILTER = "AccountOwner";
        private const string BY_GUID_FILTER = "ByGuid";
        private const string FILTER_GUID = "Guid";
        private const string BY_GUID_AND_COMPANY_GUID = "ByGuidAndCompanyGuid";
        private const string FILTER_COMPANY_GUID = "CompanyGuid";

        /// <summary>
        /// This is the backing field for CurrentUser. A non-null value here takes precedence over
        /// anything found in the web request.
        /// </summary>
        public static VelneNix.Shared.BusinessLayer.Interfaces.IUser currentUser;

        [Column("User_EmailId")]
        [AuditableField(0x1, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [AuditTrailEmailEntityName]
        private string email;

        [Column("User_Password")]
        private string password;

        [AuditableField(0x2, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [Column("User_FirstName")]
        private string firstName;

        [Column("User_MiddleName")]
        [AuditableField(0x3, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string middleName;

        [AuditableField(0x4, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [Column("User_LastName")]
        private string lastName;

        [AuditableField(0x8, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [Column("User_Comment")]
        private string comment;

        [Column("User_Dept")]
        private int? departmentId;

        [Column("User_Supervisor")]
        private int? supervisorId;

        [Column("TitleId")]
        private int? titleId;

        [Column("Location")]
        [AuditableField(0x7, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string location;

        [Column("ShipTo")]
        private string shipTo;

        [Column("GroupId")]
        private int groupId;

        [Column("AccountID")]
        private int accountId;

        [Column("FirstLoginDate")]
        private DateTime? firstLoginDate;

        [Column("LastLoginDate")]
        [AuditableField(0xd, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private DateTime? lastLoginDate;

        [Column("CountLoginFailed")]
        private int countLoginFailed;

        [Column("IsLocked")]
        private bool isLocked;

        [Column("PasswordDate")]
        private DateTime? passwordDate;

        [Column("IsSystem")]
        private bool isSystem;

        [Column("LastLoginFailed")]
        [AuditableField(0xe, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private DateTime? lastLoginFailed;

        [Column("PasswordResetGuid")]
        private Guid passwordResetGuid;

        [Column("IsSplashScreenDisabled")]
        private bool isSplashScreenDisabled;

        [Column("IsTooltipEnabled")]
        private bool isTooltipEnabled;

        [Column("OutOfTheOffice")]
        [AuditableField(0xf, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private bool outOfTheOffice;

        [AuditableField(0x10, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [Column("OutOfTheOfficeFrom")]
        private DateTime? outOfTheOfficeFrom;

        [AuditableField(0x11, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [Column("OutOfTheOfficeTo")]
        private DateTime? outOfTheOfficeTo;

        [AuditableField(0x12, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [Column("InheritApprovePermissions")]
        private bool inheritApprovePermissions;

        [VirtualColumn("DepartmentName")]
        [AuditableField(0xc, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string departmentName;

        [VirtualColumn("DepartmentCode")]
        private string departmentCode;

        [VirtualColumn("CompanyCode")]
        private string companyCode;

        [VirtualColumn("CompanyName")]
        private string companyName;

        [AuditableField(0xb, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        [VirtualColumn("GroupName")]
        private string groupName;

        [VirtualColumn("SupervisorFullName")]
        [AuditableField(0x7, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string supervisorFullName;

        [VirtualColumn("TitleName")]
        [AuditableField(0x6, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string titleName;

        [VirtualColumn("LocationId")]
        private int? locationId;

        [AuditableField(0xe, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.TimeZoneFullName)]
        [Column("TimeZoneID")]
        private string timeZoneId;

        [Column("Language")]
        [AuditableField(0xc, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.UserRegionalSettings)]
        private int? language;

        [VirtualColumn("TransactionLimit")]
        private decimal? transactionLimit;

        [VirtualColumn("PeriodicLimit")]
        private decimal? periodicLimit;

        private Department department;

        private User supervisor;

        private UserTitle title;

        private Account account;

        private UserPermissionCollection userPermissions;

        private UserPermissionDepartmentCollection userPermissionDepartments;

        private UserPermissionCompanyCollection userPermissionCompanies;

        private UserPermissionCategoryCollection userPermissionCategories;

        private UserPermissionLocationCollection userPermissionLocations;

        private UserBccEmailHeader bccRigts;

        private UserLimitByDepartmentCollection limitsByDepartments;

        private QvUserExpenditure qvUserExpend;

        private QvUserTotalExpenditure qvUserTotalExpend;

        private AssetUsageCollection userUsages;

        private int? selectedCompanyId;

        private CompanyCollection companiesForOrdering;

        private bool isClone;

        private CompanyCollection companiesForInvoicing;

        [Column("OneTimeOnlyToken")]
        private string oneTimeOnlyToken;

        [Column("UseSSO")]
        private bool useSSO;

        [Column("SSOProvider")]
        private string ssoProvider;

        [Column("ArchiveReasonId")]
        private ArchiveReason reasonForArchiving;

        [VirtualColumn("LowerLimit")]
        private decimal? lowerLimit;

        [Column("ProxyId")]
        private int? proxyId;

        [VirtualColumn("ProxyFullName")]
        [AuditableField(0x16, VelneNix.Shared.BusinessLayer.Audit.Metadata.AuditableFieldAttribute.SpecialFormat.None)]
        private string proxyFullName;

        [VirtualColumn("ProxyEmailId")]
        private string proxyEmail;

        [VirtualColumn("ProxyDepartmentName")]
        private string proxyDepartmentName;

        [VirtualColumn("ProxyInheritApprovePermissions")]
        private bool proxyInheritApprovePermissions;

        [Column("EnterpriseLicenceType")]
        private EnterpriseLicence enterpriselicenceType;

        [VirtualColumn("CompanyId")]
        private int companyId;

        [VirtualColumn("languageName")]
        private string languageName;

        private bool dontUpdateAuditTrail;

        private bool isLogin;

        [Column("MFASecret")]
        private string mFASecret;

        [Column("MFAChannel")]
        private int? mFAChannel;

        [Column("MFARestoreCodes")]
        private string mFARestoreCodes;

        [Column("MSTeamsChannelUrl")]
        private string msTeamsChannelUrl;

        [Column("SlackChannelUrl")]
        private string slackChannelUrl;

        private readonly object[] args;

        /// <summary>
        /// Gets or sets a static property with the current user.
        /// </summary>
        /// <value>A new value for the current user.</value>
        public static VelneNix.Shared.BusinessLayer.Interfaces.IUser CurrentUser
        {
            get
            {
                // While the static field is set, it is returned to every caller in the process
                // before the web request is looked at. A value assigned here therefore replaces
                // the per-request lookup everywhere until it is cleared.
                if (currentUser != null)
                {
                    return currentUser;
                } 
                else if (HttpContext.Current != null)
                {
                    // This is null when the request has no principal. An identity without a name
                    // also gives null or empty, and that leads to the placeholder below.
                    var username = HttpContext.Current.User != null ? HttpContext.Current.User.Identity.Name : null;

                    // Sources are tried in a fixed order: the static override, then an identity
                    // that already carries a user, then a principal kept in session under the user
                    // name, and only then a fresh load from storage. Moving the load earlier would
                    // cost a storage round trip even on requests that already hold a user.
                    if (HttpContext.Current.User != null && HttpContext.Current.User.Identity is VelneNix.Shared.BusinessLayer.Interfaces.IHaveUser)
                    {
                        // An identity that already carries a user is returned as is, with no load
                        // from storage.
                        return (HttpContext.Current.User.Identity as VelneNix.Shared.BusinessLayer.Interfaces.IHaveUser).User;
                    }
                    else if (HttpContext.Current.Session != null)
                    {
                        // Without a user name there is no session key to look up.
                        if (!string.IsNullOrEmpty(username))
                        {
                            // The session key is the user name itself. Only a value that is an
                            // IPrincipal is used; anything else falls through to a fresh load.
                            var currentPrincipal = HttpContext.Current.Session[username] as System.Security.Principal.IPrincipal;
                            if (currentPrincipal != null)
                            {
                                // The stored principal's identity must implement IHaveUser,
                                // because the cast result is used directly.
                                return (currentPrincipal.Identity as VelneNix.Shared.BusinessLayer.Interfaces.IHaveUser).User;
                            }
                        }
                    }

                    // With no user name, a placeholder built with id -1 is returned without
                    // loading. With a name, a new User is built for it and loaded. Nothing keeps
                    // the result, so every access that reaches this point loads the record again.
                    var result = string.IsNullOrEmpty(username) ? new VelneNix.Enterprise.BusinessLayer.Objects.User(-1) : new VelneNix.Enterprise.BusinessLayer.Objects.User(username);

                    if (!string.IsNullOrEmpty(username))
                    {
                        // The record is read before its linked data, and neither step runs for the
                        // placeholder.
                        result.Load();
                        result.LoadLinkedData();
                    }

                    // Whether the loaded user exists, is active and is not deleted is not checked
                    // here; IsValidUser reports that.
                    return result;
                }
                else
                {
                    // Outside a web request, and with no static override, there is no current user
                    // and callers get null.
                    return null;
                }
            }

            set
            {
                // Assigning null clears the override, so later reads go back to the web request.
                currentUser = value;
            }
        }

        /// <summary>
        /// Gets the User Id.
        /// </summary>
        /// <value>An integer with the User Id.</value>
        public int Id { get { return this.id; } }

        /// <summary>
        /// Gets or sets the User E-mail.
        /// </summary>
        /// <value>A string with the User E-mail.</value>
        public string Email
        {
            // The e-mail doubles as the login name. Username returns this same field, so changing
            // the e-mail changes the name the user is looked up by.
            get { return this.email; }
            set { this.email = value; }
        }

        /// <summary>
        /// Gets the User Name.
        /// </summary>
        /// <value>A string with the User Name.</value>
        public string Username { get { return this.email; } }

        /// <summary>
        /// Gets or sets the User Password.
        /// </summary>
        /// <value>A string with the User Password.</value>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// Gets or sets the User First Name.
        /// </summary>
        /// <value>A string with the User First Name.</value>
        public string FirstName
        {
            get { return this.firstName; }
            set { this.firstName = value; }
        }

        /// <summary>
        /// Gets or sets the User Middle Name.
        /// </summary>
        /// <value>A string with the User Middle Name.</value>
        public string MiddleName
        {
            get { return this.middleName; }
            set { this.middleName = value; }
        }

        /// <summary>
        /// Gets or sets the User Last Name.
        /// </summary>
        /// <value>A string with the User Last Name..</value>
        public string LastName
        {
            get { return this.lastName; }
            set { this.lastName = value; }
        }

        /// <summary>
        /// Gets or sets the User Office Phone.
        /// </summary>
        /// <value>A string with the User Office Phone.</value>
        public string OffPhone
        {
            get { return this.offPhone; }
            set { this.offPhone = value; }
        }

        /// <summary>
        /// Gets or sets the User Comment.
        /// </summary>
        /// <value>A string with the User Comment.</value>
        public string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }

        /// <summary>
        /// Gets or sets the User Department Id.
        /// </summary>
        /// <value>An integer with the User Department Id.</value>
        public int? DepartmentId
        {
            get { return this.departmentId; }
            set { this.departmentId = value; }
        }

        /// <summary>
        /// Gets or sets the User Location Id.
        /// </summary>
        /// <value>An integer with the User Location Id.</value>
        public int? LocationId
        {
            get { return this.locationId; }
            set { this.locationId = value; }
        }

        /// <summary>
        /// Gets or sets the User Supervisor Id.
        /// </summary>
        /// <value>An integer with the User Supervisor Id.</value>
        public int? SupervisorId
        {
            get { return this.supervisorId; }
            set { this.supervisorId = value; }
        }

        /// <summary>
        /// Gets or sets the User Title Id.
        /// </summary>
        /// <value>An integer with the User Title Id.</value>
        public int? TitleId
        {
            get { return this.titleId; }
            set { this.titleId = value; }
        }

        /// <summary>
        /// Gets or sets the User Location.
        /// </summary>
        /// <value>A string with the User Location.</value>
        public string Location
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.location))
                {
                    return string.Empty;
                }
                else
                {
                    // Every BEL character ('\a') is removed from the stored text, so "A\aB" reads
                    // as "AB". Null, empty or whitespace-only values read as an empty string, so
                    // this getter never returns null. CustomLocation gives the raw value.
                    return this.location.Replace('\a'.ToString(), "");
                }
            }

            set
            {
                this.location = value;
            }
        }

        /// <summary>
        /// Gets or sets the Ship To Destination.
        /// </summary>
        /// <value>A string with the Ship To Destination.</value>
        public string ShipTo
        {
            get { return this.shipTo; }
            set { this.shipTo = value; }
        }

        /// <summary>
        /// Gets or sets the Location without stripping.
        /// </summary>
        /// <value>A string with the User Location.</value>
        public string CustomLocation
        {
            get
            {
                // Returns the stored value as is, including null and any BEL characters; Location
                // is the stripped form. Both setters write the same field.
                return this.location;
            }

            set
            {
                this.location = value;
            }
        }

        /// <summary>
        /// Gets or sets the User Group Id.
        /// </summary>
        /// <value>An integer with the User Group Id.</value>
        public int GroupId
        {
            get { return this.groupId; }
            set { this.groupId = value; }
        }

        /// <summary>
        /// Gets or sets if the User is an Administrator.
        /// </summary>
        /// <value>A boolean with the User Administrator Flag.</value>
        public bool IsAdmin
        {
            get { return this.isAdmin; }
            set { this.isAdmin = value; }
        }

        /// <summary>
        /// Gets or sets the User Active flag.
        /// </summary>
        /// <value>A boolean with the User Active flag.</value>
        public bool IsActive
        {
            get { return this.isActive; }
            set { this.isActive = value; }
        }

        /// <summary>
        /// Gets or sets the User Deleted flag.
        /// </summary>
        /// <value>A boolean with the User Deleted flag.</value>
        public bool IsDeleted
        {
            get { return this.isDeleted; }
            set { this.isDeleted = value; }
        }

        /// <summary>
        /// Gets or sets the User Account Id.
        /// </summary>
        /// <value>An integer with the User Account Id.</value>
        public int AccountId
        {
            get { return this.accountId; }
            set { this.accountId = value; }
        }

        /// <summary>
        /// Gets or sets the User's First login Date.
        /// </summary>
        /// <value>A DateTime with the User's First login Date.</value>
        public DateTime? FirstLoginDate
        {
            get { return this.firstLoginDate; }
            set { this.firstLoginDate = value; }
        }

        /// <summary>
        /// Gets or sets the User's Last login Date.
        /// </summary>
        /// <value>A DateTime with the User's Last login Date.</value>
        public DateTime? LastLoginDate
        {
            get { return this.lastLoginDate; }
            set { this.lastLoginDate = value; }
        }

        /// <summary>
        /// Gets the User Full Name.
        /// </summary>
        /// <value>A string with the User Full Name.</value>
        public string FullName
        {
            get
            {
                // The middle name is inserted only when it is not null or empty. "Ann", null,
                // "Lee" gives "Ann Lee"; with "Marie" as middle name it gives "Ann Marie Lee". A
                // null part formats as empty, so a missing last name leaves a trailing space: "Ann
                // ".
                return string.Format("{0} {1}",
                    string.IsNullOrEmpty(this.MiddleName)
                    ? this.FirstName
                    : string.Format("{0} {1}", this.FirstName, this.MiddleName),
                    this.LastName);
            }
        }

        /// <summary>
        /// Gets or sets if the User is Blocked.
        /// </summary>
        /// <value>A boolean with the User Blocked Flag.</value>
        public bool IsLocked
        {
            get { return this.isLocked; }
            set { this.isLocked = value; }
        }

        /// <summary>
        /// Gets or sets the User Password expiration Date.
        /// </summary>
        /// <value>An DateTime with the Password expiration Date.</value>
        public DateTime? PasswordDate
        {
            get { return this.passwordDate; }
            set { this.passwordDate = value; }
        }

        /// <summary>
        /// Gets or sets if the User is System User.
        /// </summary>
        /// <value>A boolean with the User System Flag.</value>
        public bool IsSystem
        {
            get { return this.isSystem; }
            set { this.isSystem = value; }
        }

        /// <summary>
        /// Gets or sets the User's Last login Failed Date.
        /// </summary>
        /// <value>A DateTime with the User's Last Login Failed DateTime.</value>
        public DateTime? LastLoginFailed
        {
            get { return this.lastLoginFailed; }
            set { this.lastLoginFailed = value; }
        }

        /// <summary>
        /// Gets or sets the User Guid for Password Reset token.
        /// </summary>
        /// <value>A Guid with the Password Reset token.</value>
        public Guid PasswordResetGuid
        {
            get { return this.passwordResetGuid; }
            set { this.passwordResetGuid = value; }
        }

        /// <summary>
        /// Gets or sets if Splash screen are disabled for an User.
        /// </summary>
        /// <value>A flag indicating if Splash screen are disabled for an User.</value>
        public bool IsSplashScreenDisabled
        {
            get { return this.isSplashScreenDisabled; }
            set { this.isSplashScreenDisabled = value; }
        }

        /// <summary>
        /// Gets or sets if Tooltip are enabled for an User.
        /// </summary>
        /// <value>A flag indicating if Tooltip are enabled for an User.</value>
        public bool IsTooltipEnabled
        {
            get { return this.isTooltipEnabled; }
            set { this.isTooltipEnabled = value; }
        }

        /// <summary>
        /// Gets or sets if the User is Out Of The Office.
        /// </summary>
        /// <value>A boolean with the User Out Of The Office Flag.</value>
        public bool OutOfTheOffice
        {
            get { return this.outOfTheOffice; }
            set { this.outOfTheOffice = value; }
        }

        /// <summary>
        /// Gets or sets the User Out Of The Office Date From.
        /// </summary>
        /// <value>A DateTime with the User Out Of The Office Date From.</value>
        public DateTime? OutOfTheOfficeFrom
        {
            get { return this.outOfTheOfficeFrom; }
            set { this.outOfTheOfficeFrom = value; }
        }

        /// <summary>
        /// Gets or sets the User Out Of The Office Date To.
        /// </summary>
        /// <value>A DateTime with the User Out Of The Office Date To.</value>
        public DateTime? OutOfTheOfficeTo
        {
            get { return this.outOfTheOfficeTo; }
            set { this.outOfTheOfficeTo = value; }
        }

        /// <summary>
        /// Gets or sets if the User can approve the pending order from his subordinates.
        /// </summary>
        /// <value>An bool with a value indicating if it is now possible to approve the pending order from his subordinates.</value>
        public bool InheritApprovePermissions
        {
            get { return this.inheritApprovePermissions; }
            set { this.inheritApprovePermissions = value; }
        }

        /// <summary>
        /// Gets or sets the User Login failed counter.
        /// </summary>
        /// <value>An integer with the User Login fail count.</value>
        public int CountLoginFailed
        {
            get { return this.countLoginFailed; }
            set { this.countLoginFailed = value; }
        }

        /// <summary>
        /// Gets a flag indicating correct user.
        /// </summary>
        /// <value>A flag indicating correct user.</value>
        public bool IsValidUser
        {
            // Exists, active and not deleted must all hold. The lock flag and the failed-login
            // count play no part, so a locked user can still count as valid here.
            get { return this.Exists && this.IsActive && !this.IsDeleted; }
        }

        /// <summary>
        /// Gets or sets the User department name.
        /// </summary>
        /// <value>A string with the department name.</value>
        public string DepartmentName
        {
            get { return this.departmentName; }
            set { this.departmentName = value; }
        }

        /// <summary>
        /// Gets or sets the Department Code of the User.
        /// </summary>
        /// <value>A string with the Department Code.</value>
        public string DepartmentCode
        {
            get { return this.departmentCode; }
            set { this.departmentCode = value; }
        }

        /// <summary>
        /// Gets or sets the Company Code assigned to the User.
        /// </summary>
        /// <value>A string with the Company Code.</value>
        public string CompanyCode
        {
            get { return this.companyCode; }
            set { this.companyCode = value; }
        }

        /// <summary>
        /// Gets or sets the Company Name assigned to the User.
        /// </summary>
        /// <value>A string with the Company Name.</value>
        public string CompanyName
        {
            get { return this.companyName; }
            set { this.companyName = value; }
        }

        /// <summary>
        /// Gets or sets the User group name.
        /// </summary>
        /// <value>A string with the User group name.</value>
        public string GroupName
        {
            get { return this.groupName; }
            set { this.groupName = value; }
        }

        /// <summary>
        /// Gets or sets the User supervisor full name.
        /// </summary>
        /// <value>A string with the User supervisor full name.</value>
        public string SupervisorFullName
        {
            get { return this.supervisorFullName; }
            set { this.supervisorFullName = value; }
        }

        /// <summary>
        /// Gets or sets the User title name.
        /// </summary>
        /// <value>A string with the User title name.</value>
        public string TitleName
        {
            get { return this.titleName; }
            set { this.titleName = value; }
        }

        /// <summary>
        /// Gets or sets the User lower limit.
        /// </summary>
        /// <value>A decimal with the User lower limit.</value>
        public decimal? LowerLimit
        {
            get { return this.lowerLimit; }
            set { this.lowerLimit = value; }
        }

        /// <summary>
        /// Gets or sets the User Time Zone Id.
        /// </summary>
        /// <value>A string with the User Time Zone Id.</value>
        public string TimeZoneId
        {
            get { return this.timeZoneId; }
            set { this.timeZoneId = value; }
        }

        /// <summary>
        /// Gets or sets the User Language.
        /// </summary>
        /// <value>An integer with the User Language.</value>
        public int? Language
        {
            get { return this.language; }
            set { this.language = value; }
        }

        /// <summary>
        /// Gets the User TimeZone Info.
        /// </summary>
        /// <value>A Time Zone Info with the User Time Zone data.</value>
        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                if (!string.IsNullOrEmpty(this.TimeZoneId))
                {
                    // The id is resolved against the system time zone store on every read. An
                    // unknown id throws TimeZoneNotFoundException rather than returning null. A
                    // null or empty id gives null.
                    return TimeZoneInfo.FindSystemTimeZoneById(this.TimeZoneId);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the User one time only token.
        /// </summary>
        /// <value>The one time only token.</value>
        public string OneTimeOnlyToken
        {
            get { return this.oneTimeOnlyToken; }
            set { this.oneTimeOnlyToken = value; }
        }

        /// <summary>
        /// Gets or sets the User Proxy Id.
        /// </summary>
        /// <value>The Id of the Proxy.</value>
        public int? ProxyId
        {
            get { return this.proxyId; }
            set { this.proxyId = value; }
        }

        /// <summary>
        /// Gets or sets transaction amount limit.
        /// </summary>
        /// <value>A value indicating attribute limit.</value>
        public decimal? TransactionLimit
        {
            get { return this.transactionLimit; }
            set { this.transactionLimit = value; }
        }

        /// <summary>
        /// Gets or sets the Proxy user full name.
        /// </summary>
        /// <value>The name of the Proxy user.</value>
        public string ProxyFullName
        {
            get
            {
                return this.proxyFullName;
            }

            set
            {
                this.proxyFullName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Proxy user e-mail.
        /// </summary>
        /// <value>The E-mail Of the Proxy user.</value>
        public string ProxyEmail
        {
            get { return this.proxyEmail; }
            set { this.proxyEmail = value; }
        }

        /// <summary>
        /// Gets or sets if the user is temporarily inherit approval permissions from proxy user.
        /// </summary>
        /// <value>An bool with a value indicating if it is now possible to approve the pending order from the selected user that has been assigned as a proxy user.</value>
        public bool ProxyInheritApprovePermissions
        {
            get { return this.proxyInheritApprovePermissions; }
            set { this.proxyInheritApprovePermissions = value; }
        }

        /// <summary>
        /// Gets or sets the Company Id assigned to the User.
        /// </summary>
        /// <value>An integer with the Company Id.</value>
        public int CompanyId
        {
            get { return this.companyId; }
            set { this.companyId = value; }
        }

        /// <summary>
        /// Gets or sets the Language Name.
        /// </summary>
        /// <value>A System Language Name.</value>
        public string LanguageName
        {
            get { return this.languageName; }
            set { this.languageName = value; }
        }

        /// <summary>
        /// Gets or sets the Proxy User Department Name.
        /// </summary>
        /// <value>Name of the Department for Proxy User.</value>
        public string ProxyDepartmentName
        {
            get
            {
                return this.proxyDepartmentName;
            }

            set
            {
                this.proxyDepartmentName = value;
            }
        }

        /// <summary>
        /// Gets or sets transaction amount limit per a period.
        /// </summary>
        /// <value>A value indicating attribute limit.</value>
        public decimal? PeriodicLimit
        {
            get { return this.periodicLimit; }
            set { this.periodicLimit = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user does not need an audit trail.
        /// </summary>
        /// <value>True or false.</value>
        public bool DontUpdateAuditTrail
        {
            get { return this.dontUpdateAuditTrail; }
            set { this.dontUpdateAuditTrail = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user is logging in.
        /// </summary>
        /// <value>True or false.</value>
        public bool IsLogin
        {
            get { return this.isLogin; }
            set { this.isLogin = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user signs in with single sign-on.
        /// </summary>
        /// <value>True or false.</value>
        public bool UseSSO
        {
            get { return this.useSSO; }
            set { this.useSSO = value; }
        }

        /// <summary>
        /// Gets or sets ssoprovider.
        /// </summary>
        /// <value>ssoprovider.</value>
        public string SSOProvider
        {
            get { return this.ssoProvider; }
            set { this.ssoProvider = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the reason why an user shall be archived.
        /// </summary>
        /// <value>See ArchiveReason.</value>
        public ArchiveReason ReasonForArchiving
        {
            get { return this.reasonForArchiving; }
            set { this.reasonForArchiving = value; }
        }

        /// <summary>
        /// Gets or sets the type of Enterprise license for this user.
        /// </summary>
        /// <value>See EnterpriseLicence.</value>
        public EnterpriseLicence EnterpriseLicenceType
        {
            get { return this.enterpriselicenceType; }
            set { this.enterpriselicenceType = value; }
        }

        /// <summary>
        /// Gets or sets Microsoft Teams Channel Url.
        /// </summary>
        /// <value>The Teams Channel.</value>
        public string MSTeamsChannelUrl
        {
            get { return this.msTeamsChannelUrl; }
            set { this.msTeamsChannelUrl = value; }
        }

        /// <summary>
        /// Gets or sets Slack Channel Url.
        /// </summary>
        /// <value>The Slack Channel.</value>
        public string SlackChannelUrl
        {
            get { return this.slackChannelUrl; }
            set { this.slackChannelUrl = value; }
        }

        /// <summary>
        /// Gets a full name with department and group.
        /// </summary>
        /// <value>An Approver Name.</value>
        public string ApproverName
        {
            get
            {
                // The middle name is left out here, unlike in FullName. "Ann", "Lee", group
                // "Buyers" and department "Finance" give "Ann Lee (Buyers) - Finance". Null parts
                // show as empty, for example "Ann Lee () - ".
                return string.Format("{0} {1} ({2}) - {3}",
                    this.FirstName,
                    this.LastName,
                    this.GroupName,
                    this.DepartmentName);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user is a clone of another one.
        /// </summary>
        /// <value>True or false.</value>
        public bool IsClone
        {
            get { return this.isClone; }
            set { this.isClone = value; }
        }

        /// <summary>
        /// Gets a flag indicating if the User is support user.
        /// </summary>
        /// <value>A flag indicating is support user.</value>
        public bool IsSupportUser
        {
            get
            {
                // The group name is compared, with case-sensitive ordinal equality, against the
                // text returned for key SupportView_Role_Name under "Admin". A group whose name
                // differs from that text in any way, even only by case, is not a support user.
                return this.groupName == VelneNix.Shared.BusinessLayer.StaticProxy.Local.GetString("Admin", "SupportView_Role_Name");
            }
        }

        /// <summary>
        /// Follows FullName, so it shares its spacing for missing parts.
        /// </summary>
        public override string ReferenceAttributeDisplayName => this.FullName;

        public string FullDepartmentName
        {
            get
            {
                // Only null or empty counts as having no department; a whitespace-only name is
                // still formatted. Finance, FIN, Head Office and HO give "Finance (FIN) - Head
                // Office (HO)".
                if (this.DepartmentName == null
                    ||this.DepartmentName == string.Empty)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("{0} ({1}) - {2} ({3})",
                    this.DepartmentName,
                    this.DepartmentCode,
                    this.CompanyName,
                    this.CompanyCode);
                }
            }
        }

        public Guid Guid
        {
            get => this.guid;
            set => this.guid = value;
        }

        public bool UseMFA
        {
            get
            {
                return this.useMFA;
            }

            set
            {
                this.useMFA = value;
            }
        }

        public string MFASecret
        {
            get
            {
                return this.mFASecret;
            }

            set
            {
                this.mFASecret = value;
            }
        }

        public string MFARestoreCodes
        {
            get
            {
                return this.mFARestoreCodes;
            }

            set
            {
                this.mFARestoreCodes = value;
            }
        }

        public MFAChannelType? MFAChannel
        {
            get
            {
                // The cast to the enum does not check the value. Any stored integer comes back as
                // an MFAChannelType even if no member has that value. Null stays null in both
                // directions.
                return this.mFAChannel == null ? (MFAChannelType?)null : (MFAChannelType?)this.mFAChannel;
            }

            set
            {
                // Stores the enum's underlying integer; null clears the stored value.
                this.mFAChannel = value == null ? (int?)null : (int?)value;
            }
        }

        public bool HasAddPermissionForItem
        {
            get
            {
                // System users get this and every permission property below without any permission
                // lookup. Everyone else needs the Add right on Item at the Any access type.
                return this.IsSystem || this.HasAddPermission(Permission.PermissionObjectType.Item, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasViewPermissionForItem
        {
            get
            {
                return this.IsSystem || this.HasViewPermission(Permission.PermissionObjectType.Item, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasEditPermissionForItem
        {
            get
            {
                return this.IsSystem || this.HasEditPermission(Permission.PermissionObjectType.Item, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasDeletePermissionForItem
        {
            get
            {
                return this.IsSystem || this.HasDeletePermission(Permission.PermissionObjectType.Item, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasAddPermissionForDepartment
        {
            get
            {
                // Department permissions follow the same pattern: system users pass, and others
                // are checked on the Department object type.
                return this.IsSystem || this.HasAddPermission(Permission.PermissionObjectType.Department, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasViewPermissionForDepartment
        {
            get
            {
                return this.IsSystem || this.HasViewPermission(Permission.PermissionObjectType.Department, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasEditPermissionForDepartment
        {
            get
            {
                return this.IsSystem || this.HasEditPermission(Permission.PermissionObjectType.Department, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasDeletePermissionForDepartment
        {
            get
            {
                return this.IsSystem || this.HasDeletePermission(Permission.PermissionObjectType.Department, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasAddPermissionForDelivery
        {
            get
            {
                // The Delivery properties check the DeliveryLocation object type.
                return this.IsSystem || this.HasAddPermission(Permission.PermissionObjectType.DeliveryLocation, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasViewPermissionForDelivery
        {
            get
            {
                return this.IsSystem || this.HasViewPermission(Permission.PermissionObjectType.DeliveryLocation, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasEditPermissionForDelivery
        {
            get
            {
                return this.IsSystem || this.HasEditPermission(Permission.PermissionObjectType.DeliveryLocation, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasDeletePermissionForDelivery
        {
            get
            {
                return this.IsSystem || this.HasDeletePermission(Permission.PermissionObjectType.DeliveryLocation, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasAddPermissionForSupplier
        {
            get
            {
                return this.IsSystem || this.HasAddPermission(Permission.PermissionObjectType.Supplier, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasViewPermissionForSupplier
        {
            get
            {
                return this.IsSystem || this.HasViewPermission(Permission.PermissionObjectType.Supplier, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasApprovePermissionForSupplier
        {
            get
            {
                // Supplier is the only object type in this list with an Approve check.
                return this.IsSystem || this.HasApprovePermission(Permission.PermissionObjectType.Supplier, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasEditPermissionForSupplier
        {
            get
            {
                return this.IsSystem || this.HasEditPermission(Permission.PermissionObjectType.Supplier, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasDeletePermissionForSupplier
        {
            get
            {
                return this.IsSystem || this.HasDeletePermission(Permission.PermissionObjectType.Supplier, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasAddPermissionForChargeTo
        {
            get
            {
                // The ChargeTo properties check the ChargeToAccount object type.
                return this.IsSystem || this.HasAddPermission(Permission.PermissionObjectType.ChargeToAccount, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasViewPermissionForChargeTo
        {
            get
            {
                return this.IsSystem || this.HasViewPermission(Permission.PermissionObjectType.ChargeToAccount, Permission.PermissionAccessType.Any);
            }
        }

        public bool HasEditPermissionForChargeTo
        {
            get
            {
                return this.IsSystem || this.HasEditPermission(Permission.PermissionObjectType.ChargeToAccount, Permission.PermissionAccessType.Any);
            }
        }
    }
}
