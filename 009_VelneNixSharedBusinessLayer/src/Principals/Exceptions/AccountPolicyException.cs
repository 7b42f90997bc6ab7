/*
 * Exception for account-policy failures that records which failure occurred as an
 * AccountFormatExceptionType. It extends SitePrincipalException, so the login and user id fields
 * that the principal code sets are available on it. Constructors without a type default it to
 * GenericError.
 */
using System;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.EntityManagers;

namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{

    public class AccountPolicyException : SitePrincipalException
    {
        public enum AccountFormatExceptionType
        {
            GUIDAndUSernameDontMatch = 1,
            GenericError = 2,
            MinimalPasswordAge = 3
        }

        /// <summary>
        /// Set only by the constructors and exposed read-only through Type, so the kind of failure
        /// cannot change after the exception is thrown.
        /// </summary>
        private AccountFormatExceptionType type;
        public AccountFormatExceptionType Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Overloads that take no type chain to the typed constructors with GenericError.
        /// </summary>
        public AccountPolicyException(string message) : this(AccountFormatExceptionType.GenericError, message)
        {
        }

        public AccountPolicyException(AccountFormatExceptionType type, string message) : base(message)
        {
            this.type = type;
        }

        public AccountPolicyException(string message, Exception ex) : this(AccountFormatExceptionType.GenericError, message, ex)
        {
        }

        public AccountPolicyException(AccountFormatExceptionType type, string message, Exception ex)
            : base(message, ex)
        {
            this.type = type;
        }
    }
}
