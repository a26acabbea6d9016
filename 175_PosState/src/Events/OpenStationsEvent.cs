/*
 * Records that a set of stations was opened and carries their ids as one IdList. Each Read/Write
 * pair first handles the base fields and then the list, in both the binary and the XML form.
 */
#region

using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class OpenStationsEvent : EventBase
    {
        private IdList _stationIds;

        public OpenStationsEvent()
            : base(Event.StationsOpened, true)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the event kind is fixed as StationsOpened
        /// before the list is stored. The list is kept by reference.
        /// </summary>
        public OpenStationsEvent(IdList stationIds)
            : this()
        {
            _stationIds = stationIds;
        }

        public IdList StationIds
        {
            get { return _stationIds; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _stationIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // The cast selects the ISerialize overload of WriteObject. The list is reached through
            // the public property, which returns the same field.
            writer.WriteObject((ISerialize)StationIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // In XML the list is a StationIds element holding one StationId element per id. The
            // current field value is passed along with the names.
            _stationIds = reader.ReadInt32List<IdList>("StationIds", "StationId", _stationIds);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32List("StationIds", "StationId", StationIds);
        }
    }
}
