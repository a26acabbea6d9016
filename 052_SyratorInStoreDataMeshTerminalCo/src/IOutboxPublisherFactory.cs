namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// Factory type to create an <see cref="IOutboxPublisher"/></summary>
	/// <remarks>This exists as creation of the publisher may rely upon the content of the outbox record itself (e.g. data type).</remarks>
	public interface IOutboxPublisherFactory
	{
		/// <summary>
		/// Create an <see cref="IOutboxPublisher"/>.
		/// </summary>
		/// <param name="record">Outgoing record used to aide in the creation of the publisher.</param>
		/// <returns>An instance of <see cref="IOutboxPublisher"/>.</returns>
		IOutboxPublisher CreatePublisher(OutgoingRecord record);
	}
}
