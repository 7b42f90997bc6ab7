#region Using Directives

using System;
using System.Security.Principal;
using VelneNix.Shared.BusinessLayer.Cache;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;

#endregion

namespace VelneNix.Shared.BusinessLayer.EntityManagers
{
  /// <summary>
  /// Stores the database context for each HTTP request in HttpContext.Items under a single key.
  /// Outside a request, the getters return null and the setters do nothing.
  /// </summary>
  public class CoreContext : IContext
  {
    #region Constants

    private const String CURRENT_USER_HTTP_TRANSACTION_CONTEXT =
      @"CurrentUserTransactionContext";

    #endregion

    #region Public Methods

    /// <summary>
    /// This method retrieves the database context for the current user's HTTP request.
    /// </summary>
    /// <returns>The user's database context</returns>
    public DatabaseAccessContext GetDatabaseContext()
    {
      if (HttpContext.Current != null && HttpContext.Current.Items.ContainsKey(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
      {
        // The cast throws if a different type was stored under this key.
        return (DatabaseAccessContext) HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT];
      }
      
      return null;
    }

    /// <summary>
    /// This method removes the database context for the current user's HTTP request.
    /// </summary>
    public void RemoveDatabaseContext()
    {
      if (HttpContext.Current != null && HttpContext.Current.Items.ContainsKey(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
      {
        HttpContext.Current.Items.Remove(CURRENT_USER_HTTP_TRANSACTION_CONTEXT);
      }
    }

    /// <summary>
    /// This method sets the database context for the current user's HTTP request.
    /// </summary>
    /// <param name="value">The user's database context</param>
    public void SetDatabaseContext(DatabaseAccessContext value)
    {
      if (HttpContext.Current != null)
      {
        HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;
      }
    }

    /// <summary>
    /// Returns false when there is no current request, so callers know the value was not stored.
    /// </summary>
    public bool UpdateDatabaseContext(DatabaseAccessContext value)
    {
      if (HttpContext.Current != null)
      {
        if (!HttpContext.Current.Items.ContainsKey(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
          HttpContext.Current.Items.Add(CURRENT_USER_HTTP_TRANSACTION_CONTEXT, value);
        else
          HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;

        return true;
      }
      return false;
    }

    /// <summary>
    /// Uses the same key as the plain context, so a request holds only one of the two kinds.
    /// Reading the wrong kind throws on the cast.
    /// </summary>
    public DynamicDatabaseAccessContext GetDynamicDatabaseContext()
    {
      if (HttpContext.Current != null && HttpContext.Current.Items.ContainsKey(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
      {
        return (DynamicDatabaseAccessContext)HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT];
      }

      return null;
    }

    public void SetDynamicDatabaseContext(DynamicDatabaseAccessContext value)
    {
      if (HttpContext.Current != null)
      {
        HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;
      }
    }

    public bool UpdateDynamicDatabaseContext(DynamicDatabaseAccessContext value)
    {
      if (HttpContext.Current != null)
      {
        if (!HttpContext.Current.Items.ContainsKey(CURRENT_USER_HTTP_TRANSACTION_CONTEXT))
          HttpContext.Current.Items.Add(CURRENT_USER_HTTP_TRANSACTION_CONTEXT, value);
        else
          HttpContext.Current.Items[CURRENT_USER_HTTP_TRANSACTION_CONTEXT] = value;

        return true;
      }
      return false;
    }

    /// <summary>
    /// Gets a user object from the Identity object.
    /// If the Identity object doesn't implement IHaveUser, then the method looks up the principal
    /// stored in the items of the HTTP request under the identity name.
    /// If none is found, it loads and returns the anonymous user.
    /// Without an HTTP request it returns null.
    /// </summary>
    public IUser GetCurrentUser()
    {
      if (HttpContext.Current != null)
      {
        if(HttpContext.Current.User != null && HttpContext.Current.User.Identity is IHaveUser)
        {
          return ((IHaveUser)HttpContext.Current.User.Identity).User;
        }
        // Looks up a principal stored in the request items under the identity name. That
        // principal's identity must implement IHaveUser, or the cast throws.
        if (HttpContext.Current.Session != null && HttpContext.Current.User != null && !string.IsNullOrEmpty(HttpContext.Current.User.Identity.Name))
        {
          var item = HttpContext.Current.Items[HttpContext.Current.User.Identity.Name];
          var currentIdentity = item as IPrincipal;
          if(currentIdentity != null)
            return ((IHaveUser)currentIdentity.Identity).User;
        }

        // Id -1 is loaded as the fallback user when no identity supplies one, and it is loaded
        // from the database on every call.
        var user = new ShUser(-1);
        user.Load();
        user.LoadLinkedData();
        return user;
      }
      return null;
    }

    #endregion
  }
}
