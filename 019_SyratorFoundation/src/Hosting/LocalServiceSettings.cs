/*
 * Settings for a service loaded from an assembly file. A relative FilePath is resolved against the
 * host assembly's directory.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public class LocalServiceSettings : ServiceSettings
	{
		#region Properties

		[XmlAttribute]
		public string FilePath { get; set; }

		#endregion
	}
}
