/*
 * Configures LogManager each time a factory is constructed and then passes every GetLogger
 * overload straight through to LogManager.
 */
using System;

namespace Jalterex.Logging
{
	public sealed class Log4NetLogFactory : ILogFactory
	{
		public Log4NetLogFactory()
		{
			LogManager.Configure();
		}

		public ILog GetLogger() { return LogManager.GetLogger(); }
		public ILog GetLogger(string name) { return LogManager.GetLogger(name); }

		public ILog GetLogger(Type type) { return LogManager.GetLogger(type); }
	}
}
