namespace Pos.InStoreClientService.Message
{
	using Syrator.Foundation;
	using Pos.Messages;

	/// <summary>
	/// Client requests service to report a state error.
	/// </summary>
	[XmlSerializeIgnore]
	public class ReportStateErrorRequest : RequestBase
	{
		/// <summary>
		///     This property holds a state error message.
		/// </summary>
		public StateErrorMessage StateErrorMessage { get; set; }

		/// <summary>
		/// Leaves the state error message null until it is set.
		/// </summary>
		public ReportStateErrorRequest()
		{
		}

        [Newtonsoft.Json.JsonConstructor]
        public ReportStateErrorRequest(StateErrorMessage stateErrorMessage)
        {
			this.StateErrorMessage = stateErrorMessage;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Follows the base fields, the same place Write uses.
			this.StateErrorMessage = reader.ReadObject<StateErrorMessage>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(this.StateErrorMessage);
		}
	}
}
