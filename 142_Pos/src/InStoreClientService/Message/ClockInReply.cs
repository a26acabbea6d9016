namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ClockIn reply.
    /// </summary>
    /// <remarks>
    /// <para>Use as reply to ClockIn!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the ClockIn reply object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ClockInReply : ISerialize
    {
        /// <summary>
        /// The shift number of the clocked in employee.
        /// </summary>
        /// <value>The shift number of the clocked in employee.</value>
        public byte ShiftNumber { get; set; }

        /// <inheritdoc />
        public ClockInReply() { }

        /// <inheritdoc />
        [JsonConstructor]
        public ClockInReply(byte shiftNumber)
        {
            ShiftNumber = shiftNumber;
        }

        /// <inheritdoc />
        void ISerialize.Read(IReader reader)
        {
            // The shift number fits in a single byte, so it covers 0 to 255.
            ShiftNumber = reader.ReadByte();
        }

        /// <inheritdoc />
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteByte(ShiftNumber);
        }
    }
}
