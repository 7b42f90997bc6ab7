/*
 * Returns the client guid and the client application version guid.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IRolloutResponse
    {
        Guid ClientGid { get; set; }
        Guid ClientApplicationVersion { get; set; }
    }
}
