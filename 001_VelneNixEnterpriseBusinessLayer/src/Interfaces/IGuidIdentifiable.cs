/*
 * Marks entities identified by a Guid; EntityTypeCreator checks it before passing a Guid to a
 * constructor.
 */
using System;

namespace VelneNix.Enterprise.BusinessLayer.Interfaces
{
    public interface IGuidIdentifiable
    {
        Guid Guid { get; set; }
    }
}
