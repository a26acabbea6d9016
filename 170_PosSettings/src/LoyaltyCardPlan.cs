/*
 * Ties a loyalty card to one loyalty plan by id and carries a decimal NewCardValue for that link.
 * As a keyed settings object, it serializes the base part first, then the 32-bit plan id, then the
 * decimal, and Read must consume them in that order.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// Represents a plan that a loyalty card is on.
	/// </summary>
	[DataContractAttribute]
	public class LoyaltyCardPlan : KeyedSettingsObject
	{
		private int _loyaltyPlanId;
		private decimal _newCardValue;

		[DataMemberAttribute]
		public int LoyaltyPlanId
		{
			get { return _loyaltyPlanId; }
			set { SetProperty(ref _loyaltyPlanId, value, "LoyaltyPlanId"); }
		}
		
		[DataMemberAttribute]
		public decimal NewCardValue
		{
			get { return _newCardValue; }
			set { SetProperty(ref _newCardValue, value, "NewCardValue"); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_loyaltyPlanId = reader.ReadInt32();
			_newCardValue = reader.ReadDecimal();
		}
		
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(_loyaltyPlanId);
			writer.WriteDecimal(_newCardValue);
	    }
	}
}
