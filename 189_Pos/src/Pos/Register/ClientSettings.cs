/*
 * Register client settings under a Register root element, adding compatibility, development and
 * hosting sections to the shared client settings and exposing the development section through the
 * ordering settings interface.
 */
using Pos.Register.Settings; using Pos.Windows; using Pos.Windows.Ordering.Settings; using System.Xml.Serialization;
namespace Pos.Register
{
	[XmlRoot("Register")]
	public class ClientSettings : PosClientSettings, IOrderingClientSettings
	{
		public CompatibilitySettings Compatibility { get; set; }

		public RegisterDevelopmentSettings Development { get; set; }
		/// <summary>
		/// Explicit interface member that returns the register-specific development object typed as
		/// its DevelopmentSettings base, so ordering code sees the base type.
		/// </summary>
		DevelopmentSettings IOrderingClientSettings.Development { get { return Development; } }

		public Syrator.Foundation.Hosting.HostSettings Hosting { get; set; }
	}
}
