/*
 * Holds the settings for sending SMS through one of two provider-specific derived types under a
 * common base. The SerializeDerived and XmlSerializeDerived attributes and the two static maps
 * pair each concrete type with a name, and the base itself uses SmsOptions. The attributes and
 * both maps list the same three pairs, so they must change together. The base forwards its
 * interface methods to empty virtual hooks. Each derived class re-declares both interfaces and
 * implements them explicitly, so interface calls on a derived instance run the derived code and
 * never reach the base hooks.
 */
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Pos
{
    #region SmsSenderOptions
    //**************************************************************************
    // The base property bag for communicating with a SMS Sender web service.
    //**************************************************************************
    [Serializable]
    [SerializeDerived(typeof(EZTextingOptions))]
    [SerializeDerived(typeof(PlivoOptions))]
    [SerializeDerived(typeof(SmsSenderOptions))]
    [XmlSerializeDerived(typeof(EZTextingOptions), "EZTextingOptions")]
    [XmlSerializeDerived(typeof(PlivoOptions), "PlivoOptions")]
    [XmlSerializeDerived(typeof(SmsSenderOptions), "SmsOptions")]
    public class SmsSenderOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Name-to-type lookup, the inverse of _xmlTypeNameMap; each entry must match the
        /// XmlSerializeDerived attribute for that type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            { "EZTextingOptions", typeof(EZTextingOptions) },
            { "PlivoOptions", typeof(PlivoOptions) },
            { "SmsOptions", typeof(SmsSenderOptions) },
        };

        [EditorBrowsable(EditorBrowsableState.Never)]
        static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(EZTextingOptions), "EZTextingOptions" },
            { typeof(PlivoOptions), "PlivoOptions" },
            { typeof(SmsSenderOptions), "SmsOptions" },
        };

        #region Properties
        #region Public
        /// <summary>
        /// Returns the shared static dictionary itself, so a caller that modifies it changes the
        /// mapping for everyone in the process.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }
        #endregion Public
        #endregion Properties

        #region ISerialize Members
        /// <summary>
        /// Forwards to the protected virtual hook. The base hook is empty, so a plain
        /// SmsSenderOptions reads and writes no data.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
        }

        protected virtual void Write(IWriter writer)
        {
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        {
        }

        protected virtual void Write(IXmlWriter writer)
        {
        }
        #endregion IXmlSerialize Members
    }
    #endregion SmsSenderOptions

    #region EZTextingOptions
    [Serializable]
    public class EZTextingOptions : SmsSenderOptions, ISerialize, IXmlSerialize
    {
        #region Properties
        #region Public
        [SerializeNull]
        public string User { get; set; }

        [SerializeNull]
        public string Password { get; set; }
        #endregion Public
        #endregion Properties

        #region ISerialize Members
        /// <summary>
        /// Explicitly re-implements ISerialize, so this method takes the place of the base
        /// forwarding for EZTextingOptions. It reads only its own two strings, in the order Write
        /// emits them.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            User = reader.ReadStringNull();
            Password = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(User);
            writer.WriteStringNull(Password);
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The fallback is the current value, which is null on a new instance.
            User = reader.ReadString("User", User);
            Password = reader.ReadString("Password", Password);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("User", User);
            writer.WriteString("Password", Password);
        }
        #endregion IXmlSerialize Members
    }
    #endregion EZTextingOptions

    #region PlivoOptions
    [Serializable]
    public class PlivoOptions : SmsSenderOptions, ISerialize, IXmlSerialize
    {
        #region Properties
        #region Public
        [SerializeNull]
        public string AuthId { get; set; }

        [SerializeNull]
        public string AuthToken { get; set; }

        [SerializeNull]
        public string CallerId { get; set; }
        #endregion Public
        #endregion Properties

        #region ISerialize Members
        /// <summary>
        /// Three nullable strings read in the order Write produces them; reordering either side
        /// misaligns the values.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            AuthId = reader.ReadStringNull();
            AuthToken = reader.ReadStringNull();
            CallerId = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(AuthId);
            writer.WriteStringNull(AuthToken);
            writer.WriteStringNull(CallerId);
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // As in EZTextingOptions, each element falls back to the current value.
            AuthId = reader.ReadString("AuthId", AuthId);
            AuthToken = reader.ReadString("AuthToken", AuthToken);
            CallerId = reader.ReadString("CallerId", CallerId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("AuthId", AuthId);
            writer.WriteString("AuthToken", AuthToken);
            writer.WriteString("CallerId", CallerId);
        }
        #endregion IXmlSerialize Members
    }
    #endregion PlivoOptions
}
