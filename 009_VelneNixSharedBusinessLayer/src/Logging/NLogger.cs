/*
 * Implements ILogger by passing each call to an NLog logger at the matching level. The exception
 * overloads attach a fixed message, and Log(Exception) writes at Error level through LogError.
 */
using NLog;
using VelneNix.Shared.BusinessLayer.Interfaces;
using System;

namespace VelneNix.Shared.BusinessLayer.Logging
{
	public class NLogger : Interfaces.ILogger
	{
		private Logger _logger;

		public NLogger()
		{
			// GetCurrentClassLogger names the logger after the calling class, so entries appear
			// under NLogger's full type name.
			_logger = LogManager.GetCurrentClassLogger();
		}

		public void LogInfo(string message)
		{
			_logger.Info(message);
		}

		public void LogWarning(string message)
		{
			_logger.Warn(message);
		}

		public void LogDebug(string message)
		{
			_logger.Debug(message);
		}

		public void LogError(string message)
		{
			_logger.Error(message);
		}

		public void LogError(Exception x)
		{
			_logger.Error(x, "An error has happened");
		}

		public void LogFatal(string message)
		{
			_logger.Fatal(message);
		}

		public void LogFatal(Exception x)
		{
			_logger.Fatal(x, "Application Crashed");
		}

		public void Log(Exception x)
		{
			LogError(x);
		}
	}
}
