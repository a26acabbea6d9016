/*
 * Builds and carries a maintenance-service status report for one terminal. The full constructor
 * stamps the UTC time, stores the terminal type as a byte and renders a plain-text Body, setting
 * Title along the way. IsValid accepts only kitchen and register terminals that have the required
 * fields filled in. Binary serialisation carries all seven properties. The companion comparer
 * treats two messages as equal by description, location, terminal type and terminal number,
 * ignoring timestamp, title and body.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Text;

namespace Pos.Messages
{
    [Serializable]
    public class MaintenanceServiceErrorMessage : IReportingMessage, ISerialize
    {
        #region Properties
        public string Body { get; set; }

        public string Description { get; set; }

        public Guid LocationId { get; set; }

        public byte SourceType { get; set; }

        public short TerminalNumber { get; set; }

        public DateTime Timestamp { get; set; }

        public string Title { get; set; }
        #endregion


        public MaintenanceServiceErrorMessage() { }

        public MaintenanceServiceErrorMessage(string description, Guid locationId, short terminalNumber, Clients.TerminalType sourceType)
        {
            Description = description;
            LocationId = locationId;
            TerminalNumber = terminalNumber;
            // The enum is kept as a byte, so the formatter and IsValid convert it back to
            // TerminalType.
            SourceType = (byte)sourceType;
            Timestamp = DateTime.UtcNow;
            // Body is rendered once from the fields above, and later changes to them do not update
            // it. GetFormattedMessage also sets Title, which the parameterless constructor leaves
            // null.
            Body = GetFormattedMessage();
        }


        private string GetFormattedMessage()
        {
            // For terminal number 3 the title reads "Terminal 3 MAINTENANCE SERVICE STATUS", and
            // it also becomes the first line of Body.
            Title = $"Terminal {TerminalNumber} MAINTENANCE SERVICE STATUS";

            var sb = new StringBuilder();
            sb.AppendLine(Title);
            sb.AppendLine("-----------------------------------------------------------------");
            sb.AppendLine($"Location ID: {LocationId}");
            // This is the name of the machine running this code when the message is built.
            sb.AppendLine($"Machine Name: {Environment.MachineName}");
            sb.AppendLine($"Timestamp: {Timestamp}");
            // Enum.GetName returns null for a byte that matches no member, and null interpolates
            // as an empty string.
            sb.AppendLine($"Terminal Type: {Enum.GetName(typeof(Clients.TerminalType), SourceType)}");
            sb.AppendLine($"Terminal Number: {TerminalNumber}");
            sb.AppendLine($"Description: {Description}");

            return sb.ToString();
        }

        public bool IsValid()
        {
            if (!Enum.IsDefined(typeof(Clients.TerminalType), SourceType)) return false;

            // Only Kitchen and Register can pass, and any other defined type falls through to
            // false. For those two types, Title and Body need text, the location must be non-empty
            // and the terminal number must be positive.
            switch ((Clients.TerminalType)SourceType)
            {
                case Clients.TerminalType.Kitchen:
                case Clients.TerminalType.Register:
                    return !string.IsNullOrWhiteSpace(Title)
                        && !string.IsNullOrWhiteSpace(Body)
                        && (LocationId != Guid.Empty)
                        && (TerminalNumber > 0);
            }

            return false;
        }

        #region Serialization
        public void Read(IReader reader)
        {
            Body = reader.ReadString();
            Description = reader.ReadString();
            LocationId = reader.ReadGuid();
            SourceType = reader.ReadByte();
            TerminalNumber = reader.ReadInt16();
            Timestamp = reader.ReadDateTime();
            // Title alone uses the Null variants, matching Write, because a message made by the
            // parameterless constructor can have a null title.
            Title = reader.ReadStringNull();
        }

        public void Write(IWriter writer)
        {
            writer.WriteString(Body);
            writer.WriteString(Description);
            writer.WriteGuid(LocationId);
            writer.WriteByte(SourceType);
            writer.WriteInt16(TerminalNumber);
            writer.WriteDateTime(Timestamp);
            writer.WriteStringNull(Title);
        }
        #endregion
    }

    [SerializeIgnore]
    public class MaintenanceServiceErrorMessageEqualityComparer : IEqualityComparer<MaintenanceServiceErrorMessage>
    {
        public bool Equals(MaintenanceServiceErrorMessage x, MaintenanceServiceErrorMessage y)
        {
            // A null on either side gives false, even when both arguments are null.
            if (x == null || y == null) return false;
            return string.Equals(x.Description, y.Description, StringComparison.InvariantCultureIgnoreCase)
                && x.LocationId == y.LocationId
                && x.SourceType == y.SourceType
                && x.TerminalNumber == y.TerminalNumber;
        }

        public int GetHashCode(MaintenanceServiceErrorMessage obj)
        {
            const int seed = 17;
            // Each field's hash is multiplied by the same 17 and summed. Description uses the
            // case-insensitive comparer, so descriptions that Equals treats as equal despite case
            // also hash alike.
            return (obj.Description == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Description)) * seed
                + obj.LocationId.GetHashCode() * seed
                + obj.SourceType.GetHashCode() * seed
                + obj.TerminalNumber.GetHashCode() * seed;
        }
    }
}
