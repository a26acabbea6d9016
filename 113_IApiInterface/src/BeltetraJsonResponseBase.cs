using Newtonsoft.Json;

namespace IApiInterface
{
    /// <summary>
    /// Class BeltetraJsonResponseBase.
    /// </summary>
    public class BeltetraJsonResponseBase
    {
        /// <summary>
        /// Class AdditionalInfo.
        /// </summary>
        public class AdditionalInfo
        {
            /// <summary>
            /// Gets or sets the thread identifier.
            /// </summary>
            /// <value>
            /// The thread identifier.
            /// </value>
            public string ThreadID { get; set; }
        }
    }
}
