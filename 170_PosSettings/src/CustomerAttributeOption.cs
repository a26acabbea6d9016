/*
 * Holds a keyed settings record that ties an integer customer attribute id to a required flag.
 * Both values travel by DataContract serialization of the properties, and by Read/Write overrides
 * that put them after the base class's data.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerAttributeOption : KeyedSettingsObject
    {
        #region Properties

        private int _customerAttributeId;
        [DataMember]
        public int CustomerAttributeId
        {
            get { return _customerAttributeId; }
            set { SetProperty(ref _customerAttributeId, value); }
        }

        private bool _isRequired;
        [DataMember]
        public bool IsRequired
        {
            get { return _isRequired; }
            set { SetProperty(ref _isRequired, value); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Fills the backing fields directly, bypassing SetProperty, and reads in exactly the order
        /// Write emits: base data, int, bool.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _customerAttributeId = reader.ReadInt32();
            _isRequired = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_customerAttributeId);
            writer.WriteBoolean(_isRequired);
        }

        #endregion

    }
}
