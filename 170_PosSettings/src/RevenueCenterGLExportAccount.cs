/*
 * Binds ledger export accounts to one revenue center by id. The constructor fixes the base account
 * type to RevenueCenter, and the id is streamed after the base fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a revenue center's sales.
	/// </summary>
	[DataContract]
	public class RevenueCenterGLExportAccount : GLExportAccount
	{
		int _revenueCenterId;

		[DataMember]
		public int RevenueCenterId
		{
			get { return _revenueCenterId; }
			set { SetProperty(ref _revenueCenterId, value); }
		}

		public RevenueCenterGLExportAccount() : base(GLExportAccountType.RevenueCenter)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Must stay after base.Read, mirroring Write's order.
			_revenueCenterId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_revenueCenterId);
		}
	}
}
