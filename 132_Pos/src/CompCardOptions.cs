#region Using Directives

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents an enum of available Comp Card Provider
    /// </summary>
    [Serializable]
    public class CompCardOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets the comp card provider
        /// </summary>
        [XmlSerializeDefault("CompCardProvider.None")]
        public CompCardProvider CompCardProvider { get; set; }

        /// <summary>
        ///     Gets or sets the provider options
        /// </summary>
        public CompCardProviderOptions ProviderOptions { get; set; }

        #region ISerialize

        /// <summary>
        ///     Read Implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            CompCardProvider = (CompCardProvider)reader.ReadInt32();

            // Provider options are only stored when a provider is chosen; for None, nothing
            // follows the provider value.
            if (CompCardProvider != CompCardProvider.None)
            {
                // This byte picks the concrete options class to build and must match the one
                // written by Write.
                byte compCardProviderType = reader.ReadByte();

                switch (compCardProviderType)
                {
                    case 0:
                        ProviderOptions = reader.ReadObject<PaytronixCompCardProviderOptions>();
                        break;
                    default:
                        // An unknown type byte stops the read, because the length of the data that
                        // follows is unknown.
                        throw new InvalidDerivedTypeException();
                }
            }
        }

        /// <summary>
        ///     Write Implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)CompCardProvider);

            if (CompCardProvider == CompCardProvider.None)
            {
                return;
            }

            // If you add a new type, these bytes need to be sequential.
            if (ProviderOptions is PaytronixCompCardProviderOptions)
            {
                // Byte 0 stands for the Paytronix options; Read turns 0 back into that same class.
                writer.WriteByte(0);
            }
            else
            {
                // A null or unknown options object cannot be written, so a chosen provider always
                // needs matching options.
                throw new InvalidDerivedTypeException();
            }

            writer.WriteObject(ProviderOptions);
        }

        #endregion

        #region IXmlSerialize

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="reader">Reader object.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            CompCardProvider = reader.ReadEnum("CompCardProvider", Pos.CompCardProvider.None);

            // The element name chooses the concrete options class; the current value is the
            // fallback when the element is missing.
            ProviderOptions = reader.ReadObjectTyped(
                "ProviderOptions",
                CompCardProviderOptions.XmlNameTypeMap,
                ProviderOptions
            );
        }

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="writer">Writer object.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("CompCardProvider", CompCardProvider, Pos.CompCardProvider.None);

            writer.WriteObjectTyped(
                "ProviderOptions",
                CompCardProviderOptions.XmlTypeNameMap,
                ProviderOptions
            );
        }

        #endregion
    }
}
