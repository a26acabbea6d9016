/*
 * Exception with no message or data; only its type carries meaning.
 */
using System;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	public class ChangesetPublishedException : Exception
	{
		public ChangesetPublishedException()
		{
		}
	}
}
