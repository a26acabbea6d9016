using System;
using Syrator.Foundation;
using Pos;
using Pos.Security;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion.V19
{
    /// <summary>
    /// Enroll fingerprint event as of 1.9.
    /// </summary>
    public class EnrollFingerprintEvent : EventBase
    {
        private int _requestedEmployeeId;
        private byte[] _fingerprint;

        /// <summary>
        /// The ID of the employee the fingerprint is enrolled for.
        /// </summary>
        public int RequestedEmployeeId
        {
            get { return _requestedEmployeeId; }
        }

        /// <summary>
        /// The enrolled fingerprint.
        /// </summary>
        public byte[] Fingerprint
        {
            get { return _fingerprint; }
        }

        /// <summary>
        /// Creates a new instance of this objects.
        /// </summary>
        public EnrollFingerprintEvent()
            : base(default(Event), true)
        {
        }

        /// <inheritdoc />
        protected override void Read(IXmlReader reader)
        {
            // Read-only shape used only for conversion; Write is empty, so this type never
            // produces XML of its own.
            base.Read(reader);
            _requestedEmployeeId = reader.ReadInt32("RequestedEmployeeId", _requestedEmployeeId);
            _fingerprint = reader.ReadByteArray("Fingerprint", _fingerprint);
        }

        /// <inheritdoc />
        protected override void Write(IXmlWriter writer)
        {
        }
    }

    /// <summary>
    /// Used for the fingerprint enrolled event.
    /// </summary>
    internal class FingerprintEnrolledConverter : StateConverter
    {
        internal FingerprintEnrolledConverter()
            : base(18.0m)
        {
        }

        /// <summary>
        /// Turns a stored 1.8-era fingerprint enrollment into the current login event, with the
        /// fingerprint bytes as the credential and the remaining two login values left null.
        /// </summary>
        internal override EventBase Execute(string xml, string rootName, Decimal version)
        {
            EnrollFingerprintEvent oldEvent = XmlSerializer.ReadObject<EnrollFingerprintEvent>(rootName, xml);
            var result = new SetLoginEvent(oldEvent.RequestedEmployeeId, LoginType.Fingerprint, oldEvent.Fingerprint, null, null);
            // Copies the shared event properties from the old event so the converted event keeps
            // its original identity and timing data.
            ConversionHelper.SetEventProperties(result, oldEvent);
            return result;
        }
    }
}
