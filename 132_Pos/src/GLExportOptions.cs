/*
 * Wraps the list of general ledger exports as one settings object. The binary form delegates
 * entirely to GLExports, while XML nests each entry as an Export element inside Exports.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class GLExportOptions : ISerialize, IXmlSerialize
    {
        public GLExports Exports { get; set; }

        public GLExportOptions()
        {
            // Starts with an empty list, so a new instance writes an empty list.
            Exports = new GLExports();
        }

        void ISerialize.Read(IReader reader)
        {
            Exports = reader.ReadObject<GLExports>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Exports);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Exports = reader.ReadObjectList<GLExports, GLExport>("Exports", "Export", Exports);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectList("Exports", "Export", Exports);
        }
    }
}
