/*
 * Static bridge that lets code without dependency injection read the current ASP.NET Core request
 * through an accessor stored once by Configure.
 */
#region Using Directives

using Microsoft.AspNetCore.Http;

#endregion

namespace VelneNix.Shared.BusinessLayer.EntityManagers
{
  public static class HttpContext
  {
    #region Class Members

    private static IHttpContextAccessor m_httpContextAccessor;

    #endregion

    #region Public Methods

    public static void Configure(IHttpContextAccessor httpContextAccessor)
    {
      m_httpContextAccessor = httpContextAccessor;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Configure must run first; until then the field is null and reading Current throws.
    /// </summary>
    public static Microsoft.AspNetCore.Http.HttpContext Current => m_httpContextAccessor.HttpContext;

    #endregion
  }
}
