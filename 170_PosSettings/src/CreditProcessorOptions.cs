/*
 * Base class for processor-specific credit options that records which CreditProcessor a derived
 * instance belongs to. The attributes register the derived options classes for data-contract
 * serialization (KnownType) and for the library's derived-type handling (SerializeDerived), and
 * give alias names to derived types.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;
using Syrator.Settings.Common;


namespace Pos.Settings
{
    [DataContract, DerivedTypeAlias(typeof(DrameMexCreditOptions), "DrameMexOptions")]
    [DerivedTypeAlias(typeof(HeartlandCreditOptions), "HeartlandOptions"), DerivedTypeAlias(typeof(HypercomCreditOptions), "HypercomOptions")]
    [DerivedTypeAlias(typeof(MercuryCreditOptions), "MercuryOptions"), DerivedTypeAlias(typeof(TsysCreditOptions), "TsysOptions")]
    [DerivedTypeAlias(typeof(VantivCreditOptions), "VantivOptions"), DerivedTypeAlias(typeof(WorldPayCreditOptions), "WorldPayOptions")]
    [KnownType(typeof(DrameMexCreditOptions)), KnownType(typeof(GlobalPaymentsCreditOptions))]
    [KnownType(typeof(HeartlandCreditOptions)), KnownType(typeof(HypercomCreditOptions))]
    [KnownType(typeof(MercuryCreditOptions)), KnownType(typeof(TsysCreditOptions))]
    [KnownType(typeof(VantivCreditOptions)), KnownType(typeof(WorldPayCreditOptions))]
    [SerializeDerived(typeof(DrameMexCreditOptions))]
    [SerializeDerived(typeof(GlobalPaymentsCreditOptions))]
    [SerializeDerived(typeof(HeartlandCreditOptions))]
    [SerializeDerived(typeof(HypercomCreditOptions))]
    [SerializeDerived(typeof(MercuryCreditOptions))]
    [SerializeDerived(typeof(TsysCreditOptions))]
    [SerializeDerived(typeof(VantivCreditOptions))]
    [SerializeDerived(typeof(WorldPayCreditOptions))]
    public class CreditProcessorOptions : OwnedSettingsObject
    {
        /// <summary>
        /// Set only through the protected constructor, so each derived class fixes its processor at
        /// construction and it cannot change afterwards. For example, GlobalPaymentsCreditOptions
        /// passes CreditProcessor.GlobalPayments.
        /// </summary>
        [DataMember]
        internal readonly CreditProcessor _processor;
        public CreditProcessor Processor => _processor;

        /// <summary>
        /// Protected, so instances exist only as one of the derived options classes.
        /// </summary>
        protected CreditProcessorOptions(CreditProcessor processor)
        {
            _processor = processor;
        }
    }
}
