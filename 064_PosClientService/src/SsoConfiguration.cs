using System.Configuration;
using Syrator;

namespace Pos.ClientService
{
	/// <summary>
	/// Contains SSO session Table settings
	/// </summary>
    public class SsoConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Attribute names are case-sensitive and, unlike the other sections, start with an
        /// uppercase letter.
        /// </summary>
        private const string _DynamoDbTableName = "DynamoDbTableName";
        private const string _ReadCapacityUnits = "ReadCapacityUnits";
        private const string _WriteCapacityUnits = "WriteCapacityUnits";

		/// <summary>
		/// Name of section in Web.config
		/// </summary>        
		public const string DefaultConfigurationSectionName = "pos.sso";

        /// <summary>
        /// DynamoDB Table Name
        /// </summary>
        [ConfigurationProperty(_DynamoDbTableName, IsRequired = false, DefaultValue = "")]
        public string DynamoDbTableName
        {
            get { return (string)base[_DynamoDbTableName]; }
        }

        /// <summary>
        /// Read Capacity Unit
        /// </summary>
        [ConfigurationProperty(_ReadCapacityUnits, IsRequired = false, DefaultValue = "")]
        public string ReadCapacityUnits
        {
            // Capacity is kept as a string with an empty default, so any numeric parse must handle
            // an empty or non-numeric value.
            get { return (string)base[_ReadCapacityUnits]; }
        }

        /// <summary>
        /// Write Capacity Unit
        /// </summary>
        [ConfigurationProperty(_WriteCapacityUnits, IsRequired = false, DefaultValue = "")]
        public string WriteCapacityUnits
        {
            // Same as the read capacity: an empty string when not configured, left unparsed.
            get { return (string)base[_WriteCapacityUnits]; }
        }
    }
}
