/*
 * Records that carry a creator and creation time, an optional modifier and modification time, and
 * read-only display names.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Interfaces
{
    public interface IAudible
    {
        int CreatedById { get; set; }
        DateTime CreatedOn { get; set; }
        int? ModifiedById { get; set; }
        DateTime? ModifiedOn { get; set; }

        string CreatedByName { get; }
        string ModifiedByName { get; }
    }
}
