/*
 * Holds the customer display settings as two nested option objects, graphical and line, and passes
 * them through both the binary and the XML serializer in the same order: graphical first, then
 * line.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class CustomerDisplayOptions : ISerialize, IXmlSerialize
    {
        public GraphicalDisplayOptions Graphical { get; set; }
        public LineDisplayOptions Line { get; set; }

        public CustomerDisplayOptions()
        {
            // Both parts start populated, so a new instance has objects to write and current
            // values to hand to the XML reader.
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

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Graphical = reader.ReadObject("Graphical", Graphical);
            Line = reader.ReadObject("Line", Line);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("Graphical", Graphical);
            writer.WriteObject("Line", Line);
        }
    }
}
