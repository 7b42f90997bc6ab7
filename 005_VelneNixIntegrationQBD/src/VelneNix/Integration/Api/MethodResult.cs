using System;

namespace VelneNix.Integration.Api
{
    /// <summary>
    /// Outcome of an integration operation. Ok and Failed give a new result on every read.
    /// </summary>
    public class MethodResult : IMethodResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
        public object Result { get; set; }

        public static MethodResult Ok => new MethodResult { Success = true };

        public static MethodResult Failed => new MethodResult { Success = false };
    }
}
