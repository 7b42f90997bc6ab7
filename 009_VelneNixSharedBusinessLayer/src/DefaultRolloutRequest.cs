/*
 * Carries one rollout request as a settable property bag for IRolloutRequest: client and
 * application names, Guids for the application version, servers, client and client application
 * version, the database name, contact details and flags.
 */
using System;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    public class DefaultRolloutRequest : IRolloutRequest
    {
        public string ClientName { get; set; }

        public string ApplicationName { get; set; }

        /// <summary>
        /// Each Guid stays Guid.Empty and each flag false until a caller sets it.
        /// </summary>
        public Guid ApplicationVersionGid { get; set; }

        public Guid ApplicationServerGid { get; set; }

        public Guid DatabaseServerGid { get; set; }

        public Guid ClientGid { get; set; }

        public Guid ClientApplicationVersionGid { get; set; }

        public string DatabaseName { get; set; }

        public string ContactFirstName { get; set; }

        public string ContactLastName { get; set; }

        public string ContactEmail { get; set; }

        public bool IsExistingClient { get; set; }

        public bool IsUrlValidation { get; set; }

        public string Url { get; set; }

        public bool PopulateWithDummyData { get; set; }

        public DefaultRolloutRequest()
        {
        }
    }
}
