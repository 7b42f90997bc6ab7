using System;

namespace VelneNix.Shared.BusinessLayer.Attributes
{
    /// <summary>
    /// Marks the member of a collection's Filter enum that is used when no other is asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DefaultValueAttribute : Attribute
    {
    }
}
