/*
 * Marker attribute without data; only its presence carries meaning.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    public class InvisibleAttribute : Attribute {
        public InvisibleAttribute()
            : base() {
        }
    }
}
