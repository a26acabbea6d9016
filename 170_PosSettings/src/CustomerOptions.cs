/*
 * Wraps the customer default options as a single nested object, created empty in the constructor
 * and replaced as a whole when read.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerOptions : ISerialize
    {
        [DataMember]
        public CustomerDefaultOptions Defaults { get; set; }


        public CustomerOptions()
        {
            Defaults = new CustomerDefaultOptions();
        }

        void ISerialize.Read(IReader reader)
        {
            Defaults = reader.ReadObject<CustomerDefaultOptions>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Defaults);
        }
    }
}
