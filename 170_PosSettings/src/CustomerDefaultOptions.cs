/*
 * Groups four customer defaults, for area code, city, state and zip, and serializes them as four
 * nested objects in a fixed order.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerDefaultOptions : ISerialize
    {
        [DataMember]
        public CustomerDefault AreaCode { get; set; }

        [DataMember]
        public CustomerDefault City { get; set; }

        [DataMember]
        public CustomerDefault State { get; set; }

        [DataMember]
        public CustomerDefault Zip { get; set; }


        /// <summary>
        /// Each slot starts as an empty CustomerDefault, so callers can set its members before any
        /// Read without a null check.
        /// </summary>
        public CustomerDefaultOptions()
        {
            AreaCode = new CustomerDefault();
            City = new CustomerDefault();
            State = new CustomerDefault();
            Zip = new CustomerDefault();
        }

        /// <summary>
        /// These are explicit interface members, reachable only through an ISerialize reference,
        /// and the four reads must keep the same order as the writes below.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AreaCode = reader.ReadObject<CustomerDefault>();
            City = reader.ReadObject<CustomerDefault>();
            State = reader.ReadObject<CustomerDefault>();
            Zip = reader.ReadObject<CustomerDefault>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(AreaCode);
            writer.WriteObject(City);
            writer.WriteObject(State);
            writer.WriteObject(Zip);
        }
    }
}
