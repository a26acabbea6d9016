/*
 * Logging contract with error, debug and information levels, each taking an optional exception.
 */
using System;

namespace Pos.Loyalty.Core
{
	public interface ILoggerBase
	{
		void LogError(string message, Exception ex = null);
		void LogDebug(string message, Exception ex = null);
		void LogInformation(string message, Exception ex = null);
	}
}
