/*
 * Contract for running database operations with retry handling, where Do returns the operation's
 * result, and for opening connections with retries.
 */
using System.Data;

namespace Syrator.Data
{
	public interface IRetryHandler
	{
		T Do<T>(System.Func<T> dbOperation, string commandText, IDbConnection connection);
		void OpenOrRetry(IDbConnection connection);
	}
}
