/*
 * Base for services of the Remote type, always named "Remote". MessageRouter returns no reply for
 * requests to them.
 */
namespace Syrator.Foundation.Hosting
{
	internal abstract class RemoteService : Service
	{
		#region Constructors

		internal RemoteService(byte instanceId)
			: base(ServiceType.Remote, instanceId)
		{
		}

		#endregion

		#region Properties

		internal override string Name
		{
			get { return "Remote"; }
		}

		#endregion
	}
}
