/*
 * Adds an address, a port and security options to an end point.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public class HostIPEndPointSettings : HostEndPointSettings
	{
		#region Constructors

		public HostIPEndPointSettings()
		{
		}

		#endregion

		#region Properties

		[XmlAttribute]
		public string Address { get; set; }

		[XmlAttribute]
		public int Port { get; set; }

		public IPEndPointSecuritySettings Security
		{
			get
			{
				// Security is created on first read, so reading it never yields null. Assigning
				// null only resets it to a fresh default on the next read.
				if(_security == null)
				{
					_security = new IPEndPointSecuritySettings();
				}
				return _security;
			}
			set { _security = value; }
		}

		#endregion

		#region Fields

		private IPEndPointSecuritySettings _security;

		#endregion
	}
}
