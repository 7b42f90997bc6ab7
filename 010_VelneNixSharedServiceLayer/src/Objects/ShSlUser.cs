/*
 * Presents a business-layer ShUser to the service layer as an IUser, passing nearly every account,
 * login, password and single-sign-on property straight through to Target. It adds a static
 * CurrentUser view over the business layer's shared current user and a derived FullName. Create
 * and Update variants can send a welcome email after a successful save. Business-layer results are
 * mapped onto this class's ValidationResult by numeric value, and implicit casts convert between
 * wrapper and business object in both directions.
 */
using System;
using System.Collections.Generic;
using VelneNix_BusinessLayer_Objects = VelneNix.Shared.BusinessLayer.Objects;
using VelneNix_BusinessLayer_Interfaces = VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix_BusinessLayer_ObjectCollections = VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix_BusinessLayer_Enums = VelneNix.Shared.BusinessLayer.Enums;
using VelneNix_ServiceLayer_Objects = VelneNix.Shared.ServiceLayer.Objects;
using VelneNix_ServiceLayer_Base = VelneNix.Shared.ServiceLayer.Base;
using VelneNix_ServiceLayer_ObjectCollections = VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix_ServiceLayer_Descriptors = VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix_ServiceLayer_Email = VelneNix.Shared.ServiceLayer.Email;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.ServiceLayer.Objects
{
    public class ShSlUser : VelneNix_ServiceLayer_Base.SlAuditBase<VelneNix_BusinessLayer_Objects.ShUser>, VelneNix_BusinessLayer_Interfaces.IUser, IDisposable
    {
        #region Fields
                
        /// <summary>
        /// Backed by the static ShUser.CurrentUser, so the service and business layers share one
        /// current user. The getter returns the stored object as is when it already is an ShSlUser.
        /// Otherwise it casts it to ShUser and wraps it, giving a new wrapper on each read, and
        /// null stays null.
        /// </summary>
        public static ShSlUser CurrentUser
        {
            get { return VelneNix_BusinessLayer_Objects.ShUser.CurrentUser is ShSlUser ? VelneNix_BusinessLayer_Objects.ShUser.CurrentUser as ShSlUser : (ShSlUser)(VelneNix_BusinessLayer_Objects.ShUser)VelneNix_BusinessLayer_Objects.ShUser.CurrentUser; }
            set { VelneNix_BusinessLayer_Objects.ShUser.CurrentUser = value; }
        }

        public int Id => Target.Id;

        public Guid Guid
        {
            get { return Target.Guid; }
            set { Target.Guid = value; }
        }

        [Required]
        public string Email
        {
            get { return Target.Email; }
            set { Target.Email = value; }
        }

        [Required]
        public string Username
        {
            get { return Target.Username; }
            set { Target.Username = value; }
        }

        public string Password
        {
            get { return Target.Password; }
            set { Target.Password = value; }
        }

        [Required]
        public string FirstName
        {
            get { return Target.FirstName; }
            set { Target.FirstName = value; }
        }

        [Required]
        public string LastName
        {
            get { return Target.LastName; }
            set { Target.LastName = value; }
        }

        public string Comment
        {
            get { return Target.Comment; }
            set { Target.Comment = value; }
        }

        public string TimeZoneId
        {
            get { return Target.TimeZoneId; }
            set { Target.TimeZoneId = value; }
        }

        public bool IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public bool IsLocked
        {
            get { return Target.IsLocked; }
            set { Target.IsLocked = value; }
        }

        public bool IsSystem
        {
            get { return Target.IsSystem; }
            set { Target.IsSystem = value; }
        }

        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        public DateTime? FirstLoginDate
        {
            get { return Target.FirstLoginDate; }
            set { Target.FirstLoginDate = value; }
        }

        public DateTime? LastLoginDate
        {
            get { return Target.LastLoginDate; }
            set { Target.LastLoginDate = value; }
        }

        public DateTime? PasswordDate
        {
            get { return Target.PasswordDate; }
            set { Target.PasswordDate = value; }
        }

        public Guid PasswordResetGuid
        {
            get { return Target.PasswordResetGuid; }
            set { Target.PasswordResetGuid = value; }
        }

        public DateTime? LastLoginFailed
        {
            get { return Target.LastLoginFailed; }
            set { Target.LastLoginFailed = value; }
        }

        public int CountLoginFailed
        {
            get { return Target.CountLoginFailed; }
            set { Target.CountLoginFailed = value; }
        }

        public Guid ClientGuid
        {
            get { return Target.ClientGuid; }
            set { Target.ClientGuid = value; }
        }

        public bool IsValidUser => Target.IsValidUser;

        /// <summary>
        /// Built here rather than in Target: FirstName "A" and LastName "B" give "A B", while a
        /// null FirstName gives " B" with a leading space, since interpolation renders null as
        /// empty.
        /// </summary>
        public string FullName => $"{FirstName} {LastName}";
        public TimeZoneInfo TimeZoneInfo => Target.TimeZoneInfo;

        public bool DontUpdateAuditTrail
        {
            get { return Target.DontUpdateAuditTrail; }
            set { Target.DontUpdateAuditTrail = value; }
        }
                
        public bool IsLogin
        {
            get { return Target.IsLogin; }
            set { Target.IsLogin = value; }
        }

        public bool UseSSO
        {
            get { return Target.UseSSO; }
            set { Target.UseSSO = value; }
        }

        public string SSOProvider
        {
            get { return Target.SSOProvider; }
            set { Target.SSOProvider = value; }
        }

        public string OneTimeOnlyToken
        {
            get { return Target.OneTimeOnlyToken; }
            set { Target.OneTimeOnlyToken = value; }
        }

        public VelneNix_BusinessLayer_Enums.LoginProxy LastLoginProxy
        {
            get { return Target.LastLoginProxy; }
            set { Target.LastLoginProxy = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Unlike the other wrappers, each constructor here sets targetEntity directly: to a new
        /// ShUser, to one built from the id, or to the given business object.
        /// </summary>
        public ShSlUser()
        {
            targetEntity = new VelneNix_BusinessLayer_Objects.ShUser();
        }

        public ShSlUser(int id)
        {
            targetEntity = new VelneNix_BusinessLayer_Objects.ShUser(id);
        }

        protected internal ShSlUser(VelneNix_BusinessLayer_Objects.ShUser user)
        {
            targetEntity = user;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves via Target.Create. Only on Success, and only when sendWelcomeEmail is true and
        /// appUrls is non-null and non-empty, it sends a welcome email to this user's Email with
        /// PasswordResetGuid as text, passing the static CurrentUser as the first argument. appUrls
        /// is only tested here; its entries are not read.
        /// </summary>
        public ValidationResult Create(out IList<string> validationMessages, IList<string> appUrls, bool sendWelcomeEmail = false)
        {
            // validationMessages is filled by the business call before any email step, so it
            // reflects the save alone.
            var result = Target.Create(out validationMessages);
            if (result == VelneNix_BusinessLayer_Objects.ShUser.ValidationResult.Success)
            {
                if (sendWelcomeEmail && appUrls != null && appUrls.Count > 0)
                { VelneNix_ServiceLayer_Email.EmailProxy.SendWelcomeEmail(CurrentUser, PasswordResetGuid.ToString(), Email); }
            }
            // Cast by numeric value, so ShUser.ValidationResult must list its members in the same
            // order as the enum below, for example Success as 3.
            return (ValidationResult)result;
        }

        /// <summary>
        /// Same email rule as Create, applied after Target.Update succeeds, so an update can also
        /// trigger a welcome email.
        /// </summary>
        public ValidationResult Update(out IList<string> validationMessages, IList<string> appUrls, bool sendWelcomeEmail = false)
        {
            var result = Target.Update(out validationMessages);
            if (result == VelneNix_BusinessLayer_Objects.ShUser.ValidationResult.Success)
            {
                if (sendWelcomeEmail && appUrls != null && appUrls.Count > 0)
                { VelneNix_ServiceLayer_Email.EmailProxy.SendWelcomeEmail(CurrentUser, PasswordResetGuid.ToString(), Email); }
            }

            return (ValidationResult)result;
        }

        public ValidationResult Archive(out IList<string> validationMessages)
        { return (ValidationResult)Target.Archive(out validationMessages); }

        /// <summary>
        /// Overload without messages or email; it returns the business layer's bool result
        /// unchanged.
        /// </summary>
        public bool Update()
        { return Target.Update(); }

        public bool ChangePassword()
        { return Target.ChangePassword(); }

		/// <summary>
		/// LogOut and IsUserLoggedOutOfSession forward their key or token string to Target and
		/// return its answer unchanged.
		/// </summary>
		public bool LogOut(string key)
		{ return Target.LogOut(key); }

		public bool IsUserLoggedOutOfSession(string authTokenValue)
		{ return Target.IsUserLoggedOutOfSession(authTokenValue); }

		#endregion

		#region Cast Overloads

		public static implicit operator VelneNix_BusinessLayer_Objects.ShUser(ShSlUser slUser)
        { return slUser == null ? null : slUser.Target; }

        /// <summary>
        /// Null yields null; otherwise a new ShSlUser is built around the business user through the
        /// protected internal constructor, which is how CurrentUser's getter wraps a plain ShUser.
        /// </summary>
        public static implicit operator ShSlUser(VelneNix_BusinessLayer_Objects.ShUser user)
        { return user == null ? (ShSlUser)null : new ShSlUser(user); }

        #endregion

        /// <summary>
        /// Create, Update and Archive cast into this enum by position: NoPermission 0,
        /// UsernameNotUnique 1, Error 2, Success 3. Reordering the members changes which result
        /// callers see.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            UsernameNotUnique,
            Error,
            Success
        }
    }
}
