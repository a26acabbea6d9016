/*
 * Abstract base for the XML settings of one host end point. XmlInclude lets XmlSerializer write
 * and read the IP subclass through this type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	[XmlInclude(typeof(HostIPEndPointSettings))]
	public abstract class HostEndPointSettings : SettingsBase
	{
		#region Properties

		[XmlArrayItem("Service")]
		public List<byte> Services
		{
			// Creates the list on first read, so callers never get null, even after null is
			// assigned.
			get { return _services ?? (_services = new List<byte>()); }
			set { _services = value; }
		}

		#endregion

		#region Fields

		private List<byte> _services;

		#endregion
	}
}
