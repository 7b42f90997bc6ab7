/*
 * Carries an access token, its scope, and an enterprise application id that stays Guid.Empty until
 * it is set.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.OAuth2.Models
{
	public class AccessTokenValidationModel
	{
		public string AccessToken { get; set; }
		public string Scope { get; set; }
		private Guid enterpriseApplicationGID = Guid.Empty;
		public Guid EnterpriseApplicationGID { get { return enterpriseApplicationGID; } set { enterpriseApplicationGID = value; } }

	}
}
