using System;

namespace VelneNix.Integration.Common.Metadata
{
    /// <summary>
    /// Marks a manager method the integration does not offer; IsSupported reports it as
    /// unsupported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class NotSupportedAttribute : Attribute
    {
    }
}
