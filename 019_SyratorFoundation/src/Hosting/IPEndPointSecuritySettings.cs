/*
 * Security attributes for an IP end point: a certificate string and a mode, which the XML leaves
 * out when it is None.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public class IPEndPointSecuritySettings
	{
		#region Properties

		[XmlAttribute]
		public string Certificate { get; set; }

		[DefaultValue(IPEndPointSecurityMode.None)]
		[XmlAttribute]
		public IPEndPointSecurityMode Mode { get; set; }

		#endregion
	}
}
