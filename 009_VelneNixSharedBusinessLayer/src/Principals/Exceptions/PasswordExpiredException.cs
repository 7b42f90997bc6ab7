namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
	using System;

	/// <summary>
	/// This exception is thrown when a user logs in a system which password has expired.
	/// </summary>
	public class PasswordExpiredException : AccountPolicyException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordExpiredException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public PasswordExpiredException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordExpiredException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The exception.</param>
		public PasswordExpiredException(
			string message,
			Exception ex)
			: base(message, ex)
		{
		}
	}
}
