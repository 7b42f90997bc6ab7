/*
 * Marker attribute that carries no values and can be placed only on fields.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Metadata
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AuditTrailEmailEntityNameAttribute : Attribute
    {
        public AuditTrailEmailEntityNameAttribute() : base()
        {
        }
    }
}
