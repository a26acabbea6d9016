/*
 * Pairs a tokenization type with provider options, which may be the base
 * TokenizationProviderOptions or the derived TokenExOptions, and persists both in binary and XML
 * form. In binary, Write emits the type as an int, then a one-byte tag, then the options object,
 * and Read uses the tag to choose the concrete type to rebuild. In XML, the name and type maps on
 * the base options class record and recover the concrete type. The base class routes each explicit
 * interface call to protected virtual hooks that do nothing, so a derived type adds its own fields
 * by overriding them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    public class TokenizationOptions : ISerialize, IXmlSerialize
    {
        public TokenizationType Type { get; set; }
        public TokenizationProviderOptions ProviderOptions { get; set; }

        public TokenizationOptions()
        {
            ProviderOptions = new TokenizationProviderOptions();
        }

        #region ISerialize members

        void ISerialize.Read(IReader reader)
        {
            // Any integer is cast without a range check, so a value outside the enum is kept as
            // is.
            Type = (TokenizationType)reader.ReadInt32();
            // A tag of 0 rebuilds a TokenExOptions, so a derived instance comes back as the
            // derived type, and 1 rebuilds the base class. Any other byte aborts with
            // InvalidDerivedTypeException.
            var typeIndex = reader.ReadByte();
            switch (typeIndex)
            {
                case 0:
                    ProviderOptions = reader.ReadObject<TokenExOptions>();
                    break;
                case 1:
                    ProviderOptions = reader.ReadObject<TokenizationProviderOptions>();
                    break;
                default:
                    throw new InvalidDerivedTypeException();
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)Type);
            // The derived-type test must come before the null test. TokenExOptions is also a
            // TokenizationProviderOptions, so checking only for non-null first would tag it 1 and
            // read it back as the base class.
            if (ProviderOptions is TokenExOptions)
            {
                writer.WriteByte(0);
            }
            else if (ProviderOptions != null)
            {
                writer.WriteByte(1);
            }
            else
            {
                // Null options cannot be written. The constructor sets a non-null instance, so
                // this is reached only after ProviderOptions has been set to null.
                throw new InvalidDerivedTypeException();
            }

            writer.WriteObject(ProviderOptions);
        }
        #endregion //ISerialize members

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Type = reader.ReadEnum("Type", Type);
            // The name-to-type map lets the reader create the class named in the document, with
            // the current object as fallback.
            ProviderOptions = reader.ReadObjectTyped("ProviderOptions", TokenizationProviderOptions.XmlNameTypeMap, ProviderOptions);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("Type", Type);
            // The reverse map turns the runtime type into the stored name. For example, a
            // TokenExOptions instance is written under the name TokenExOptions.
            writer.WriteObjectTyped("ProviderOptions", TokenizationProviderOptions.XmlTypeNameMap, ProviderOptions);
        }
        #endregion //IXmlSerialize Members
    }

    [Serializable]
    [SerializeDerived(typeof(TokenizationProviderOptions))]
    [SerializeDerived(typeof(TokenExOptions))]
    [XmlSerializeDerived(typeof(TokenizationProviderOptions), "TokenizationProviderOptions")]
    [XmlSerializeDerived(typeof(TokenExOptions), "TokenExOptions")]
    public class TokenizationProviderOptions: ISerialize, IXmlSerialize
    {
        void ISerialize.Read(IReader reader)
        {
            // Resolves to the protected virtual Read(IReader), so an override in a derived type
            // runs here.
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        /// <summary>
        /// The base options carry no fields, so these hooks are empty. Derived types override them
        /// to read and write their own data.
        /// </summary>
        protected virtual void Read(IReader reader)
        { }

        protected virtual void Write(IWriter writer)
        { }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IXmlReader reader)
        { }

        protected virtual void Write(IXmlWriter writer)
        { }

        /// <summary>
        /// This map and the one below must list the same types under the same names as the
        /// XmlSerializeDerived attributes. A type missing from either map cannot round-trip through
        /// XML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<string, Type> _xmlNameTypeMap = new Dictionary<string, Type>
        {
            { "TokenExOptions", typeof(TokenExOptions) },
            { "TokenizationProviderOptions", typeof(TokenizationProviderOptions) },
        };
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get { return _xmlNameTypeMap; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly Dictionary<Type, string> _xmlTypeNameMap = new Dictionary<Type, string>
        {
            { typeof(TokenExOptions), "TokenExOptions" },
            { typeof(TokenizationProviderOptions), "TokenizationProviderOptions" },
        };
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get { return _xmlTypeNameMap; }
        }
    }
}
