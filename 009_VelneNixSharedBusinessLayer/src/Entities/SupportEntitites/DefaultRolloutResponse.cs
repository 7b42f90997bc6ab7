/*
 * Plain IRolloutResponse implementation with a client Guid and an application version stored as a
 * Guid.
 */
using System;

using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Entities.SupportEntitites {
    public class DefaultRolloutResponse: IRolloutResponse {
        public Guid ClientGid { get; set; }

        public Guid ClientApplicationVersion { get; set; }
    }
}
