/*
 * Base settings for hosted services. XmlInclude lets XmlSerializer handle the local and remote
 * subclasses, and Cache records the last loaded service Guid.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	[XmlInclude(typeof(LocalServiceSettings))]
	[XmlInclude(typeof(RemoteServiceSettings))]
	public abstract class ServiceSettings : SettingsBase
	{
		#region Properties

		public ServiceCacheSettings Cache { get; set; }

		#endregion
	}
}
