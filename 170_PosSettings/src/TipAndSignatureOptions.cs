/*
 * Holds tip settings: two switches, three suggested tip amounts and a tip type. Each setter goes
 * through SetProperty, so a change is handled the same way as in other settings objects. Read and
 * Write stream the fields after the owned base fields in one fixed order, with the tip type stored
 * as its enum number.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The suggested tips and whether a tip must be chosen.
	/// </summary>
	[DataContract]
	public class TipAndSignatureOptions : OwnedSettingsObject
	{
		private bool _limitByDestination;
		private bool _requireTipSelection;
		/// <summary>
		/// The three suggested amounts are separate fields written in the order 1, 2, 3. If Read
		/// alone swapped two of them, those amounts would come back swapped after a round trip, and
		/// no error would be raised.
		/// </summary>
		private decimal _tipAmount1;
		private decimal _tipAmount2;
		private decimal _tipAmount3;
		private TipType _tipType;

		[DataMember]
		public bool LimitByDestination
		{
			get { return _limitByDestination; }
			set { SetProperty(ref _limitByDestination, value); }
		}

		[DataMember]
		public bool RequireTipSelection
		{
			get { return _requireTipSelection; }
			set { SetProperty(ref _requireTipSelection, value); }
		}

		[DataMember]
		public decimal TipAmount1
		{
			get { return _tipAmount1; }
			set { SetProperty(ref _tipAmount1, value); }
		}

		[DataMember]
		public decimal TipAmount2
		{
			get { return _tipAmount2; }
			set { SetProperty(ref _tipAmount2, value); }
		}

		[DataMember]
		public decimal TipAmount3
		{
			get { return _tipAmount3; }
			set { SetProperty(ref _tipAmount3, value); }
		}

		[DataMember]
		public TipType TipType
		{
			get { return _tipType; }
			set { SetProperty(ref _tipType, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_limitByDestination = reader.ReadBoolean();
			_requireTipSelection = reader.ReadBoolean();
			_tipAmount1 = reader.ReadDecimal();
			_tipAmount2 = reader.ReadDecimal();
			_tipAmount3 = reader.ReadDecimal();
			// The enum comes back by casting the stored number, and a C# enum cast never fails, so
			// a number with no TipType member is still accepted here.
			_tipType = (TipType)reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_limitByDestination);
			writer.WriteBoolean(_requireTipSelection);
			writer.WriteDecimal(_tipAmount1);
			writer.WriteDecimal(_tipAmount2);
			writer.WriteDecimal(_tipAmount3);
			writer.WriteInt32((int)_tipType);
		}
	}
}
