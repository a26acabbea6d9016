using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to run a scheduled item
    /// </summary>
    public class RunScheduledItemEvent : EventBase
    {
        /// <summary>
        /// The single id is the whole payload beyond what the base class stores.
        /// </summary>
        private int _scheduledItemId;

        /// <summary>
        /// This will return the scheduled item id
        /// </summary>
        public int ScheduledItemId
        {
            get { return _scheduledItemId; }
        }

        /// <summary>
        /// Run a scheduled item
        /// </summary>
        public RunScheduledItemEvent() : base(Event.ScheduledItemRan, true)
        {
        }

        /// <summary>
        /// Run a scheduled item
        /// </summary>
        [JsonConstructor]
        public RunScheduledItemEvent(int scheduledItemId)
            : this()
        {
            // The JsonConstructor attribute makes Newtonsoft.Json build the event through this
            // constructor, matching the parameter name to the JSON property name.
            _scheduledItemId = scheduledItemId;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _scheduledItemId = reader.ReadInt32();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32(_scheduledItemId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _scheduledItemId = reader.ReadInt32("ScheduledItemId", _scheduledItemId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt32("ScheduledItemId", _scheduledItemId);
        }

        #endregion
    }
}
