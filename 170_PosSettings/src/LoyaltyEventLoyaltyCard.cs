/*
 * One entry of a loyalty event's LoyaltyCards list, pointing at a loyalty card by its 32-bit id.
 * Read and Write handle the base class's data first and then the id, so both sides must keep that
 * order.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The loyalty event loyalty card.
	/// </summary>
	[DataContractAttribute]
	public class LoyaltyEventLoyaltyCard : KeyedSettingsObject
	{
		private int _loyaltyCardId;
		
		[DataMemberAttribute]
		public int LoyaltyCardId
		{
			get { return _loyaltyCardId; }
			set { SetProperty(ref _loyaltyCardId, value, "LoyaltyCardId"); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_loyaltyCardId = reader.ReadInt32();
		}
		
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(_loyaltyCardId);
	    }
	}
}
