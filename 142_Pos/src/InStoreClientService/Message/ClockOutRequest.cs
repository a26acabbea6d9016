namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ClockOut Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request ClockOut!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the ClockOut Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ClockOutRequest : RequestBase
    {
        /// <summary>
        /// The employee ID that is ClockingOut.
        /// </summary>
        public int ClockOutEmployeeId { get; set; }

        /// <summary>
        /// The amount of tips declared for ClockingOut.
        /// </summary>
        public decimal DeclaredTips { get; set; }

        /// <summary>
        /// Indicates whether or not the clock out is automatic or manual.
        /// </summary>
        public bool IsAutoClockOut { get; set; }

        /// <inheritdoc />
        public ClockOutRequest() { }

        /// <inheritdoc />
        [JsonConstructor]
        public ClockOutRequest(int clockOutEmployeeId, decimal declaredTips, bool isAutoClockOut = false)
        {
            ClockOutEmployeeId = clockOutEmployeeId;
            DeclaredTips = declaredTips;
            IsAutoClockOut = isAutoClockOut;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Employee id, then declared tips as a decimal, then the auto clock-out flag.
            base.Read(reader);
            ClockOutEmployeeId = reader.ReadInt32();
            DeclaredTips = reader.ReadDecimal();
            IsAutoClockOut = reader.ReadBoolean();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Written in the same order Read consumes; changing a type here shifts every later
            // field.
            base.Write(writer);
            writer.WriteInt32(ClockOutEmployeeId);
            writer.WriteDecimal(DeclaredTips);
            writer.WriteBoolean(IsAutoClockOut);
        }
    }
}
