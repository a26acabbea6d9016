namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable ChangeLane Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request InStoreClientService to change the user's lane to one of it's targets or a new lane.</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the Change Lane Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class ChangeLaneRequest : RequestBase
    {
        /// <summary>
        /// The terminal to switch to.
        /// </summary>
        private int _targetTerminalId;

        /// <summary>
        /// The lane to switch to.
        /// </summary>
        private int _laneId;

        /// <summary>
        /// Gets the terminal to switch to.
        /// </summary>
        public int TargetTerminalId => _targetTerminalId;

        /// <summary>
        /// Gets the lane to switch to.
        /// </summary>
        public int LaneId => _laneId;

        /// <inheritdoc />
        public ChangeLaneRequest()
        {
        }

        /// <inheritdoc />
        [JsonConstructor]
        public ChangeLaneRequest(int targetTerminalId, int laneId)
        {
            _targetTerminalId = targetTerminalId;
            _laneId = laneId;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Target terminal then lane, each a 4-byte integer, matching Write.
            base.Read(reader);
            _targetTerminalId = reader.ReadInt32();
            _laneId = reader.ReadInt32();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Written in the order Read expects; adding a field means appending it to both
            // methods.
            base.Write(writer);
            writer.WriteInt32(_targetTerminalId);
            writer.WriteInt32(_laneId);
        }
    }
}
