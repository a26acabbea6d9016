/*
 * Serializes to a compressed buffer with its hash; deserializes compressed buffers back.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface IOutboxSerializer
   {
      T Deserialize<T>(byte[] compressedBuffer);

      (byte[] compressedBuffer, byte[] bufferHash) Serialize(object instance);
   }
}
