/*
 * Reports upgrade progress with a status, a version and a file id, and overrides only the binary
 * Read and Write. The binary order is file id, status, version, which differs from the
 * constructor's parameter order.
 */
using System;
using Syrator.Foundation;
using Foundation = Syrator.Foundation;
using Pos.State.Data;

namespace Pos.State.Events
{
    public class UpgradeProgressEvent : EventBase
    {
        [Foundation.SerializeNull]
        private Guid _fileId;

        private UpgradeStatus _status;

        [Foundation.SerializeNull]
        private Version _version;

        public Guid FileId
        {
            get { return _fileId; }
        }

        public UpgradeStatus Status
        {
            get { return _status; }
        }

        public Version Version
        {
            get { return _version; }
        }

        public UpgradeProgressEvent() : base(Event.UpgradeProgress, true)
        {
            /* Do Nothing */
        }

        public UpgradeProgressEvent(UpgradeStatus status, Version version, Guid fileId) : this()
        {
            _status = status;
            _version = version;
            _fileId = fileId;
        }

        #region Read

        protected override void Read(Foundation.IReader reader)
        {
            base.Read(reader);
            // The file id travels as a nullable Guid. A null read back becomes Guid.Empty, so
            // FileId itself is never null.
            _fileId = reader.ReadGuidNull() ?? Guid.Empty;
            _status = (UpgradeStatus) reader.ReadByte();
            // Version is a reference type and may be null, which this null-aware read and
            // WriteVersionNull carry through.
            _version = reader.ReadVersionNull();
        }

        #endregion //Read

        #region Write

        protected override void Write(Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuidNull(_fileId);
            writer.WriteByte((byte) _status);
            writer.WriteVersionNull(_version);
        }

        #endregion //Write
    }
}
