/*
 * Turns a retired event type into a placeholder ObsoleteEvent that records the old type name.
 */
using Pos.State.Events;
using Syrator.Foundation;

namespace Pos.State.Persistence.Conversion
{
    internal class ObsoleteEventConverter : StateConverter
    {
        protected string _originalEvent;

        internal ObsoleteEventConverter(string originalEvent, decimal maxVersion)
            : base(maxVersion)
        {
            _originalEvent = originalEvent;
        }

        internal override EventBase Execute(string xml, string rootName, decimal version)
        {
            ObsoleteEvent evtOld = XmlSerializer.ReadObject<ObsoleteEvent>(rootName, xml);
            // Only Created and BusinessDate are kept. Employee, terminal and version are not
            // carried over, and the version argument is ignored.
            return new ObsoleteEvent(_originalEvent) {
                Created = evtOld.Created,
                BusinessDate = evtOld.BusinessDate
            };
        }
    }
}
