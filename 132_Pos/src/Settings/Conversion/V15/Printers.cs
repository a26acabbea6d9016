using System;
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.Settings.Conversion.V15
{
    /// <summary>
    /// Collection of <see cref="Printer" /> objects.
    /// </summary>
    [XmlSerializeKey("Id")]
    public class Printers : Dictionary<int, Printer>, IXmlSerialize
    {
        #region IXmlSerialize methods

        /// <summary>
        /// Reads the children of the specified <see cref="IXmlReader" />.
        /// </summary>
        /// <param name="reader">Reader.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Entries are keyed by printer Id; this only reads old XML.
            reader.ReadObjectDictionaryItems("Printer", k => k.Id, this);
        }

        /// <summary>
        /// Writing is not supported; this collection is only read during conversion.
        /// </summary>
        /// <param name="writer">Writer.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // This collection exists only to read old XML during conversion.
            throw new NotSupportedException();
        }

        #endregion
    }
}
