/*
 * Service settings that name a remote host connection. XmlInclude on ServiceSettings lets them be
 * serialized.
 */
namespace Syrator.Foundation.Hosting
{
	public class RemoteServiceSettings : ServiceSettings
	{
		#region Properties

		public RemoteHostConnectionSettings RemoteHost { get; set; }

		#endregion
	}
}
