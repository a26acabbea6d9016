using System;
using Syrator.Credit.Core;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Rules that govern the loyalty functionality.
    /// </summary>
    [Serializable]
    public class LoyaltyOptions : ISerialize, IXmlSerialize
    {
        #region Propeties

        /// <summary>
        /// When the XML has no value, this stays null, meaning no choice was made, which differs
        /// from false.
        /// </summary>
        [XmlSerializeDefault("null")]
        public bool? AllowSyratorCustomerUsage { get; set; }

        /// <summary>
        /// Syrator is the provider assumed when XML omits it, matching the default given in Read and
        /// Write.
        /// </summary>
        [XmlSerializeDefault("LoyaltyProvider.Syrator")]
        public LoyaltyProvider LoyaltyProvider { get; set; }

        /// <summary>
        /// The concrete type depends on the provider, and the binary and XML forms both record
        /// which type it is.
        /// </summary>
        public LoyaltyProviderOptions ProviderOptions { get; set; }

        #endregion




        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyOptions"/> class.
        /// </summary>
        public LoyaltyOptions()
        {
            // New options default to Syrator options, which fits the Syrator provider default.
            ProviderOptions = new SyratorLoyaltyOptions();
        }

        #endregion




        #region Public Functions
        /// <summary>
        /// Checks if Pos is or should be hooked up to an External Loyalty provider.
        /// </summary>
        /// <returns>Is Pos or should be hooked up to an External Loyalty provider.</returns>
        public bool UsingExternalLoyaltyProvider()
        {
            // Syrator and None count as internal, so any other provider value, including unknown
            // ones, counts as external.
            switch(LoyaltyProvider)
            {
                case LoyaltyProvider.Syrator:
                case LoyaltyProvider.None:
                    return false;
                default:
                    return true;
            }
        }

        #endregion


        #region ISerialize Implementation
        /// <summary>
        /// ISerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides sequential deserialization of values written by 'ISerialize.Write'.</param>
        void ISerialize.Read(IReader reader)
        {
            // Field order here must match Write exactly, since the binary form carries no field
            // names.
            AllowSyratorCustomerUsage = reader.ReadBooleanNull();
            LoyaltyProvider = (LoyaltyProvider)reader.ReadInt32();
            // For Syrator nothing more is stored, so ProviderOptions keeps whatever the constructor
            // set.
            if(LoyaltyProvider != LoyaltyProvider.Syrator)
            {
                // A one-byte tag selects the concrete options type; the numbers must match the
                // tags Write uses and must never be renumbered.
                var providerType = reader.ReadByte();
                switch(providerType)
                {
                    case 0:
                        ProviderOptions = reader.ReadObject<BeanstalkLoyaltyProviderOptions>();
                        break;
                    case 1:
                        ProviderOptions = reader.ReadObject<SyratorLoyaltyOptions>();
                        break;
                    case 2:
                        ProviderOptions = reader.ReadObject<GivexLoyaltyProviderOptions>();
                        break;
                    case 3:
                        ProviderOptions = reader.ReadObject<HeartlandLoyaltyProviderOptions>();
                        break;
                    case 4:
                        ProviderOptions = reader.ReadObject<PaytronixLoyaltyOptions>();
                        break;
                    case 5:
                        ProviderOptions = reader.ReadObject<FenletecLoyaltyProviderOptions>();
                        break;
                    case 6:
                        ProviderOptions = reader.ReadObject<RelevantLoyaltyProviderOptions>();
                        break;
                    case 7:
                        ProviderOptions = reader.ReadObject<GardatraLoyaltyProviderOptions>();
                        break;
                    case 8:
                        ProviderOptions = reader.ReadObject<SessionMLoyaltyProviderOptions>();
                        break;
                    case 9:
                        ProviderOptions = reader.ReadObject<FenviviaLoyaltyProviderOptions>();
                        break;
                    // An unknown tag cannot be mapped to a type, so reading stops here rather than
                    // guessing a layout.
                    default:
                        throw new InvalidDerivedTypeException();
                }
            }
        }

        /// <summary>
        /// ISerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides sequential serialization of the values of a 'LoyaltyOptions' object.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBooleanNull(AllowSyratorCustomerUsage);
            writer.WriteInt32((int)LoyaltyProvider);
            // This must mirror the check in Read, or the reader will expect a tag byte that was
            // never written, or miss one that was.
            if(LoyaltyProvider != LoyaltyProvider.Syrator)
            {
                // The tag written here must match its case in Read; new provider types need a new
                // number in both places.
                if(ProviderOptions is BeanstalkLoyaltyProviderOptions)
                    writer.WriteByte(0);
                else if(ProviderOptions is SyratorLoyaltyOptions)
                    writer.WriteByte(1);
                else if(ProviderOptions is GivexLoyaltyProviderOptions)
                    writer.WriteByte(2);
                else if(ProviderOptions is HeartlandLoyaltyProviderOptions)
                    writer.WriteByte(3);
                else if(ProviderOptions is PaytronixLoyaltyOptions)
                    writer.WriteByte(4);
                else if(ProviderOptions is FenletecLoyaltyProviderOptions)
                    writer.WriteByte(5);
                else if(ProviderOptions is RelevantLoyaltyProviderOptions)
                    writer.WriteByte(6);
                else if(ProviderOptions is GardatraLoyaltyProviderOptions)
                    writer.WriteByte(7);
                else if(ProviderOptions is SessionMLoyaltyProviderOptions)
                    writer.WriteByte(8);
                else if(ProviderOptions is FenviviaLoyaltyProviderOptions)
                    writer.WriteByte(9);
                else
                    throw new InvalidDerivedTypeException();
                // The options body follows its tag, so Read can create the right type before
                // reading the fields.
                writer.WriteObject(ProviderOptions);
            }
        }

        /// <summary>
        /// IXmlSerialize.Read implementation.
        /// </summary>
        /// <param name="reader">Provides raw Xml access for deserialization.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            AllowSyratorCustomerUsage = reader.ReadBooleanNull("AllowSyratorCustomerUsage", null);
            LoyaltyProvider = reader.ReadEnum("LoyaltyProvider", Pos.LoyaltyProvider.Syrator);
            // The XML form stores a type name instead of a byte tag, and the current options are
            // kept if the element is missing.
            ProviderOptions = reader.ReadObjectTyped("ProviderOptions", LoyaltyProviderOptions.XmlNameTypeMap, ProviderOptions);
        }

        /// <summary>
        /// IXmlSerialize.Write implementation.
        /// </summary>
        /// <param name="writer">Provides raw Xml access for serialization.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBooleanNull("AllowSyratorCustomerUsage", AllowSyratorCustomerUsage, null);
            writer.WriteEnum("LoyaltyProvider", LoyaltyProvider, Pos.LoyaltyProvider.Syrator);
            // The write map and the read map must stay inverse, so every written type name can be
            // read back.
            writer.WriteObjectTyped("ProviderOptions", LoyaltyProviderOptions.XmlTypeNameMap, ProviderOptions);
        }


        #endregion
    }
}
