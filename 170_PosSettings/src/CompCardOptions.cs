using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The comp card provider and its options.
	/// </summary>
	[DataContract]
	public class CompCardOptions : OwnedSettingsObject
	{
		private CompCardProviderOptions _providerOptions;
		private CompCardProvider _provider;

		[DataMember]
		public CompCardProvider Provider
		{
			get { return _provider; }
			set { SetProperty(ref _provider, value); }
		}

		/// <summary>
		/// Null while no provider is chosen; otherwise the options of the chosen one.
		/// </summary>
		[DataMember]
		public CompCardProviderOptions ProviderOptions
		{
			get { return _providerOptions; }
			set { SetProperty(ref _providerOptions, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write. The options of
		/// the chosen provider come last, and only when one is chosen: its kind says which type they are.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_provider = (CompCardProvider)reader.ReadByte();
			switch (_provider)
			{
				case CompCardProvider.Paytronix: _providerOptions = reader.ReadObjectNull<PaytronixCompCardProviderOptions>(); break;
				default: _providerOptions = null; break;
			}
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteByte((byte)_provider);
			if (_provider != CompCardProvider.None)
			{
				writer.WriteObjectNull(_providerOptions);
			}
		}
	}
}
