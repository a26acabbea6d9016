using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Whether and how payment amounts are rounded.
	/// </summary>
	[DataContract]
	public class RoundingOptions : OwnedSettingsObject
	{
		private bool _isEnabled;
		private RoundingMethod? _roundingMethod;
		private decimal? _roundToValue;

		[DataMember]
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value); }
		}

		[DataMember]
		public RoundingMethod? RoundingMethod
		{
			get { return _roundingMethod; }
			set { SetProperty(ref _roundingMethod, value); }
		}

		[DataMember]
		public decimal? RoundToValue
		{
			get { return _roundToValue; }
			set { SetProperty(ref _roundToValue, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_isEnabled = reader.ReadBoolean();
			_roundingMethod = (RoundingMethod?)reader.ReadByteNull();
			_roundToValue = reader.ReadDecimalNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_isEnabled);
			writer.WriteByteNull((byte?)_roundingMethod);
			writer.WriteDecimalNull(_roundToValue);
		}
	}
}
