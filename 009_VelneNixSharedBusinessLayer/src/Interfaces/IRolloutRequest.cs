/*
 * A setup request: client and application names, URL, guids for the version, the servers, the
 * client and the client version, the database name, contact details, and flags for an existing
 * client and dummy data.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IRolloutRequest
    {
        string ClientName { get; set; }
        string ApplicationName { get; set; }
        string Url { get; set; }
        Guid ApplicationVersionGid { get; set; }
        Guid ApplicationServerGid { get; set; }
        Guid DatabaseServerGid { get; set; }
        Guid ClientGid { get; set; }
        Guid ClientApplicationVersionGid { get; set; }
        string DatabaseName { get; set; }
        string ContactFirstName { get; set; }
        string ContactLastName { get; set; }
        string ContactEmail { get; set; }
        bool IsExistingClient { get; set; }
        bool PopulateWithDummyData { get; set; }
    }
}
