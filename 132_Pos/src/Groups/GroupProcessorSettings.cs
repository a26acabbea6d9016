/*
 * Wraps a single TccSettings object and hands its binary and XML persistence to that object, under
 * the element name Tcc in XML. The constructor creates the nested object, so a new instance never
 * holds a null Tcc. The XML read passes the current object as fallback, which keeps it when the
 * element is absent.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    /// <summary>
    /// A few fields that are meaningful for the group hub but not nec. for processor
    /// </summary>
    [Serializable]
    public class GroupProcessorSettings : ISerialize, IXmlSerialize
    {
        public TccSettings Tcc { get; set; }

        #region Constructors

        public GroupProcessorSettings()
        {
            Tcc = new TccSettings();
        }

        #endregion //Constructors

        #region Methods

        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Replaces the constructor-created object with the one read from the stream.
            Tcc = reader.ReadObject<TccSettings>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Tcc);
        }
        #endregion //ISerialize Members

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Tcc = reader.ReadObject<TccSettings>("Tcc", Tcc);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("Tcc", Tcc);
        }
        #endregion //IXmlSerialize Members
        #endregion //Methods
    }
}
