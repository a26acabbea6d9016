using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;


namespace Pos.Settings
{
	/// <summary>
	/// Options for the Loyalty provider settings
	/// </summary>
	[DataContract]
	public class LoyaltyOptions : OwnedSettingsObject
	{
		private bool? _allowSyratorCustomerUsage;
		/// <summary>
		/// Gets or sets whether customer data stored in Syrator thick client is displayed in the Syrator thin client
		/// </summary>
		[DataMember]
		public bool? AllowSyratorCustomerUsage
		{
			get { return _allowSyratorCustomerUsage; }
			set { SetProperty(ref _allowSyratorCustomerUsage, value); }
		}

		private LoyaltyProvider _provider;
		/// <summary>
		/// Gets or sets the Loyalty provider
		/// </summary>
		[DataMember]
		public LoyaltyProvider Provider
		{
			get { return _provider; }
			set { SetProperty(ref _provider, value); }
		}

		/// <summary>
		/// Gets or sets the provider specific options.
		/// Prior to the 5.0 release these options were not a property of LoyaltyOptions, 
		/// nor were they accessible to client code.  These options were configured 
		/// in the deployment tool.
		/// </summary>
		[DataMember]
		public LoyaltyProviderOptions ProviderOptions { get; set; }

		/// <summary>
		/// Read the contents of this object from the specified reader.
		/// </summary>
		/// <param name="reader">The IReader to read from.</param>
		protected override void Read(IReader reader)
		{
			// The base fields come first on the wire, so Read and Write must both call the base
			// before their own fields.
			base.Read(reader);

			_allowSyratorCustomerUsage = reader.ReadBooleanNull();
			_provider = (LoyaltyProvider)reader.ReadByte();
			// When the provider is None the stream holds no tag byte and no options, so
			// ProviderOptions keeps whatever value it had before this read.
			if (Provider == LoyaltyProvider.None)
			{
				return;
			}

			// This tag byte picks the concrete options type. The numbers must match the ones Write
			// emits, and existing numbers must never be reused or renumbered, or stored data will
			// load as the wrong type.
			switch(reader.ReadByte())
			{
				case 0: //BeanstalkLoyaltyOptions
					ProviderOptions = reader.ReadObject<BeanstalkLoyaltyProviderOptions>();
					break;
				case 1: //SyratorLoyaltyOptions
					ProviderOptions = reader.ReadObject<SyratorLoyaltyProviderOptions>();
					break;
				case 2: //GivexLoyaltyOptions
					ProviderOptions = reader.ReadObject<GivexLoyaltyProviderOptions>();
					break;
				case 3: //HeartlandLoyaltyOptions
					ProviderOptions = reader.ReadObject<HeartlandLoyaltyProviderOptions>();
					break;
				case 4: //PaytronixLoyaltyOptions
					ProviderOptions = reader.ReadObject<PaytronixLoyaltyProviderOptions>();
					break;
				case 5: //FenletecLoyaltyOptions
					ProviderOptions = reader.ReadObject<FenletecLoyaltyProviderOptions>();
					break;
				case 6: //RelevantLoyaltyOptions
					ProviderOptions = reader.ReadObject<RelevantLoyaltyProviderOptions>();
					break;
				case 7: //GardatraLoyaltyOptions
					ProviderOptions = reader.ReadObject<GardatraLoyaltyProviderOptions>();
					break;
				case 8: // SessionMLoyaltyOptions
					ProviderOptions = reader.ReadObject<SessionMLoyaltyProviderOptions>();
					break;
				case 9: // FenviviaLoyaltyOptions
					ProviderOptions = reader.ReadObject<FenviviaLoyaltyProviderOptions>();
					break;
				default:
					// An unknown tag stops the read here, because the bytes that follow cannot be
					// parsed without knowing their type.
					throw new InvalidDerivedTypeException();
			}
		}

		/// <summary>
		/// Writes the contents of this object to the specified writer.
		/// </summary>
		/// <param name="writer">The IWriter to write to.</param>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBooleanNull(_allowSyratorCustomerUsage);
			writer.WriteByte((byte)_provider);
			// This mirrors Read: with provider None, nothing after the provider byte is written,
			// even if ProviderOptions is set.
			if (Provider == LoyaltyProvider.None)
			{
				return;
			}

			// The tag is chosen from the runtime type of ProviderOptions, not from Provider, so
			// the two can disagree. A new options type needs a branch here and a matching case in
			// Read.
			if (ProviderOptions is BeanstalkLoyaltyProviderOptions)
			{
				writer.WriteByte(0);
			}
			else if (ProviderOptions is SyratorLoyaltyProviderOptions)
			{
				writer.WriteByte(1);
			}
			else if (ProviderOptions is GivexLoyaltyProviderOptions)
			{
				writer.WriteByte(2);
			}
			else if (ProviderOptions is HeartlandLoyaltyProviderOptions)
			{
				writer.WriteByte(3);
			}
			else if (ProviderOptions is PaytronixLoyaltyProviderOptions)
			{
				writer.WriteByte(4);
			}
			else if (ProviderOptions is FenletecLoyaltyProviderOptions)
			{
				writer.WriteByte(5);
			}
			else if (ProviderOptions is RelevantLoyaltyProviderOptions)
			{
				writer.WriteByte(6);
			}
			else if (ProviderOptions is GardatraLoyaltyProviderOptions)
			{
				writer.WriteByte(7);
			}
			else if (ProviderOptions is SessionMLoyaltyProviderOptions)
			{
				writer.WriteByte(8);
			}
			else if (ProviderOptions is FenviviaLoyaltyProviderOptions)
			{
				writer.WriteByte(9);
			}
			else
			{
				// A null ProviderOptions also ends up here, because no "is" test matches null, so
				// a non-None provider with no options cannot be written.
				throw new InvalidDerivedTypeException();
			}
			// The options object is written only after its tag, which is the order Read expects.
			writer.WriteObject(ProviderOptions);
		}
	}
}
