using System.Configuration;
using Syrator;

namespace Pos.ClientService
{
	/// <summary>
	/// Contains OAuth settings
	/// </summary>
    public class OAuthConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Key of the single attribute in this section; it must match the configuration file
        /// exactly.
        /// </summary>
        private const string _OAuthIdentityProviderSecretName = "OAuthIdentityProviderSecretName";

		/// <summary>
		/// Name of section in config
		/// </summary>        
		public const string DefaultConfigurationSectionName = "pos.oauth";

        /// <summary>
        /// OAuth Provider SecretName in Secret Manager
        /// </summary>
        [ConfigurationProperty(_OAuthIdentityProviderSecretName, IsRequired = false, DefaultValue = "")]
        public string OAuthIdentityProviderSecretName
        {
            // Holds only a name to look up elsewhere, not the secret itself; empty when not
            // configured.
            get { return (string)base[_OAuthIdentityProviderSecretName]; }
        }
    }
}
