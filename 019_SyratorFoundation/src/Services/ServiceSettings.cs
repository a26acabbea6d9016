using System.Xml.Serialization;
using Syrator.Xml;

namespace Syrator.Foundation.Services
{
    /// <summary>
    /// Base services settings class.
    /// </summary>

    public class ServiceSettings : Settings
    {

        /// <summary>
        /// Adds nothing to Settings; it is a common base for service settings types.
        /// </summary>
        public ServiceSettings()
        {
        }

    }

}
