/*
 * Exposes four Cognito settings from a .NET configuration section, whose default section name is
 * pos.cognito, as read-only string properties. Each getter reads the base indexer with the same
 * key constant its ConfigurationProperty attribute declares.
 */
using System.Configuration;
using Syrator;

namespace Pos.ClientService
{
	/// <summary>
	/// Contains Cognito settings
	/// </summary>
    public class CognitoConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Each key is used both in an attribute and in a getter lookup, so both uses must stay
        /// identical for the getter to read the declared value.
        /// </summary>
        private const string _CognitoClientId = "cognitoClientId";
        private const string _CognitoClientSecret = "cognitoClientSecret";
        private const string _CognitoRoleArn = "cognitoRoleArn";
        private const string _CognitoUserPoolId = "cognitoUserPoolId";

		/// <summary>
		/// Name of section in Web.config
		/// </summary>        
		public const string DefaultConfigurationSectionName = "pos.cognito";

        /// <summary>
        /// Cognito Client Id
        /// </summary>
        [ConfigurationProperty(_CognitoClientId, IsRequired = false, DefaultValue = "")]
        public string CognitoClientId
        {
            // Returns an empty string when the attribute is absent, because IsRequired is false
            // and DefaultValue is empty; the other three getters behave the same.
            get { return (string)base[_CognitoClientId]; }
        }

        /// <summary>
        /// Cognito Client Secret
        /// </summary>
        [ConfigurationProperty(_CognitoClientSecret, IsRequired = false, DefaultValue = "")]
        public string CognitoClientSecret
        {
            get { return (string)base[_CognitoClientSecret]; }
        }

        /// <summary>
        /// Cognito Role Arn
        /// </summary>
        [ConfigurationProperty(_CognitoRoleArn, IsRequired = false, DefaultValue = "")]
        public string CognitoRoleArn
        {
            get { return (string)base[_CognitoRoleArn]; }
        }

        /// <summary>
        /// Cognito UserPool Id
        /// </summary>
        [ConfigurationProperty(_CognitoUserPoolId, IsRequired = false, DefaultValue = "")]
        public string CognitoUserPoolId
        {
            get { return (string)base[_CognitoUserPoolId]; }
        }
    }
}
