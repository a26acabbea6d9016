/*
 * Describes one upgrade (target version, file id and the host's upgrade status), serialized in one
 * of two layouts chosen by a format version. Format 3 and later write the version with
 * WriteVersion and append a format-version byte; older formats use WriteVersionAsByte and append
 * nothing. Because that byte comes last, Read peeks ahead in the raw buffer to pick the layout
 * before reading.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;
using Pos.State.Data;

namespace Pos.InStoreClientService.Upgrade
{
    public class UpgradeInfo : ISerialize
    {
        private Version _version;

        [SerializeNull]
        private Guid _fileId;

        private UpgradeStatus _hostStatus;

        private FormatVersions _formatVersion;

        public Guid FileId
        {
            get { return _fileId; }
            set { _fileId = value; }
        }

        public UpgradeStatus HostStatus
        {
            get { return _hostStatus; }
            set { _hostStatus = value; }
        }

        public Version Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public UpgradeInfo()
        {
        }

        /// <summary>
        /// A null formatVersion defaults to Version2, so callers that omit it get the older layout.
        /// </summary>
        public UpgradeInfo(Version version, UpgradeStatus hostStatus, Guid fileId, FormatVersions? formatVersion)
        {
            _hostStatus = hostStatus;
            _version = version;
            _fileId = fileId;
            if (!formatVersion.HasValue)
            {
                formatVersion = FormatVersions.Version2;
            }
            _formatVersion = formatVersion.Value;
        }

        void ISerialize.Read(IReader reader)
        {
            // Reads Buffer directly without moving the reader, so the real read still starts at
            // Position. The first probe is Position + 34 (16 + 1 + 16 + 1). If that byte lies past
            // Capacity or is not a defined FormatVersions value, the second probe is Position + 23
            // (34 - 16 + 5). If neither probe finds a defined value, the result is Version2.
            FormatVersions ReadFormatVersion()
            {
                var value = -1;
                var position = reader.Position;

                // Get to where format version field should be for v3+
                position += 16; // file ID
                position += 1; // host status
                position += 16; // correlation id
                position += 1; // reserved version flags

                if (reader.Capacity > position)
                {
                    value = reader.Buffer[position];
                }

                if (!Enum.IsDefined(typeof(FormatVersions), value))
                {
                    // Position was not right for that, so check old position for v2 for correct value
                    position -= 16; // back out of correlation
                    position += 5; // past file version (3 bytes) and reserved version flags

                    if (reader.Capacity > position)
                    {
                        value = reader.Buffer[position];
                    }

                    if (!Enum.IsDefined(typeof(FormatVersions), value))
                    {
                        // Neither spot valid, must be v2
                        return FormatVersions.Version2;
                    }
                }

                return (FormatVersions)value;
            }

            _formatVersion = ReadFormatVersion();

            // Because the check is >=, any format value ordered after Version3 also takes the
            // newer layout.
            if (_formatVersion >= FormatVersions.Version3)
            {
                _version = reader.ReadVersion();
            }
            else
            {
                _version = reader.ReadVersionAsByte();
            }

            // A null file id is stored as Guid.Empty, so after a round trip null and empty look
            // the same.
            _fileId = reader.ReadGuidNull() ?? System.Guid.Empty;
            _hostStatus = (UpgradeStatus)reader.ReadByte();

            if (_formatVersion >= FormatVersions.Version3)
            {
                // Consumes the trailing format-version byte that Write appends for v3+, leaving
                // the reader at the end of this object.
                reader.ReadByte();
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            if (_formatVersion >= FormatVersions.Version3)
            {
                writer.WriteVersion(_version);
            }
            else
            {
                writer.WriteVersionAsByte(_version);
            }

            writer.WriteGuidNull(_fileId);
            writer.WriteByte((byte)_hostStatus);

            if (_formatVersion >= FormatVersions.Version3)
            {
                writer.WriteByte((byte)_formatVersion);
            }
        }
    }
}
