#region Using Directives

using System;
using System.Collections.Generic;
using Syrator.Foundation;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents an info class holding options for Comp Card Provider
    /// </summary>
    [Serializable]
    [SerializeDerived(typeof(PaytronixCompCardProviderOptions))]
    [XmlSerializeDerived(typeof(PaytronixCompCardProviderOptions), "PaytronixCompCardProviderOptions")]
    public class CompCardProviderOptions : ISerialize, IXmlSerialize
    {
        #region ISerialize

        /// <summary>
        ///     Read Implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // Explicit interface members forward to protected virtual methods so each derived
            // class can add its own fields.
            Read(reader);
        }

        /// <summary>
        ///     Write Implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        ///     Read method for inheriting classes
        /// </summary>
        /// <param name="reader">The reader</param>
        protected virtual void Read(IReader reader)
        {
        }

        /// <summary>
        ///     Write method for inheriting classes
        /// </summary>
        /// <param name="writer">The writer</param>
        protected virtual void Write(IWriter writer)
        {
        }

        #endregion

        #region IXmlSerialize

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="reader">Reader object.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The XML read is forwarded to the virtual method so a derived class can read its own
            // fields.
            Read(reader);
        }

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="writer">Writer object.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        ///     Reads the object from xml
        /// </summary>
        /// <param name="reader">The xml reader</param>
        protected virtual void Read(IXmlReader reader)
        {
        }

        /// <summary>
        ///     Writes the object to xml
        /// </summary>
        /// <param name="writer">The xml writer</param>
        protected virtual void Write(IXmlWriter writer)
        {
        }

        /// <summary>
        ///     Gets the map in place for xml type reading.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        /// <summary>
        ///     Gets the map in place for XML Serialization
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }

        /// <summary>
        ///     Map in place for xml type reading.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            {"PaytronixCompCardProviderOptions", typeof(PaytronixCompCardProviderOptions)}
        };

        /// <summary>
        ///     Map in place for XML Serialization
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            {typeof(PaytronixCompCardProviderOptions), "PaytronixCompCardProviderOptions"}
        };

        #endregion
    }
}
