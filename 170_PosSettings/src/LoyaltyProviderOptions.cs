/*
 * Abstract base for the provider-specific loyalty settings that LoyaltyOptions holds in its
 * ProviderOptions property. The class attributes register ten concrete option types under alias
 * strings, as known types for data-contract serialization, and for derived-type serialization.
 * Each subclass fixes its provider through the protected constructor; for example,
 * PaytronixLoyaltyProviderOptions passes LoyaltyProvider.Paytronix. LoyaltyOptions.Write picks a
 * type byte from the runtime subclass, and LoyaltyOptions.Read uses that byte to choose which
 * subclass to create.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;


namespace Pos.Settings
{
	/// <summary>
	/// Provides base functionality to manage Loyalty Provider related behaviors. 
	/// </summary>
	[DerivedTypeAlias(typeof(BeanstalkLoyaltyProviderOptions), "BeanstalkLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(SyratorLoyaltyProviderOptions), "SyratorLoyaltyOptions")]
	[DerivedTypeAlias(typeof(GivexLoyaltyProviderOptions), "GivexLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(HeartlandLoyaltyProviderOptions), "HeartlandLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(PaytronixLoyaltyProviderOptions), "PaytronixLoyaltyOptions")]
	[DerivedTypeAlias(typeof(FenletecLoyaltyProviderOptions), "FenletecLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(RelevantLoyaltyProviderOptions), "RelevantLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(GardatraLoyaltyProviderOptions), "GardatraLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(SessionMLoyaltyProviderOptions), "SessionMLoyaltyProviderOptions")]
	[DerivedTypeAlias(typeof(FenviviaLoyaltyProviderOptions), "FenviviaLoyaltyProviderOptions")]
	[KnownType(typeof(BeanstalkLoyaltyProviderOptions))]
	[KnownType(typeof(SyratorLoyaltyProviderOptions))]
	[KnownType(typeof(GivexLoyaltyProviderOptions))]
	[KnownType(typeof(HeartlandLoyaltyProviderOptions))]
	[KnownType(typeof(PaytronixLoyaltyProviderOptions))]
	[KnownType(typeof(FenletecLoyaltyProviderOptions))]
	[KnownType(typeof(RelevantLoyaltyProviderOptions))]
	[KnownType(typeof(GardatraLoyaltyProviderOptions))]
	[KnownType(typeof(SessionMLoyaltyProviderOptions))]
	[KnownType(typeof(FenviviaLoyaltyProviderOptions))]
	[SerializeDerived(typeof(BeanstalkLoyaltyProviderOptions))]
	[SerializeDerived(typeof(SyratorLoyaltyProviderOptions))]
	[SerializeDerived(typeof(GivexLoyaltyProviderOptions))]
	[SerializeDerived(typeof(HeartlandLoyaltyProviderOptions))]
	[SerializeDerived(typeof(PaytronixLoyaltyProviderOptions))]
	[SerializeDerived(typeof(FenletecLoyaltyProviderOptions))]
	[SerializeDerived(typeof(RelevantLoyaltyProviderOptions))]
	[SerializeDerived(typeof(GardatraLoyaltyProviderOptions))]
	[SerializeDerived(typeof(SessionMLoyaltyProviderOptions))]
	[SerializeDerived(typeof(FenviviaLoyaltyProviderOptions))]
	[DataContract]
	public abstract class LoyaltyProviderOptions : OwnedSettingsObject
	{
		// Exposed to data-contract serialization even though it is readonly. The binary Read and
		// Write of PaytronixLoyaltyProviderOptions never read or write this value, so on that path
		// it comes only from the subclass constructor.
		[DataMember]
		internal readonly LoyaltyProvider _provider;

		/// <summary>
		/// Gets the in-use provider
		/// </summary>
		public LoyaltyProvider Provider { get { return _provider; } }


		/// <summary>
		/// The LoyaltyProviderOptions constructor.  Takes the Loyalty Provider value as its only parameter.
		/// </summary>
		/// <param name="provider">Loyalty Provider</param>
		protected LoyaltyProviderOptions (LoyaltyProvider provider)
		{
			// This is the only assignment, so the provider cannot change after the object is
			// constructed.
			_provider = provider;
		}
	}
}
