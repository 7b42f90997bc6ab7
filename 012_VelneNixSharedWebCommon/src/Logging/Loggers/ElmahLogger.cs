/*
 * Sends exceptions and error messages to ELMAH through the error signal of the current HTTP
 * context. Only Log and both LogError overloads do anything; every other level throws
 * NotSupportedException, so callers must not route those levels here.
 */
using System;
using Elmah;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.WebCommon.Logging.Loggers
{
    public class ElmahLogger : ILogger
    {
        public void Log(System.Exception ex)
        {
            Elmah.ErrorSignal.FromCurrentContext().Raise(ex);
        }

        public void LogDebug(string message)
        {
            throw new NotSupportedException();
        }

        public void LogError(string message)
        {
            // The message is wrapped in a new Exception that was never thrown, so the logged entry
            // carries no stack trace.
            ErrorSignal.FromCurrentContext().Raise(new Exception(message));
        }

        public void LogError(Exception x)
        {
            ErrorSignal.FromCurrentContext().Raise(x);
        }

        public void LogFatal(Exception x)
        {
            throw new NotSupportedException();
        }

        public void LogFatal(string message)
        {
            throw new NotSupportedException();
        }

        public void LogInfo(string message)
        {
            throw new NotSupportedException();
        }

        public void LogWarning(string message)
        {
            throw new NotSupportedException();
        }
    }
}
