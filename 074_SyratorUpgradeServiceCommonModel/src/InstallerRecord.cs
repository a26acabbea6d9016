/*
 * Names one installer package: the client type it targets and the URL to fetch it from. Equality
 * and hashing let UpgradeRecord keep installers in a HashSet and compare two sets item by item.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Syrator.UpgradeService.Common.Models
{
    public class InstallerRecord
    {
        /// <summary>
        /// Serialised by name, for example "Kitchen", not by its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ClientType ClientType { get; set; }
        public string PackageUrl { get; set; }

        public InstallerRecord()
        {
        }

        public InstallerRecord(ClientType clientType, string packageUrl)
        {
            ClientType = clientType;
            PackageUrl = packageUrl;
        }

        public override bool Equals(object obj)
        {
            var other = obj as InstallerRecord;

            if (other == null)
            {
                return false;
            }

            // A record with a null or empty URL never equals any record, not even itself, so set
            // lookups for it always fail.
            if (string.IsNullOrEmpty(this.PackageUrl) || string.IsNullOrEmpty(other.PackageUrl))
            {
                return false;
            }

            return this.ClientType == other.ClientType && this.PackageUrl == other.PackageUrl;
        }

        /// <summary>
        /// PackageUrl must be non-null before the record is hashed, for example when it is added to
        /// a HashSet.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 13;
                // Example: Register (0) gives 13 * 7 + 0 = 91, then 637 plus the URL's hash;
                // unchecked lets any overflow wrap.
                hash = (hash * 7) + this.ClientType.GetHashCode();
                hash = (hash * 7) + this.PackageUrl.GetHashCode();
                return hash;
            }
        }
    }
}
