/*
 * Links ledger accounts to one discount by id, tagging the base with GLExportAccountType.Discount
 * and appending the id after the base fields in Read and Write.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The ledger accounts of a discount.
	/// </summary>
	[DataContract]
	public class DiscountGLExportAccount : GLExportAccount
	{
		int _discountId;

		[DataMember]
		public int DiscountId
		{
			get { return _discountId; }
			set { SetProperty(ref _discountId, value); }
		}

		public DiscountGLExportAccount() : base(GLExportAccountType.Discount)
		{
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// The id is the only field added, always as a 32-bit integer.
			_discountId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_discountId);
		}
	}
}
