/*
 * Represents an application user mapped to the shared.User table and handles its lifecycle:
 * loading by key or by username, creating with a uniqueness check and a generated password,
 * updating, archiving, changing the password and logging out. Create, the validating Update and
 * ChangePassword run their saves inside a transaction context, while Archive calls Update
 * directly. The static CurrentUser can be pinned for the whole process; otherwise it comes from
 * the context manager. Sessions are tracked through audit trail rows: LogOut writes one keyed by a
 * token, and IsUserLoggedOutOfSession looks one up for this user and a token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using NLog;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Principals;
using Newtonsoft.Json;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Enums;

namespace VelneNix.Shared.BusinessLayer.Objects
{
    [Table("shared.User")]
	public class ShUser : ShAuditBase, IUser, IDisposable, IArchiveable
    {
		/// <summary>
		/// These are the named filter and parameter passed to the base Load when looking a user up
		/// by username.
		/// </summary>
		private const string BY_USERNAME_FILTER = "ByUserName";
		private const string BY_USERNAME_FILTER_NAME = "Username";
		private const string BY_CLIENT_FILTER_NAME = "Client";

        [Key]
        [Column("Id")]
		private int id;
		public int Id { get { return id; } }
		[Column("Guid")]
		private Guid guid;
		public Guid Guid { get { return guid; } set { guid = value; } }
		/// <summary>
		/// Email is an alias of Username, since both read and write the same field; setting either
		/// one changes the other.
		/// </summary>
		public string Email { get { return username; } set { username = value; } }
        [Column("Username")]
        private string username;
		public string Username { get { return username; } set { username = value; } }
        [Column("Password")]
        private string password;
		public string Password { get { return password; } set { password = value; } }
        [Column("FirstName")]
        private string firstName;
		public string FirstName { get { return firstName; } set { firstName = value; } }
        [Column("LastName")]
        private string lastName;
		public string LastName { get { return lastName; } set { lastName = value; } }
		/// <summary>
		/// Null names format as empty, so a FirstName of A with no LastName gives A followed by a
		/// space.
		/// </summary>
		public string FullName { get { return string.Format("{0} {1}", FirstName, LastName); } }
        [Column("Comment")]
        private string comment;
		public string Comment { get { return comment; } set { comment = value; } }
		[Column("TimeZoneId")]
		private string timeZoneId;
		public string TimeZoneId { get { return timeZoneId; } set { timeZoneId = value; } }
		private TimeZoneInfo timeZoneInfo;
		public TimeZoneInfo TimeZone
		{
			get
			{
				// Looks the zone up on every call and, unlike TimeZoneInfo below, keeps no cache.
				// An empty TimeZoneId yields null, and an id unknown to the system makes
				// FindSystemTimeZoneById throw TimeZoneNotFoundException.
				if (!string.IsNullOrEmpty(TimeZoneId))
				{
					return TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
				}
				return null;
			}
		}
		[Column("IsLocked")]
        private bool isLocked;
		public bool IsLocked { get { return isLocked; } set { isLocked = value; } }
		[Column("IsSystem")]
        private bool isSystem;
		public bool IsSystem { get { return isSystem; } set { isSystem = value; } }
		[Column("IsDeleted")]
        private bool isDeleted;
		public bool IsDeleted { get { return isDeleted; } set { isDeleted = value; } }
		[Column("FirstLoginDate")]
		private DateTime? firstLoginDate;
		public DateTime? FirstLoginDate { get { return firstLoginDate; } set { firstLoginDate = value; } }
		[Column("LastLoginDate")]
		private DateTime? lastLoginDate;
		public DateTime? LastLoginDate { get { return lastLoginDate; } set { lastLoginDate = value; } }
		[Column("PasswordDate")]
		private DateTime? passwordDate;
		public DateTime? PasswordDate { get { return passwordDate; } set { passwordDate = value; } }
		[Column("PasswordResetGuid")]
        private Guid passwordResetGuid;
		public Guid PasswordResetGuid { get { return passwordResetGuid; } set { passwordResetGuid = value; } }
		[Column("LastLoginFailed")]
		private DateTime? lastLoginFailed;
		public DateTime? LastLoginFailed { get { return lastLoginFailed; } set { lastLoginFailed = value; } }
		[Column("CountLoginFailed")]
        private int countLoginFailed;
		public int CountLoginFailed { get { return countLoginFailed; } set { countLoginFailed = value; } }
		[Column("ClientGuid")]
        private Guid clientGuid;
		public Guid ClientGuid { get { return clientGuid; } set { clientGuid = value; } }
		/// <summary>
		/// Exists comes from the base entity. A user counts as valid only if stored, active and not
		/// deleted; IsLocked does not enter into the check.
		/// </summary>
		public bool IsValidUser { get { return Exists && IsActive && !IsDeleted; } }
		[Column("IsActive")]
		private bool isActive;
		public bool IsActive { get { return isActive; } set { isActive = value; } }
		[Column("IsArchived")]
		private bool isArchived;
		public bool IsArchived { get { return isArchived; } set { isArchived = value; } }
		[Column("UseSSO")]
		private bool useSSO;
		public bool UseSSO { get { return useSSO; } set { useSSO = value; } }
		[Column("SSOProvider")]
		private string ssoProvider;
		public string SSOProvider { get { return ssoProvider; } set { ssoProvider = value; } }
		[Column("OneTimeOnlyToken")]
		private string oneTimeOnlyToken;
		public string OneTimeOnlyToken { get { return oneTimeOnlyToken; } set { oneTimeOnlyToken = value; } }
		[Column("LastLoginProxy")]
		private LoginProxy lastLoginProxy;
		public LoginProxy LastLoginProxy { get { return lastLoginProxy; } set { lastLoginProxy = value; } }
		public TimeZoneInfo TimeZoneInfo
		{
			get
			{
				// The zone is resolved once and cached in timeZoneInfo, and changing TimeZoneId
				// afterwards does not refresh it.
				if (timeZoneInfo == null && !string.IsNullOrEmpty(TimeZoneId))
				{
					timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
				}
				return timeZoneInfo;
			}
		}
		private Filter filter;
		private object[] args;
		public static IUser currentUser;
		public static IUser CurrentUser
		{
			get
			{
				// A user assigned here is static, so it applies to every caller in the process. It
				// takes precedence over the context manager until it is set back to null.
				if (currentUser != null)
				{
					return currentUser;
				}
				return StaticProxy.ContextManager.GetCurrentUser();
			}
			set
			{
				currentUser = value;
			}
		}
		private bool isLogin;
		public bool IsLogin { get { return isLogin; } set { isLogin = value; } }
		private bool dontUpdateAuditTrail;
		public bool DontUpdateAuditTrail { get { return dontUpdateAuditTrail; } set { dontUpdateAuditTrail = value; } }
		public enum Filter
		{
			ByUsername,
		}
		public enum ValidationResult
		{
			NoPermission,
			UsernameNotUnique,
			Error,
			Success
		}
		public ShUser() : base()
		{

		}
		public ShUser(int id) : this()
		{ 
			this.id = id;
		}
		public ShUser(Filter filter, params object[] args) : this()
		{
			this.filter = filter;
			this.args = args;
		}
		public override bool Load()
		{
			// A non-zero id always wins and loads by key; the filter and args are consulted only
			// when id is 0.
			if (id != 0)
			{
				return base.Load();
			}
			switch (filter)
			{
				case Filter.ByUsername:
					// ByUsername needs exactly one argument, the username, and throws for any
					// other count.
					if (args.Length != 1) { throw new Exception(WRONG_NUMBER_OF_PARAMETERS); }
					return Load(BY_USERNAME_FILTER, new KeyValuePair<string, object>(BY_USERNAME_FILTER_NAME, args[0]));
			}
			return false;
		}
		public ValidationResult Create(out IList<string> validationMessages)
		{
			validationMessages = new List<string>();
			try
			{
				// Uniqueness is checked by trying to load an existing user with the same username;
				// a hit stops creation with UsernameNotUnique.
				ShUser user = new ShUser(Filter.ByUsername, Username);
				if (user.Load())
				{
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_UsernameNotUnique_Message"));
					return ValidationResult.UsernameNotUnique;
				}
				PasswordResetGuid = Guid.NewGuid();
				// The initial password is derived from a fresh random Guid that is not stored
				// anywhere, so no one knows it. PasswordResetGuid and PasswordDate are set
				// alongside it.
				Password = ProxyProvider.EncryptPassword(Username, Guid.NewGuid().ToString());
				PasswordDate = DateTime.UtcNow;
				bool saved = true;
				using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
				{
					saved = Save();
					context.Transaction.Commit();
				}
				if (saved)
				{
					return ValidationResult.Success;
				}
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CreateError_Message"));
				return ValidationResult.Error;
			}
			catch
			{
				// Any exception ends as Error with the generic create message and, unlike in
				// Update, is not logged.
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_CreateError_Message"));
				return ValidationResult.Error;
			}
		}
		public ValidationResult Update(out IList<string> validationMessages)
		{
			validationMessages = new List<string>();
			try
			{
				if (!Exists)
				{
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoExists_Message"));
				}
				ShUser oldUser = new ShUser(Filter.ByUsername, Username);
				// Another row with the same username but a different Id blocks the update. For
				// example, renaming user 7 to a username held by user 9 returns UsernameNotUnique,
				// while user 7 keeping its own name passes.
				if (oldUser.Load() && oldUser.Id != Id)
				{
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_UsernameNotUnique_Message"));
					return ValidationResult.UsernameNotUnique;
				}
				ShUser user = new ShUser(Id);
				user.Load();
				bool updated = true;
				using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
				{
					// This calls the parameterless Update below, which performs the base entity
					// update.
					updated = Update();
					context.Transaction.Commit();
				}
				if (updated)
				{
					return ValidationResult.Success;
				}
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
				return ValidationResult.Error;
			}
			catch (Exception exception)
			{
				StaticProxy.Logger.Log(exception);
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
				return ValidationResult.Error;
			}
		}
		public ValidationResult Archive(out IList<string> validationMessages)
		{
			validationMessages = new List<string>();
			try
			{
				if (!Exists)
				{
					validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_NoExists_Message"));
				}
				// Archiving only sets IsArchived and saves through Update; the row is kept and
				// nothing else changes.
				IsArchived = true;
				if (Update())
				{
					return ValidationResult.Success;
				}
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
				return ValidationResult.Error;
			}
			catch
			{
				validationMessages.Add(StaticProxy.Local.GetString("Admin", "User_EditError_Message"));
				return ValidationResult.Error;
			}
		}
		/// <summary>
		/// Exposes the base update as a public parameterless method, which the validating overloads
		/// above call.
		/// </summary>
		public bool Update()
		{
			return base.Update();
		}
		public bool ChangePassword()
		{
			using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
			{
				try
				{
					// Audit changes are applied before the extension method writes the new
					// password. The transaction commits only when ExChangePassword reports
					// success. An exception is logged, rolled back and reported as false.
					ApplyUpdateChanges();
					bool success = this.ExChangePassword();
					if (success) { context.Transaction.Commit(); } else { context.Transaction.Rollback(); }
					return success;
				}
				catch (Exception exception)
				{
					StaticProxy.Logger.Log(exception);
					context.Transaction.Rollback();
				}
				return false;
			}
		}
		public bool LogOut(string key)
		{
			try
			{
				// A LogOut audit row is written with the given key, and the cache logout runs only
				// after that row saves. Any exception is logged and reported as false.
				ShAuditTrail auditTrail = new ShAuditTrail((PersistentEntity)this, StaticProxy.Local.GetString("User", "User_LogOut"), key, AuditableAction.LogOut);
				if (auditTrail.Save())
				{
					StaticProxy.CacheLogout(Username, key, true);
					return true;
				}
			}
			catch (Exception exception)
			{
				StaticProxy.Logger.Log(exception);
			}
			return false;
		}
		public bool IsUserLoggedOutOfSession(string authTokenValue)
		{
			// Finding an audit row for this user's Id and the token through the ByUserAuthToken
			// filter counts as logged out. LogOut is where this class writes keyed audit rows.
			ShAuditTrail auditTrail = new ShAuditTrail(ShAuditTrail.Filter.ByUserAuthToken, Id, authTokenValue);
			if (auditTrail.Exists)
			{
				return true;
			}
			return false;
		}
	}
}
