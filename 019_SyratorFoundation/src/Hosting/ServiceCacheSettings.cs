/*
 * Holds the Guid of the last loaded service, which ServiceManager updates whenever it changes.
 */
using System;
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public class ServiceCacheSettings
	{
		#region Properties

		[XmlAttribute]
		public Guid Id { get; set; }

		#endregion
	}
}
