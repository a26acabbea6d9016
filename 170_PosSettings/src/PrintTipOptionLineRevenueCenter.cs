/*
 * Names one revenue center by id for a tip option line, which reads and writes a count followed by
 * these objects.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
	public class PrintTipOptionLineRevenueCenter : KeyedSettingsObject
	{
        /// <summary>
        /// Gets or sets the id of the revenue center.
        /// </summary>
        private int _revenueCenterId;
        [DataMember]
        public int RevenueCenterId
        {
            get
            {
                return _revenueCenterId;
            }
            set
            {
                SetProperty(ref _revenueCenterId, value, "RevenueCenterId");
            }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Assigns the field directly, so loading does not pass through SetProperty; the Int32
            // follows whatever the base class read.
            _revenueCenterId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

			writer.WriteInt32(_revenueCenterId);
        }
    }
}
