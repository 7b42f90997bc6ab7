using VelneNix.Shared.BusinessLayer.Enums;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    /// <summary>
    /// Contract for one user account: profile, login state, lockout counters, password reset and
    /// time zone. Disposable, so an instance should be disposed when the caller is done with it.
    /// </summary>
    public interface IUser : System.IDisposable
    {
        /// <summary>
        /// User primary-key
        /// </summary>
        int Id { get; }
        /// <summary>
        /// User username
        /// </summary>
        string Username { get; }
        /// <summary>
        /// User first name
        /// </summary>
        string FirstName { get; set; }
        /// <summary>
        /// User last name
        /// </summary>
        string LastName { get; set; }
        /// <summary>
        /// Read-only and derived, so it has no setter of its own; change FirstName or LastName to
        /// change it.
        /// </summary>
        string FullName { get; }
        /// <summary>
        /// User password
        /// </summary>
        string Password { get; set; }
        /// <summary>
        /// User e-mail address
        /// </summary>
        string Email { get; set; }
        /// <summary>
        /// Is the user active?
        /// </summary>
        bool IsActive { get; set; }
        /// <summary>
        /// Is the user locked from login?
        /// </summary>
        bool IsLocked { get; set; }
        /// <summary>
        /// System cannot be deleted and cannot be removed from <see cref="Entities.Groups.Group"/>
        /// </summary>
        bool IsSystem { get; set; }
        /// <summary>
        /// First user login date
        /// </summary>
        System.DateTime? FirstLoginDate { get; set; }
        /// <summary>
        /// Last login date
        /// </summary>
        System.DateTime? LastLoginDate { get; set; }
        /// <summary>
        /// How many times a login failed has occurred?
        /// </summary>
        int CountLoginFailed { get; set; }
        /// <summary>
        /// Password changed date
        /// </summary>
        System.DateTime? PasswordDate { get; set; }
        /// <summary>
        /// Last time there was a failed login
        /// </summary>
        System.DateTime? LastLoginFailed { get; set; }
        /// <summary>
        /// Was this record marked for deletion?
        /// </summary>
        bool IsDeleted { get; }
        /// <summary>
        /// Is this a valid user? [<see cref="IsActive"/> = true and <see cref="IsLocked"/> = false]
        /// </summary>
        bool IsValidUser { get; }
        /// <summary>
        /// Password reset GUID
        /// </summary>
        System.Guid PasswordResetGuid { get; set; }
        /// <summary>
        /// Checks if user exists
        /// </summary>
        bool Exists { get; }
        /// <summary>
        /// User time zone Id
        /// </summary>
        string TimeZoneId { get; }
        /// <summary>
        /// User time zone info
        /// </summary>
        System.TimeZoneInfo TimeZoneInfo { get; }

        /// <summary>
        /// Load user collections from database
        /// </summary>
        void LoadLinkedData();
        /// <summary>
        /// Load user data from current primary key
        /// </summary>
        /// <returns>true if user exists or false if user not exists</returns>
        bool Load();
        /// <summary>
        /// Flag that callers set before Update when the change should not be written to the audit
        /// trail; it stays set on the instance until cleared.
        /// </summary>
        bool DontUpdateAuditTrail { get; set; }
        /// <summary>
        /// Update user data from current <see cref="Id"/>
        /// </summary>
        /// <returns>true if successfully updated or false if some problem occurred</returns>
        bool Update();
        /// <summary>
        /// Change this user password
        /// </summary>
        /// <returns>true if successfully changed or false if some problem occurred</returns>
        bool ChangePassword();
        /// <summary>
        /// Check if user is logged in?
        /// </summary>
        bool IsLogin { get; set; }
        /// <summary>
        /// Logout user
        /// </summary>
        bool LogOut(string key);
        /// <summary>
        /// Valido que a execucao do usuario nao foi invalidada.
        /// </summary>
        bool IsUserLoggedOutOfSession(string authTokenValue);
        /// <summary>
        /// true if uses SSO (Single Sign On)
        /// </summary>
        bool UseSSO { get; set; }
        /// <summary>
        /// User SSO provider
        /// </summary>
        string SSOProvider { get; set; }
        /// <summary>
        /// User OTOT - One Time Only Token
        /// </summary>
        string OneTimeOnlyToken { get; set; }
        /// <summary>
        /// Last time this user logged in from (WEB or DESKTOP)?
        /// </summary>
        LoginProxy LastLoginProxy { get; set; }
    }
}
