/*
 * References one discount by its Int32 id as a keyed settings object, the entry type that
 * DiscountGroup lists. The id is written right after the base data and read back from the same
 * place.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	[DataContractAttribute]
	public class DiscountGroupDiscount : KeyedSettingsObject
	{
        #region Fields 

        /// <summary>
        /// Non-nullable, so it holds 0 until it is set or read.
        /// </summary>
        private Int32 _discountId;
        #endregion

        #region Properties 

        [DataMemberAttribute]
        public Int32 DiscountId
        {
            get { return _discountId; }
            set { SetProperty(ref _discountId, value, "DiscountId"); }
        }
		#endregion

        #region Methods 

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
        #endregion
	}
}
