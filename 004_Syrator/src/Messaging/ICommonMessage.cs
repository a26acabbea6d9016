using System;

namespace Syrator.Messaging
{
    /// <summary>
    /// Common message interface
    /// </summary>
    public interface ICommonMessage
    {
        /// <summary>
        /// A single byte, so a type code must be between 0 and 255.
        /// </summary>
        byte TypeCode { get; }
    }
}
