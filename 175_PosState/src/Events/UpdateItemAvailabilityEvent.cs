/*
 * Records an update to item availability, where the whole payload is one ItemAvailabilityDetails
 * object set by the constructor or by Read and exposed read-only. Binary writes it as a nested
 * object after the base fields, and XML nests it under a Details element.
 */
using Syrator.Foundation;

namespace Pos.State.Events
{
    public class UpdateItemAvailabilityEvent : EventBase
    {
        private ItemAvailabilityDetails _details;

        public ItemAvailabilityDetails Details
        {
            get { return _details; }
        }

        public UpdateItemAvailabilityEvent() : base(Event.ItemAvailabilityUpdated, true)
        {
            /* Do Nothing */
        }

        public UpdateItemAvailabilityEvent(ItemAvailabilityDetails details) : this()
        {
            _details = details;
        }

        #region Read

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Uses the plain ReadObject rather than a null-aware read, matching the plain
            // WriteObject in Write.
            _details = reader.ReadObject<ItemAvailabilityDetails>();
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            _details = reader.ReadObject("Details", _details);
        }

        #endregion //Read

        #region Write

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(_details);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject("Details", _details);
        }

        #endregion //Write
    }
}
