/*
 * Carries a list of deposit IDs and a user Guid as a request. Read and Write extend the base
 * request's stream with these two values, in the same order on both sides.
 */
using Syrator.Foundation;
using System;

namespace Pos.InStoreClientService.Message
{

    [XmlSerializeIgnore]        
	public class DeleteDepositsRequest : RequestBase
	{
		public DeleteDepositsRequest()
		{
		}
		/// <summary>
		/// Leaves UserId at Guid.Empty by chaining to the two-argument constructor.
		/// </summary>
		public DeleteDepositsRequest(IdList depositIds)
			: this(depositIds, Guid.Empty)
		{
		}

		[Newtonsoft.Json.JsonConstructor]
		public DeleteDepositsRequest(IdList depositIds, Guid userId)
		{
			this.DepositIds = depositIds;
			this.UserId = userId;
		}
		public IdList DepositIds { get; set; }
		public Guid UserId { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			this.DepositIds = reader.ReadObject<IdList>();
			this.UserId = reader.ReadGuid();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(this.DepositIds);
			writer.WriteGuid(this.UserId);
		}
	}
}
