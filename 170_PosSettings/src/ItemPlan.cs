using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	/// <summary>
	/// Describes a loyalty plan based on an item group.
	/// </summary>
	[DataContractAttribute]
	public class ItemPlan : LoyaltyPlan
	{
		private int _itemGroupId;
		
		/// <summary>
		/// The item group id for this item plan.
		/// </summary>
		[DataMemberAttribute]
		public int ItemGroupId
		{
			get { return _itemGroupId; }
			set { SetProperty(ref _itemGroupId, value, "ItemGroupId"); }
		}

        /// <summary>
        /// The constructor fixes the plan type, so the type always matches this class and its item
        /// group field.
        /// </summary>
        public ItemPlan()
            : base(LoyaltyPlanType.Item)
        {
        }
        
		/// <summary>
		/// The item group id is read after all base plan fields, so it must also be written after
		/// them.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			
			_itemGroupId = reader.ReadInt32();
		}
		
		/// <summary>
		/// The item group id is appended after the base plan fields, in the same order Read
		/// expects.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(_itemGroupId);
	    }
	}
}
