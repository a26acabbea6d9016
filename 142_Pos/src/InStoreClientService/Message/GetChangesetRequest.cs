using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
	/// <summary>
	/// Asks for one changeset and can ask for its validation errors to be resolved while it is
	/// assembled.
	/// </summary>
	public class GetChangesetRequest : RequestBase
	{
		/// <summary>
		/// Gets or sets the changeset identifier.
		/// </summary>
		public int ChangesetId { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether to resolve changeset validation errors during assembly or not.
		/// </summary>
		/// <value>
		/// <c>true</c> to resolve validation errors; otherwise, <c>false</c>.
		/// </value>
		public bool ResolveValidationErrors { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GetChangesetRequest" /> class.
		/// </summary>
		public GetChangesetRequest()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GetChangesetRequest" /> class.
		/// </summary>
		[Newtonsoft.Json.JsonConstructor]
		public GetChangesetRequest(int changesetId, bool resolveValidationErrors)
		{
			this.ChangesetId = changesetId;
			this.ResolveValidationErrors = resolveValidationErrors;
		}

		/// <inheritdoc />
		protected override void Read(IReader reader)
		{
			// The base fields come first, then the id as an Int32 and the flag as a Boolean, the
			// same order Write uses.
			base.Read(reader);
			this.ChangesetId = reader.ReadInt32();
			this.ResolveValidationErrors = reader.ReadBoolean();
		}

		/// <inheritdoc />
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(this.ChangesetId);
			writer.WriteBoolean(this.ResolveValidationErrors);
		}
	}
}
