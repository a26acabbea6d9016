/*
 * Describes an error raised against a location's state processing and renders it as a multi-line
 * text Body. The Body lists title, group, location, machine, business date, stack, source,
 * terminal, sequence, event type, an optional order id and properties, a journal link and an
 * optional stack trace. Each public constructor sets the title, either given or derived from the
 * exception type and event type, and then calls Initialize, which fills the fields and builds
 * Body. ToString re-renders from current values when the message is valid. Binary serialisation
 * covers a subset of the properties, and the companion comparer matches messages by event type,
 * order, sequence, source and business date.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pos.Messages
{
    [Serializable]
    public class StateErrorMessage : IReportingMessage, ISerialize
    {
        #region Properties
        public string Body { get; set; }

        public DateTime BusinessDate { get; set; }

        public string EventType { get; set; }

        /// <summary>
        /// Exception and Properties are kept out of JSON by JsonIgnore, but both are written to the
        /// binary stream below.
        /// </summary>
        [JsonIgnore]
        public Exception Exception { get; set; }

        /// <summary>
        /// GroupId, GroupName, StackName and WebPortalUrl start as empty strings and are not in the
        /// binary stream, so an instance filled by Read keeps these initial values.
        /// </summary>
        public string GroupId { get; set; } = string.Empty;

        public string GroupName { get; set; } = string.Empty;

        public Guid LocationId { get; set; }

        [SerializeNull]
        public string LocationName { get; set; }

        public string NotificationSource { get; set; }

        public long? OrderId { get; set; }

        /// <summary>
        /// Represents properties related to the state error message within the stack.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, string> Properties { get; set; }

        public int Sequence { get; set; }

        public string StackName { get; set; } = string.Empty;

        public int Source { get; set; }

        /// <summary>
        /// TerminalId is printed in Body but not written by ISerialize.Write, so after Read it
        /// stays 0.
        /// </summary>
        public int TerminalId { get; set; }

        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Represents the title of the message that triggered the stack error message.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Represents the Online WEBPortal url related to the state error message within the stack.
        /// </summary>
        public string WebPortalUrl { get; set; } = string.Empty;
        #endregion

        public StateErrorMessage() { }

        /// <summary>
        /// Creates an instance of a <see cref="StateErrorMessage"/> class for a given message.
        /// </summary>
        public StateErrorMessage(string title, Guid locationId, string locationName, int source, int sequence, DateTime businessDate, string eventType, int terminalId, Exception exception)
        {
            Title = title;
            // Title must be set before Initialize, because Initialize renders Body and Body's
            // first line is the title.
            Initialize(locationId, locationName, source, sequence, businessDate, eventType, terminalId, exception);
        }

        /// <summary>
        /// Creates an instance of a <see cref="StateErrorMessage"/> class for a given message.
        /// </summary>
        public StateErrorMessage(string title, Guid locationId, string locationName, int source, int sequence, DateTime businessDate, string eventType, int terminalId)
        {
            Title = title;
            Initialize(locationId, locationName, source, sequence, businessDate, eventType, terminalId);
        }

        /// <summary>
        /// Creates an instance of a <see cref="StateErrorMessage"/> class for a given Exception.
        /// </summary>
        public StateErrorMessage(Guid locationId, string locationName, int source, int sequence, DateTime businessDate, string eventType, int terminalId, Exception exception)
        {
            // With a null exception, AutoGenerateTitle leaves Title null, and IsValid then returns
            // false.
            AutoGenerateTitle(exception, eventType);
            Initialize(locationId, locationName, source, sequence, businessDate, eventType, terminalId, exception);
        }

        /// <summary>
        /// Autogenerates the title using the type of the exception and eventType.
        /// </summary>
        private void AutoGenerateTitle(Exception exception, string eventType)
        {
            if (exception == null)
                return;

            // For example, an InvalidOperationException with event type "CloseDay" gives
            // "System.InvalidOperationException: CloseDay", because Type.ToString yields the full
            // type name.
            Title = string.Format("{0}: {1}", exception.GetType(), eventType);
        }

        private string GetFormattedMessage()
        {
            var defaultValueOnNull = "Unknown";

            // These lines change the properties themselves, not only the text: after a render, an
            // empty GroupId or GroupName becomes "Unknown", and the journal link below uses that
            // value. StackName is replaced only when it is null, so its empty initial value prints
            // as empty.
            GroupId = GroupId == string.Empty ? defaultValueOnNull : GroupId;
            GroupName = GroupName == string.Empty ? defaultValueOnNull : GroupName;
            StackName = StackName == null ? defaultValueOnNull : StackName;

            var sb = new StringBuilder();
            sb.AppendLine(Title);
            sb.AppendLine("-----------------------------------------------------------------");
            sb.AppendLine($"Group Name: {GroupName}");
            sb.AppendLine($"Group ID: {GroupId}");
            sb.AppendLine($"Location Name: {LocationName}");
            sb.AppendLine($"Location ID: {LocationId}");
            sb.AppendLine($"Machine Name: {Environment.MachineName}");
            sb.AppendLine($"Business Date: {BusinessDate}");
            sb.AppendLine($"Server Stack: {StackName}");
            sb.AppendLine($"Source: {Source}");
            sb.AppendLine($"Terminal ID: {TerminalId}");
            // Three parts are optional: the source class line appears only when it has
            // non-whitespace text, the order id only when set, and the properties block only when
            // the dictionary has entries.
            if (!string.IsNullOrWhiteSpace(NotificationSource)) sb.AppendLine($"SourceClass: {NotificationSource}");
            sb.AppendLine($"Sequence: {Sequence}");
            sb.AppendLine($"Event Type: {EventType}");
            if (OrderId != null) sb.AppendLine($"Order ID: {OrderId.Value}");
            if (Properties != null && Properties.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("Relevant Properties");
                foreach (var kvp in Properties)
                {
                    sb.AppendLine(kvp.Key + ": " + kvp.Value);
                }
            }

            // The link joins WebPortalUrl with the location and group ids. With the empty default
            // URL it begins at "/Admin".
            sb.AppendLine($"Journal: {GenerateJournalLink()}");
            if (Exception != null)
            {
                sb.AppendLine("---------------------------STACK TRACE---------------------------");
                // Only the stack trace is printed here, not the exception's message.
                sb.AppendLine(Exception.StackTrace);
            }

            return sb.ToString();
        }

        private string GenerateEventLogLink()
        {
            var link = $@"https://search-logs.example/_plugin/kibana/app/kibana#/discover";

            //Show last 15 minutes
            var today = DateTime.UtcNow;
            var before = today.AddMinutes(-15);

            var search = $@"?_g=(refreshInterval:(display:Off,pause:!f,value:0),time:(from:'{before.ToString("s")}{before.ToString(".fffZ")}',mode:absolute,to:'{today.ToString("s")}{today.ToString(".fffZ")}'))&_a=(query:(language:lucene,query:%22{LocationId.ToString()}%22),sort:!('@timestamp',desc))";
            return $"{link}{search}";
        }

        private string GenerateJournalLink()
        {
            return $"{WebPortalUrl}/Admin/Locations/Journal?locationId={LocationId}&groupId={GroupId}";
        }

        private void Initialize(Guid locationId, string locationName, int source, int sequence, DateTime businessDate,
            string eventType, int terminalId, Exception exception = null)
        {
            LocationId = locationId;
            LocationName = locationName;
            Source = source;
            Sequence = sequence;
            BusinessDate = businessDate;
            EventType = eventType;
            Exception = exception;
            TerminalId = terminalId;
            // Timestamp is the UTC time of construction, while BusinessDate is whatever the caller
            // passed.
            Timestamp = DateTime.UtcNow;
            // Properties is created empty, so the Body rendered next never contains the properties
            // block; entries added later show only through ToString.
            Properties = new Dictionary<string, string>();

            // Body is a snapshot. OrderId, NotificationSource, WebPortalUrl and the group fields
            // set after construction appear only when ToString renders again.
            Body = GetFormattedMessage();
        }

        #region Validation

        public bool IsValid()
        {
            // Source and Sequence may be zero, and only negative values fail. Body is not checked.
            return !string.IsNullOrWhiteSpace(Title)
                && LocationId != Guid.Empty
                && (Source >= 0)
                && (Sequence >= 0);
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            // An invalid message falls back to object.ToString, which gives the type name. A valid
            // one is rendered afresh, which also applies the "Unknown" substitutions to the group
            // fields.
            if (!IsValid()) return base.ToString();

            return GetFormattedMessage();
        }
        #endregion

        #region Serialization
        void ISerialize.Read(IReader reader)
        {
            Body = reader.ReadString();
            BusinessDate = reader.ReadDateTime();
            EventType = reader.ReadString();
            // Fields are read in exactly the order Write emits them.
            Exception = reader.ReadExceptionNull();
            LocationId = reader.ReadGuid();
            LocationName = reader.ReadStringNull();
            // Write stores an empty string for a null source, so a null NotificationSource comes
            // back as empty.
            NotificationSource = reader.ReadString();
            OrderId = reader.ReadInt64Null();
            var dictionaryCount = reader.ReadInt32();
            // Properties is stored as a count followed by key/value string pairs. A key that
            // repeats in the stream makes Dictionary.Add throw.
            Properties = new Dictionary<string, string>(dictionaryCount);
            for (var i = 0; i < dictionaryCount; i++)
            {
                var key = reader.ReadString();
                var value = reader.ReadString();
                Properties.Add(key, value);
            }
            Sequence = reader.ReadInt32();
            Source = reader.ReadInt32();
            Timestamp = reader.ReadDateTime();
            Title = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(Body);
            writer.WriteDateTime(BusinessDate);
            writer.WriteString(EventType);
            writer.WriteExceptionNull(Exception);
            writer.WriteGuid(LocationId);
            writer.WriteStringNull(LocationName);
            writer.WriteString(NotificationSource ?? string.Empty);
            writer.WriteInt64Null(OrderId);
            // Properties must be non-null here; the parameterised constructors and Read both
            // create it.
            writer.WriteInt32(Properties.Count);
            foreach (var kvp in Properties)
            {
                var key = kvp.Key;
                writer.WriteString(key);

                var value = kvp.Value;
                writer.WriteString(value);
            }
            writer.WriteInt32(Sequence);
            writer.WriteInt32(Source);
            writer.WriteDateTime(Timestamp);
            writer.WriteString(Title);
        }
        #endregion
    }

    [SerializeIgnore]
    public class StateErrorMessageEqualityComparer : IEqualityComparer<StateErrorMessage>
    {
        public bool Equals(StateErrorMessage x, StateErrorMessage y)
        {
            // A null on either side gives false, even when both are null. Title, LocationId and
            // Timestamp play no part in equality.
            if (x == null || y == null) return false;
            return string.Equals(x.EventType, y.EventType, StringComparison.InvariantCultureIgnoreCase)
                && (x.OrderId == y.OrderId)
                && (x.Sequence == y.Sequence)
                && (x.Source == y.Source)
                && (x.BusinessDate == y.BusinessDate);
        }

        public int GetHashCode(StateErrorMessage obj)
        {
            const int seed = 17;
            // The hash sums the same five fields, each multiplied by 17. EventType uses a
            // case-insensitive hash to match Equals, and a null OrderId hashes as 0.
            return (obj.EventType == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.EventType)) * seed
                + obj.OrderId.GetHashCode() * seed
                + obj.Sequence.GetHashCode() * seed
                + obj.Source.GetHashCode() * seed
                + obj.BusinessDate.GetHashCode() * seed;
        }
    }
}
