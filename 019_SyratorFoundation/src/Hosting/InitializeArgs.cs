/*
 * Read-only pair of the channel and the logger factory given to a service when it is initialized.
 * InProcessService passes itself as the channel.
 */
using Microsoft.Extensions.Logging;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal class InitializeArgs
		: IInitializeArgs
	{
		#region Constructors

		internal InitializeArgs(IChannel channel, ILoggerFactory loggerFactory)
		{
			Channel = channel;
			LoggerFactory = loggerFactory;
		}

		#endregion

		#region Properties

		public IChannel Channel { get; }

		public ILoggerFactory LoggerFactory { get; }

		#endregion
	}
}
