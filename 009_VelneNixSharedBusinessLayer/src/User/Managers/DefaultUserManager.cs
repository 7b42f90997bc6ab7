using System;
using System.Threading;

using VelneNix.Shared.BusinessLayer.User.Interfaces;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.Principals.Exceptions;

namespace VelneNix.Shared.BusinessLayer.User.Managers
{
    /// <summary>
    /// CurrentUser forwards to the static ShUser.CurrentUser. StaticProxy.FindCacheLogout reaches
    /// it through IUserManager.
    /// </summary>
    public class DefaultUserManager : IUserManager
    {
        public IUser CurrentUser
        {
            get { return ShUser.CurrentUser; }
        }

        /// <summary>
        /// Signs the account in as a login (SitePrincipal's licence, account and password checks):
        /// true and the thread's principal set when it is valid, false when the user name is unknown
        /// or a check refuses it.
        /// </summary>
        public bool CheckAndLoginUser(string username, string password)
        {
            var user = new ShUser(ShUser.Filter.ByUsername, username);
            try
            {
                if (!user.Load())
                {
                    return false;
                }
                var principal = SitePrincipal.CreateAndValidateAccount(user, password, true);
                if (principal == null)
                {
                    return false;
                }
                Thread.CurrentPrincipal = principal;
                return true;
            }
            catch (SitePrincipalException)
            {
                return false;
            }
        }
    }
}
