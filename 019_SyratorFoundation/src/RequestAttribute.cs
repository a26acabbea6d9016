namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Specifies that a method is a request and optionally explicitly sets its identifier and timeout.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RequestAttribute : Attribute
    {
        /// <summary>
        ///     Gets or sets request timeout in msecs.  Zero indicates no timeout expected.
        /// </summary>
        /// <value>
        ///     The request timeout.
        /// </value>
        public int Timeout { get; set; }

        /// <summary>
        ///     Gets or sets request identifier.
        /// </summary>
        /// <value>
        ///     The identifier of the request.
        /// </value>
        public byte Id { get; set; }
    }
}
