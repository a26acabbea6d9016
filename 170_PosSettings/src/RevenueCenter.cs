using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A revenue center and the taxes it charges.
	/// </summary>
	[DataContract]
	public class RevenueCenter : NamedSettingsObject
	{
		private bool _isActive;
		private List<RevenueCenterTax> _taxes = new List<RevenueCenterTax>();

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public List<RevenueCenterTax> Taxes
		{
			get { return _taxes; }
			set { SetProperty(ref _taxes, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_isActive = reader.ReadBoolean();
			_taxes = reader.ReadObjectList<RevenueCenterTax>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_isActive);
			writer.WriteObjectList(_taxes);
		}
	}
}
