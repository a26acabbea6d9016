/*
 * One entry of a loyalty event's OrderItems list: a keyed settings object holding a 32-bit ItemId,
 * which Read and Write place right after the base class's data.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// The loyalty event item.
	/// </summary>
	[DataContractAttribute]
	public class LoyaltyEventItem : KeyedSettingsObject
	{
		private int _itemId;
		
		[DataMemberAttribute]
		public int ItemId
		{
			get { return _itemId; }
			set { SetProperty(ref _itemId, value, "ItemId"); }
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_itemId = reader.ReadInt32();
		}
		
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(_itemId);
	    }
	}
}
