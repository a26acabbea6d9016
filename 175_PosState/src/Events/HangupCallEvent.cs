namespace Pos.State.Events
{
	/// <summary>
	/// This event is used when hanging up a call.
	/// </summary>
	public class HangupCallEvent : EventBase
	{
		/// <summary>
		/// Gets or sets the line number of the call to hangup.
		/// </summary>
		public int LineNumber { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="HangupCallEvent"/> class.
		/// </summary>
		public HangupCallEvent() : base(Event.CallHungup, stackable: true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HangupCallEvent"/> class.
		/// </summary>
		/// <param name="lineNumber">The line number of the call to hangup.</param>
		public HangupCallEvent(int lineNumber) : this()
		{
			// The event kind and stackable flag are set by the chained constructor.
			LineNumber = lineNumber;
		}

		/// <summary>
		/// Deserializes a <see cref="HangupCallEvent"/> from a binary stream.
		/// </summary>
		/// <param name="reader">The <see cref="Syrator.Foundation.IReader"/> to read from.</param>
		protected override void Read(Syrator.Foundation.IReader reader)
		{
			base.Read(reader);

			// Binary fields carry no names, so this must come after the base fields and in the
			// same order as Write; any change breaks previously saved events.
			LineNumber = reader.ReadInt32();
		}

		/// <summary>
		/// Serializes a <see cref="HangupCallEvent"/> to a binary stream.
		/// </summary>
		/// <param name="writer">The <see cref="Syrator.Foundation.IWriter"/> to write to.</param>
		protected override void Write(Syrator.Foundation.IWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32(LineNumber);
		}

		/// <summary>
		/// Deserializes a <see cref="HangupCallEvent"/> from an Xml stream.
		/// </summary>
		/// <param name="reader">The <see cref="Syrator.Foundation.IXmlReader"/> to read from.</param>
		protected override void Read(Syrator.Foundation.IXmlReader reader)
		{
			base.Read(reader);

			// The XML name comes from nameof, so renaming the property changes the stored name and
			// older saved XML no longer matches it.
			LineNumber = reader.ReadInt32(nameof(LineNumber), LineNumber);
		}

		/// <summary>
		/// Serializes a <see cref="HangupCallEvent"/> to an Xml stream.
		/// </summary>
		/// <param name="writer">The <see cref="Syrator.Foundation.IXmlWriter"/> to write to.</param>
		protected override void Write(Syrator.Foundation.IXmlWriter writer)
		{
			base.Write(writer);

			// Must use the same name that Read looks up.
			writer.WriteInt32(nameof(LineNumber), LineNumber);
		}
	}
}
