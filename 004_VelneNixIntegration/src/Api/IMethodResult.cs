using System;

namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Outcome of an integration operation: success, a message, the exception caught, and the
    /// result produced (for an export, the file text).
    /// </summary>
    public interface IMethodResult
    {
        bool Success { get; }
        string Message { get; }
        Exception Exception { get; }
        object Result { get; }
    }
}
