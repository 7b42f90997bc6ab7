using System;

using VelneNix.Shared.BusinessLayer.User.Interfaces;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;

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

        public bool CheckAndLoginUser(string username, string password)
        {
            throw new NotImplementedException();
        }
    }
}
