/*
 * Links a discount to one item group by id. It is a keyed settings object whose only own state is
 * a non-nullable Int32, written after the base data and read back from the same position.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContractAttribute]
	public class DiscountEligibleItemGroup : KeyedSettingsObject
	{
        #region Fields 

        /// <summary>
        /// Non-nullable, so a new instance holds 0 until it is set or read.
        /// </summary>
        private Int32 _itemGroupId;
        #endregion

        #region Properties 

        [DataMemberAttribute]
        public Int32 ItemGroupId
        {
            get { return _itemGroupId; }
            set { SetProperty(ref _itemGroupId, value, "ItemGroupId"); }
        }
		#endregion

        #region Methods 

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _itemGroupId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_itemGroupId);
        }
        #endregion
	}
}
