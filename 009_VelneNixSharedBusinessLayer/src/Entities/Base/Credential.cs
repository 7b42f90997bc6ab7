using System;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
    /// <summary>
    /// A named login pair, as stored in ClientInfo.config and the rollout settings.
    /// </summary>
    [Serializable]
    public class Credential : ICredential
    {
        public string Name { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Metadata { get; set; }
    }
}
