using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// Base of every state event: the header that the journal, the state processor and the
    /// persister read (type, time, employee, terminal, business date, versions and the journal
    /// position), saved in binary and XML form before the fields of the derived event.
    /// </summary>
    public abstract class EventBase : ISerialize, IXmlSerialize
    {
        /// <summary>The format version written by this code; older stored events are converted on read.</summary>
        public const decimal CurrentFormatVersion = 50.0160m;

        private static Dictionary<Type, string> _xmlTypeNameMap;
        private static Dictionary<string, Type> _xmlNameTypeMap;

        #region Constructors

        /// <summary>
        /// Initializes the event with its type; <paramref name="mustSerialize"/> tells whether it is
        /// written to the journal, <paramref name="stackable"/> whether repeats of it may pile up
        /// and <paramref name="isLocal"/> whether it stays on the terminal that raised it.
        /// </summary>
        protected EventBase(Event type, bool mustSerialize = true, bool stackable = false, bool isLocal = false)
        {
            Type = type;
            IsJournaled = mustSerialize;
            IsStackable = stackable;
            IsLocal = isLocal;
            Created = DateTime.Now;
            FormatVersion = CurrentFormatVersion;
        }

        #endregion

        #region Properties

        /// <summary>Gets the business date the event belongs to.</summary>
        public DateTime BusinessDate { get; set; }

        /// <summary>Gets the time the event was created.</summary>
        public DateTime Created { get; set; }

        /// <summary>Gets the journal row sequence given when the event was stored.</summary>
        public int DbSequence { get; set; }

        /// <summary>Gets the employee who raised the event.</summary>
        public int EmployeeId { get; set; }

        /// <summary>Gets the full name of the employee, stamped for some state versions.</summary>
        public string EmployeeFullName { get; set; }

        /// <summary>Gets the format version of the stored event.</summary>
        public decimal FormatVersion { get; set; }

        /// <summary>Gets whether the event is journaled (and so takes a sequence number).</summary>
        public bool IsJournaled { get; private set; }

        /// <summary>Gets whether the event stays on the terminal that raised it.</summary>
        public bool IsLocal { get; private set; }

        /// <summary>Gets whether repeats of the event may pile up.</summary>
        public bool IsStackable { get; private set; }

        /// <summary>Gets the location the event belongs to.</summary>
        public Guid LocationId { get; set; }

        /// <summary>Gets the sequence of the event within its source.</summary>
        public int Sequence { get; set; }

        /// <summary>Gets the source (terminal journal) that raised the event.</summary>
        public int Source { get; set; }

        /// <summary>Gets the terminal that raised the event.</summary>
        public int TerminalId { get; set; }

        /// <summary>Gets the type of the event.</summary>
        public Event Type { get; private set; }

        /// <summary>Gets the state version the event was raised under.</summary>
        public decimal Version { get; set; }

        /// <summary>
        /// The event's type, source and sequence for the log; the full form adds the terminal, the
        /// employee and the creation time (read by the client core's event controller, 179).
        /// </summary>
        public string ToString(bool full)
        {
            var text = $"{Type} (Source {Source}, Sequence {Sequence})";
            return full ? $"{text} Terminal {TerminalId}, Employee {EmployeeId}, Created {Created:o}" : text;
        }

        /// <summary>
        /// Maps each event class of this namespace to the name it is stored under (its
        /// <see cref="Event"/> name), for typed XML writes.
        /// </summary>
        public static Dictionary<Type, string> XmlTypeNameMap
        {
            get
            {
                BuildTypeMaps();
                return _xmlTypeNameMap;
            }
        }

        /// <summary>The reverse of <see cref="XmlTypeNameMap"/>, for typed XML reads.</summary>
        public static Dictionary<string, Type> XmlNameTypeMap
        {
            get
            {
                BuildTypeMaps();
                return _xmlNameTypeMap;
            }
        }

        #endregion

        #region Methods

        private static void BuildTypeMaps()
        {
            if (_xmlNameTypeMap != null)
            {
                return;
            }

            var typeNameMap = new Dictionary<Type, string>();
            var nameTypeMap = new Dictionary<string, Type>();
            Type[] types;
            try
            {
                types = typeof(EventBase).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                // Types of the assembly that cannot load (their own references missing) are not events.
                types = ex.Types.Where(t => t != null).ToArray();
            }

            var eventTypes = types
                .Where(t => t.Namespace == typeof(EventBase).Namespace && !t.IsAbstract && typeof(EventBase).IsAssignableFrom(t)
                            && t.GetConstructor(System.Type.EmptyTypes) != null)
                .OrderBy(t => t.Name, StringComparer.Ordinal);
            foreach (var type in eventTypes)
            {
                var name = ((EventBase)Activator.CreateInstance(type)).Type.ToString();
                typeNameMap[type] = name;
                if (!nameTypeMap.ContainsKey(name))
                {
                    nameTypeMap.Add(name, type);
                }
            }

            _xmlTypeNameMap = typeNameMap;
            _xmlNameTypeMap = nameTypeMap;
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        /// <summary>Loads the header from the reader; derived events read their fields after it.</summary>
        protected virtual void Read(IReader reader)
        {
            FormatVersion = reader.ReadDecimal();
            Version = reader.ReadDecimal();
            Created = reader.ReadDateTime();
            BusinessDate = reader.ReadDateTime();
            EmployeeId = reader.ReadInt32();
            EmployeeFullName = reader.ReadStringNull();
            TerminalId = reader.ReadInt32();
            LocationId = reader.ReadGuid();
            Source = reader.ReadInt32();
            Sequence = reader.ReadInt32();
        }

        /// <summary>Saves the header to the writer, in the order <see cref="Read(IReader)"/> reads it.</summary>
        protected virtual void Write(IWriter writer)
        {
            writer.WriteDecimal(FormatVersion);
            writer.WriteDecimal(Version);
            writer.WriteDateTime(Created);
            writer.WriteDateTime(BusinessDate);
            writer.WriteInt32(EmployeeId);
            writer.WriteStringNull(EmployeeFullName);
            writer.WriteInt32(TerminalId);
            writer.WriteGuid(LocationId);
            writer.WriteInt32(Source);
            writer.WriteInt32(Sequence);
        }

        /// <summary>
        /// Loads the header from XML. Location, source and sequence are not stored there: the
        /// journal keeps them beside the event.
        /// </summary>
        protected virtual void Read(IXmlReader reader)
        {
            FormatVersion = reader.ReadDecimal("FormatVersion", 0m);
            Version = reader.ReadDecimal("Version", Version);
            Created = reader.ReadDateTime("Created", Created);
            BusinessDate = reader.ReadDate("BusinessDate", BusinessDate);
            EmployeeId = reader.ReadInt32("EmployeeId", EmployeeId);
            EmployeeFullName = reader.ReadString("EmployeeFullName", EmployeeFullName);
            TerminalId = reader.ReadInt32("TerminalId", TerminalId);
        }

        /// <summary>Saves the header to XML.</summary>
        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteDecimal("FormatVersion", FormatVersion);
            writer.WriteDecimal("Version", Version);
            writer.WriteDateTime("Created", Created);
            writer.WriteDate("BusinessDate", BusinessDate);
            writer.WriteInt32("EmployeeId", EmployeeId);
            writer.WriteString("EmployeeFullName", EmployeeFullName);
            writer.WriteInt32("TerminalId", TerminalId);
        }

        #endregion
    }
}
