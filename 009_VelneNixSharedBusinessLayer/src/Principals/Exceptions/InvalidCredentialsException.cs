/*
 * Exception for rejected credentials, a kind of SitePrincipalException.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
    public class InvalidCredentialsException : SitePrincipalException
    {
        /// <summary>
        /// Fixed text that does not reveal whether the name or the password failed.
        /// </summary>
        public InvalidCredentialsException() 
            : base("User name or password are not valid.")
        {
        }

        public InvalidCredentialsException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
