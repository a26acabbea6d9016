using System;

namespace Syrator.Maintenance.WindowsService.Models
{
    /// <summary>
    /// Represents a Service Details model.
    /// </summary>
    public class ServiceDetails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceDetails"/> class.
        /// </summary>
        /// <param name="upgradeServiceUrl">Upgrade Service URL.</param>
        /// <param name="isfsUrl">ISFS URL.</param>
        public ServiceDetails(Uri upgradeServiceUrl, Uri isfsUrl)
        {
            UpgradeServiceUrl = upgradeServiceUrl;
            IsfsUrl = isfsUrl;
        }

        /// <summary>
        /// Gets the Upgrade Service URL.
        /// </summary>
        public Uri UpgradeServiceUrl { get; }

        /// <summary>
        /// Gets the ISFS URL.
        /// </summary>
        public Uri IsfsUrl { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var other = (ServiceDetails)obj;
            // Both URLs must be non-null on this instance; a null IsfsUrl or UpgradeServiceUrl
            // here throws instead of returning false.
            return this.IsfsUrl.Equals(other.IsfsUrl)
                && this.UpgradeServiceUrl.Equals(other.UpgradeServiceUrl);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal instances hash alike; a null URL throws
            // here too.
            return this.IsfsUrl.GetHashCode() ^ this.UpgradeServiceUrl.GetHashCode();
        }
    }
}
