/*
 * Security choice for an IP endpoint; XmlSerializer writes and reads Ssl as the text "SSL".
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public enum IPEndPointSecurityMode
	{
		None = 0,
		[XmlEnum( "SSL" )]
		Ssl  = 1,
	}
}
