/*
 * Describes which connection a request should use, either a preference value or, for a specific
 * connection, an explicit event processor. The register and server presets are single shared
 * instances. Because their properties are settable, changing one of them alters every later caller
 * that uses it.
 */
namespace Pos.Windows.Connectivity
{
    public class ConnectionPreference
    {
        private static readonly ConnectionPreference _registerConnection = new ConnectionPreference
        {
            Preference = ConnectionPreferences.RegisterConnection
        };

        private static readonly ConnectionPreference _serverConnection = new ConnectionPreference
        {
            Preference = ConnectionPreferences.ServerConnection
        };

        public static ConnectionPreference RegisterConnection
        {
            get { return _registerConnection; }
        }

        public static ConnectionPreference ServerConnection
        {
            get { return _serverConnection; }
        }

        /// <summary>
        /// Read by ConnectionManager only when Preference is SpecificConnection.
        /// </summary>
        public IBoundEventProcessor ConnectionOverride { get; set; }

        public ConnectionPreferences Preference { get; set; }
    }
}
