using System;
using Syrator.Credit.Core;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Rules that govern the overtime functionality.
    /// </summary>
    [Serializable]
    public class OvertimeOptions : ISerialize, IXmlSerialize
    {
        #region Propeties
        /// <summary>
        /// Rules may be null, and the binary form records that, so a null list round-trips as null.
        /// </summary>
        [SerializeNull]
        public OvertimeRules Rules { get; set; }

        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="OvertimeOptions"/> class.
        /// </summary>
        public OvertimeOptions()
        {
            // New options start with an empty rule list rather than null, so callers can add rules
            // at once.
            Rules = new OvertimeRules();
        }

        #endregion




        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // A stored null replaces the default empty list with null, and callers must allow for
            // that.
            Rules = reader.ReadObjectNull<OvertimeRules>();
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of a 'OvertimeOptions' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            // The null marker written here is what lets Read tell a null list from an empty one.
            writer.WriteObjectNull(Rules);
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Rules are read from a Rules element holding Rule children; the current list is
            // passed as the fallback, so an absent or null-marked element keeps it.
            Rules = reader.ReadObjectList<OvertimeRules, OvertimeRule>("Rules", "Rule", Rules, XmlReadListOptions.None);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // The Rules and Rule names must match those in Read, or saved rules will not load.
            writer.WriteObjectList("Rules", "Rule", Rules);
        }
    }
}
