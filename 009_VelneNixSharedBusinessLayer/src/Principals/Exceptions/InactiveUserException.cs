/*
 * Exception for a sign-in refused because the user is inactive, carrying a message and optional
 * inner exception.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
    public class InactiveUserException : SitePrincipalException
    {
        public InactiveUserException(string message)
            : base(message)
        {
        }

        public InactiveUserException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
