using System;

namespace VelneNix.Integration.Common.Metadata
{
    /// <summary>
    /// Marks a manager method that needs a signed-in user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RequireLoginAttribute : Attribute
    {
    }
}
