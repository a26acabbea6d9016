using System;

using Syrator.Foundation;

namespace Pos {
    /// <summary>
    /// CustomerDefaultOptions
    /// </summary>
    [Serializable]
    public class CustomerDefaultOptions : ISerialize, IXmlSerialize {

        /// <summary>
        /// Gets or sets the customer defaults for the area code
        /// </summary>
        public CustomerDefault AreaCode{ get; set; }

        /// <summary>
        /// Gets or sets the customer defaults for the city
        /// </summary>
        public CustomerDefault City { get; set; }

        /// <summary>
        /// Gets or sets the customer defaults for the state
        /// </summary>
        public CustomerDefault State { get; set; }

        /// <summary>
        /// Gets or sets the customer defaults for the zip
        /// </summary>
        public CustomerDefault Zip { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerDefaultOptions() {
            // All four defaults start as empty objects so they can be written to either format
            // without null checks.
            City = new CustomerDefault();
            AreaCode = new CustomerDefault();
            State = new CustomerDefault();
            Zip = new CustomerDefault();
        }

        /// <summary>
        /// Binary order is AreaCode, City, State, Zip; this must match Write even though the
        /// constructor sets them in another order.
        /// </summary>
        void ISerialize.Read(IReader reader) {
            AreaCode = reader.ReadObject<CustomerDefault>();
            City = reader.ReadObject<CustomerDefault>();
            State = reader.ReadObject<CustomerDefault>();
            Zip = reader.ReadObject<CustomerDefault>();
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteObject(AreaCode);
            writer.WriteObject(City);
            writer.WriteObject(State);
            writer.WriteObject(Zip);
        }

        void IXmlSerialize.Read(IXmlReader reader) {
            // Each current object is passed as the fallback, so a missing element keeps the
            // constructed default instead of null.
            AreaCode = reader.ReadObject<CustomerDefault>("AreaCode", AreaCode);
            City = reader.ReadObject<CustomerDefault>("City", City);
            State = reader.ReadObject<CustomerDefault>("State", State);
            Zip = reader.ReadObject<CustomerDefault>("Zip", Zip);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObject("AreaCode", AreaCode);
            writer.WriteObject("City", City);
            writer.WriteObject("State", State);
            writer.WriteObject("Zip", Zip);
        }
    }
}
