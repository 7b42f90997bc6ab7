/*
 * Builds SlSitePrincipal instances from a user name or numeric id. Each method wraps that value in
 * a new User and passes it, with the other arguments unchanged, to the matching SlSitePrincipal
 * factory. No state is kept, so calls can come in any order.
 */
using System.Security.Principal;

using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.SecurityPrincipals;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.Wrappers
{
    public static class PcSitePrincipalProxy
    {
        public static SlSitePrincipal Create(string username, bool load)
        {
            return SlSitePrincipal.Create(new User(username), load);
        }

        public static SlSitePrincipal Create(int id, bool load)
        {
            return SlSitePrincipal.Create(new User(id), load);
        }

        /// <summary>
        /// Each overload pair differs only in whether the User is built from a name or an id.
        /// </summary>
        public static SlSitePrincipal CreateAndValidateAccount(string username, string password, bool isLogin, bool load)
        {
            return SlSitePrincipal.CreateAndValidateAccount(new User(username), password, isLogin, load);
        }

        public static SlSitePrincipal CreateAndValidateAccount(int id, string password, bool isLogin, bool load)
        {
            return SlSitePrincipal.CreateAndValidateAccount(new User(id), password, isLogin, load);
        }

        public static SlSitePrincipal DecryptAndValidateAccount(int id, string password, bool isLogin, bool load)
        {
            // Unlike the other methods, this call passes the password before the User, matching
            // DecryptAndValidateAccount's parameter order.
            return SlSitePrincipal.DecryptAndValidateAccount(password, new User(id), isLogin, load);
        }
    }
}
