using System;
using System.Diagnostics;

namespace Jalterex.Logging
{
	/// <summary>
	/// Loggers over log4net. The first logger asked for configures log4net from the application's
	/// configuration file, or with one console appender when that file has no log4net section.
	/// </summary>
	public static class LogManager
	{
		private static readonly object configureLock = new object();
		private static bool configured;

		public static void Configure()
		{
			lock (configureLock)
			{
				if (System.Configuration.ConfigurationManager.GetSection("log4net") != null)
					log4net.Config.XmlConfigurator.Configure();
				else if (!configured)
					log4net.Config.BasicConfigurator.Configure();
				configured = true;
			}
		}

		/// <summary>
		/// The logger of the calling method's type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ILog GetLogger()
		{
			return GetLogger(new StackFrame(1, false).GetMethod().DeclaringType);
		}

		public static ILog GetLogger(string name)
		{
			EnsureConfigured();
			return new Log4NetLog(log4net.LogManager.GetLogger(name));
		}

		public static ILog GetLogger(Type type)
		{
			EnsureConfigured();
			return new Log4NetLog(log4net.LogManager.GetLogger(type));
		}

		private static void EnsureConfigured()
		{
			lock (configureLock)
			{
				if (!configured)
					Configure();
			}
		}

		private sealed class Log4NetLog : ILog
		{
			private readonly log4net.ILog _log;

			public Log4NetLog(log4net.ILog log)
			{
				_log = log;
			}

			public bool IsDebugEnabled { get { return _log.IsDebugEnabled; } }
			public void Debug(object message) { _log.Debug(message); }
			public void DebugFormat(string format, params object[] args) { _log.DebugFormat(format, args); }
			public void ErrorFormat(string format, params object[] args) { _log.ErrorFormat(format, args); }
			public void Error(object message, Exception exception) { _log.Error(message, exception); }
		}
	}
}
