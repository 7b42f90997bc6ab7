namespace VelneNix.Shared.BusinessLayer.Principals.Exceptions
{
	using System;

	/// <summary>
	/// General exception that is created when the system license contract is suspended <see cref="Exception" />
	/// </summary>
	public class LicencesSuspendedException : SitePrincipalException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LicencesSuspendedException" /> class.
		/// </summary>
		public LicencesSuspendedException()
			: base("Licences suspended.")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LicencesSuspendedException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="ex">The exception.</param>
		public LicencesSuspendedException(
			string message,
			Exception ex)
			: base(message, ex)
		{
		}
	}
}
