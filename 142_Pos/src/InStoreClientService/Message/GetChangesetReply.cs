using Pos.Settings.Changes;
using Syrator.Foundation;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Message
{
	/// <summary>
	/// Response to a get changeset request containing the changeset.
	/// </summary>
	public class GetChangesetReply : ISerialize
	{
		/// <summary>
		/// Gets or sets the changeset.
		/// </summary>
		/// <value>
		/// The changeset.
		/// </value>
		[SerializeNull]
		public Changeset Changeset { get; set; } = null;

		/// <summary>
		/// Gets the validation errors.
		/// </summary>
		/// <value>
		/// The validation errors.
		/// </value>
		public List<string> ValidationErrors { get; set; } = new List<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="GetChangesetReply" /> class.
		/// </summary>
		public GetChangesetReply()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GetChangesetReply" /> class.
		/// </summary>
		/// <param name="changeset">The changeset.</param>
		/// <param name="validationErrors">The validation errors.</param>
		[Newtonsoft.Json.JsonConstructor]
		public GetChangesetReply(Changeset changeset, List<string> validationErrors)
		{
			// Either argument may be null here, which replaces the defaults.
			this.Changeset = changeset;
			this.ValidationErrors = validationErrors;
		}

		/// <inheritdoc />
		void ISerialize.Read(IReader reader)
		{
			// The changeset may be null; the count of errors follows it.
			this.Changeset = reader.ReadObjectNull<Changeset>();
			int length = reader.ReadInt32();
			this.ValidationErrors = new List<string>(length);
			for (int index = 0; index < length; index++)
			{
				string errorListItem = reader.ReadString();
				this.ValidationErrors.Add(errorListItem);
			}
		}

		/// <inheritdoc />
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObjectNull(this.Changeset);
			// This throws if ValidationErrors is null, for example when null was passed to the
			// constructor. Each error is written without a null marker.
			writer.WriteInt32(this.ValidationErrors.Count);
			foreach (string errorListItem in this.ValidationErrors)
			{
				writer.WriteString(errorListItem);
			}
		}
	}
}
