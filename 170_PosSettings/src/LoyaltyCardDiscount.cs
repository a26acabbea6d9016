/*
 * Links a loyalty card to one discount by id, as a keyed settings object whose Read and Write
 * place the 32-bit DiscountId right after the base class's data.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The loyalty card discount.
	/// </summary>
	[DataContractAttribute]
	public class LoyaltyCardDiscount : KeyedSettingsObject
	{
		private int _discountId;
		
		[DataMemberAttribute]
		public int DiscountId
		{
			get { return _discountId; }
			set { SetProperty(ref _discountId, value, "DiscountId"); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_discountId = reader.ReadInt32();
		}
		
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(_discountId);
	    }
	}
}
