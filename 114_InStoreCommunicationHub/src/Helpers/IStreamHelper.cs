/*
 * Contract for writing a bridge reply's bytes as the HTTP response.
 */
namespace InStore.CommunicationHub.Helpers;

public interface IStreamHelper
{
    Task WriteDataToStream(HttpResponse response, ArraySegment<byte> payload);
}
