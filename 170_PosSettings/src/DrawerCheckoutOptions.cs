/*
 * Holds five flags for checking out a cash drawer and carries them as booleans after the base
 * fields in Read and Write. The object is reached as the DrawerCheckout property of
 * AccountingOptions, which writes it with WriteObject, so its layout sits inside that object's
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// How a cash drawer is checked out.
	/// </summary>
	[DataContract]
	public class DrawerCheckoutOptions : OwnedSettingsObject
	{
		private bool _allowOpenOrders;
		/// <summary>
		/// Only a flag here; whether declared cash counts the bank is left to the code that reads
		/// it.
		/// </summary>
		private bool _declaredCashIncludesBank;
		private bool _enforceVarianceAmount;
		private bool _isBlind;
		private bool _mustDeclareCash;

		[DataMember]
		public bool AllowOpenOrders
		{
			get { return _allowOpenOrders; }
			set { SetProperty(ref _allowOpenOrders, value); }
		}

		[DataMember]
		public bool DeclaredCashIncludesBank
		{
			get { return _declaredCashIncludesBank; }
			set { SetProperty(ref _declaredCashIncludesBank, value); }
		}

		[DataMember]
		public bool EnforceVarianceAmount
		{
			get { return _enforceVarianceAmount; }
			set { SetProperty(ref _enforceVarianceAmount, value); }
		}

		[DataMember]
		public bool IsBlind
		{
			get { return _isBlind; }
			set { SetProperty(ref _isBlind, value); }
		}

		[DataMember]
		public bool MustDeclareCash
		{
			get { return _mustDeclareCash; }
			set { SetProperty(ref _mustDeclareCash, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Five booleans in a row are told apart only by position, so swapping two lines in
			// Read or Write silently exchanges their values.
			_allowOpenOrders = reader.ReadBoolean();
			_declaredCashIncludesBank = reader.ReadBoolean();
			_enforceVarianceAmount = reader.ReadBoolean();
			_isBlind = reader.ReadBoolean();
			_mustDeclareCash = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_allowOpenOrders);
			writer.WriteBoolean(_declaredCashIncludesBank);
			writer.WriteBoolean(_enforceVarianceAmount);
			writer.WriteBoolean(_isBlind);
			writer.WriteBoolean(_mustDeclareCash);
		}
	}
}
