using System;

namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions;

/// <summary>
/// SitePrincipalException class.
/// Represents an exception sent by principal subsystem.
/// </summary>
public class SitePrincipalException : Exception
{
    /// <summary>
    /// Zero until a caller sets UserId, so a zero here means no user was attached to the failure.
    /// </summary>
    private int userId;
    /// <summary>
    /// Starts empty rather than null, so reading UserLogin never yields null unless a caller
    /// assigns null.
    /// </summary>
    private string userLogin = string.Empty;
    /// <summary>
    /// Initializes a new instance of the <see cref="SitePrincipalException"/> class.
    /// Overriden constructor.
    /// </summary>
    /// <param name="message">Message.</param>
    public SitePrincipalException(string message) : base(message) { }
    /// <summary>
    /// Initializes a new instance of the <see cref="SitePrincipalException"/> class.
    /// Overriden constructor.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="ex">Inner exception.</param>
    public SitePrincipalException(string message, Exception ex) : base(message, ex) { }

    /// <summary>
    /// Gets or sets userId.
    /// </summary>
    public int UserId
    {
        get
        {
            return userId;
        }

        set
        {
            // Left settable after construction so the thrower can attach the user once it is
            // known.
            userId = value;
        }
    }
    /// <summary>
    /// Gets or sets userLogin.
    /// </summary>
    public string UserLogin
    {
        get
        {
            return userLogin;
        }

        set
        {
            userLogin = value;
        }
    }
}
