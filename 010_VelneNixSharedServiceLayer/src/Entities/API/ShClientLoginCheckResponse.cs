/*
 * Returns the client application version Guid plus the user's numeric id and Guid.
 */
using System;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShClientLoginCheckResponse
    {
        public Guid ClientApplicationVersionGid { get; set; }

        public Int32 UserId { get; set; }

        public Guid UserGuid { get; set; }
    }
}
