/*
 * Wraps one CustomerDefaultOptions instance and hands both binary and XML serialization to that
 * nested object's own readers and writers.
 */
using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// CustomerOptions
    /// </summary>
    [Serializable]
    public class CustomerOptions : ISerialize, IXmlSerialize {
        
        /// <summary>
        /// Gets or sets the customer defaults
        /// </summary>
        public CustomerDefaultOptions Defaults { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerOptions() {
            // Created here so Defaults is never null before a read, and the XML read passes it as
            // the fallback.
            Defaults = new CustomerDefaultOptions();
        }

        void ISerialize.Read(IReader reader) {
            // The binary read replaces the constructor's instance with one built from the stream.
            Defaults = reader.ReadObject<CustomerDefaultOptions>();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteObject(Defaults);
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            Defaults = reader.ReadObject<CustomerDefaultOptions>("Defaults", Defaults);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObject("Defaults", Defaults);
        }
    }
}
