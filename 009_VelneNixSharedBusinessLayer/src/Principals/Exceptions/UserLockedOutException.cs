namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
	using System;

	/// <summary>
	/// This exception is thrown when a user account is locked out.
	/// </summary>
	public class UserLockedOutException : AccountPolicyException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserLockedOutException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public UserLockedOutException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserLockedOutException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The exception.</param>
		public UserLockedOutException(
			string message,
			Exception ex)
			: base(message, ex)
		{
		}
	}
}
