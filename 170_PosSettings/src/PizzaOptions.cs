/*
 * Holds three integer ids for pizza ordering. After the base data, they are serialized as three
 * Int32 values in the order left half, item group, right half.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class PizzaOptions : OwnedSettingsObject
    {
        private int _leftHalfItemId;
        [DataMember]
        public int LeftHalfItemId
        {
            get { return _leftHalfItemId; }
            set { SetProperty(ref _leftHalfItemId, value, nameof(LeftHalfItemId)); }
        }

        private int _pizzaItemGroupId;
        [DataMember]
        public int PizzaItemGroupId
        {
            get { return _pizzaItemGroupId; }
            set { SetProperty(ref _pizzaItemGroupId, value, nameof(PizzaItemGroupId)); }
        }

        private int _rightHalfItemId;
        [DataMember]
        public int RightHalfItemId
        {
            get { return _rightHalfItemId; }
            set { SetProperty(ref _rightHalfItemId, value, nameof(RightHalfItemId)); }
        }

        #region Serialization

        /// <summary>
        /// Must read the three ids in the same order Write emits them, since the stream carries no
        /// names. Swapping two lines in only one method would, for example, exchange the left-half
        /// and right-half ids.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _leftHalfItemId = reader.ReadInt32();
            _pizzaItemGroupId = reader.ReadInt32();
            _rightHalfItemId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_leftHalfItemId);
            writer.WriteInt32(_pizzaItemGroupId);
            writer.WriteInt32(_rightHalfItemId);
        }

        #endregion
    }
}
