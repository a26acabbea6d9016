namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;

    /// <summary>
    /// Serializable CloseStation Request.
    /// </summary>
    /// <remarks>
    /// <para>Use to request CloseStation!</para>
    /// <para>Responsibilities</para>
    /// <list type="bullet">
    /// <item>
    ///   <description>Expose function that marshal/unmarshal the CloseStation Request object.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [XmlSerializeIgnore]
    public class CloseStationsRequest : RequestBase
    {
        /// <summary> 
        ///  A container that holds the IDs for the stations to be removed.
        /// </summary>
        public IdList StationIds { get; set; }

        /// <inheritdoc /> 
        public CloseStationsRequest() { }

        /// <inheritdoc /> 
        [JsonConstructor]
        public CloseStationsRequest(IdList stationIds)
        {
            StationIds = stationIds;
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // The station id list is read as a non-null object, so a null list cannot be sent.
            base.Read(reader);
            StationIds = reader.ReadObject<IdList>();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // StationIds must be set before writing, since no null marker is written for it.
            base.Write(writer);
            writer.WriteObject(StationIds);
        }
    }
}
