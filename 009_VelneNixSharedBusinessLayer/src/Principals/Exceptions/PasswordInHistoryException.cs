namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
	using System;

	/// <summary>
	/// Throw when a user try to change a password on a system which the site policy does not allow that the new password is the same as an old one.
	/// </summary>
	public class PasswordInHistoryException : AccountPolicyException
	{
		#region Construct

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordInHistoryException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public PasswordInHistoryException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordInHistoryException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The exception.</param>
		public PasswordInHistoryException(
			string message,
			Exception ex)
			: base(message, ex)
		{
		}

		#endregion
	}
}
