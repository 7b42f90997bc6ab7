/*
 * Logs messages at debug, info, warning, error and fatal levels, with exception overloads for
 * error, fatal and a plain Log.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ILogger
    {
        void LogDebug(string message);
        void Log(Exception x);
        void LogError(string message);
        void LogError(Exception x);
        void LogFatal(Exception x);
        void LogFatal(string message);
        void LogInfo(string message);
        void LogWarning(string message);

    }
}
