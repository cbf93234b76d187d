using System;

namespace Jalterex.Logging
{
	/// <summary>
	/// A named logger.
	/// </summary>
	public interface ILog
	{
		bool IsDebugEnabled { get; }
		void Debug(object message);
		void DebugFormat(string format, params object[] args);
		void ErrorFormat(string format, params object[] args);
		void Error(object message, Exception exception);
	}

	/// <summary>
	/// Hands out loggers.
	/// </summary>
	public interface ILogFactory
	{
		ILog GetLogger();
		ILog GetLogger(string name);
		ILog GetLogger(Type type);
	}
}
