/*
 * Bundles the graphical and line customer display settings and writes them as two nested objects,
 * graphical first, reading them back in the same order.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerDisplayOptions : ISerialize
    {
        [DataMember]
        public GraphicalDisplayOptions Graphical { get; set; }

        [DataMember]
        public LineDisplayOptions Line { get; set; }


        /// <summary>
        /// Both parts start as fresh instances, so a new object is usable before Read replaces
        /// them.
        /// </summary>
        public CustomerDisplayOptions()
        {
            Graphical = new GraphicalDisplayOptions();
            Line = new LineDisplayOptions();
        }

        void ISerialize.Read(IReader reader)
        {
            Graphical = reader.ReadObject<GraphicalDisplayOptions>();
            Line = reader.ReadObject<LineDisplayOptions>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Graphical);
            writer.WriteObject(Line);
        }
    }
}
