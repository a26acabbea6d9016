/*
 * Thrown by Connection.ChangeDatabase in place of a SqlException numbered 911; it carries no
 * message.
 */
using System;

namespace Syrator.Data
{
	public class InvalidDatabaseException : Exception
	{
		public InvalidDatabaseException()
		{
		}
	}
}
