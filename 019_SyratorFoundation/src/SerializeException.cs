/*
 * Defines the exception types the serialization code raises. SerializationException is the one
 * BinaryReader and BinaryWriter throw for exceeded limits, short data and out-of-range values. It
 * lives in Syrator.Foundation, so handlers must catch this type rather than
 * System.Runtime.Serialization.SerializationException.
 */
using System;

namespace Syrator.Foundation
{
    public class InvalidDerivedTypeException : Exception
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public InvalidDerivedTypeException()
        {}
    }

    public class InvalidElementException : Exception
    {
        private readonly string _name;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        /// Used to explicitly flag Exceptions regarding invalid elements.
        /// </remarks>
        public InvalidElementException()
        {}

        /// <param name="name">The name of invalid element.</param>
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// Used to explicitly flag Exceptions regarding invalid elements including the name of the element that is invalid.
        /// </remarks>
        public InvalidElementException(string name)
        {
            // The name is kept only in Name and is not passed to the base constructor, so Message
            // stays the default text.
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    public class SerializationException : Exception
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SerializationException()
        {}

        /// <param name="message">Message to accompany exception.</param>
        public SerializationException(string message) : base(message)
        {}
    }
}
