using System;

namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Names one operation to ask an integration about: the entity, the manager method and its
    /// parameter types.
    /// </summary>
    public interface IIntegrationFilter
    {
        bool IsValid { get; }
        string Entity { get; }
        string Method { get; }
        Type[] Args { get; }
    }
}
