namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
	using System;

	/// <summary>
	/// This exception is thrown when a user logs in a system which licence has expired.
	/// </summary>
	public class LicenceExpiredException : SitePrincipalException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LicenceExpiredException"/> class.
		/// </summary>
		public LicenceExpiredException()
			: base("License expired.")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenceExpiredException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The exception.</param>
		public LicenceExpiredException(
			string message,
			Exception ex)
			: base(message, ex)
		{
		}
	}
}
