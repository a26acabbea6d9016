using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
	/// <summary>
	/// Carries the claimable and claimed terminal models that override an order confirmation
	/// display.
	/// </summary>
	[XmlSerializeIgnore]
	public class OverrideOrderConfirmationDisplayRequest : RequestBase
	{
		/// <summary>
		/// Gets or sets the available clients for the given order confirmation display.
		/// </summary>
		public IOrderConfirmationDisplaysClaimableTerminalModels OrderConfirmationDisplaysClaimableTerminalModels { get; set; }

		/// <summary>
		/// Gets or sets the claimed client for the given order confirmation display.
		/// </summary>
		public IOrderConfirmationDisplaysClaimedTerminalModels OrderConfirmationDisplaysClaimedTerminalModels { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="OverrideOrderConfirmationDisplayRequest" /> class.
		/// </summary>
		public OverrideOrderConfirmationDisplayRequest()
		{
			// Concrete empty models are created here so that Write always has objects to emit.
			this.OrderConfirmationDisplaysClaimableTerminalModels = new OrderConfirmationDisplaysClaimableTerminalModels();
			this.OrderConfirmationDisplaysClaimedTerminalModels = new OrderConfirmationDisplaysClaimedTerminalModels();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OverrideOrderConfirmationDisplayRequest" /> class.
		/// </summary>
		/// <param name="orderConfirmationDisplaysClaimedTerminalModels">The order confirmation display claimed terminal models.</param>
		/// <param name="orderConfirmationDisplaysClaimableTerminalModels">The order confirmation display claimable terminal models.</param>
		[Newtonsoft.Json.JsonConstructor]
		public OverrideOrderConfirmationDisplayRequest(IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels, IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels)
		{
			// The parameters come in the order claimed, then claimable, while the wire order is
			// claimable, then claimed.
			this.OrderConfirmationDisplaysClaimableTerminalModels = orderConfirmationDisplaysClaimableTerminalModels;
			this.OrderConfirmationDisplaysClaimedTerminalModels = orderConfirmationDisplaysClaimedTerminalModels;
		}

		/// <inheritdoc />
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Read creates the concrete types, so any other implementation given to the properties
			// is replaced by these after a round trip.
			this.OrderConfirmationDisplaysClaimableTerminalModels = reader.ReadObject<OrderConfirmationDisplaysClaimableTerminalModels>();
			this.OrderConfirmationDisplaysClaimedTerminalModels = reader.ReadObject<OrderConfirmationDisplaysClaimedTerminalModels>();
		}

		/// <inheritdoc />
		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			// The order claimable, then claimed, must match Read.
			writer.WriteObject(this.OrderConfirmationDisplaysClaimableTerminalModels);
			writer.WriteObject(this.OrderConfirmationDisplaysClaimedTerminalModels);
		}
	}
}
