using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A marketing campaign promotions are tied to.
	/// </summary>
	[DataContract]
	public class MarketingCampaign : NamedSettingsObject
	{
		private decimal _cost;
		private bool _isActive;

		[DataMember]
		public decimal Cost
		{
			get { return _cost; }
			set { SetProperty(ref _cost, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_cost = reader.ReadDecimal();
			_isActive = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteDecimal(_cost);
			writer.WriteBoolean(_isActive);
		}
	}
}
