/*
 * Holds the credit-card settings of a settings owner and converts them to and from a binary stream
 * through an IReader/IWriter pair. Each public setter passes its backing field and property name
 * to SetProperty, while Read and Write work on the backing fields directly. Write emits the base
 * object's data first, then every scalar field in a fixed order. Unless the processor is None, it
 * then writes a one-byte tag naming the concrete processor-options class, followed by that object.
 * Read consumes the same sequence, so the two methods must always change together.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;


namespace Pos.Settings
{
    [DataContract]
    public class CreditCardOptions : OwnedSettingsObject
    {
        #region Properties - Read/Write

        private bool _allowUnsolicitedSwipes;
        [DataMember]
        public bool AllowUnsolicitedSwipes
        {
            get { return _allowUnsolicitedSwipes; }
            set { SetProperty(ref _allowUnsolicitedSwipes, value, nameof(AllowUnsolicitedSwipes)); }
        }

        private bool _applyCeilingToManualCards;
        [DataMember]
        public bool ApplyCeilingToManualCards
        {
            get { return _applyCeilingToManualCards; }
            set { SetProperty(ref _applyCeilingToManualCards, value, nameof(ApplyCeilingToManualCards)); }
        }

        private bool _applyCeilingToSwipedCards;
        [DataMember]
        public bool ApplyCeilingToSwipedCards
        {
            get { return _applyCeilingToSwipedCards; }
            set { SetProperty(ref _applyCeilingToSwipedCards, value, nameof(ApplyCeilingToSwipedCards)); }
        }

        /// <summary>
        /// The two script strings are marked [SerializeNull] and use the
        /// ReadStringNull/WriteStringNull pair below, so a null script is an allowed stored value.
        /// </summary>
        [SerializeNull]
        private string _cardSwipePostProcessScript;
        [DataMember]
        public string CardSwipePostProcessScript
        {
            get { return _cardSwipePostProcessScript; }
            set { SetProperty(ref _cardSwipePostProcessScript, value, nameof(CardSwipePostProcessScript)); }
        }

        [SerializeNull]
        private string _cardSwipePreProcessScript;
        [DataMember]
        public string CardSwipePreProcessScript
        {
            get { return _cardSwipePreProcessScript; }
            set { SetProperty(ref _cardSwipePreProcessScript, value, nameof(CardSwipePreProcessScript)); }
        }

        private bool _enableStoredCreditCards;
        [DataMember]
        public bool EnableStoredCreditCards
        {
            get { return _enableStoredCreditCards; }
            set { SetProperty(ref _enableStoredCreditCards, value, nameof(EnableStoredCreditCards)); }
        }

        private bool _failTransactionsOnCvvMismatch;
        [DataMember]
        public bool FailTransactionsOnCvvMismatch
        {
            get { return _failTransactionsOnCvvMismatch; }
            set { SetProperty(ref _failTransactionsOnCvvMismatch, value, nameof(FailTransactionsOnCvvMismatch)); }
        }

        private bool _failTransactionsOnZipMismatch;
        [DataMember]
        public bool FailTransactionsOnZipMismatch
        {
            get { return _failTransactionsOnZipMismatch; }
            set { SetProperty(ref _failTransactionsOnZipMismatch, value, nameof(FailTransactionsOnZipMismatch)); }
        }

        /// <summary>
        /// Unlike the other members this is a plain auto-property that does not go through
        /// SetProperty. Its stored form depends on Processor: when Processor is None, it is neither
        /// written nor read.
        /// </summary>
        [DataMember]
        public CreditProcessorOptions ProcessorOptions { get; set; }

        private CreditProcessor _processor;
        [DataMember]
        public CreditProcessor Processor
        {
            get { return _processor; }
            set { SetProperty(ref _processor, value, nameof(Processor)); }
        }

        /// <summary>
        /// Each ValidTerminalTypes value takes a single byte in the stream, and Read casts that
        /// byte straight back to the enum.
        /// </summary>
        private ValidTerminalTypes _requireCvvForManualEntryTerminalTypes;
        [DataMember]
        public ValidTerminalTypes RequireCvvForManualEntryTerminalTypes
        {
            get { return _requireCvvForManualEntryTerminalTypes; }
            set { SetProperty(ref _requireCvvForManualEntryTerminalTypes, value, nameof(RequireCvvForManualEntryTerminalTypes)); }
        }

        private ValidTerminalTypes _requireZipForManualEntryTerminalTypes;
        [DataMember]
        public ValidTerminalTypes RequireZipForManualEntryTerminalTypes
        {
            get { return _requireZipForManualEntryTerminalTypes; }
            set { SetProperty(ref _requireZipForManualEntryTerminalTypes, value, nameof(RequireZipForManualEntryTerminalTypes)); }
        }

        private bool _showCardWindowOnUnsolicitedSwipe;
        [DataMember]
        public bool ShowCardWindowOnUnsolicitedSwipe
        {
            get { return _showCardWindowOnUnsolicitedSwipe; }
            set { SetProperty(ref _showCardWindowOnUnsolicitedSwipe, value, nameof(ShowCardWindowOnUnsolicitedSwipe)); }
        }

        private decimal _signatureRequiredCeiling;
        [DataMember]
        public decimal SignatureRequiredCeiling
        {
            get { return _signatureRequiredCeiling; }
            set { SetProperty(ref _signatureRequiredCeiling, value, nameof(SignatureRequiredCeiling)); }
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Restores the fields in exactly the order Write emits them, beginning with the base
        /// class's part. Fields are assigned directly, bypassing SetProperty. If the restored
        /// processor is None, nothing more is read, and ProcessorOptions keeps whatever value the
        /// instance already had.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _allowUnsolicitedSwipes = reader.ReadBoolean();
            _applyCeilingToManualCards = reader.ReadBoolean();
            _applyCeilingToSwipedCards = reader.ReadBoolean();
            _cardSwipePostProcessScript = reader.ReadStringNull();
            _cardSwipePreProcessScript = reader.ReadStringNull();
            _enableStoredCreditCards = reader.ReadBoolean();
            _failTransactionsOnCvvMismatch = reader.ReadBoolean();
            _failTransactionsOnZipMismatch = reader.ReadBoolean();
            // _processor has to be restored before the branch below, because its value decides
            // whether a processor-options block follows in the stream.
            _processor = (CreditProcessor)reader.ReadByte();
            _requireCvvForManualEntryTerminalTypes = (ValidTerminalTypes)reader.ReadByte();
            _requireZipForManualEntryTerminalTypes = (ValidTerminalTypes)reader.ReadByte();
            _showCardWindowOnUnsolicitedSwipe = reader.ReadBoolean();
            _signatureRequiredCeiling = reader.ReadDecimal();

            // The concrete options class comes from the tag byte, not from _processor. For
            // example, a tag of 2 reads a HeartlandCreditOptions whatever processor was stored
            // above. Tags 0 through 7 must stay identical to the ones Write assigns.
            if (_processor != CreditProcessor.None)
            {
                var type = reader.ReadByte();
                if (type == 0)
                {
                    ProcessorOptions = reader.ReadObject<DrameMexCreditOptions>();
                    return;
                }

                if (type == 1)
                {
                    ProcessorOptions = reader.ReadObject<GlobalPaymentsCreditOptions>();
                    return;
                }

                if (type == 2)
                {
                    ProcessorOptions = reader.ReadObject<HeartlandCreditOptions>();
                    return;
                }

                if (type == 3)
                {
                    ProcessorOptions = reader.ReadObject<HypercomCreditOptions>();
                    return;
                }

                if (type == 4)
                {
                    ProcessorOptions = reader.ReadObject<MercuryCreditOptions>();
                    return;
                }

                if (type == 5)
                {
                    ProcessorOptions = reader.ReadObject<TsysCreditOptions>();
                    return;
                }

                if (type == 6)
                {
                    ProcessorOptions = reader.ReadObject<VantivCreditOptions>();
                    return;
                }

                if (type == 7)
                {
                    ProcessorOptions = reader.ReadObject<WorldPayCreditOptions>();
                    return;
                }

                // A tag outside 0 to 7 matches no known options class. The throw happens after all
                // scalar fields above have already been assigned.
                throw new InvalidDerivedTypeException();
            }
        }

        /// <summary>
        /// Writes the base class's data first, then each backing field in the order Read expects,
        /// then the optional tagged options object.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteBoolean(_allowUnsolicitedSwipes);
            writer.WriteBoolean(_applyCeilingToManualCards);
            writer.WriteBoolean(_applyCeilingToSwipedCards);
            writer.WriteStringNull(_cardSwipePostProcessScript);
            writer.WriteStringNull(_cardSwipePreProcessScript);
            writer.WriteBoolean(_enableStoredCreditCards);
            writer.WriteBoolean(_failTransactionsOnCvvMismatch);
            writer.WriteBoolean(_failTransactionsOnZipMismatch);
            // Each enum is narrowed to one byte here, and Read reverses this with a cast.
            writer.WriteByte((byte)_processor);
            writer.WriteByte((byte)_requireCvvForManualEntryTerminalTypes);
            writer.WriteByte((byte)_requireZipForManualEntryTerminalTypes);
            writer.WriteBoolean(_showCardWindowOnUnsolicitedSwipe);
            writer.WriteDecimal(_signatureRequiredCeiling);

            // With no processor, both the tag and the options object are omitted, so
            // ProcessorOptions is never inspected and may be null. Otherwise it must be one of the
            // eight listed types. A null or any other object falls through to the throw before any
            // tag is written, although the scalar fields above are already in the stream.
            if (_processor != CreditProcessor.None)
            {
                if (ProcessorOptions is DrameMexCreditOptions)
                {
                    writer.WriteByte(0);
                }
                else if (ProcessorOptions is GlobalPaymentsCreditOptions)
                {
                    writer.WriteByte(1);
                }
                else if (ProcessorOptions is HeartlandCreditOptions)
                {
                    writer.WriteByte(2);
                }
                else if (ProcessorOptions is HypercomCreditOptions)
                {
                    writer.WriteByte(3);
                }
                else if (ProcessorOptions is MercuryCreditOptions)
                {
                    writer.WriteByte(4);
                }
                else if (ProcessorOptions is TsysCreditOptions)
                {
                    writer.WriteByte(5);
                }
                else if (ProcessorOptions is VantivCreditOptions)
                {
                    writer.WriteByte(6);
                }
                else if (ProcessorOptions is WorldPayCreditOptions)
                {
                    writer.WriteByte(7);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }

                // The object body follows its tag, so Read can choose the right type before
                // reading it.
                writer.WriteObject(ProcessorOptions);
            }
        }

        #endregion
    }
}
