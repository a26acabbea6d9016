/*
 * Carries a set of state source sequences. The base call marks the event as not needing
 * serialization, though binary and XML Read/Write are still provided. In XML the sequences appear
 * as a Sequences wrapper with one Sequence element per entry.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;

namespace Pos.State.Events
{
	public class StateSynchronizedEvent : EventBase
	{
		private StateSourceSequences _sequences;

		public StateSourceSequences Sequences => _sequences;

		/// <summary>
		/// mustSerialize is false here, unlike the other events in these files, which all pass
		/// true.
		/// </summary>
		public StateSynchronizedEvent()
			: base(Event.StateSynchronized, mustSerialize: false)
		{
		}

		[JsonConstructor]
		public StateSynchronizedEvent(StateSourceSequences sequences)
			: this()
		{
			_sequences = sequences;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_sequences = reader.ReadObject<StateSourceSequences>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(_sequences);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// Reads the list back from the same wrapper and item element names that Write uses,
			// with the current value passed as the default argument.
			_sequences = reader.ReadObjectList<StateSourceSequences,StateSourceSequence> ("Sequences", "Sequence",_sequences);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList<StateSourceSequence>("Sequences", "Sequence", _sequences);
		}
	}
}
