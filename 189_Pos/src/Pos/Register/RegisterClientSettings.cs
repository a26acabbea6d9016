/*
 * Register client settings under a Register root element, with compatibility, development and
 * hosting sections, and the development section also reachable through the ordering settings
 * interface.
 */
using Pos.Register.Settings; using Pos.Windows; using Pos.Windows.Ordering.Settings; using System.Xml.Serialization;
namespace Pos.Register
{
	[XmlRoot("Register")]
	public class RegisterClientSettings : PosClientSettings, IOrderingClientSettings
	{
		public CompatibilitySettings Compatibility { get; set; }

		public RegisterDevelopmentSettings Development { get; set; }
		/// <summary>
		/// Satisfies the interface with the same object as the public Development property, viewed
		/// as its DevelopmentSettings base.
		/// </summary>
		DevelopmentSettings IOrderingClientSettings.Development { get { return Development; } }

		public Syrator.Foundation.Hosting.HostSettings Hosting { get; set; }
	}
}
