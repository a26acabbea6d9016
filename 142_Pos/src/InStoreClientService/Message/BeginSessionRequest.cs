namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.Clients;

    /// <summary>
    /// Serializable BeginSessionRequest for sending from a ClientService client to the InStoreClientService.
    /// </summary>
    [SerializeIgnore]
    public class BeginSessionRequest : RequestBase
    {
        /// <summary>
        /// The current format version. This value is passed to the Begin Session Request.
        /// </summary>
        private const FormatVersions CurrentFormatVersion = FormatVersions.Version4;

        #region Configuration

        /// <summary>
        /// Gets the format version of the Begin Session Request.
        /// </summary>
        public FormatVersions FormatVersion { get; set; }

        /// <summary>
        /// Gets the guid that identifies the client that initiated the request.
        /// </summary>
        public Guid ClientInstanceId { get; set; }

        /// <summary>
        /// Gets information about the system from which the client initiated the request.
        /// </summary>
        public SystemInformation SystemInformation { get; set; }

        /// <summary>
        /// Gets the terminal number the client is identified by. This should be unique
        /// within a group of terminals.
        /// </summary>
        public short TerminalNumber { get; set; }

        /// <summary>
        /// Gets the terminal type the client is identified by.
        /// </summary>
        public TerminalType TerminalType { get; set; }

        /// <summary>
        /// Gets the token received from the web store.
        /// </summary>
        public byte[] Token { get; set; }

        /// <summary>
        /// Gets The client version.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether register initiated session overrides are enabled.
        /// </summary>
        public bool EnableSessionOverride { get; set; }

        #endregion

        /// <inheritdoc />
        public BeginSessionRequest()
        {
        }

        /// <inheritdoc />
        public BeginSessionRequest(byte[] token, TerminalType terminalType, short terminalNumber, Version version, SystemInformation systemInformation, Guid clientInstanceId) : this()
        {
            ClientInstanceId = clientInstanceId;
            Token = token;
            TerminalType = terminalType;
            TerminalNumber = terminalNumber;
            Version = version;
            SystemInformation = systemInformation;
            // Only this constructor stamps the current format; the parameterless and JSON
            // constructors leave FormatVersion as supplied or as the enum default.
            FormatVersion = CurrentFormatVersion;
        }

        [JsonConstructor]
        public BeginSessionRequest(FormatVersions formatVersion, Guid clientInstanceId, SystemInformation systemInformation, short terminalNumber, TerminalType terminalType, byte[] token, Version version, bool enableSessionOverride)
        {
            FormatVersion = formatVersion;
            ClientInstanceId = clientInstanceId;
            SystemInformation = systemInformation;
            TerminalNumber = terminalNumber;
            TerminalType = terminalType;
            Token = token;
            Version = version;
            EnableSessionOverride = enableSessionOverride;
        }

        /// <summary>
        /// The format version is not at a fixed place in the stream, so it is inferred by peeking
        /// at the raw buffer before the fields are consumed.
        /// </summary>
        protected override void Read(IReader reader)
        {
            // NOTE: all Version 1 clients will send a '1' as the first byte of the message. This will also be
            // the case if the client is sending a newer format message. Try to infer the format version by
            // checking the current reader index for a valid format version.

            FormatVersions ReadFormatVersion()
            {
                // Stays -1 when the probed byte is beyond the buffer, which no defined
                // FormatVersions value matches, so the next probe or the exception follows.
                var formatVersion = -1;

                // Position is copied so the probing only computes offsets and never advances the
                // reader.
                var bufferPosition = reader.Position;

                // Format Version
                ++bufferPosition;

                // Client Instance ID
                bufferPosition += 16;

                // SystemInformation.Length
                bufferPosition += 2;

                // SystemInformation.Version
                bufferPosition += 4;

                // Capacity is checked first so a short message does not index past the end of the
                // buffer.
                if (reader.Capacity > bufferPosition)
                {
                    formatVersion = reader.Buffer[bufferPosition];
                }

                // The first probe skips 1 + 16 + 2 + 4 = 23 bytes from the current position and
                // accepts that byte only if it is a defined format version.
                if (Enum.IsDefined(typeof(FormatVersions), formatVersion))
                {
                    return (FormatVersions)formatVersion;
                }

                // Second probe: 23 - 16 + 5 = 12 bytes past the current position.
                bufferPosition -= 16;

                // terminalType
                bufferPosition += 5;

                if (reader.Capacity > bufferPosition)
                {
                    formatVersion = reader.Buffer[bufferPosition];
                }

                if (Enum.IsDefined(typeof(FormatVersions), formatVersion))
                {
                    return (FormatVersions)formatVersion;
                }

                // Thrown when neither probed byte is a defined format version, so an unrecognized
                // layout is rejected before any field is read.
                throw new ArgumentException("The format version informed in the request is invalid");
            }

            // The base fields are consumed first so the probe offsets are measured from the start
            // of this message's own fields.
            base.Read(reader);

            // Peeking leaves the reader in place, so the next read is the terminal type, the first
            // field Write emits.
            FormatVersion = ReadFormatVersion();
            TerminalType = (TerminalType)reader.ReadSByte();

            // Version3 and later carry the full version; older formats pack it in a single byte,
            // and Write must pick the same form for the same FormatVersion.
            if (FormatVersion >= FormatVersions.Version3)
            {
                Version = SerializeHelper.ReadVersion(reader);
            }
            else
            {
                Version = SerializeHelper.ReadVersionAsByte(reader);
            }

            TerminalNumber = reader.ReadInt16();
            // The terminal name is still on the wire for layout compatibility; Write always sends
            // an empty string and only pre-Version2 reads use it.
            var unusedTerminalName = reader.ReadString();
            // This byte is the format version Write emits; it was already inferred by peeking, so
            // it is consumed and discarded here.
            reader.ReadByte();

            // Token and SystemInformation exist only from Version2; earlier messages end before
            // them.
            if (FormatVersion >= FormatVersions.Version2)
            {
                Token = reader.ReadByteArray();
                SystemInformation = reader.ReadObject<SystemInformation>();
            }
            else
            {
                // Pre-Version2 messages carry no system information, so a placeholder is built
                // from the terminal name with the remaining fields filled as "TBD" and zero.
                SystemInformation = new SystemInformation(unusedTerminalName, "TBD", "TBD", "TBD", 0, 0, "TBD");
            }

            // added in version 2.  We have to check the format version first because old clients don't send this info.
            if (FormatVersion >= FormatVersions.Version2)
            {
                ClientInstanceId = reader.ReadGuid();
            }

            // added in version 4.  We have to check the format version first because older clients don't send this info.
            if (FormatVersion >= FormatVersions.Version4)
            {
                EnableSessionOverride = reader.ReadBoolean();
            }
        }

        /// <summary>
        /// Write always emits every field through Version4 regardless of FormatVersion; only the
        /// version encoding depends on it.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteSByte((sbyte)TerminalType);

            if (FormatVersion >= FormatVersions.Version3)
            {
                SerializeHelper.WriteVersion(writer, Version);
            }
            else
            {
                SerializeHelper.WriteVersionAsByte(writer, Version);
            }

            writer.WriteInt16(TerminalNumber);
            writer.WriteString(string.Empty);
            // The format version byte follows the terminal name; this is the byte the reader's
            // probe logic looks for.
            writer.WriteByte((byte)FormatVersion);
            writer.WriteByteArray(Token);
            writer.WriteObject(SystemInformation);
            writer.WriteGuid(ClientInstanceId);
            writer.WriteBoolean(EnableSessionOverride);
        }
    }
}
